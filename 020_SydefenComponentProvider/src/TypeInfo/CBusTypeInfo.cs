using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// CBusTypeInfo
	/// </summary>
	[Serializable]
	public class CBusTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="CBusTypeInfo" /> class.
		/// </summary>
		public CBusTypeInfo()
        {
            // Active is set true explicitly; CMSTypeInfo in the same group does not set it.
            this.Active = true;
            this.GroupID = (byte)EComponentGroup.ComponentGroupModuleCom;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CBUS_TITLE;
            // The type name, namespace and assembly file together identify the component type to
            // load.
            this.ComponentTypeName = "CBusComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CBus";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CBusViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.CBus";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CBusControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CBus";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The invisible bus component keeps the common 50 by 50 size.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CBusTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CBusTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Serialization is inherited unchanged.
			base.GetObjectData(info, context);
		}
	}
}
