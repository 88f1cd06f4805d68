/*
 * Registers the SMS component's property descriptions under the owner name "SMSComponent" and then
 * sets the order of its settings entries. InitPropertyDescriptions calls the base setup, adds
 * twenty-three descriptions, and finishes with SortProperties, which calls AddBasicProperties
 * before listing four settings names. The three configuration properties, Channels, Recipients and
 * ServiceConfig, are each passed one static list of dependent names. The remaining properties pass
 * only owner, name, display name and description.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using System.Collections.Generic;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.SMS
{
    public class SMSComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Static, so a single list instance serves every SMSComponentPropertyDescriptions object
        /// and all three calls that pass it; each of the three properties it names is handed a list
        /// that holds its own name and the other two.
        /// </summary>
        static List<string> _DependentPropertiesChangeType = new List<string>() { "Channels", "Recipients", "ServiceConfig" };

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The null fills the argument position that TorPropertyDescriptions uses for a
            // validation rule, so the dependent-name list can follow it by position.
            this.AddPropertyDescription("SMSComponent", "Channels", PDRes.GetPropertyName("SMS.Channels"), PDRes.GetPropertyDescription("SMS.Channels"), ListChangedType.ItemAdded | ListChangedType.ItemChanged, null, SMSComponentPropertyDescriptions._DependentPropertiesChangeType);
            this.AddPropertyDescription("SMSComponent", "Recipients", PDRes.GetPropertyName("SMS.Recipients"), PDRes.GetPropertyDescription("SMS.Recipients"), ListChangedType.ItemChanged, null, SMSComponentPropertyDescriptions._DependentPropertiesChangeType);
            this.AddPropertyDescription("SMSComponent", "ServiceConfig", PDRes.GetPropertyName("SMS.ServiceConfig"), PDRes.GetPropertyDescription("SMS.ServiceConfig"), ListChangedType.ItemChanged, null, SMSComponentPropertyDescriptions._DependentPropertiesChangeType);
            this.AddPropertyDescription("SMSComponent", "DriverOnOff", PDRes.GetPropertyName("SMS.DriverOnOff"), PDRes.GetPropertyDescription("SMS.DriverOnOff"));
            this.AddPropertyDescription("SMSComponent", "LastSmsFailed", PDRes.GetPropertyName("SMS.LastSmsFailed"), PDRes.GetPropertyDescription("SMS.LastSmsFailed"));
            // LocationUrl and, further down, RSSI take their texts from keys not built from their
            // own names: SMS.Url and SMS.SignalStrength.
            this.AddPropertyDescription("SMSComponent", "LocationUrl", PDRes.GetPropertyName("SMS.Url"), PDRes.GetPropertyDescription("SMS.Url"));
            this.AddPropertyDescription("SMSComponent", "DebugInfo", PDRes.GetPropertyName("SMS.DebugInfo"), PDRes.GetPropertyDescription("SMS.DebugInfo"));
            this.AddPropertyDescription("SMSComponent", "DebugError", PDRes.GetPropertyName("SMS.DebugError"), PDRes.GetPropertyDescription("SMS.DebugError"));
            this.AddPropertyDescription("SMSComponent", "LastMessageSent", PDRes.GetPropertyName("SMS.LastMessageSent"), PDRes.GetPropertyDescription("SMS.LastMessageSent"));
            this.AddPropertyDescription("SMSComponent", "LastMessageReceived", PDRes.GetPropertyName("SMS.LastMessageReceived"), PDRes.GetPropertyDescription("SMS.LastMessageReceived"));
            // Uses the SMS.DriverOnOff keys, so it shows the same display name and description as
            // DriverOnOff.
            this.AddPropertyDescription("SMSComponent", "SpDriverOnOff", PDRes.GetPropertyName("SMS.DriverOnOff"), PDRes.GetPropertyDescription("SMS.DriverOnOff"));
            this.AddPropertyDescription("SMSComponent", "SimPin", PDRes.GetPropertyName("SMS.SimPin"), PDRes.GetPropertyDescription("SMS.SimPin"));
            this.AddPropertyDescription("SMSComponent", "HwState", PDRes.GetPropertyName("SMS.HwState"), PDRes.GetPropertyDescription("SMS.HwState"));
            this.AddPropertyDescription("SMSComponent", "HwInfo", PDRes.GetPropertyName("SMS.HwInfo"), PDRes.GetPropertyDescription("SMS.HwInfo"));
            this.AddPropertyDescription("SMSComponent", "Serial", PDRes.GetPropertyName("SMS.Serial"), PDRes.GetPropertyDescription("SMS.Serial"));
            this.AddPropertyDescription("SMSComponent", "Imei", PDRes.GetPropertyName("SMS.Imei"), PDRes.GetPropertyDescription("SMS.Imei"));
            this.AddPropertyDescription("SMSComponent", "NetworkConnected", PDRes.GetPropertyName("SMS.NetworkConnected"), PDRes.GetPropertyDescription("SMS.NetworkConnected"));
            this.AddPropertyDescription("SMSComponent", "NetworkState", PDRes.GetPropertyName("SMS.NetworkState"), PDRes.GetPropertyDescription("SMS.NetworkState"));
            this.AddPropertyDescription("SMSComponent", "ValidPin", PDRes.GetPropertyName("SMS.ValidPin"), PDRes.GetPropertyDescription("SMS.ValidPin"));
            this.AddPropertyDescription("SMSComponent", "RSSI", PDRes.GetPropertyName("SMS.SignalStrength"), PDRes.GetPropertyDescription("SMS.SignalStrength"));
            this.AddPropertyDescription("SMSComponent", "SignalSecondary", PDRes.GetPropertyName("SMS.SignalSecondary"), PDRes.GetPropertyDescription("SMS.SignalSecondary"));
            this.AddPropertyDescription("SMSComponent", "ClearResendList", PDRes.GetPropertyName("SMS.ClearResendList"), PDRes.GetPropertyDescription("SMS.ClearResendList"));
            this.AddPropertyDescription("SMSComponent", "ExternalNotification", PDRes.GetPropertyName("SMS.ExternalNotification"), PDRes.GetPropertyDescription("SMS.ExternalNotification"));
            this.SortProperties();
        }

        private void SortProperties()
        {
            // AddBasicProperties runs before the SMS-specific entries are listed.
            this.AddBasicProperties();

            // The settings names go in as ServiceConfig, Recipients, Channels, DriverOnOff, the
            // reverse of the order in which the first three were described.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServiceConfig");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Recipients");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
