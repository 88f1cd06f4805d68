using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.Voxnet
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class VoxnetTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VoxnetTypeInfo" /> class.
        /// </summary>
        public VoxnetTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Grouped under MODBUS together with the BoseSoundTouch descriptor.
            GroupID = (byte)ComponentGroupID.MODBUS;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_VOXNET_TITLE;

            // Name, namespace and assembly file together locate the runtime type; keep all three
            // in step.
            ComponentTypeName = "VoxnetComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Voxnet";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is looked up by name in the invisible view-model assembly.
            ViewModelTypeName = "VoxnetViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Voxnet";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is looked up by name in the invisible WPF controls assembly.
            ControlTypeName = "VoxnetControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Voxnet";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoxnetTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public VoxnetTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
