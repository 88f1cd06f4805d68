using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.BoseSoundTouch
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class BoseSoundTouchTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoseSoundTouchTypeInfo" /> class.
        /// </summary>
        public BoseSoundTouchTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Grouped under MODBUS, the same group the Voxnet descriptor uses.
            GroupID = (byte)ComponentGroupID.MODBUS;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BOSESOUNDTOUCH_TITLE;

            // The host resolves the runtime type from these three strings, so they must match the
            // real class, namespace and file.
            ComponentTypeName = "BoseSoundTouchComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.BoseSoundTouch";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name and namespace from the invisible view-model
            // assembly.
            ViewModelTypeName = "BoseSoundTouchViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.BoseSoundTouch";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name and namespace from the invisible WPF controls
            // assembly.
            ControlTypeName = "BoseSoundTouchControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.BoseSoundTouch";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoseSoundTouchTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public BoseSoundTouchTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; any new field must also be read in the serialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
