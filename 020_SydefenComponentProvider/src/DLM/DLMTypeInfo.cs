using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.DLM
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class DLMTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DLMTypeInfo" /> class.
        /// </summary>
        public DLMTypeInfo()
        {
            // This is the only descriptor here that sets Active to false, while still naming all
            // its types.
            Active = false;

            // Grouped under ENERGY together with the Tesla descriptor.
            GroupID = (byte)ComponentGroupID.ENERGY;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DLM_TITLE;

            // Name, namespace and assembly file together locate the runtime type, which must exist
            // even though the descriptor is inactive.
            ComponentTypeName = "DLMComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DLM";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name from the invisible view-model assembly.
            ViewModelTypeName = "DLMViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DLM";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name from the invisible WPF controls assembly.
            ControlTypeName = "DLMControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DLM";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DLMTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public DLMTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized, so Active set to false is written through the base
            // class.
            base.GetObjectData(info, context);
        }
    }
}
