/*
 * Builds the property list for the Espa master component. base.InitPropertyDescriptions supplies
 * the common properties. Each Espa property is then added under "EspaMasterComponent", with its
 * name and description read from PDRes under an "Espa." key, and two entries carry integer range
 * rules. SortProperties, called after every description exists, calls AddBasicProperties and then
 * orders fifteen of these properties in the settings category. Nine of the property names are also
 * registered with editor descriptors in EspaMasterPropertyEditorInfos, so names must match in both
 * files.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Resources;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EspaMaster
{
    /// <summary>
    /// Beschreibt die Eigenschaften der Espa444 Komponente und enthält. Generiert werden die Informationen jedoch aus der entsprechenden Definitionsdatei.
    /// </summary>
    public class EspaMasterComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Stellt die Eigenschaften der Komponente zusammen
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Grundeigenschaften
            base.InitPropertyDescriptions();
            
            // Spezifische Eigenschaften des Espa-Treibers
            AddPropertyDescription("EspaMasterComponent", "ChannelsAlarmSender", PDRes.GetPropertyName("Espa.ChannelsAlarmSender"), PDRes.GetPropertyDescription("Espa.ChannelsAlarmSender"), 1032);
            // ChannelsAlarmReceiver passes 8 and ChannelsAlarmSender passes 1032, the same pair of
            // values used by the first two EVIS entries.
            AddPropertyDescription("EspaMasterComponent", "ChannelsAlarmReceiver", PDRes.GetPropertyName("Espa.ChannelsAlarmReceiver"), PDRes.GetPropertyDescription("Espa.ChannelsAlarmReceiver"), 8);
            AddPropertyDescription("EspaMasterComponent", "PollSlaves", PDRes.GetPropertyName("Espa.PollSlaves"), PDRes.GetPropertyDescription("Espa.PollSlaves"));
            // Here ComPort has no range rule. Its values come through EditorDescriptorComPort
            // instead.
            AddPropertyDescription("EspaMasterComponent", "ComPort", PDRes.GetPropertyName("Espa.ComPort"), PDRes.GetPropertyDescription("Espa.ComPort"));
            AddPropertyDescription("EspaMasterComponent", "BaudRate", PDRes.GetPropertyName("Espa.BaudRate"), PDRes.GetPropertyDescription("Espa.BaudRate"));
            // DataBits, StopBits and Parity are described without rules. Each has its own editor
            // descriptor registered for "EspaMasterComponent.<name>".
            AddPropertyDescription("EspaMasterComponent", "DataBits", PDRes.GetPropertyName("Espa.DataBits"), PDRes.GetPropertyDescription("Espa.DataBits"));
            AddPropertyDescription("EspaMasterComponent", "StopBits", PDRes.GetPropertyName("Espa.StopBits"), PDRes.GetPropertyDescription("Espa.StopBits"));
            AddPropertyDescription("EspaMasterComponent", "Parity", PDRes.GetPropertyName("Espa.Parity"), PDRes.GetPropertyDescription("Espa.Parity"));
            // The property is named Autostart, but its texts come from the Espa.DriverOnOff key.
            // Look up or edit its label under that key.
            AddPropertyDescription("EspaMasterComponent", "Autostart", PDRes.GetPropertyName("Espa.DriverOnOff"), PDRes.GetPropertyDescription("Espa.DriverOnOff"));
            // MasterId reads the Espa.DeviceId texts and is bounded by 0 and 9, a single digit. A
            // value of 10 falls outside the rule.
            AddPropertyDescription("EspaMasterComponent", "MasterId", PDRes.GetPropertyName("Espa.DeviceId"), PDRes.GetPropertyDescription("Espa.DeviceId"), 0, new IntegerRangeValidationRule(0, 9));
            // PollingIntervall has no validation rule, unlike NoDataTimeout on the next line.
            AddPropertyDescription("EspaMasterComponent", "PollingIntervall", PDRes.GetPropertyName("Espa.PollingIntervall"), PDRes.GetPropertyDescription("Espa.PollingIntervall"));
            // NoDataTimeout is bounded by 1 and 10, so 0 and 11 are outside the rule.
            AddPropertyDescription("EspaMasterComponent", "NoDataTimeout", PDRes.GetPropertyName("Espa.NoDataTimeout"), PDRes.GetPropertyDescription("Espa.NoDataTimeout"), 0, new IntegerRangeValidationRule(1, 10));
            AddPropertyDescription("EspaMasterComponent", "GroupBroadcastTriggersChannels", PDRes.GetPropertyName("Espa.GroupBroadcastTriggersChannels"), PDRes.GetPropertyDescription("Espa.GroupBroadcastTriggersChannels"));
            AddPropertyDescription("EspaMasterComponent", "MappingType", PDRes.GetPropertyName("Espa.MappingType"), PDRes.GetPropertyDescription("Espa.MappingType"));
            AddPropertyDescription("EspaMasterComponent", "SendEndMessage", PDRes.GetPropertyName("Espa.SendEndMessage"), PDRes.GetPropertyDescription("Espa.SendEndMessage"));

            // The three debug entries and Active are described, but SortProperties gives them no
            // position.
            AddPropertyDescription("EspaMasterComponent", "DebugInfo", PDRes.GetPropertyName("Espa.DebugInfo"), PDRes.GetPropertyDescription("Espa.DebugInfo"));
            AddPropertyDescription("EspaMasterComponent", "DebugError", PDRes.GetPropertyName("Espa.DebugError"), PDRes.GetPropertyDescription("Espa.DebugError"));
            AddPropertyDescription("EspaMasterComponent", "DebugMessageLog", PDRes.GetPropertyName("Espa.DebugMessageLog"), PDRes.GetPropertyDescription("Espa.DebugMessageLog"));
            AddPropertyDescription("EspaMasterComponent", "Active", PDRes.GetPropertyName("Espa.Active"), PDRes.GetPropertyDescription("Espa.Active"));


            // SortProperties runs only after all descriptions are added, so every name it orders
            // is already present.
            SortProperties();

        }
        /// <summary>
        /// Sortiert die Eigenschaften entsprechend der gewünschten Anzeige.
        /// </summary>
        private void SortProperties()
        {
            // Grundeigenschaften
            AddBasicProperties();

            // Optionen
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChannelsAlarmSender");
            // The receiver channels follow the sender channels, and slave polling comes next.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChannelsAlarmReceiver");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PollSlaves");
            // PollingIntervall and NoDataTimeout are placed directly after PollSlaves and ahead of
            // the serial settings, unlike their declaration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PollingIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NoDataTimeout");
            // ComPort through Parity keep the serial-line parameters together in the displayed
            // settings.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaudRate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DataBits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopBits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Parity");
            // MasterId, MappingType, SendEndMessage and GroupBroadcastTriggersChannels follow the
            // serial block. The last two appear in reverse of their declaration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MasterId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MappingType");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendEndMessage");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "GroupBroadcastTriggersChannels");
            // Autostart, labelled with the DriverOnOff text, is always the final settings entry.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
        }
    }
}
