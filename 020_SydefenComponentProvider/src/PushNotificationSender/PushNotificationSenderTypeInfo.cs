using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.PushNotificationSender
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class PushNotificationSenderTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PushNotificationSenderTypeInfo" /> class.
        /// </summary>
        public PushNotificationSenderTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Grouped under the TIME group, the same group the server checker and SMS descriptors
            // use.
            GroupID = (byte)ComponentGroupID.TIME;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PUSHNOTIFICATIONSENDER_TITLE;

            // The runtime type is located by combining this name, namespace and assembly file, so
            // all three must change together if the class moves or is renamed.
            ComponentTypeName = "PushNotificationSenderComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PushNotificationSender";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model comes from the invisible view-model assembly and is resolved by name
            // and namespace; a typo only shows up when the host tries to load it.
            ViewModelTypeName = "PushNotificationSenderViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PushNotificationSender";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // This WPF control is loaded from the invisible-controls assembly in the same way.
            ControlTypeName = "PushNotificationSenderControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PushNotificationSender";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PushNotificationSenderTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public PushNotificationSenderTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Serialization is delegated wholly to the base class; fields added later must be
            // handled here and in the serialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
