using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// DaliManagerTypeInfo
	/// </summary>
	[Serializable]
	public class DaliManagerTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="DaliManagerTypeInfo" /> class.
		/// </summary>
		public DaliManagerTypeInfo()
        {
            // Active is set true; DaliManager is the only entry here in the lighting group.
            this.Active = true;
            this.GroupID = (byte)EComponentGroup.ComponentGroupLighting;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DALIMANAGER_TITLE;
            this.ComponentTypeName = "DaliManagerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DaliManager";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DaliManagerViewModel";
            // The Visible view model and control are used, so this component is shown at runtime.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.DaliManager";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "DaliManagerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 660 by 200 is a wide default sized for the visible manager control.
            this.DefaultSize = new System.Drawing.Size(660, 200);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DaliManagerTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public DaliManagerTypeInfo(SerializationInfo info, StreamingContext context)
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
			// The base handles all serialization.
			base.GetObjectData(info, context);
		}
	}
}
