using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// AutoResetTypeInfo
	/// </summary>
	[Serializable]
	public class AutoResetTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="AutoResetTypeInfo" /> class.
		/// </summary>
		public AutoResetTypeInfo()
        {
            // The view model lives in the Invisible assembly, so this component has no visible
            // runtime control of its own.
            this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_AUTORESET_TITLE;
            this.ComponentTypeName = "AutoResetComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AutoReset";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AutoResetViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AutoReset";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "AutoResetControl";
            // This namespace has an extra ".Invisible" segment that the sibling entries lack; it
            // must match the control's actual namespace for lookup to succeed.
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.AutoReset";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AutoResetTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public AutoResetTypeInfo(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// No extra fields are added, so the base serialization covers everything.
			base.GetObjectData(info, context);
		}
	}
}
