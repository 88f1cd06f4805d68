/*
 * Registers the MQTT client component's property descriptions and the order of its settings.
 * InitPropertyDescriptions first runs the base version, then adds one description per property
 * under the "MqttClientComponent" key. Each description gets a name and description text from
 * PDRes, a flag set, and, for three numeric settings, a range validation rule. Once every entry
 * exists it calls SortProperties, which runs AddBasicProperties and then passes sixteen settings
 * properties to AddToSortOrder. The property names used here also appear as plain strings in the
 * sort calls and in editor keys such as "MqttClientComponent.Channels", so a rename must be made
 * in each place.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.PropertyOrder;

namespace Sydefen.ComponentProvider.Descriptions.MqttClient
{
    /// <summary>
    /// Component type descriptions
    /// </summary>
    public class MqttClientComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initialize Driver Component property descriptions
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base version runs first so its setup happens before any MQTT entry is added. An
            // override does not call it on its own, so removing this line would skip whatever the
            // base class sets up.
            base.InitPropertyDescriptions();

            // Channels is the only entry flagged Exportable, which is combined here with
            // ExternalEditor. MqttClientPropertyEditorInfos registers
            // MqttClientChannelsEditorDescriptor under "MqttClientComponent.Channels", which is
            // the component key, a dot and this property name.
            AddPropertyDescription("MqttClientComponent", "Channels", PDRes.GetPropertyName("MqttClient.Channels"),
                PDRes.GetPropertyDescription("MqttClient.Channels"), PropertyDescriptionFlags.ExternalEditor
                    | PropertyDescriptionFlags.Exportable);

            // PayloadProfiles and ConnectionList also carry ExternalEditor. Each has an editor
            // descriptor registered under the matching "MqttClientComponent.<name>" key. The
            // payload profiles use the broker's ProfilesEditorDescriptor through an alias.
            AddPropertyDescription("MqttClientComponent", "PayloadProfiles", PDRes.GetPropertyName("MqttClient.PayloadProfiles"),
                PDRes.GetPropertyDescription("MqttClient.PayloadProfiles"), PropertyDescriptionFlags.ExternalEditor);

            // These DriverOnOff resource keys are also read for Sp_DriverOnOff further down, so
            // editing this text changes what both properties show.
            AddPropertyDescription("MqttClientComponent", "DriverOnOff", PDRes.GetPropertyName("MqttClient.DriverOnOff"),
                PDRes.GetPropertyDescription("MqttClient.DriverOnOff"), PropertyDescriptionFlags.None);

            // Connection has no flags here. Its editor, EditorDescriptorConnection, is registered
            // separately in MqttClientPropertyEditorInfos, as is EditorDescriptorLastWill for
            // LastWill.
            AddPropertyDescription("MqttClientComponent", "Connection", PDRes.GetPropertyName("MqttClient.Connection"),
                PDRes.GetPropertyDescription("MqttClient.Connection"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "ConnectionList", PDRes.GetPropertyName("MqttClient.ConnectionList"),
                PDRes.GetPropertyDescription("MqttClient.ConnectionList"), PropertyDescriptionFlags.ExternalEditor);

            AddPropertyDescription("MqttClientComponent", "LastWill", PDRes.GetPropertyName("MqttClient.LastWill"),
                PDRes.GetPropertyDescription("MqttClient.LastWill"), PropertyDescriptionFlags.None);


            AddPropertyDescription("MqttClientComponent", "AddNameToTopic", PDRes.GetPropertyName("MqttClient.AddNameToTopic"),
                PDRes.GetPropertyDescription("MqttClient.AddNameToTopic"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "BaseTopic", PDRes.GetPropertyName("MqttClient.BaseTopic"),
                PDRes.GetPropertyDescription("MqttClient.BaseTopic"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "PublishAllTopicsOnReconnect", PDRes.GetPropertyName("MqttClient.PublishAllTopicsOnReconnect"),
                PDRes.GetPropertyDescription("MqttClient.PublishAllTopicsOnReconnect"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "DisableCyclicHeartbeat", PDRes.GetPropertyName("MqttClient.DisableCyclicHeartbeat"),
                PDRes.GetPropertyDescription("MqttClient.DisableCyclicHeartbeat"), PropertyDescriptionFlags.None);

            // The three Disable...DebugMessages switches are registered together, and
            // SortProperties also passes them as one block.
            AddPropertyDescription("MqttClientComponent", "DisableSubscriptionDebugMessages", PDRes.GetPropertyName("MqttClient.DisableSubscriptionDebugMessages"),
                PDRes.GetPropertyDescription("MqttClient.DisableSubscriptionDebugMessages"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "DisablePublicationDebugMessages", PDRes.GetPropertyName("MqttClient.DisablePublicationDebugMessages"),
                PDRes.GetPropertyDescription("MqttClient.DisablePublicationDebugMessages"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "DisableReceivedDebugMessages", PDRes.GetPropertyName("MqttClient.DisableReceivedDebugMessages"),
                PDRes.GetPropertyDescription("MqttClient.DisableReceivedDebugMessages"), PropertyDescriptionFlags.None);

            // DirectUpdateJson is described but is not passed to AddToSortOrder, unlike the topic
            // and debug-message flags registered around it.
            AddPropertyDescription("MqttClientComponent", "DirectUpdateJson", PDRes.GetPropertyName("MqttClient.DirectUpdateJson"),
                PDRes.GetPropertyDescription("MqttClient.DirectUpdateJson"), PropertyDescriptionFlags.None);

            // Only CytezaQueueSize, CytezaDelay and StartIgnoreMessagesDelay pass a validation
            // rule. This one gets the limits 100 and 50000. IntegerRangeValidationRule decides how
            // a value outside them is handled.
            AddPropertyDescription("MqttClientComponent", "CytezaQueueSize", PDRes.GetPropertyName("MqttClient.CytezaQueueSize"), PDRes.GetPropertyDescription("MqttClient.CytezaQueueSize"),
                PropertyDescriptionFlags.None, new IntegerRangeValidationRule(100, 50000));

            // The CYTEZA delay may range from 0 to 1000. Zero is allowed, so the delay can be
            // switched off completely.
            AddPropertyDescription("MqttClientComponent", "CytezaDelay", PDRes.GetPropertyName("MqttClient.CytezaDelay"), PDRes.GetPropertyDescription("MqttClient.CytezaDelay"),
                PropertyDescriptionFlags.None, 
                new IntegerRangeValidationRule(0, 1000));

            // This entry is keyed to "MqttClientComponent", and its name and description
            // resources come from the MqttClient set. Its range limits come from MiscValues.
            AddPropertyDescription("MqttClientComponent", "StartIgnoreMessagesDelay", PDRes.GetPropertyName("MqttClient.StartIgnoreMessagesDelay"),
                PDRes.GetPropertyDescription("MqttClient.StartIgnoreMessagesDelay"), PropertyDescriptionFlags.None, 
                new IntegerRangeValidationRule(MiscValues.StartupIgnoreDuration_Min, MiscValues.StartupIgnoreDuration_Max));


            // Debug, DebugVerbose and every entry registered after them, down to Reset, are never
            // passed to AddToSortOrder in SortProperties.
            AddPropertyDescription("MqttClientComponent", "Debug", PDRes.GetPropertyName("MqttClient.Debug"),
                PDRes.GetPropertyDescription("MqttClient.Debug"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "DebugVerbose", PDRes.GetPropertyName("MqttClient.DebugVerbose"),
                PDRes.GetPropertyDescription("MqttClient.DebugVerbose"), PropertyDescriptionFlags.None);


            AddPropertyDescription("MqttClientComponent", "PublishAll", PDRes.GetPropertyName("MqttClient.PublishAll"),
                PDRes.GetPropertyDescription("MqttClient.PublishAll"),
                PropertyDescriptionFlags.None);

            // CytezaQueueClear is listed next to CytezaQueuedObjects, so the command and the count it
            // acts on appear together.
            AddPropertyDescription("MqttClientComponent", "CytezaQueueClear", PDRes.GetPropertyName("MqttClient.CytezaQueueClear"),
                PDRes.GetPropertyDescription("MqttClient.CytezaQueueClear"), PropertyDescriptionFlags.None);

            // Like CytezaQueueClear, this entry has no validation rule. Among the Cyteza entries,
            // only CytezaQueueSize and CytezaDelay carry ranges.
            AddPropertyDescription("MqttClientComponent", "CytezaQueuedObjects", PDRes.GetPropertyName("MqttClient.CytezaQueuedObjects"),
                PDRes.GetPropertyDescription("MqttClient.CytezaQueuedObjects"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "PublishTopic", PDRes.GetPropertyName("MqttClient.PublishTopic"),
                PDRes.GetPropertyDescription("MqttClient.PublishTopic"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "State", PDRes.GetPropertyName("MqttClient.State"),
                PDRes.GetPropertyDescription("MqttClient.State"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "Uptime", PDRes.GetPropertyName("MqttClient.Uptime"),
                PDRes.GetPropertyDescription("MqttClient.Uptime"), PropertyDescriptionFlags.None);

            // Uptime and UptimeFormatted read separate resource keys, so each gets its own name
            // and description text.
            AddPropertyDescription("MqttClientComponent", "UptimeFormatted", PDRes.GetPropertyName("MqttClient.UptimeFormatted"),
                PDRes.GetPropertyDescription("MqttClient.UptimeFormatted"), PropertyDescriptionFlags.None);


            // Sp_DriverOnOff is a separate property name, but it reads the MqttClient.DriverOnOff
            // resources, so it shows the same text as DriverOnOff. To give it its own text, new
            // resource keys must be added and both calls here changed.
            AddPropertyDescription("MqttClientComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("MqttClient.DriverOnOff"),
                PDRes.GetPropertyDescription("MqttClient.DriverOnOff"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "MasterBroker", PDRes.GetPropertyName("MqttClient.MasterBroker"),
                PDRes.GetPropertyDescription("MqttClient.MasterBroker"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "PrimaryIsMasterBroker", PDRes.GetPropertyName("MqttClient.PrimaryIsMasterBroker"),
                PDRes.GetPropertyDescription("MqttClient.PrimaryIsMasterBroker"), PropertyDescriptionFlags.None);

            // The property is named "SpDriverConnect", but its resources use the
            // "SpDriverConnectCyteza" key. Renaming either one means keeping the other in step.
            AddPropertyDescription("MqttClientComponent", "SpDriverConnect", PDRes.GetPropertyName("MqttClient.SpDriverConnectCyteza"),
                PDRes.GetPropertyDescription("MqttClient.SpDriverConnectCyteza"), PropertyDescriptionFlags.None);

            // The Modbus and both BACnet connect entries read resource keys that match their
            // property names, unlike SpDriverConnect just above.
            AddPropertyDescription("MqttClientComponent", "SpDriverConnectModbus", PDRes.GetPropertyName("MqttClient.SpDriverConnectModbus"),
                PDRes.GetPropertyDescription("MqttClient.SpDriverConnectModbus"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "SpDriverConnectBacnetServer", PDRes.GetPropertyName("MqttClient.SpDriverConnectBacnetServer"),
                PDRes.GetPropertyDescription("MqttClient.SpDriverConnectBacnetServer"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "SpDriverConnectBacnetClient", PDRes.GetPropertyName("MqttClient.SpDriverConnectBacnetClient"),
                PDRes.GetPropertyDescription("MqttClient.SpDriverConnectBacnetClient"), PropertyDescriptionFlags.None);


            AddPropertyDescription("MqttClientComponent", "CommonGateway", PDRes.GetPropertyName("MqttClient.CommonGateway"),
                PDRes.GetPropertyDescription("MqttClient.CommonGateway"), PropertyDescriptionFlags.None);


            // The statistics counters come in four blocks of seven: published messages, received
            // messages, published bytes and received bytes. Each block uses the suffixes
            // LastMinute, LastHour, LastDay, CurrentMinute, CurrentHour, CurrentDay and Total.
            // That makes 28 entries, all flagged None and none placed by SortProperties.
            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesLastMinute", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesLastMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesLastMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesLastHour", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesLastHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesLastHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesLastDay", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesLastDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesLastDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesCurrentMinute", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesCurrentMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesCurrentMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesCurrentHour", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesCurrentHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesCurrentHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesCurrentDay", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesCurrentDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesCurrentDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedMessagesTotal", PDRes.GetPropertyName("MqttClient.NumberOfPublishedMessagesTotal"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedMessagesTotal"), PropertyDescriptionFlags.None);


            // The received-messages block repeats the seven suffixes in the same order as the
            // published block, so each received counter matches a published one with Received in
            // place of Published.
            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesLastMinute", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesLastMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesLastMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesLastHour", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesLastHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesLastHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesLastDay", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesLastDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesLastDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesCurrentMinute", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesCurrentMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesCurrentMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesCurrentHour", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesCurrentHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesCurrentHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesCurrentDay", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesCurrentDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesCurrentDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedMessagesTotal", PDRes.GetPropertyName("MqttClient.NumberOfReceivedMessagesTotal"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedMessagesTotal"), PropertyDescriptionFlags.None);


            // The byte counters follow the same seven-suffix pattern as the message counters,
            // first for published bytes and then for received bytes.
            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesLastMinute", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesLastMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesLastMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesLastHour", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesLastHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesLastHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesLastDay", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesLastDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesLastDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesCurrentMinute", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesCurrentMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesCurrentMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesCurrentHour", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesCurrentHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesCurrentHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesCurrentDay", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesCurrentDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesCurrentDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfPublishedBytesTotal", PDRes.GetPropertyName("MqttClient.NumberOfPublishedBytesTotal"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfPublishedBytesTotal"), PropertyDescriptionFlags.None);


            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesLastMinute", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesLastMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesLastMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesLastHour", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesLastHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesLastHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesLastDay", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesLastDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesLastDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesCurrentMinute", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesCurrentMinute"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesCurrentMinute"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesCurrentHour", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesCurrentHour"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesCurrentHour"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesCurrentDay", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesCurrentDay"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesCurrentDay"), PropertyDescriptionFlags.None);

            AddPropertyDescription("MqttClientComponent", "NumberOfReceivedBytesTotal", PDRes.GetPropertyName("MqttClient.NumberOfReceivedBytesTotal"),
                PDRes.GetPropertyDescription("MqttClient.NumberOfReceivedBytesTotal"), PropertyDescriptionFlags.None);

            // Reset is the last description registered, and SortProperties runs right after it.
            AddPropertyDescription("MqttClientComponent", "Reset", PDRes.GetPropertyName("MqttClient.Reset"), PDRes.GetPropertyDescription("MqttClient.Reset"),
                PropertyDescriptionFlags.None);

            // Sorting runs only after every AddPropertyDescription call, so each name passed to
            // AddToSortOrder has already been registered by that time.
            SortProperties();
        }

        /// <summary>
        /// Builds the settings-category order: AddBasicProperties runs first, then the sixteen MQTT
        /// client properties are added. A property registered above but not named here, such as a
        /// statistics counter, State or Reset, gets no position from this method.
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties runs before any MQTT entry, so whatever it adds goes into the
            // sort order ahead of the calls below.
            AddBasicProperties();

            // All sixteen calls use PropertyGroupRes.SETTINGS_CATEGORY_NAME. The connection
            // entries come first here, although Connection and ConnectionList were registered
            // after Channels, PayloadProfiles and DriverOnOff.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionList");

            // PayloadProfiles is passed before Channels, which reverses their registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PayloadProfiles");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LastWill");

            // The topic flags are passed in the order PublishAllTopicsOnReconnect, BaseTopic,
            // AddNameToTopic, which reverses the order in which they were registered.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishAllTopicsOnReconnect");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaseTopic");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AddNameToTopic");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisableCyclicHeartbeat");

            // StartIgnoreMessagesDelay is placed in this list, and its description is registered
            // under "MqttClientComponent".
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartIgnoreMessagesDelay");

            // The three debug-message switches follow StartIgnoreMessagesDelay as one block, in
            // the same order they were registered.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisableSubscriptionDebugMessages");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisablePublicationDebugMessages");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisableReceivedDebugMessages");

            // The CYTEZA queue settings are grouped together. DriverOnOff is placed last in the
            // settings category.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CytezaQueueSize");
            // CytezaDelay follows CytezaQueueSize, as in registration. These two and
            // StartIgnoreMessagesDelay, the three settings that carry range rules, are all placed
            // in this category.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CytezaDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
