/*
 * Describes the ESPA slave component for the property grid: localized names and descriptions under
 * the "EspaSlaveComponent" key, a validation rule on SlaveId, a fixed order for the settings
 * group, and editor descriptor types from the Espa444 editor namespace. InitPropertyDescriptions
 * adds all descriptions and then calls SortProperties, so the order is set only after every entry
 * exists. EspaSlavePropertyEditorInfos is a separate static step whose
 * "EspaSlaveComponent.<property>" keys have to match the property names used here.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EspaSlave
{
    /// <summary>
    /// Registers grid texts and order for the ESPA slave link, including its sender channels.
    /// </summary>
    public class EspaSlaveComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region init

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // This entry is keyed by "EspaSlaveComponent", matching the sort order and editor
            // registration below for ChannelsAlarmSender.
            AddPropertyDescription("EspaSlaveComponent", "ChannelsAlarmSender", PDRes.GetPropertyName("Espa.ChannelsAlarmSender"), PDRes.GetPropertyDescription("Espa.ChannelsAlarmSender"), 0x408);
            // The receiver channels pass 0x008 where the sender channels pass 0x408, so the two
            // channel lists are registered with different values in that argument.
            AddPropertyDescription("EspaSlaveComponent", "ChannelsAlarmReceiver", PDRes.GetPropertyName("Espa.ChannelsAlarmReceiver"), PDRes.GetPropertyDescription("Espa.ChannelsAlarmReceiver"), 0x008);
            AddPropertyDescription("EspaSlaveComponent", "GroupBroadcastTriggersChannels", PDRes.GetPropertyName("Espa.GroupBroadcastTriggersChannels")
                                  , PDRes.GetPropertyDescription("Espa.GroupBroadcastTriggersChannels"));
            AddPropertyDescription("EspaSlaveComponent", "ComPort", PDRes.GetPropertyName("Espa.ComPort"), PDRes.GetPropertyDescription("Espa.ComPort"));
            AddPropertyDescription("EspaSlaveComponent", "BaudRate", PDRes.GetPropertyName("Espa.BaudRate"), PDRes.GetPropertyDescription("Espa.BaudRate"));
            AddPropertyDescription("EspaSlaveComponent", "DataBits", PDRes.GetPropertyName("Espa.DataBits"), PDRes.GetPropertyDescription("Espa.DataBits"));
            AddPropertyDescription("EspaSlaveComponent", "StopBits", PDRes.GetPropertyName("Espa.StopBits"), PDRes.GetPropertyDescription("Espa.StopBits"));
            AddPropertyDescription("EspaSlaveComponent", "Parity", PDRes.GetPropertyName("Espa.Parity"), PDRes.GetPropertyDescription("Espa.Parity"));
            // Autostart takes its text from the Espa.DriverOnOff resource keys rather than keys
            // named after itself.
            AddPropertyDescription("EspaSlaveComponent", "Autostart", PDRes.GetPropertyName("Espa.DriverOnOff"), PDRes.GetPropertyDescription("Espa.DriverOnOff"));
            // SlaveId passes 0 for the flag argument and an IntegerRangeValidationRule bounded by
            // 0 and 9 as the extra argument; a value such as 12 falls outside those bounds, while
            // 5 falls inside them.
            AddPropertyDescription("EspaSlaveComponent", "SlaveId", PDRes.GetPropertyName("Espa.SlaveId"), PDRes.GetPropertyDescription("Espa.SlaveId"),0, new Definitions.ValidationRules.IntegerRangeValidationRule(0, 9));
            AddPropertyDescription("EspaSlaveComponent", "MappingType", PDRes.GetPropertyName("Espa.MappingType"), PDRes.GetPropertyDescription("Espa.MappingType"));
            AddPropertyDescription("EspaSlaveComponent", "SendEndMessage", PDRes.GetPropertyName("Espa.SendEndMessage"), PDRes.GetPropertyDescription("Espa.SendEndMessage"));
            AddPropertyDescription("EspaSlaveComponent", "DebugInfo", PDRes.GetPropertyName("Espa.DebugInfo"), PDRes.GetPropertyDescription("Espa.DebugInfo"));
            AddPropertyDescription("EspaSlaveComponent", "DebugError", PDRes.GetPropertyName("Espa.DebugError"), PDRes.GetPropertyDescription("Espa.DebugError"));
            AddPropertyDescription("EspaSlaveComponent", "DebugMessageLog", PDRes.GetPropertyName("Espa.DebugMessageLog"), PDRes.GetPropertyDescription("Espa.DebugMessageLog"));
            // Active and the three debug entries above are described but left out of
            // SortProperties, so this class gives them no place in the settings order.
            AddPropertyDescription("EspaSlaveComponent", "Active", PDRes.GetPropertyName("Espa.Active"), PDRes.GetPropertyDescription("Espa.Active"));

            SortProperties();
        }

        #endregion // init

        #region methods

        private void SortProperties()
        {
            // Shared entries are added first, before the twelve ESPA settings below.
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChannelsAlarmSender");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChannelsAlarmReceiver");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "GroupBroadcastTriggersChannels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaudRate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DataBits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopBits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Parity");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SlaveId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MappingType");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendEndMessage");
            // Autostart is ordered after SendEndMessage although its description was added between
            // Parity and SlaveId, so the description order and the sort order are kept separately
            // here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
        }

        #endregion // methods
    }

    public class EspaSlavePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Editor

            // Channels
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.ChannelsAlarmSender", typeof(Editors.Espa444.EditorDescriptorChannelsAlarmSender));
            // Eight properties get editors: the two channel lists, the five serial-port settings,
            // and MappingType, which uses the channel-mapping descriptor.
            // GroupBroadcastTriggersChannels, Autostart, SlaveId, SendEndMessage, Active and the
            // debug entries get none from this method.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.ChannelsAlarmReceiver", typeof(Editors.Espa444.EditorDescriptorChannelsAlarmReceiver));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.ComPort", typeof(Editors.Espa444.EditorDescriptorComPort));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.BaudRate", typeof(Editors.Espa444.EditorDescriptorBaudRates));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.DataBits", typeof(Editors.Espa444.EditorDescriptorDataBits));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.StopBits", typeof(Editors.Espa444.EditorDescriptorStopBits));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.Parity", typeof(Editors.Espa444.EditorDescriptorParity));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("EspaSlaveComponent.MappingType", typeof(Editors.Espa444.EditorDescriptorChannelMapping));

        }
    }
}
