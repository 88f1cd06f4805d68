using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.SMS
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class SMSTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SMSTypeInfo" /> class.
        /// </summary>
        public SMSTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Grouped under TIME with the push notification sender and server checker descriptors.
            GroupID = (byte)ComponentGroupID.TIME;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SMS_TITLE;

            // The host resolves the runtime type from these three strings, so they must be kept
            // consistent.
            ComponentTypeName = "SMSComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SMS";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name from the invisible view-model assembly.
            ViewModelTypeName = "SMSViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SMS";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name from the invisible WPF controls assembly.
            ControlTypeName = "SMSControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SMS";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SMSTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public SMSTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
