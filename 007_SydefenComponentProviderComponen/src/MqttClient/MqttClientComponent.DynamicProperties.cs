/*
 * Registers the MQTT client component's shared properties when its dynamic properties are
 * initialized, after the base class has registered its own. Each additional broker connection gets
 * a set of properties: an enable switch and a reset trigger with handlers, and read-only state,
 * uptime and traffic counters. Each channel then gets value, payload and metadata properties whose
 * types and handlers depend on the channel's coding type. A channel with a profile id also gets
 * one property per profile field, plus a downlink trigger and a current-fields JSON property.
 * `_ProfilesById` is built between the two loops because the field-name lookup in the channel loop
 * reads it.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttClient;
using Sydefen.Utils;
using Sydefen.Utils.Elements;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Packets;
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using MQTTnet.Protocol;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttCommon;
using System.Security.Authentication;
using MQTTnet.Diagnostics;
using System.Security.Cryptography.X509Certificates;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        /// <summary>
        /// Every property is registered under the value of `GetID`. The names come from the helper
        /// functions, so two properties clash only if a helper returns the same string for
        /// different inputs.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base registration runs first, so the component's common properties exist before
            // the MQTT-specific ones are added.
            base.InitDynamicProperties();

            // The loop runs once per configured additional connection. Every name for a connection
            // is built from its `Name` and a fixed suffix key, so each connection gets its own
            // complete copy of the set below. With no additional connections the loop does nothing
            // and only channel properties are added.
            foreach (MqttConnectionChannel additionalConnection in _Property_AdditionalConnections.Values)
            {
                // This is the only property in the connection set that accepts an incoming bool.
                // Writes to it go to `SPHandler_ConnectAdditionalBroker`, and it also exposes a
                // bool value.
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixEnable"), typeof(bool), new Type[1] { typeof(bool) }, SPHandler_ConnectAdditionalBroker, null, true, false);
                // State, uptime (a long), formatted uptime (a string) and the master-broker flag
                // pass no receiving types and no handler. They are outputs that other parts of the
                // component must set.
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixState"), typeof(bool), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixUptime"), typeof(long), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixUptimeFormatted"), typeof(string), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixIsMasterBroker"), typeof(bool), null, null, null, true, false);
                // The reset property has no value type of its own. It exists only to accept a
                // write of any object, which is routed to
                // `SPHandler_ResetStatisticsAditionalBroker`.
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffixReset"), null, new Type[1] { typeof(object) }, SPHandler_ResetStatisticsAditionalBroker, null, true, false);

                // Each traffic statistic is an int, registered for the current day, hour and
                // minute and as a running total. Eight published properties and eight received
                // properties cover counts and bytes. None of them accepts writes.
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountTotal"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesTotal"), typeof(int), null, null, null, true, false);

                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountTotal"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesTotal"), typeof(int), null, null, null, true, false);

                // The "Last" variants hold values for the previous day, hour and minute. There are
                // twelve, covering published and received counts and bytes, and all are outputs
                // with no handler. They use the same trailing arguments (`true, false`) as the
                // rest of the connection set, whereas every channel property below passes `false,
                // false`.
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountLastDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountLastHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedCountLastMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesLastDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesLastHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_publishedBytesLastMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountLastDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountLastHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedCountLastMinute"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesLastDay"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesLastHour"), typeof(int), null, null, null, true, false);
                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttCommon.HelperFunctions.GetAdditionalConnectionsSpName(additionalConnection.Name, "SpNameSuffix_receivedBytesLastMinute"), typeof(int), null, null, null, true, false);
            }

            // The profile lookup must be assigned here, before the channel loop.
            // `DeviceProfiles_GetAllSpNamesForProfileChannel` receives `_ProfilesById` for each
            // matching profile further down.
            _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_Profiles);

            // Each channel is handled independently. Its names come from
            // `GetSpNameFromChannelName` using the channel's `Name`, its `Topic` and a suffix, so
            // a channel's properties vary with both its name and its topic.
            foreach (MqttClientChannel channel in _Property_Channels.Values)
            {
                // Create topic SPs based on channel's coding type.
                if (channel.CodingType == CodingTypes.ChirpstackV3)
                {
                    // For ChirpstackV3 channels, value, payload, timestamp and QoS are outputs
                    // only. With no receiving types or handlers, nothing written to these
                    // properties reaches the encoded-value or raw-payload handlers, unlike the
                    // other two branches.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"), typeof(DataPointByteArrayValue), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"), typeof(DateTime), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"), typeof(byte), null, null, null, false, false);
                }
                else if (channel.CodingType == CodingTypes.Raw)
                {
                    // Raw channels get only `_Value` and `_Payload`, with no timestamp or QoS
                    // properties. Both have a null value type and act purely as inputs: a string
                    // goes to `SpHandler_EncodedValueReceived`, and a byte-array value goes to
                    // `SpHandler_RawPayloadReceived`.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"), null, new Type[1] { typeof(string) }, SpHandler_EncodedValueReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"), null, new Type[1] { typeof(DataPointByteArrayValue) }, SpHandler_RawPayloadReceived, null, false, false);
                }
                else
                {
                    // Any other coding type takes its value types from the channel itself.
                    // `GetTypeSending()` supplies the exposed type, and `GetTypeReceiving()`
                    // supplies the accepted types, which are routed to
                    // `SpHandler_EncodedValueReceived`. The property is therefore both readable
                    // and writable.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"), channel.GetTypeSending(), channel.GetTypeReceiving(), SpHandler_EncodedValueReceived, null, false, false);
                    // Here the payload is both an output and an input of
                    // `DataPointByteArrayValue`, sharing the raw-payload handler with Raw
                    // channels. Timestamp and QoS are added as outputs, matching ChirpstackV3.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"), typeof(DataPointByteArrayValue), new Type[1] { typeof(DataPointByteArrayValue) }, SpHandler_RawPayloadReceived, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"), typeof(DateTime), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"), typeof(byte), null, null, null, false, false);
                }

                // A second ChirpstackV3 check adds the metadata outputs. These cover device and
                // application identifiers, port, raw payload as a string and as bytes, payload
                // fields, and radio and gateway details. None of them has a handler, so they
                // change only when set elsewhere in the component.
                if (channel.CodingType == CodingTypes.ChirpstackV3)
                {
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnDeviceId"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnAppId"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnSerial"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPort"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawString"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawBytes"), typeof(DataPointByteArrayValue), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadFields"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaTime"), typeof(DateTime), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaFrequency"), typeof(float), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaModulation"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaDataRate"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaAirTime"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaCodingRate"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysCount"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysId"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTrusted"), typeof(bool), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysChannel"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRsi"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysSnr"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRfChain"), typeof(int), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLatitude"), typeof(float), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLongitude"), typeof(float), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTime"), typeof(string), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTimestamp"), typeof(long), null, null, null, false, false);
                }
                
                // Create field SPs
                if (!String.IsNullOrEmpty(channel.ProfileId))
                {
                    // The filter skips container profiles and keeps those whose `ProfileId` equals
                    // the channel's. `string.Equals` compares ordinally and is case-sensitive, so
                    // "Abc" does not match "abc". If several profiles match, each one contributes
                    // its fields. If none match, the loop does nothing, but the trigger and JSON
                    // properties below are still added.
                    var profiles = _Property_Profiles.Values.Where(N => N.IsContainer == false && N.ProfileId.Equals(channel.ProfileId));
                    foreach (DeviceProfile profile in profiles)
                    {
                        // The field names for one profile come from a helper that also receives
                        // `_ProfilesById`. The helper can therefore draw on other profiles besides
                        // the one being iterated.
                        List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, _ProfilesById);
                        foreach (string fieldName in spNames)
                        {
                            // Failures are contained per field. If registering one field throws,
                            // the exception is discarded and the loop moves on. The remaining
                            // fields, other profiles and the channel's trigger and JSON properties
                            // are still registered, but nothing records which field was skipped.
                            try
                            {
                                // Field names pass through `GetSpNameFromDeviceField` together
                                // with the whole channel object. Value types come from the
                                // profile, not the channel, so all fields of one profile share the
                                // same sending and receiving types. Incoming writes go to
                                // `SpHandler_FieldValueReceived`.
                                SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromDeviceField(channel, fieldName), profile.GetTypeSending(), profile.GetTypeReceiving(), SpHandler_FieldValueReceived, null, false, false);
                            }
                            catch { }
                        }                       
                    }

                    // The trigger has no value type and accepts any object. Writing to it calls
                    // `SpHandler_TriggerFieldDownlink`. It is registered once per channel with a
                    // non-empty profile id, outside the profile loop, so it exists even when no
                    // profile matched.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TriggerPayloadFileds"), null, new Type[1] { typeof(object) }, SpHandler_TriggerFieldDownlink, null, false, false);

                    // The current-fields JSON is a read-only string output, registered under the
                    // same condition as the trigger. It has no handler, so its content is set
                    // elsewhere in the component.
                    SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.MqttClient.HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"), typeof(string), null, null, null, false, false);
                }
            }
        }
    }
}
