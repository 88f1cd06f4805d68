using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// CMSTypeInfo
	/// </summary>
	[Serializable]
	public class CMSTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="CMSTypeInfo" /> class.
		/// </summary>
		public CMSTypeInfo()
        {
            // CMS is in the module communication group along with CBus.
            this.GroupID = (byte)EComponentGroup.ComponentGroupModuleCom;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CMS_TITLE;
            this.ComponentTypeName = "CMSComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CMS";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CMSViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.CMS";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CMSControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CMS";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // 50 by 50, matching the other invisible entries.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CMSTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CMSTypeInfo(SerializationInfo info, StreamingContext context)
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
			// The base writes everything.
			base.GetObjectData(info, context);
		}
	}
}
