using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.Tesla
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class TeslaTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TeslaTypeInfo" /> class.
        /// </summary>
        public TeslaTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Grouped under ENERGY together with the DLM descriptor.
            GroupID = (byte)ComponentGroupID.ENERGY;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_TESLA_TITLE;

            // Name, namespace and assembly file together locate the runtime type; change them as a
            // set.
            ComponentTypeName = "TeslaComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Tesla";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view-model lookup uses this name and namespace in the invisible view-model
            // assembly.
            ViewModelTypeName = "TeslaViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Tesla";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control lookup uses this name and namespace in the invisible WPF controls
            // assembly.
            ControlTypeName = "TeslaControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Tesla";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeslaTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public TeslaTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; this descriptor holds no extra state.
            base.GetObjectData(info, context);
        }
    }
}
