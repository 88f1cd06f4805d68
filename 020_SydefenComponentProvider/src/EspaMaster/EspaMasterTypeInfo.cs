using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.EspaMaster
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class EspaMasterTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EspaMasterTypeInfo" /> class.
        /// </summary>
        public EspaMasterTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Shares the IMAGE_ROUTER group with the EspaSlave and CanBus descriptors.
            GroupID = (byte)ComponentGroupID.IMAGE_ROUTER;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ESPAMASTER_TITLE;

            // The runtime type is resolved from these three strings, so they must match the real
            // class, namespace and file.
            ComponentTypeName = "EspaMasterComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EspaMaster";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name and namespace from the invisible view-model
            // assembly.
            ViewModelTypeName = "EspaMasterViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EspaMaster";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name and namespace from the invisible WPF controls
            // assembly.
            ControlTypeName = "EspaMasterControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EspaMaster";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EspaMasterTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public EspaMasterTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; new fields must be written here and read back in the
            // serialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
