using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.EspaSlave
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class EspaSlaveTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EspaSlaveTypeInfo" /> class.
        /// </summary>
        public EspaSlaveTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Shares the IMAGE_ROUTER group with the EspaMaster and CanBus descriptors.
            GroupID = (byte)ComponentGroupID.IMAGE_ROUTER;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ESPASLAVE_TITLE;

            // Name, namespace and assembly file together identify the runtime type, so they must
            // be kept in step.
            ComponentTypeName = "EspaSlaveComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EspaSlave";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is looked up by these strings in the invisible view-model assembly.
            ViewModelTypeName = "EspaSlaveViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EspaSlave";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control type is looked up by these strings in the invisible WPF controls
            // assembly.
            ControlTypeName = "EspaSlaveControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EspaSlave";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EspaSlaveTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public EspaSlaveTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
