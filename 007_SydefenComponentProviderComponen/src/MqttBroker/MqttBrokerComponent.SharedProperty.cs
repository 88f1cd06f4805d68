/*
 * Turns values that arrive on shared properties into MQTT payloads, profile field updates and
 * status changes for the broker's channels. The value and payload handlers take the topic from the
 * shared-property name and look the channel up in _mapTopicToChannel. If that fails, they scan
 * _Property_Channels, then put bytes on the channel's process queue. The field handler stores a
 * profile field on its channel and batches JSON refreshes through _channelsToGenerateJsonFor and a
 * timer. It can also publish the fields as JSON through TriggerPublisByProfile. The remaining
 * handlers reset counters, quotas or retained storage, or map BACnet driver-connect objects to
 * channels and forward changed values.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade.Component;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttBroker;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Utils.Mqtt;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    public partial class MqttBrokerComponent
    {

        /// <summary>
        /// Takes a new value for a channel's "_Value" shared property. It encodes the value for the
        /// channel's coding type, queues the bytes for publishing, and passes the unencoded value
        /// on to the driver gateways.
        /// </summary>
        private void SpHandler_EncodedValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            // The value is dropped only when the broker instance is missing after initialization
            // has finished. Before initialization the value goes through.
            if (_mqtt == null && _initializationDone)
            {

                return;
            }

            MqttBrokerChannel channel = null;
            string topic = "";

            // The name is expected to be a topic with '#' for '/', an optional " (suffix)", then
            // "_Value". For example, "plant#hall1 (Temp)_Value" gives the root "plant#hall1
            // (Temp)", then "plant#hall1", then the topic "plant/hall1".
            int index = sharedProperty.Name.LastIndexOf("_Value");
            string rootOfInternalName = sharedProperty.Name.Substring(0, index);

            // A bracket part is cut only when the root ends in ')'. The cut is at the last " (",
            // so "a (b) (c)" keeps "a (b)".
            if (rootOfInternalName.EndsWith(")") && rootOfInternalName.Contains(" ("))
            {
                index = rootOfInternalName.LastIndexOf(" (");
                topic = rootOfInternalName.Substring(0, index);
            }
            else
                topic = rootOfInternalName;

            topic = topic.Replace("#", "/");
            if (_mapTopicToChannel.ContainsKey(topic))
            {
                channel = _mapTopicToChannel[topic];
            }

            if (channel == null)
            {
                // Fallback when the topic is not in the map: compare the name against the "_Value"
                // name that GetSpNameFromChannelName builds for each channel. The first match
                // wins.
                foreach (MqttBrokerChannel addChannel in _Property_Channels.Values)
                {
                    string sp = HelperFunctions.GetSpNameFromChannelName(addChannel.Name, addChannel.Topic, "_Value");
                    if (sp.Equals(sharedProperty.Name))
                    {
                        channel = addChannel;
                        break;
                        
                    }
                }
            }
            if (channel != null)
            {
                // Only raw goes on to the queue. valueString is used only inside EncodeValue.
                byte[] raw;
                string valueString;
                EncodeValue(channel, value, out raw, out valueString);

                AddToProcessQueue(channel, raw);

                // Gateways get the original value, not the one divided by Factor.
                SendObjectToDriverGateways(channel, value);

            }
        }

        /// <summary>
        /// Writes raw, and sometimes valueString, according to channel.CodingType. Numeric codings
        /// divide by channel.Factor first. The "...String" variants give text, which the closing
        /// step turns into UTF-8. The others give BitConverter bytes. For example, with Factor 10
        /// the value 235 becomes "23.5" under DecimalString and "23" under Int32String, because the
        /// cast to int drops the fraction.
        /// </summary>
        private void EncodeValue(MqttBrokerChannel channel, object value, out byte[] raw, out string valueString)
        {
            valueString = value.ToString();
            // When no branch fills raw, the UTF-8 text of valueString becomes the payload. Because
            // valueString starts as value.ToString(), coding types that are not listed publish
            // that text.
            raw = new byte[0];
            switch (channel.CodingType)
            {
                case CodingTypes.DecimalString:
                case CodingTypes.SingleBigEndian:

                    {
                        // Single precision is used, and InvariantCulture keeps '.' as the decimal
                        // separator in the text form.
                        Single valueToWork = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        valueToWork = (Single)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.DecimalString)
                        {
                            valueString = valueToWork.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Four bytes from BitConverter.GetBytes(float).
                            raw = BitConverter.GetBytes(valueToWork);
                        }
                    }
                    break;

                case CodingTypes.DoubleString:
                case CodingTypes.DoubleBigEndian:
                    {
                        // Same as the Single case with double precision: eight bytes in binary
                        // form.
                        double valueToWork = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        valueToWork = (double)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.DoubleString)
                        {
                            valueString = valueToWork.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            raw = BitConverter.GetBytes(valueToWork);
                        }
                    }
                    break;

                case CodingTypes.UInt32String:
                case CodingTypes.UInt32BigEndian:
                    {
                        // Convert.ToUInt32 throws OverflowException for negative or too-large
                        // inputs, and nothing in this method catches it.
                        uint valueToWork = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // The quotient is truncated by the cast, so 235 with Factor 10 gives 23.
                        valueToWork = (uint)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.UInt32String)
                        {
                            valueString = valueToWork.ToString();
                        }
                        else
                        {
                            raw = BitConverter.GetBytes(valueToWork);
                        }
                    }
                    break;

                case CodingTypes.UInt64String:
                case CodingTypes.UInt64BigEndian:
                    {
                        ulong valueToWork = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // Same truncation, for 64-bit unsigned values. The binary form is eight
                        // bytes.
                        valueToWork = (ulong)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.UInt64String)
                        {
                            valueString = valueToWork.ToString();
                        }
                        else
                        {
                            raw = BitConverter.GetBytes(valueToWork);
                        }
                    }
                    break;
                case CodingTypes.Int32String:
                case CodingTypes.Int32BigEndian:
                    {
                        int valueToWork = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // The cast truncates toward zero, so -235 with Factor 10 gives -23.
                        valueToWork = (int)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.Int32String)
                        {
                            valueString = valueToWork.ToString();
                        }
                        else
                        {
                            raw = BitConverter.GetBytes((int)valueToWork);
                        }
                    }
                    break;
                case CodingTypes.Int64String:
                case CodingTypes.Int64BigEndian:
                    {
                        long valueToWork = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        valueToWork = (long)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.Int64String)
                        {
                            valueString = valueToWork.ToString();
                        }
                        else
                        {
                            raw = BitConverter.GetBytes((long)valueToWork);
                        }
                    }
                    break;

                // Int8Byte publishes the byte's decimal text. Int8Short publishes the two bytes of
                // an Int16 that holds the byte value. Convert.ToByte throws for values outside
                // 0–255.
                case CodingTypes.Int8Byte:
                case CodingTypes.Int8Short:
                    {
                        Byte valueToWork = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                        valueToWork = (Byte)(valueToWork / channel.Factor);
                        if (channel.CodingType == CodingTypes.Int8Byte)
                        {
                            valueString = valueToWork.ToString();
                        }
                        else
                        {
                            raw = BitConverter.GetBytes((Int16)valueToWork);
                        }
                    }
                    break;

                // BitConverter.GetBytes(bool) yields a single byte, 1 for true and 0 for false.
                case CodingTypes.BoolRaw:
                    bool valueToWork1 = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                    raw = BitConverter.GetBytes(valueToWork1);
                    break;

                case CodingTypes.BoolString:
                    {
                        bool valueToWork4 = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (valueToWork4)
                        {
                            // A null or empty TrueString or FalseString falls back to "True" or
                            // "False" from bool.ToString().
                            valueString = string.IsNullOrEmpty(channel.TrueString) ? true.ToString() : channel.TrueString;
                        }
                        else
                        {
                            valueString = string.IsNullOrEmpty(channel.FalseString) ? false.ToString() : channel.FalseString;
                        }
                    }
                    break;

                case CodingTypes.String:
                case CodingTypes.StringList:
                    valueString = value.ToString();
                    break;

                case CodingTypes.ByteArray:
                    {
                        // The cast throws if value is not a DataPointByteArrayValue. Every element
                        // of Data after the first is copied. If Data has one element, raw stays
                        // empty, so the step below publishes value.ToString() instead.
                        DataPointByteArrayValue valueToWork3 = (DataPointByteArrayValue)value;
                        raw = new byte[valueToWork3.Data.Length - 1];
                        Array.Copy(valueToWork3.Data, 1, raw, 0, valueToWork3.Data.Length - 1);
                    }

                    break;
            }
            // Only when no branch produced binary bytes is raw taken from the UTF-8 text of a
            // non-empty valueString.
            if (raw.Length == 0 && !string.IsNullOrEmpty(valueString))
            {
                raw = Encoding.UTF8.GetBytes(valueString);
            }
      

        }

        /// <summary>
        /// Forwards a ready-made byte payload from a channel's "_Payload" shared property without
        /// any coding or Factor scaling. It finds the channel the same way as the value handler.
        /// </summary>
        private void SpHandler_RawPayloadReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return; 

            if (_mqtt == null && _initializationDone)
                return;

            // Values that SydefenValueChecker.IsDataPointValue rejects are ignored without a
            // message.
            if (SydefenValueChecker.IsDataPointValue(value))
            {
                DataPointByteArrayValue raw = (DataPointByteArrayValue)value;
                
                MqttBrokerChannel channel = null;
                string topic = "";

                int index = sharedProperty.Name.LastIndexOf("_Payload");
                string rootOfInternalName = sharedProperty.Name.Substring(0, index);

                if (rootOfInternalName.EndsWith(")") && rootOfInternalName.Contains(" ("))
                {
                    index = rootOfInternalName.LastIndexOf(" (");
                    topic = rootOfInternalName.Substring(0, index);
                }
                else
                    topic = rootOfInternalName;

                topic = topic.Replace("#", "/");
                if (_mapTopicToChannel.ContainsKey(topic))
                {
                    channel = _mapTopicToChannel[topic];
                }

                if (channel == null)
                {
                    foreach (MqttBrokerChannel addChannel in _Property_Channels.Values)
                    {
                        string sp = HelperFunctions.GetSpNameFromChannelName(addChannel.Name, addChannel.Topic, "_Payload");
                        if (sp.Equals(sharedProperty.Name))
                        {
                            channel = addChannel;
                            break;

                        }
                    }
                }
                if (channel != null)
                {
                    // The first element of Data is left out, as in the ByteArray coding, and the
                    // rest is queued as is.
                    byte[] tmpBa = new byte[raw.Data.Length-1];
                    Array.Copy(raw.Data, 1, tmpBa, 0, raw.Data.Length-1);
                    AddToProcessQueue(channel, tmpBa);
                }
            }
        }

        /// <summary>
        /// Stores a profile field value on the channel it belongs to. Numeric values are divided by
        /// the profile's Factor and converted to int or uint when the profile type asks for it. A
        /// delayed JSON refresh is then scheduled, and the fields are published at once when the
        /// profile is a trigger or its top-level profile auto-triggers with all fields set.
        /// </summary>
        private void SpHandler_FieldValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            MqttBrokerChannel channel = null;
            DeviceProfile profile = null;

            string profilFieldName = "";

            // Searches channels against non-container profiles with the same ProfileId, and
            // compares each of the profile's field names, turned into a shared-property name, with
            // the incoming name. profile is reassigned for each candidate, so after a hit it holds
            // the profile whose field matched.
            foreach (MqttBrokerChannel tmpChannel in _Property_Channels.Values)
            {
                foreach (DeviceProfile tmpProfile in _Property_Profiles.Values)
                {
                    if (!tmpProfile.IsContainer)
                    {
                        if (tmpProfile.ProfileId.Equals(tmpChannel.ProfileId))
                        {
                            List<string> spNameList = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(
                                tmpProfile, _ProfilesById);
                            profile = tmpProfile;
                            foreach (string spName in spNameList)
                            {
                                if (HelperFunctions.GetSpNameFromDeviceField(tmpChannel, spName).Equals(sharedProperty.Name))
                                {
                                    profilFieldName = spName;
                                    channel = tmpChannel;
                                    break;
                                }
                            }
                            if (channel != null)
                                break;
                        }
                    }
                }
                if (channel != null)
                    break;
            }

            if (channel == null)
                return;

            // For example, 235 with Factor 10 becomes the double 23.5. The checks below may then
            // turn it back into an int or uint.
            if (SydefenValueChecker.IsNumeric(value))
            {
                value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) / profile.Factor;
            }

            if (profile.Type.DataType == TypeSurrogate.Create(typeof(int).FullName).DataType)
                value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToInt32(value);
            else if (profile.Type.DataType == TypeSurrogate.Create(typeof(uint).FullName).DataType)
                value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            channel.SetFieldValue(profilFieldName, value);

            // Ordinary field writes refresh the "_FieldsCurrentJson" property only through the
            // delayed timer pass.
            StartJsonGenerationDelayed(channel);


            // The top-level profile is the one with the channel's ProfileId and ParentId -1. Only
            // its AutoTrigger flag counts.
            DeviceProfile parent = null;
            foreach (DeviceProfile search in _Property_Profiles.Values)
            {
                if(channel.ProfileId.Equals(search.ProfileId) && search.ParentId == -1)
                {
                    parent = search;
                    break;
                }
            }

            // This is null when no field list is stored for the ProfileId, and it is passed on
            // unchanged.
            List<string> profileFields = _ProfileFields.ContainsKey(channel.ProfileId) ? _ProfileFields[channel.ProfileId] : null;
            // Because && short-circuits, AllFieldValuesSet runs only when a top-level profile
            // exists and has AutoTrigger set.
            if (profile.UseAsTrigger || (parent != null && parent.AutoTrigger &&
                channel.AllFieldValuesSet(profileFields)))
            {
                // TriggerPublisByProfile may discard field values after publishing, so the JSON
                // sent next shows the state after that discard.
                TriggerPublisByProfile(channel);
                SharedProperty tmpSp = SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"));

                if (tmpSp != null)
                    tmpSp.SendValue(channel.GetFieldValueJsonString());
            }
        }

        /// <summary>
        /// Adds the channel to the pending set under the shared lock and starts the timer. Channels
        /// added before the timer fires are handled in one pass.
        /// </summary>
        private void StartJsonGenerationDelayed(MqttBrokerChannel channel)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    // The Contains check keeps each channel in the list once, so a burst of writes
                    // leads to one JSON send per channel.
                    if (!_channelsToGenerateJsonFor.Contains(channel))
                        _channelsToGenerateJsonFor.Add(channel);
                }
                catch
                { }
            }
            delayTimerJsonGeneration.Start();
        }

        /// <summary>
        /// Under the same lock, sends each pending channel's current field JSON. The send happens
        /// only when its "_FieldsCurrentJson" property exists and has NETID &gt; 0. The list is
        /// then emptied. If a send throws, the catch skips Clear, so the channels stay pending for
        /// the next elapse.
        /// </summary>
        private void DelayTimerJsonGeneration_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    foreach (MqttBrokerChannel channel in _channelsToGenerateJsonFor)
                    {
                        SharedProperty tmpSp = SharedProperties.GetSharedPropertyByInternalName(
                        HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"));

                        if (tmpSp != null)
                            if (tmpSp.NETID > 0)
                                tmpSp.SendValue(channel.GetFieldValueJsonString());
                    }
                    _channelsToGenerateJsonFor.Clear();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Publishes a channel's field JSON on request. The channel is found by its
        /// "_TriggerPayloadFileds" shared-property name, and the incoming value itself is ignored.
        /// Exceptions are written to the debug property.
        /// </summary>
        private void SpHandler_TriggerFieldDownlink(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;
            if (_mqtt == null && _initializationDone)
                return;

            MqttBrokerChannel channel = null;
            foreach (MqttBrokerChannel addChannel in _Property_Channels.Values)
            {
                string sp = HelperFunctions.GetSpNameFromChannelName(addChannel.Name, addChannel.Topic, "_TriggerPayloadFileds");
                if (sp.Equals(sharedProperty.Name))
                {
                    channel = addChannel;
                    break;

                }
            }

            if (channel == null)
                return;

            try
            {
                TriggerPublisByProfile(channel);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary>
        /// Queues the UTF-8 JSON of the channel's current fields. Then, for every profile with the
        /// channel's ProfileId and DiscardAfterTrigger set, it discards each of that profile's
        /// field values on the channel.
        /// </summary>
        private void TriggerPublisByProfile(MqttBrokerChannel channel)
        {
            string json = channel.GetFieldValueJsonString();

            byte[] raw = Encoding.UTF8.GetBytes(json);

            AddToProcessQueue(channel, raw);

            foreach(DeviceProfile profile in _Property_Profiles.Values)
            {
                if(profile.ProfileId == channel.ProfileId)
                {
                    if (profile.DiscardAfterTrigger)
                    {
                        List<string> spNameList = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(
                                    profile, _ProfilesById);
                        foreach (string spName in spNameList)
                        {
                            channel.DiscardFieldValue(spName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the broker's retained-message storage. On success both retained counters are set
        /// to 0. The result, with the error text on failure, is always logged.
        /// </summary>
        private void SPHandler_ClearRetainStorage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool success;
            string error;
            success = _mqtt.ClearRetainStorage(out error);
            string msg = "Delete Retain file -> Result=" + success.ToString();
            if (!success)
            {
                msg += ": " + error;
            }
            else
            {
                _spOutRetainedMessages.SendValue(0);
                _spOutSysRetainedCount.SendValue(0);
            }

            PrintMessageToDebugSp(msg);
        }

        /// <summary>
        /// The name must contain a '#'. The text between the first and second '#' is the client
        /// whose counter is reset.
        /// </summary>
        private void SPHandler_ResetMessageCountClient(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string[] toks = sharedProperty.Name.Split('#');
            
            ResetMessageCounterPerClient(toks[1]);
        }

        /// <summary>
        /// Same name layout as the client reset: the token after the first '#' names the user.
        /// </summary>
        private void SPHandler_ResetMessageCountUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string[] toks = sharedProperty.Name.Split('#');

            ResetMessageCounterPerUser(toks[1]);
        }

        /// <summary>
        /// Resets both the quota and the known topics for the user named after the first '#'. This
        /// happens only while a broker instance exists.
        /// </summary>
        private void SPHandler_ResetUserQuota(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string[] toks = sharedProperty.Name.Split('#');

            if (_mqtt != null)
            {
                _mqtt.ResetUserQuota(toks[1]);
                _mqtt.ResetKnownTopics(toks[1]);
            }
        }

        private void SPHandler_ResetMessageCount(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ResetMessageCounter();
        }

        
        /// <summary>
        /// Takes a BACnet client packet and looks up the channel through three maps: device
        /// instance, then object type, then object instance. If the value has changed, it stamps
        /// the time, sends the value on the channel's "_Value" property and calls
        /// HandleDriverConnect. If packet.Value is not the client object type, the later member
        /// access ends in the catch block.
        /// </summary>
        private void SpDriverConnectBacnetClientRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket packet = value as DriverConnectNetPacket;
                if (packet == null)
                    return;
                Sydefen.Definitions.BacNetClient.DriverInterconnectObject driverInterconnectObject = packet.Value as Sydefen.Definitions.BacNetClient.DriverInterconnectObject;
                if (_mapBacnetClientObjectToChannel.ContainsKey(driverInterconnectObject.DeviceInstanceNumber))
                {
                    if (_mapBacnetClientObjectToChannel[driverInterconnectObject.DeviceInstanceNumber].ContainsKey(driverInterconnectObject.ObjectType))
                    {
                        if (_mapBacnetClientObjectToChannel[driverInterconnectObject.DeviceInstanceNumber][driverInterconnectObject.ObjectType].ContainsKey(driverInterconnectObject.ObjectInstanceNumber))
                        {
                            MqttBrokerChannel channel = _mapBacnetClientObjectToChannel[driverInterconnectObject.DeviceInstanceNumber][driverInterconnectObject.ObjectType][driverInterconnectObject.ObjectInstanceNumber];

                            // The ValueChanged check stops repeated identical values from being
                            // forwarded again.
                            if (channel.ValueChanged("DecodedValue", driverInterconnectObject.Value))
                            {
                                channel.SetTimeStamp("BacnetValue");

                                string SpBacnetValueName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                                SharedProperty spBacnetValue = SharedProperties.GetSharedPropertyByInternalName(SpBacnetValueName);
                                if (spBacnetValue != null)
                                {
                                    spBacnetValue.SendValue(driverInterconnectObject.Value);
                                }
                                HandleDriverConnect(channel, driverInterconnectObject.Value);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Server-side variant with a two-level map: object type, then object instance. There is no
        /// device level.
        /// </summary>
        private void SpDriverConnectBacnetServerRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket packet = value as DriverConnectNetPacket;
                if (packet == null)
                    return;
                Sydefen.Definitions.BacNetServer.DriverInterconnectObject driverInterconnectObject = packet.Value as Sydefen.Definitions.BacNetServer.DriverInterconnectObject;

                if (_mapBacnetServerObjectToChannel.ContainsKey(driverInterconnectObject.ObjectType))
                {
                    if (_mapBacnetServerObjectToChannel[driverInterconnectObject.ObjectType].ContainsKey(driverInterconnectObject.ObjectInstanceNumber))
                    {
                        MqttBrokerChannel channel = _mapBacnetServerObjectToChannel[driverInterconnectObject.ObjectType][driverInterconnectObject.ObjectInstanceNumber];


                        if (channel.ValueChanged("DecodedValue", driverInterconnectObject.Value))
                        {
                            channel.SetTimeStamp("BacnetValue");

                            string SpBacnetValueName = HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value");
                            SharedProperty spBacnetValue = SharedProperties.GetSharedPropertyByInternalName(SpBacnetValueName);
                            if (spBacnetValue != null)
                            {
                                spBacnetValue.SendValue(driverInterconnectObject.Value);
                            }
                            HandleDriverConnect(channel, driverInterconnectObject.Value);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}
