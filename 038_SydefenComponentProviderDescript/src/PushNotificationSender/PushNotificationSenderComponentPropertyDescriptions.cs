/*
 * Sets up the property grid for the push notification sender. InitPropertyDescriptions adds
 * localized names and descriptions under the "PushNotificationSenderComponent" key, then orders
 * the settings group. PushNotificationSenderPropertyEditorInfos registers editor descriptor types
 * for the five configurable settings. Channels, Recipients and ServiceConfig each pass the static
 * _DependentPropertiesChangeType list, which names exactly those three properties, so all three
 * are given the same list object.
 */
using Sydefen.Resources.PropertyGroup;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.PushNotificationSender
{
    public class PushNotificationSenderComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region init

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The null fills the sixth argument, which the ESPA SlaveId entry uses for a
            // validation rule, so these three entries pass no rule; the seventh argument is the
            // shared dependency list.
            AddPropertyDescription("PushNotificationSenderComponent", "Channels", PDRes.GetPropertyName("PushNotificationSender.Channels"), PDRes.GetPropertyDescription("PushNotificationSender.Channels"), 0x408, null, _DependentPropertiesChangeType);
            AddPropertyDescription("PushNotificationSenderComponent", "Recipients", PDRes.GetPropertyName("PushNotificationSender.Recipients"), PDRes.GetPropertyDescription("PushNotificationSender.Recipients"), 0, null, _DependentPropertiesChangeType);
            // ServiceConfig passes 8, where Channels passes 0x408 and Recipients passes 0.
            AddPropertyDescription("PushNotificationSenderComponent", "ServiceConfig", PDRes.GetPropertyName("PushNotificationSender.ServiceConfig"), PDRes.GetPropertyDescription("PushNotificationSender.ServiceConfig"), 8, null, _DependentPropertiesChangeType);
            AddPropertyDescription("PushNotificationSenderComponent", "Timeout", PDRes.GetPropertyName("PushNotificationSender.Timeout"), PDRes.GetPropertyDescription("PushNotificationSender.Timeout"));
            AddPropertyDescription("PushNotificationSenderComponent", "ServiceCheckInterval", PDRes.GetPropertyName("PushNotificationSender.ServiceCheckInterval"), PDRes.GetPropertyDescription("PushNotificationSender.ServiceCheckInterval"));

            AddPropertyDescription("PushNotificationSenderComponent", "DriverOnOff", PDRes.GetPropertyName("PushNotificationSender.DriverOnOff"), PDRes.GetPropertyDescription("PushNotificationSender.DriverOnOff"));
            AddPropertyDescription("PushNotificationSenderComponent", "DebugInfo", PDRes.GetPropertyName("PushNotificationSender.DebugInfo"), PDRes.GetPropertyDescription("PushNotificationSender.DebugInfo"));
            AddPropertyDescription("PushNotificationSenderComponent", "DebugError", PDRes.GetPropertyName("PushNotificationSender.DebugError"), PDRes.GetPropertyDescription("PushNotificationSender.DebugError"));
            AddPropertyDescription("PushNotificationSenderComponent", "LastNotification", PDRes.GetPropertyName("PushNotificationSender.LastNotification"), PDRes.GetPropertyDescription("PushNotificationSender.LastNotification"));

            // SpDriverOnOff reuses the DriverOnOff resource keys. Like the debug, status and
            // notification entries, it is not placed in the sort order.
            AddPropertyDescription("PushNotificationSenderComponent", "SpDriverOnOff", PDRes.GetPropertyName("PushNotificationSender.DriverOnOff"), PDRes.GetPropertyDescription("PushNotificationSender.DriverOnOff"));
            AddPropertyDescription("PushNotificationSenderComponent", "ServiceStatus", PDRes.GetPropertyName("PushNotificationSender.ServiceStatus"), PDRes.GetPropertyDescription("PushNotificationSender.ServiceStatus"));
            AddPropertyDescription("PushNotificationSenderComponent", "ExternalNotification", PDRes.GetPropertyName("PushNotificationSender.ExternalNotification"), PDRes.GetPropertyDescription("PushNotificationSender.ExternalNotification"));

            SortProperties();
        }

        #endregion // init

        #region methods

        private void SortProperties()
        {
            AddBasicProperties();

            // The settings order runs ServiceConfig, Recipients, Channels, which is the reverse of
            // the order in which their descriptions were added.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServiceConfig");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Recipients");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServiceCheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
         }

        #endregion // methods

        #region fields

        /// <summary>
        /// The list is static with an initializer, so it is built before any instance method runs
        /// and is not null when InitPropertyDescriptions reads it. Every instance and all three
        /// calls share this one object.
        /// </summary>
        static private List<string> _DependentPropertiesChangeType =
             new List<string>() { "Channels", "Recipients", "ServiceConfig" };

        #endregion
    }

    public class PushNotificationSenderPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Editor

            // Channels
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.Channels", typeof(Editors.PushNotificationSender.EditorDescriptorConnections));
            // Recipients uses RecipientsEditorDescriptor, named unlike the
            // EditorDescriptor-prefixed types around it. Timeout and ServiceCheckInterval get
            // separate descriptor types.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.Recipients", typeof(Editors.PushNotificationSender.RecipientsEditorDescriptor));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.ServiceConfig", typeof(Editors.PushNotificationSender.EditorDescriptorService));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.Timeout", typeof(Editors.PushNotificationSender.EditorDescriptorUIntRangeTimeout));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.ServiceCheckInterval", typeof(Editors.PushNotificationSender.EditorDescriptorUIntRangeCheckInterval));
        }
    }
}
