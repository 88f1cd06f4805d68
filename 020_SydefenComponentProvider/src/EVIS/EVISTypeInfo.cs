using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.EVIS
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class EVISTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EVISTypeInfo" /> class.
        /// </summary>
        public EVISTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the LOGIC_KARUZO group with the hotel and access descriptors.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_EVIS_TITLE;

            // Name, namespace and assembly file together locate the runtime type; keep them in
            // step.
            ComponentTypeName = "EVISComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EVIS";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is looked up by name in the invisible view-model assembly.
            ViewModelTypeName = "EVISViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EVIS";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is looked up by name in the invisible WPF controls assembly.
            ControlTypeName = "EVISControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EVIS";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EVISTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public EVISTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; this type adds no fields of its own.
            base.GetObjectData(info, context);
        }
    }
}
