/*
 * Connects configuration changes and incoming shared-property values of the MQTT client component
 * to its channel state and its publishing path. TriggerValue routes each changed property by
 * internal name to a setter. The setter converts the value and stores it in a _Property_ field.
 * For settings that shape topics, it also pushes the value into the channel list and rebuilds the
 * channel maps through FillChannelMap. The shared-property and gateway handlers find the target
 * channel by topic map, BACnet object map or SPID map, encode the value and pass the bytes to
 * AddToProcessQueue; profile field updates are also batched per channel and rendered as JSON
 * later. AfterLoad prepares the SPIDs, settings and maps that these handlers read.
 */
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Resources;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.Common;
using MQTTnet.Protocol;
using System.Linq;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.MqttClient;
using HelperFunctions = Sydefen.Definitions.MqttClient.HelperFunctions;
using Sydefen.Component.Definitions;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        #region Common

        /// <summary>
        /// Runs once the component's properties are loaded. A channel whose Name matches a shared
        /// property's internal name takes that property's SPID; a channel with no match keeps its
        /// current SPID. The connection, profiles, base topic and append-name flag are copied into
        /// the channel list before FillChannelMap is called, so the map is built from the current
        /// settings. TriggerChannelsChanged repeats this same order.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (var channel in _Property_Channels.Values)
            {
                var sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                    channel.SPID = sp.SPID;
            }
            // DriverActivated gates HandleDriverConnect and the three SpHandler_ methods below, so
            // it is restored here from the stored on/off property.
            DriverActivated = _Property_DriverOnOff;
            _Property_Channels.Connection = _Property_Connection;
            _Property_Channels._Profiles = _Property_Profiles;
            _Property_Channels.TopicBase = _Property_BaseTopic;
            _Property_Channels.AddNameToTopic = _Property_AppendNameToTopic;
            FillChannelMap();
            RuntimeValuesLoad();
        }
        #endregion

        #region TriggerProperties

        /// <summary>
        /// The base class gets the first chance to handle the property. This component matches the
        /// name against its own properties only when the base class returns false. An unknown name
        /// leaves bReturn false, and this method leaves errorMessage unchanged. Names are compared
        /// exactly and are case-sensitive, so "basetopic" would not reach TriggerBaseTopic.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bReturn = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bReturn)
            {
                // Several internal names differ from the fields they set. "ConnectionList" feeds
                // the additional connections and "PayloadProfiles" the profiles. "AddNameToTopic"
                // sets _Property_AppendNameToTopic, and "StartIgnoreMessagesDelay" sets
                // _Property_StartupIgnoreDuration.
                if (sInternalPropertyName == "Channels")
                    bReturn = TriggerChannelsChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "ConnectionList")
                    bReturn = TriggerConnectionChannelsChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "PayloadProfiles")
                    bReturn = TriggerProfiles(value, ref errorMessage);
                else if (sInternalPropertyName == "Connection")
                    bReturn = TriggerConnection(value, ref errorMessage);
                else if (sInternalPropertyName == "LastWill")
                    bReturn = TriggerLastWill(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    bReturn = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "BaseTopic")
                    bReturn = TriggerBaseTopic(value, ref errorMessage);
                else if (sInternalPropertyName == "AddNameToTopic")
                    bReturn = TriggerAddNameToTopic(value, ref errorMessage);
                else if (sInternalPropertyName == "PublishAllTopicsOnReconnect")
                    bReturn = TriggerPublishAllTopicsOnReconnect(value, ref errorMessage);
                else if (sInternalPropertyName == "DisableCyclicHeartbeat")
                    bReturn = TriggerCyclicHeartbeat(value, ref errorMessage);
                else if (sInternalPropertyName == "StartIgnoreMessagesDelay")
                    bReturn = TriggerStartIgnoreMessagesDelay(value, ref errorMessage);
                else if (sInternalPropertyName == "DisableSubscriptionDebugMessages")
                    bReturn = TriggerDisableSubscriptionDebugMessages(value, ref errorMessage);
                else if (sInternalPropertyName == "DisablePublicationDebugMessages")
                    bReturn = TriggerDisablePublicationDebugMessages(value, ref errorMessage);
                else if (sInternalPropertyName == "DisableReceivedDebugMessages")
                    bReturn = TriggerDisableReceivedDebugMessages(value, ref errorMessage);
                else if (sInternalPropertyName == "DirectUpdateJson")
                    bReturn = TriggerDirectUpdateJson(value, ref errorMessage);
                else if (sInternalPropertyName == "CytezaQueueSize")
                    bReturn = TriggerCytezaQueueSize(value, ref errorMessage);
                else if (sInternalPropertyName == "CytezaDelay")
                    bReturn = TriggerCytezaDelay(value, ref errorMessage);
            }
            return bReturn;
        }

        /// <summary>
        /// The simple triggers all follow one pattern: convert, store, return true. If conversion
        /// throws, the exception is traced, its message is copied to ErrorMessage and false is
        /// returned, so the previous value stays. Convert.ToInt32 turns null into 0, rounds
        /// fractions to the nearest even number and throws OverflowException outside the Int32
        /// range.
        /// </summary>
        private bool TriggerCytezaQueueSize(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_CytezaQueuesize = Convert.ToInt32(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Follows the same conversion rules as TriggerCytezaQueueSize. The value is only stored;
        /// nothing here reconfigures anything already running.
        /// </summary>
        private bool TriggerCytezaDelay(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_CytezaDelay = Convert.ToInt32(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bool values and numbers, where any non-zero number is true. It
        /// also accepts the strings "True" and "False" in any case. Other strings such as "1" throw
        /// FormatException and end in the catch.
        /// </summary>
        private bool TriggerDirectUpdateJson(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DirectUpdateJson = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Stores a flag only, with the same Convert.ToBoolean rules as TriggerDirectUpdateJson.
        /// </summary>
        private bool TriggerDisableSubscriptionDebugMessages(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DisableSubscriptionDebugMessages = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Stores a flag only, with the same Convert.ToBoolean rules as TriggerDirectUpdateJson.
        /// </summary>
        private bool TriggerDisablePublicationDebugMessages(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DisablePublicationDebugMessages = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Stores a flag only, with the same Convert.ToBoolean rules as TriggerDirectUpdateJson.
        /// </summary>
        private bool TriggerDisableReceivedDebugMessages(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DisableReceivedDebugMessages = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Convert.ToInt16 limits the stored duration to -32768..32767. For example, 40000 throws
        /// OverflowException, the call returns false and the previous duration stays.
        /// </summary>
        private bool TriggerStartIgnoreMessagesDelay(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_StartupIgnoreDuration = Convert.ToInt16(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// The internal name is "DisableCyclicHeartbeat", so true means the heartbeat is disabled.
        /// </summary>
        private bool TriggerCyclicHeartbeat(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DisableCyclicHeartbeat = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Stores the reconnect publishing flag only; no publish is started from here.
        /// </summary>
        private bool TriggerPublishAllTopicsOnReconnect(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_PublishAllTopicsOnReconnect = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// The append-name flag is an input to topic construction, as the GetTopic call in
        /// PublishMessage shows. It is therefore pushed into the channel list and the maps are
        /// rebuilt. Without FillChannelMap, lookups by topic would keep using keys built from the
        /// old setting.
        /// </summary>
        private bool TriggerAddNameToTopic(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_AppendNameToTopic = Convert.ToBoolean(Value);
                _Property_Channels.AddNameToTopic = _Property_AppendNameToTopic;
                FillChannelMap();
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// PublishMessage reads _Property_BaseTopic directly, while the channel list keeps its own
        /// copy in TopicBase, so both are updated. FillChannelMap then rebuilds the topic-keyed
        /// maps.
        /// </summary>
        private bool TriggerBaseTopic(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_BaseTopic = Convert.ToString(Value);
                _Property_Channels.TopicBase = _Property_BaseTopic;
                FillChannelMap();
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// A value of another type throws InvalidCastException, which is reported through
        /// ErrorMessage. A null Value casts to null and is passed on to the trimmer. The result is
        /// whatever SetDynamicSharedPropertiesAdditionalConnections returns.
        /// </summary>
        private bool TriggerConnectionChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                MqttConnectionChannelList newList = (MqttConnectionChannelList)Value;
                bReturn = SetDynamicSharedPropertiesAdditionalConnections(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// The profile shared properties are reconciled first, and then the channel list is pointed
        /// at _Property_Profiles again. That reassignment runs even when the reconciliation returns
        /// false.
        /// </summary>
        private bool TriggerProfiles(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                DeviceProfileList newList = (DeviceProfileList)Value;
                bReturn = SetDynamicSharedPropertiesProfiles(newList);
                _Property_Channels._Profiles = _Property_Profiles;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }
        /// <summary>
        /// Stores the new last-will configuration only; no connection is touched here.
        /// </summary>
        public bool TriggerLastWill(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_LastWill = (MqttClientLastWill)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }
        /// <summary>
        /// The channel list holds its own reference to the connection config, so both references
        /// are updated together.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_Connection = (MqttClientConnectionConfig)Value;
                _Property_Channels.Connection = _Property_Connection;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Sets both the stored property and the live DriverActivated flag. The gated handlers
        /// therefore see the change on the next value they receive.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// The shared properties are reconciled first, with both newList and the current
        /// _Property_Channels passed in. The settings are then copied into the channel list and the
        /// maps rebuilt, in the same order as AfterLoad. The return value reflects only the
        /// reconciliation: if it fails, the settings and maps are still refreshed and false is
        /// returned. If the cast fails, none of these steps run.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                MqttClientChannelList newList = (MqttClientChannelList)Value;
                bReturn = SetDynamicSharedProperties(newList);
                _Property_Channels.Connection = _Property_Connection;
                _Property_Channels._Profiles = _Property_Profiles;
                _Property_Channels.TopicBase = _Property_BaseTopic;
                _Property_Channels.AddNameToTopic = _Property_AppendNameToTopic;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Returns true unless the trimmer throws. The exception is only traced and never reaches
        /// the trigger's ErrorMessage, so the caller sees false with no message.
        /// </summary>
        private bool SetDynamicSharedPropertiesAdditionalConnections(MqttConnectionChannelList newList)
        {
            bool dynamicPropertyUpdateSuccess = true;
            try
            {
                // Passes the component ID, the shared-property collection, the two
                // additional-broker handlers, the new and current connection lists and the
                // communication facade singleton.
                AdditionalConnectionsSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_ConnectAdditionalBroker,
                    SPHandler_ResetStatisticsAditionalBroker,
                    newList,
                    _Property_AdditionalConnections,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                dynamicPropertyUpdateSuccess = false;
            }
            return dynamicPropertyUpdateSuccess;
        }

        /// <summary>
        /// Same pattern for channels: four handlers are passed along with the new list, the current
        /// channels and the profiles. In this file, this call and the one in
        /// SetDynamicSharedPropertiesProfiles are the only places the SpHandler_ methods are handed
        /// out.
        /// </summary>
        private bool SetDynamicSharedProperties(MqttClientChannelList newList)
        {
            bool dynamicPropertyUpdateSuccess = true;
            try
            {
                MqttClientChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SpHandler_EncodedValueReceived,
                    SpHandler_RawPayloadReceived,
                    SpHandler_FieldValueReceived,
                    SpHandler_TriggerFieldDownlink,
                    newList,
                    _Property_Channels,
                    _Property_Profiles,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                dynamicPropertyUpdateSuccess = false;
            }
            return dynamicPropertyUpdateSuccess;
        }

        /// <summary>
        /// Same pattern for profiles. Only SpHandler_FieldValueReceived is passed, along with both
        /// the profile list and the channel list.
        /// </summary>
        private bool SetDynamicSharedPropertiesProfiles(DeviceProfileList newList)
        {
            bool dynamicPropertyUpdateSuccess = true;
            try
            {
                ProfilesSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SpHandler_FieldValueReceived,
                    newList,
                    _Property_Profiles,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                dynamicPropertyUpdateSuccess = false;
            }
            return dynamicPropertyUpdateSuccess;
        }

        #endregion

        #region SharedProperties

        /// <summary>
        /// Unlike the other gateway handlers, this one does no map lookup. It builds a temporary
        /// channel with CodingType Undefined and Publish set, taking the topic from the packet name
        /// with every '#' replaced by '/'. For example, "plant#pump1" is queued under
        /// "plant/pump1". This handler does not go through HandleDriverConnect, so the
        /// DriverActivated and connection checks made there are not applied.
        /// </summary>
        private void SpDriverConnectCommonGatewayRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket dataObject = value as DriverConnectNetPacket;
                // Values that are not DriverConnectNetPacket are ignored without a trace.
                if (dataObject is null)
                {
                    return;
                }
                string name = dataObject.Name;
                object objValue = dataObject.Value;
                MqttClientChannel channel = new MqttClientChannel() { CodingType = CodingTypes.Undefined, Topic = name.Replace("#", "/"), Publish = true };
                // Only the raw bytes from EncodeValue are used; its second out value is discarded.
                Helper.EncodeValue(channel, objValue, out byte[] raw, out _);
                AddToProcessQueue(channel, raw);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Looks the data point up in a three-level map: device instance, then object type, then
        /// object instance. Points with no channel are dropped. A matched value is mirrored to the
        /// channel's _Value shared property and forwarded only when ValueChanged reports a change
        /// for "DecodedValue", so a repeated, unchanged value sends nothing.
        /// </summary>
        private void SpDriverConnectBacnetClientRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket dataObject = value as DriverConnectNetPacket;
                if (dataObject is null)
                {
                    return;
                }
                string name = dataObject.Name;
                Sydefen.Definitions.BacNetClient.DriverInterconnectObject dataPoint = dataObject.Value as Sydefen.Definitions.BacNetClient.DriverInterconnectObject;


                // Each level is checked with ContainsKey before it is indexed, so a missing key
                // drops the point instead of throwing KeyNotFoundException.
                if (_mapBacnetClientObjectToChannel.ContainsKey(dataPoint.DeviceInstanceNumber) &&
                    _mapBacnetClientObjectToChannel[dataPoint.DeviceInstanceNumber].ContainsKey(dataPoint.ObjectType) &&
                    _mapBacnetClientObjectToChannel[dataPoint.DeviceInstanceNumber][dataPoint.ObjectType].ContainsKey(dataPoint.ObjectInstanceNumber))
                {
                    MqttClientChannel channel = _mapBacnetClientObjectToChannel[dataPoint.DeviceInstanceNumber][dataPoint.ObjectType][dataPoint.ObjectInstanceNumber];
                    if (channel.ValueChanged("DecodedValue", dataPoint.Value))
                    {
                        // The _Value property name is built from the channel name and topic with
                        // the same helper call that the fallback search in
                        // SpHandler_EncodedValueReceived compares against.
                        string valueSpName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                        SharedProperty spValue = SharedProperties.GetSharedPropertyByInternalName(valueSpName);
                        if (spValue != null)
                        {
                            spValue.SendValue(dataPoint.Value);
                        }
                        // The gateway enum passed here is stored on the channel through
                        // SetGatewayData in HandleDriverConnect.
                        HandleDriverConnect(channel, dataPoint.Value, Sydefen.Definitions.Common.Gateways.BacNetClient);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the BACnet client handler, but the map has two levels: object type, then
        /// object instance, with no device level.
        /// </summary>
        private void SpDriverConnectBacnetServerRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket dataObject = value as DriverConnectNetPacket;
                if (dataObject is null)
                {
                    return;
                }
                string name = dataObject.Name;
                Sydefen.Definitions.BacNetServer.DriverInterconnectObject dataPoint = dataObject.Value as Sydefen.Definitions.BacNetServer.DriverInterconnectObject;

                if (_mapBacnetServerObjectToChannel.ContainsKey(dataPoint.ObjectType) && _mapBacnetServerObjectToChannel[dataPoint.ObjectType].ContainsKey(dataPoint.ObjectInstanceNumber))
                {
                    MqttClientChannel channel = _mapBacnetServerObjectToChannel[dataPoint.ObjectType][dataPoint.ObjectInstanceNumber];
                    if (channel.ValueChanged("DecodedValue", dataPoint.Value))
                    {
                        string valueSpName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                        SharedProperty spValue = SharedProperties.GetSharedPropertyByInternalName(valueSpName);
                        if (spValue != null)
                        {
                            spValue.SendValue(dataPoint.Value);
                        }
                        HandleDriverConnect(channel, dataPoint.Value, Sydefen.Definitions.Common.Gateways.BacNetServer);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Modbus names carry '#' where topics have '/'. For example, "hall#temp" is looked up as
        /// "hall/temp" in _mapTopicToChannel. Values are forwarded only on change, as in the BACnet
        /// handlers.
        /// </summary>
        private void SpDriverConnectModbusRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket dataObject = value as DriverConnectNetPacket;
                if (dataObject is null)
                {
                    return;
                }
                string name = dataObject.Name.Replace("#", "/");

                if (_mapTopicToChannel.ContainsKey(name))
                {
                    MqttClientChannel channel = _mapTopicToChannel[name];
                    if (channel.ValueChanged("DecodedValue", dataObject.Value))
                    {
                        string valueSpName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                        SharedProperty spValue = SharedProperties.GetSharedPropertyByInternalName(valueSpName);
                        if (spValue != null)
                        {
                            spValue.SendValue(dataObject.Value);
                        }
                        HandleDriverConnect(channel, dataObject.Value, Sydefen.Definitions.Common.Gateways.Modbus);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the Modbus handler, with '.' instead of '#' as the separator, plus a timed
        /// repeat path for unchanged values.
        /// </summary>
        private void SpDriverConnectCytezaRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket dataObject = value as DriverConnectNetPacket;
                if (dataObject is null)
                {
                    return;
                }
                // CYTEZA group addresses use '.' as a separator and map to topics with '/'.
                string name = dataObject.Name.Replace(".", "/");

                if (_mapTopicToChannel.ContainsKey(name))
                {
                    MqttClientChannel channel = _mapTopicToChannel[name];
                    // CYTEZA values are forwarded when they change, and also when the same value
                    // repeats after the 500 timeout on "CytezaValue". Repeated telegrams therefore
                    // still reach the broker, at most once per timeout. The timestamp is refreshed
                    // just below so the timeout restarts.
                    if (channel.ValueChanged("DecodedValue", dataObject.Value) || channel.ValueChangeTimedOut("CytezaValue", 500))
                    {
                        // This runs whether the value changed or only timed out, so a fresh change
                        // also starts a new timeout window.
                        channel.SetTimeStamp("CytezaValue");
                        string valueSpName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                        SharedProperty spValue = SharedProperties.GetSharedPropertyByInternalName(valueSpName);
                        if (spValue != null)
                        {
                            spValue.SendValue(dataObject.Value);
                        }
                        HandleDriverConnect(channel, dataObject.Value, Sydefen.Definitions.Common.Gateways.CYTEZA);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Drops the value while the driver is off. It also drops it once initialization is done
        /// and there is no primary connection. Before _initializationDone is set, values still pass
        /// without a primary connection and are queued. The gateway data is stored on the channel
        /// before encoding, and the raw bytes then go to AddToProcessQueue.
        /// </summary>
        private void HandleDriverConnect(MqttClientChannel channel, object value, Sydefen.Definitions.Common.Gateways gw)
        {
            try
            {
                if (!DriverActivated || (_primaryMqttConnection is null && _initializationDone))
                {
                    return;
                }
                if (channel is not null)
                {
                    channel.SetGatewayData(gw, value);
                    Helper.EncodeValue(channel, value, out byte[] raw, out _);
                    AddToProcessQueue(channel, raw);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Decodes the outgoing bytes with ConvertValue through a MessageReceivedArgs filled as if
        /// the message had been received, and stores the result as the channel's DecodedValue. It
        /// then publishes to the primary broker and to each additional broker with the channel's
        /// QoS and retain flag. A channel with Publish false still gets DecodedValue saved but
        /// sends nothing; a null raw or an empty topic skips both steps.
        /// </summary>
        void PublishMessage(MqttClientChannel channel, byte[] raw)
        {
            string topic = channel.GetTopic(_Property_BaseTopic, _Property_AppendNameToTopic);

            MqttClientWrapper.MessageReceivedArgs dummy = new MqttClientWrapper.MessageReceivedArgs();
            dummy.payload = raw;
            // The empty-array fallback only keeps GetString from receiving null. A null raw is
            // still rejected by the check below.
            dummy.payloadString = System.Text.Encoding.UTF8.GetString(raw ?? new byte[] { });
            var val = ConvertValue(channel, dummy);


            if (channel is not null && !string.IsNullOrEmpty(topic) && raw is not null)
            {
                channel.SaveValue("DecodedValue", val);
                if (channel.Publish)
                {
                    // The ValuePublished timestamp is taken before any broker call is made.
                    channel.SetTimeStamp("ValuePublished");
                    _primaryMqttConnection.Publish(topic, raw, channel.Qos, channel.Retain);
                    foreach (MqttClientWrapper wrapper in _additionalMqttConnections.Values)
                    {
                        wrapper.Publish(topic, raw, channel.Qos, channel.Retain);
                    }
                }
            }
        }
        /// <summary>
        /// Publishes plain text as UTF-8 with QoS AtLeastOnce and retain off to the primary broker
        /// and to each additional broker, regardless of any channel settings.
        /// </summary>
        void PublishMessage(string topic, string text)
        {
            _primaryMqttConnection.Publish(topic, System.Text.Encoding.UTF8.GetBytes(text), MqttQualityOfServiceLevel.AtLeastOnce, retain: false);
            foreach (MqttClientWrapper wrapper in _additionalMqttConnections.Values)
            {
                wrapper.Publish(topic, System.Text.Encoding.UTF8.GetBytes(text), MqttQualityOfServiceLevel.AtLeastOnce, retain: false);
            }
        }

        /// <summary>
        /// Recovers the topic from the shared property's name: the text before the last "_Payload",
        /// with any trailing " (name)" suffix removed and '#' replaced by '/'. For example,
        /// "site#meter (Meter A)_Payload" becomes "site#meter (Meter A)", then "site#meter", then
        /// "site/meter". If the map has no such topic, the channels are scanned for one whose
        /// generated _Payload name equals the property name.
        /// </summary>
        private void SpHandler_RawPayloadReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || (_primaryMqttConnection is null && _initializationDone))
            {
                return;
            }
            // Values that are not data-point values are ignored. The cast below expects a
            // byte-array data point.
            if (SydefenValueChecker.IsDataPointValue(value))
            {
                var payloadDatapoint = (Sydefen.Definitions.DataPoint.DataPointByteArrayValue)value;
                MqttClientChannel channel = null;
                string topic = "";
                int lastIndex = sharedProperty.Name.LastIndexOf("_Payload");
                string topicMaybeWithName = sharedProperty.Name.Substring(0, lastIndex);
                if (topicMaybeWithName.EndsWith(")") && topicMaybeWithName.Contains(" ("))
                {
                    lastIndex = topicMaybeWithName.LastIndexOf(" (");
                    topic = topicMaybeWithName.Substring(0, lastIndex);
                }
                else
                {
                    topic = topicMaybeWithName;
                }
                topic = topic.Replace("#", "/");
                if (_mapTopicToChannel.ContainsKey(topic))
                {
                    channel = _mapTopicToChannel[topic];
                }
                if (channel is null)
                {
                    foreach (var c in _Property_Channels.Values)
                    {
                        string sName = HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Payload");
                        if (sName.Equals(sharedProperty.Name))
                        {
                            channel = c;
                            break;
                        }
                    }
                }
                if (channel is not null)
                {
                    // The first byte of the data point is skipped, and only the bytes from index 1
                    // onward are sent. For example, a 5-byte Data array gives a 4-byte raw
                    // payload.
                    byte[] raw = new byte[payloadDatapoint.Data.Length - 1];
                    Array.Copy(payloadDatapoint.Data, 1, raw, 0, payloadDatapoint.Data.Length - 1);

                    // For channels coded as LORA_HEX_CHIRPSTACK, the bytes are wrapped in JSON:
                    // Base64 text under "payload_raw", with "port":1 and "confirmed":false. For
                    // example, raw bytes {0x01, 0x02} become {"port":1, "confirmed":false,
                    // "payload_raw":"AQI="}.
                    if (channel.CodingType == CodingTypes.LORA_HEX_CHIRPSTACK)
                    {
                        string payload = Convert.ToBase64String(raw);
                        string port = $@"""port"":{1}";
                        string confirmed = $@"""confirmed"":false";
                        string format = $@"{{{port}, {confirmed}, ""payload_raw"":""{payload}""}}";
                        raw = System.Text.Encoding.UTF8.GetBytes(format);
                    }
                    AddToProcessQueue(channel, raw);
                }
            }
        }

        /// <summary>
        /// Uses the same topic recovery as SpHandler_RawPayloadReceived, but with the "_Value"
        /// suffix. The value is encoded by the channel's rules and queued. It is also passed to
        /// SendObjectToDriverGateways, so a value written to the shared property takes both the
        /// broker path and the gateway path.
        /// </summary>
        private void SpHandler_EncodedValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || (_primaryMqttConnection is null && _initializationDone))
            {
                return;
            }
            MqttClientChannel channel = null;
            string topic = "";
            // LastIndexOf finds the final "_Value", so a topic that itself contains "_Value" keeps
            // it. For example, "a_Value#b_Value" gives "a_Value#b".
            int lastIndex = sharedProperty.Name.LastIndexOf("_Value");
            string topicMaybeWithName = sharedProperty.Name.Substring(0, lastIndex);
            if (topicMaybeWithName.EndsWith(")") && topicMaybeWithName.Contains(" ("))
            {
                lastIndex = topicMaybeWithName.LastIndexOf(" (");
                topic = topicMaybeWithName.Substring(0, lastIndex);
            }
            else
            {
                topic = topicMaybeWithName;
            }
            topic = topic.Replace("#", "/");
            if (_mapTopicToChannel.ContainsKey(topic))
            {
                channel = _mapTopicToChannel[topic];
            }
            if (channel is null)
            {
                foreach (var c in _Property_Channels.Values)
                {
                    string sName = HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Value");
                    if (sName.Equals(sharedProperty.Name))
                    {
                        channel = c;
                        break;
                    }
                }
            }
            if (channel is not null)
            {
                Helper.EncodeValue(channel, value, out byte[] raw, out _);
                AddToProcessQueue(channel, raw);
                SendObjectToDriverGateways(channel, value);
            }
        }

        /// <summary>
        /// Finds the channel, profile field and field name through _SpToChannelAndProfileFieldMap,
        /// keyed by the property's SPID ID. Properties not in that map return at once.
        /// </summary>
        private void SpHandler_FieldValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || (_primaryMqttConnection is null && _initializationDone))
            {
                return;
            }
            MqttClientChannel channel = null;
            DeviceProfile field = null;
            string fieldName = "";
            if (_SpToChannelAndProfileFieldMap.ContainsKey(sharedProperty.SPID.ID))
            {
                channel = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].channel;
                field = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].profileFieldChannel;
                fieldName = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].fieldName;
            }
            else
            {
                return;
            }
            // Numeric input is divided by the field's Factor first. For example, 250 with Factor
            // 10 becomes 25.0.
            if (SydefenValueChecker.IsNumeric(value))
            {
                value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) / field.Factor;
            }
            // The scaled value is then narrowed to the field's declared type: Int32 through
            // SydefenValueConverter, UInt32 through Convert.ToUInt32. Any other declared type
            // keeps the value as it is after scaling.
            if (field.Type.DataType == Sydefen.Definitions.TypeSurrogate.Create(typeof(int).FullName).DataType)
            {
                value = SydefenValueConverter.ConvertToInt32(value);
            }
            else if (field.Type.DataType == Sydefen.Definitions.TypeSurrogate.Create(typeof(UInt32).FullName).DataType)
            {
                value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            // The field value is stored and the channel queued for delayed JSON rendering before
            // the publish decision below.
            channel.SetFieldValue(fieldName, value);
            StartJsonGenerationDelayed(channel);
            // The parent is the profile with the channel's ProfileId and ParentId -1, and its
            // AutoTrigger flag is the one checked below.
            DeviceProfile parent = null;
            foreach (DeviceProfile profile in _Property_Profiles.Values)
            {
                if (channel.ProfileId.Equals(profile.ProfileId) && profile.ParentId == -1)
                {
                    parent = profile;
                    break;
                }
            }
            // If the profile has no entry in _ProfileFields, AllFieldValuesSet receives null.
            List<string> fields = _ProfileFields.ContainsKey(channel.ProfileId) ? _ProfileFields[channel.ProfileId] : null;
            // Publishes when this field is a trigger field. It also publishes when the parent has
            // AutoTrigger and AllFieldValuesSet holds for the profile's field list. After
            // TriggerPublisByProfile, the current fields JSON is sent immediately, in addition to
            // the delayed send.
            if (field.UseAsTrigger || (parent is not null && parent.AutoTrigger && channel.AllFieldValuesSet(fields)))
            {
                TriggerPublisByProfile(channel);
                var json = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"));
                if (json is not null)
                {
                    json.SendValue(channel.GetFieldValueJsonString());
                }
            }

        }

        /// <summary>
        /// Adds the channel at most once under the set's lock, then starts the timer outside the
        /// lock. Calling Start on a System.Timers.Timer that is already running does not restart
        /// its interval. Because the set holds each channel only once, a burst of field changes on
        /// one channel gives one JSON send for that channel per elapse.
        /// </summary>
        private void StartJsonGenerationDelayed(MqttClientChannel channel)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    if (!_channelsToGenerateJsonFor.Contains(channel))
                    {
                        _channelsToGenerateJsonFor.Add(channel);
                    }
                }
                catch { }
            }
            delayTimerJsonGeneration.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread. The lock keeps
        /// StartJsonGenerationDelayed from changing the set during the loop. Only properties with
        /// NETID above 0 receive the JSON, and the set is cleared afterwards, so each channel is
        /// rendered once per batch.
        /// </summary>
        private void DelayTimerJsonGeneration_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    foreach (var channel in _channelsToGenerateJsonFor)
                    {
                        var json = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"));
                        if (json is not null && json.NETID > 0)
                        {
                            json.SendValue(channel.GetFieldValueJsonString());
                        }
                    }
                    _channelsToGenerateJsonFor.Clear();
                }
                catch { }
            }
        }

        #endregion

        #region ISydefenComponent

        /// <summary>
        /// Reads the stored on/off property again after the base class turns on, so DriverActivated
        /// follows the configuration rather than being forced to true.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp runs on a separate task that is not awaited, so base.TurnOff proceeds on the
        /// caller's thread without waiting for it.
        /// </summary>
        public override void TurnOff()
        {
            var taskInitializeConnection = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }
        /// <summary>
        /// As in TurnOff, CleanUp is started on a task that is not awaited before base.Dispose
        /// runs.
        /// </summary>
        public override void Dispose()
        {
            var taskInitializeConnection = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }


        #endregion
    }
}
