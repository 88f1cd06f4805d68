/*
 * Turns the MQTT client component's internal shared-property names into localized display names,
 * and tears down its connections and outputs when simulation is switched off. GetAdditionalInfo
 * matches the end of a name against a fixed chain of suffixes. It builds the display text either
 * through TranslateDynSpName, for per-topic suffixes that start with an underscore, or by
 * replacing a suffix token with a resource string. It then swaps folder tokens and copies the
 * result onto the shared property. SimulationOff starts CleanUp on a background task, and CleanUp
 * raises StopRequested, clears master-broker tracking, detaches and closes the connections, stops
 * the queue thread and sends null to the status outputs.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Resources;
using Sydefen.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        #region GetAdditionalInfo

        /// <summary>
        /// Fills spinf.DisplayName for the shared property named spName and mirrors it onto the
        /// live SharedProperty, if one exists. The branches are else-if, so only the first matching
        /// suffix in the chain is applied. The two folder-token replacements below run afterwards
        /// whichever suffix matched, and also when none did.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name, or no info object to fill, means there is nothing to
            // translate, and no shared property is touched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // The property is looked up before translation. It may be null, in which case only
            // spinf receives the display name.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            //Translate the DisplayName
            try
            {
                // Underscore suffixes belong to per-topic values, and each branch hands the whole
                // name to TranslateDynSpName, which cuts at the last underscore. For example,
                // "Temp_Value" becomes "Temp#" followed by the resource text for
                // MqttClient.SpNameSuffix_Value.
                if (spName.EndsWith("_Value"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Value", "MqttClient.SpNameSuffix_Value");
                }
                else if (spName.EndsWith("_Payload"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Payload", "MqttClient.SpNameSuffix_RawPayload");
                }
                else if (spName.EndsWith("_Timestamp"))
                {
                    // A name such as "X_TtnMetaGatewaysTimestamp" does not end in "_Timestamp",
                    // because the character before Timestamp is 's'. It therefore passes this
                    // branch and reaches its own branch further down.
                    spinf.DisplayName = TranslateDynSpName(spName, "_Timestamp", "MqttClient.SpNameSuffix_TimeStamp");
                }
                else if (spName.EndsWith("_Qos"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_Qos", "MqttClient.SpNameSuffix_Qos");
                }
                else if (spName.EndsWith("_TtnDeviceId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnDeviceId", "MqttClient.SpNameSuffix_TTN_DeviceId");
                }
                else if (spName.EndsWith("_TtnAppId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnAppId", "MqttClient.SpNameSuffix_TTN_AppId");
                }
                else if (spName.EndsWith("_TtnSerial"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnSerial", "MqttClient.SpNameSuffix_TTN_Serial");
                }
                else if (spName.EndsWith("_TtnPort"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnPort", "MqttClient.SpNameSuffix_TTN_Port");
                }
                else if (spName.EndsWith("_TtnCounter"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnCounter", "MqttClient.SpNameSuffix_TTN_Counter");
                }
                else if (spName.EndsWith("_TtnPayloadRawString"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadRawString", "MqttClient.SpNameSuffix_TTN_PayloadRawString");
                }
                else if (spName.EndsWith("_TtnPayloadRawBytes"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadRawBytes", "MqttClient.SpNameSuffix_TTN_PayloadRawBytes");
                }
                else if (spName.EndsWith("_TtnPayloadFields"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnPayloadFields", "MqttClient.SpNameSuffix_TTN_PayloadFields");
                }
                else if (spName.EndsWith("_TtnMetaTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaTime", "MqttClient.SpNameSuffix_TTN_Meta_Time");
                }
                else if (spName.EndsWith("_TtnMetaFrequency"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaFrequency", "MqttClient.SpNameSuffix_TTN_Meta_Frequency");
                }
                else if (spName.EndsWith("_TtnMetaModulation"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaModulation", "MqttClient.SpNameSuffix_TTN_Meta_Modulation");
                }
                else if (spName.EndsWith("_TtnMetaDataRate"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaDataRate", "MqttClient.SpNameSuffix_TTN_Meta_DataRate");
                }
                else if (spName.EndsWith("_TtnMetaAirTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaAirTime", "MqttClient.SpNameSuffix_TTN_Meta_AirTime");
                }
                else if (spName.EndsWith("_TtnMetaCodingRate"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaCodingRate", "MqttClient.SpNameSuffix_TTN_Meta_CodingRate");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysCount"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysCount", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Count");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysId", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Id");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysTrusted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTrusted", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Trusted");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysTimestamp"))
                {
                    // A name ending in "GatewaysTimestamp" never ends in "GatewaysTime", so this
                    // branch and the next never compete for the same name.
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTimestamp", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Timestamp");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysTime"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysTime", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Time");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysChannel"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysChannel", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Channel");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysRsi"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysRsi", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Rssi");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysSnr"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysSnr", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Snr");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysRfChain"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysRfChain", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_RfChain");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysLatitude"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysLatitude", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Latitude");
                }
                else if (spName.EndsWith("_TtnMetaGatewaysLongitude"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TtnMetaGatewaysLongitude", "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Longitude");
                }

                else if (spName.EndsWith("_TriggerPayloadFileds"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_TriggerPayloadFileds", "MqttClient.SpNameSuffix_TriggerPayloadFileds");
                }
                else if (spName.EndsWith("_FieldsCurrentJson"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "_FieldsCurrentJson", "MqttClient.SpNameSuffix_FieldsCurrentJson");
                }
                else if (spName.EndsWith("SpNameSuffixState"))
                {
                    // Status suffixes without a leading underscore are translated in place.
                    // string.Replace swaps the token for the resource text and keeps the rest, so
                    // "Broker2SpNameSuffixState" becomes "Broker2" plus the localized state label.
                    // Replace swaps every occurrence of the token, not only the trailing one.
                    spinf.DisplayName = spName.Replace("SpNameSuffixState", PDRes.GetString("MqttClient.SpNameSuffixState"));
                }
                else if (spName.EndsWith("SpNameSuffixUptime"))
                {
                    // A name ending in "SpNameSuffixUptimeFormatted" does not end in
                    // "SpNameSuffixUptime", so it falls through to the next branch instead of
                    // stopping here.
                    spinf.DisplayName = spName.Replace("SpNameSuffixUptime", PDRes.GetString("MqttClient.SpNameSuffixUptime"));
                }
                else if (spName.EndsWith("SpNameSuffixUptimeFormatted"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixUptimeFormatted", PDRes.GetString("MqttClient.SpNameSuffixUptimeFormatted"));
                }
                else if (spName.EndsWith("SpNameSuffixEnable"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixEnable", PDRes.GetString("MqttClient.SpNameSuffixEnable"));
                }
                else if (spName.EndsWith("SpNameSuffixIsMasterBroker"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixIsMasterBroker", PDRes.GetString("MqttClient.SpNameSuffixIsMasterBroker"));
                }
                else if (spName.EndsWith("SpNameSuffixReset"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixReset", PDRes.GetString("MqttClient.SpNameSuffixReset"));
                }

                else if (spName.EndsWith("SpNameSuffix_publishedCountDay"))
                {
                    // These are traffic counters for published and received messages and bytes,
                    // for the current day, hour and minute and in total. Each token maps to its
                    // own NumberOf resource key.
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountDay", PDRes.GetString("MqttClient.NumberOfPublishedMessagesCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedCountHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountHour", PDRes.GetString("MqttClient.NumberOfPublishedMessagesCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedCountMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountMinute", PDRes.GetString("MqttClient.NumberOfPublishedMessagesCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedCountTotal"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountTotal", PDRes.GetString("MqttClient.NumberOfPublishedMessagesTotal"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesDay", PDRes.GetString("MqttClient.NumberOfPublishedBytesCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesHour", PDRes.GetString("MqttClient.NumberOfPublishedBytesCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesMinute", PDRes.GetString("MqttClient.NumberOfPublishedBytesCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesTotal"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesTotal", PDRes.GetString("MqttClient.NumberOfPublishedBytesTotal"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountDay", PDRes.GetString("MqttClient.NumberOfReceivedMessagesCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountHour", PDRes.GetString("MqttClient.NumberOfReceivedMessagesCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountMinute", PDRes.GetString("MqttClient.NumberOfReceivedMessagesCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountTotal"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountTotal", PDRes.GetString("MqttClient.NumberOfReceivedMessagesTotal"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesDay", PDRes.GetString("MqttClient.NumberOfReceivedBytesCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesHour", PDRes.GetString("MqttClient.NumberOfReceivedBytesCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesMinute", PDRes.GetString("MqttClient.NumberOfReceivedBytesCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesTotal"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesTotal", PDRes.GetString("MqttClient.NumberOfReceivedBytesTotal"));
                }

                else if (spName.EndsWith("SpNameSuffix_publishedCountLastDay"))
                {
                    // These "Last" variants cover the same counters for the previous day, hour and
                    // minute. Matching uses EndsWith, so a name ending in "_publishedCountLastDay"
                    // never matches the "_publishedCountDay" branch above.
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountLastDay", PDRes.GetString("MqttClient.NumberOfPublishedMessagesLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedCountLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountLastHour", PDRes.GetString("MqttClient.NumberOfPublishedMessagesLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedCountLastMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedCountLastMinute", PDRes.GetString("MqttClient.NumberOfPublishedMessagesLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesLastDay", PDRes.GetString("MqttClient.NumberOfPublishedBytesLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesLastHour", PDRes.GetString("MqttClient.NumberOfPublishedBytesLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_publishedBytesLastMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_publishedBytesLastMinute", PDRes.GetString("MqttClient.NumberOfPublishedBytesLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountLastDay", PDRes.GetString("MqttClient.NumberOfReceivedMessagesLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountLastHour", PDRes.GetString("MqttClient.NumberOfReceivedMessagesLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedCountLastMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedCountLastMinute", PDRes.GetString("MqttClient.NumberOfReceivedMessagesLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesLastDay", PDRes.GetString("MqttClient.NumberOfReceivedBytesLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesLastHour", PDRes.GetString("MqttClient.NumberOfReceivedBytesLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffix_receivedBytesLastMinute"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffix_receivedBytesLastMinute", PDRes.GetString("MqttClient.NumberOfReceivedBytesLastMinute"));
                }

                // Folder tokens can sit anywhere in the name, so they are found with Contains and
                // replaced inside the display name already built. This works because both
                // translation styles above keep the part of the name before the suffix. If no
                // suffix matched, DisplayName is whatever spinf already held.
                if (spName.Contains("SpNameFolderAdditionalConnections"))
                {
                    // If DisplayName is still null here, Replace throws, and the empty catch below
                    // ends translation without any trace.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderAdditionalConnections", PDRes.GetString("MqttClient.SpNameFolderAdditionalConnections"));
                }

                if (spName.Contains("SpNameFolderFields"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderFields", PDRes.GetString("MqttClient.SpNameFolderFields"));
                }
            }
            catch (Exception) { }

            // Only a non-empty result is pushed to the live property, so a failed translation
            // never blanks its current DisplayName.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Builds a per-topic display name from everything before the last underscore, a '#'
        /// separator, and the localized text for resKeySuffix. The cut point comes from LastIndexOf
        /// alone. For "Dev_TtnMetaGatewaysId" the prefix is "Dev", and the result is "Dev#" plus
        /// the resource text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string ret;
            try
            {
                int sensPos = spName.LastIndexOf(@"_", StringComparison.Ordinal);
                // Callers only pass names ending in an underscore suffix, so sensPos is at least
                // 0. A name without any underscore would give -1, make Substring throw, and land
                // in the catch.
                ret = spName.Substring(0, sensPos) + '#';
                // The '#' and the resource text are appended to the prefix in that order, so the
                // separator always sits between the topic part and the translated label.
                ret += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // On failure the untranslated internal name is returned and the exception text is
                // traced. The caller has already rejected empty names, so it still gets a
                // non-empty display name.
                ret = spName;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Cleanup is handed to a thread-pool task and not awaited, so base.SimulationOff runs at
        /// once and may finish before the connections are closed. Exceptions inside CleanUp are
        /// caught there, so they do not fault the task.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is sampled here so the elapsed milliseconds can be logged when cleanup
            // ends.
            int cleanUpStart = Environment.TickCount;
            try
            {
                // This is set first, so any loop or handler that checks StopRequested sees the
                // stop before the connections below are torn down.
                StopRequested = true;

                // All three master-broker fields are reset together, so no master broker stays
                // recorded after cleanup.
                _lastMasterGuid = Guid.Empty;
                primaryWasMaster = null;
                _currentMaster = null;

                // The periodic timer is unregistered by its guid before the connections close.
                if (_cyclicTimerProvider != null)
                    _cyclicTimerProvider.UnregisterRegisterTimer(_secondTimerGuid);

                if (_primaryMqttConnection != null)
                {
                    // Handlers are detached before Close, so events raised while the connection
                    // shuts down do not reach this component's handlers.
                    _primaryMqttConnection.OnDebug -= OnDebug;
                    _primaryMqttConnection.OnConnectionChanged -= OnConnectionChanged;
                    _primaryMqttConnection.OnMessageReceived -= OnMessageReceived;
                    _primaryMqttConnection.OnMessagePublished -= OnMessagePublished;
                    _primaryMqttConnection.Close(true);
                    _primaryMqttConnection = null;
                }

                // Sending null clears the state, uptime, formatted uptime and master-broker
                // outputs of the primary connection. Each is sent only if that output exists.
                if (_spOutState != null)
                    _spOutState.SendValue(null);
                if (_spOutUptime != null)
                    _spOutUptime.SendValue(null);
                if (_spOutUptimeFormatted != null)
                    _spOutUptimeFormatted.SendValue(null);
                if (_spOutPrimaryIsMasterBroker != null)
                    _spOutPrimaryIsMasterBroker.SendValue(null);


                // The queue thread is aborted only while its working flag is set, and the
                // reference is cleared in either case.
                if (_CytezaQueueThreadWorking && _CytezaQueueThread != null)
                {
                    _CytezaQueueThread.Abort();
                }
                _CytezaQueueThread = null;

                //Clean up the additional mqtt clients
                foreach (Guid connectionGuid in _additionalMqttConnections.Keys)
                {
                    // The client is read per key. A null entry skips the close step, but its
                    // channel outputs below are still cleared.
                    MqttClientWrapper client = _additionalMqttConnections[connectionGuid];
                    if (client != null)
                    {
                        // As with the primary connection, the four handlers are removed before
                        // Close so that shutdown events do not reach this component.
                        client.OnDebug -= OnDebug;
                        client.OnConnectionChanged -= OnConnectionChanged;
                        client.OnMessageReceived -= OnMessageReceived;
                        client.OnMessagePublished -= OnMessagePublished;
                        client.Close(true);
                        client = null;
                    }
                    // Outputs of an additional connection are found by name:
                    // GetAdditionalConnectionsSpName receives the channel name and one status
                    // suffix token. These are the same tokens that GetAdditionalInfo translates
                    // for display.
                    if (_additionalMqttConnectionChannels.ContainsKey(connectionGuid))
                    {
                        MqttConnectionChannel ch = _additionalMqttConnectionChannels[connectionGuid];
                        if (ch != null)
                        {
                            //Send null to all output data
                            SharedProperty spUptime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(ch.Name, "SpNameSuffixUptime"));
                            // Each output is cleared only if it is present, so a channel missing
                            // one of the five outputs does not stop the others from being cleared.
                            if (spUptime != null)
                                spUptime.SendValue(null);
                            SharedProperty spUptimeFormatted = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(ch.Name, "SpNameSuffixUptimeFormatted"));
                            if (spUptimeFormatted != null)
                                spUptimeFormatted.SendValue(null);
                            SharedProperty spIsMasterBroker = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(ch.Name, "SpNameSuffixIsMasterBroker"));
                            if (spIsMasterBroker != null)
                                spIsMasterBroker.SendValue(null);
                            SharedProperty spEnable = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(ch.Name, "SpNameSuffixEnable"));
                            if (spEnable != null)
                                spEnable.SendValue(null);
                            SharedProperty spState = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetAdditionalConnectionsSpName(ch.Name, "SpNameSuffixState"));
                            if (spState != null)
                                spState.SendValue(null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception skips the remaining steps and is logged at info level with only
                // its message. The timing log and debug message below still run.
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + e.Message);
            }
            // The elapsed time is the difference between two Environment.TickCount readings, in
            // milliseconds.
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - cleanUpStart)));

            // This message is reported after the timing log, whether or not cleanup threw.
            PrintMessageToDebugSp("Clean up done.", false, false, 1);
        }
    }
}
