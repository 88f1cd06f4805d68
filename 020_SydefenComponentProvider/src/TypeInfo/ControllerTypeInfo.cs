using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// ControllerTypeInfo
	/// </summary>
	[Serializable]
	public class ControllerTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="ControllerTypeInfo" /> class.
		/// </summary>
		public ControllerTypeInfo()
        {
            // The group ID decides which palette group the editor shows this component under.
            this.GroupID = (byte)EComponentGroup.ComponentGroupMultipleState;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CONTROLLER_TITLE;
            this.ComponentTypeName = "ControllerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Controller";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ControllerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Controller";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "ControllerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Controller";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 50 by 50 is only the initial placement size.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ControllerTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ControllerTypeInfo(SerializationInfo info, StreamingContext context)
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
			base.GetObjectData(info, context);
		}
	}
}
