using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.CanBus
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class CanBusTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CanBusTypeInfo" /> class.
        /// </summary>
        public CanBusTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the IMAGE_ROUTER group alongside the Espa descriptors.
            GroupID = (byte)ComponentGroupID.IMAGE_ROUTER;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CANBUS_TITLE;

            // Name, namespace and assembly file together locate the runtime type; change them as a
            // set.
            ComponentTypeName = "CanBusComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CanBus";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name from the invisible view-model assembly.
            ViewModelTypeName = "CanBusViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.CanBus";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name from the invisible WPF controls assembly.
            ControlTypeName = "CanBusControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CanBus";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CanBusTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public CanBusTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
