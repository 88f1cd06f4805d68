using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// BoseVolumeCheckTypeInfo
	/// </summary>
	[Serializable]
	public class BoseVolumeCheckTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="BoseVolumeCheckTypeInfo" /> class.
		/// </summary>
		public BoseVolumeCheckTypeInfo()
        {
            // noch nicht systemkonform !!!!!!
            this.Active = false;


            // Active is set false just above, which holds this entry out of active use although it
            // is fully filled in.
            this.GroupID = (byte)EComponentGroup.ComponentGroupBoxx;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BOSEVOLUMECHECK_TITLE;
            this.ComponentTypeName = "BoseVolumeCheckComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.BoseVolumeCheck";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "BoseVolumeCheckViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.BoseVolumeCheck";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "BoseVolumeCheckControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.BoseVolumeCheck";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // This uses the same 50 by 50 size as the other invisible components.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BoseVolumeCheckTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public BoseVolumeCheckTypeInfo(SerializationInfo info, StreamingContext context)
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
			// No state is added here, so the base serialization covers it.
			base.GetObjectData(info, context);
		}
	}
}
