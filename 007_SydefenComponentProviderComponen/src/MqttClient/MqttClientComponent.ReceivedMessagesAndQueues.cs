/*
 * Processes messages arriving from one or more MQTT brokers and forwards decoded values to shared
 * properties and to driver gateways; it also runs the outgoing publish queue and the throttled
 * CYTEZA queue. OnMessageReceived updates receive statistics for every broker, then acts only on
 * messages from the current master whose full topic maps to a channel; it decodes the value and
 * passes it to SendObjectToDriverGateways, JSON profile fields and TTN fields. CYTEZA packets go
 * through AddToCytezaQueue, which either sends at once or queues them for
 * CytezaQueueThreadFunction, and both paths end in SendObjectToCyteza. AddToProcessQueue shares
 * _mqttQueue and the mqttQueueRunning flag, guarded by mqttQueueRunningLock, so that at most one
 * background task publishes at a time.
 */
using Sydefen.Communication.Driver.Base;
using Sydefen.ComponentModel.InfrastructureDataAccess;
using Sydefen.ComponentProvider.ComponentDefinitions.MqttClient;
using Sydefen.ComponentUtils.ComponentHelper;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Channel;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Connector;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Device;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.Project;
using Sydefen.Definitions.PropertyPage;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using MQTTnet.Client;
using MqttClient_HelperFunctions = Sydefen.Definitions.MqttClient.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public partial class MqttClientComponent : SydefenComponent
    {
        /// <summary>
        /// Steps run in a fixed order: optional debug log, statistics for whichever broker sent the
        /// message, then the gates (a master exists, the sender is that master, the startup window
        /// has passed, the topic is mapped), and only then decoding and distribution. Because
        /// statistics come before the master check, brokers that are not the master still have
        /// their counters shown.
        /// </summary>
        private void OnMessageReceived(MqttClientWrapper.MessageReceivedArgs Args)
        {
            if (!_Property_DisableReceivedDebugMessages)
            {
                // Stays "unknown" when the GUID matches neither the primary connection nor any
                // additional channel, so the log line is still written for such messages.
                String brokerInfo = "unknown";
                if (Args.guid.Equals(_primaryMqttConnection.ClientGuid))
                {
                    brokerInfo = "primary";
                }
                else if (_additionalMqttConnectionChannels.ContainsKey(Args.guid))
                {
                    brokerInfo = _additionalMqttConnectionChannels[Args.guid].Name;
                }
                PrintMessageToDebugSp("Message received from " + brokerInfo + " for topic " + Args.topic + ": " + Args.payloadString, false, true, 2);
            }

            //set statistics
            try
            {
                // These counters are read from the connection wrapper and only copied here; this
                // method does not increment them. The primary broker writes to fixed datapoint
                // fields, while additional brokers use the per-channel form below.
                if (Args.guid.Equals(_primaryMqttConnection.ClientGuid))
                {
                    SetDatapoint(_spOutNumberOfReceivedMessagesCurrentDay, _primaryMqttConnection.receivedCountDay);
                    SetDatapoint(_spOutNumberOfReceivedMessagesCurrentHour, _primaryMqttConnection.receivedCountHour);
                    SetDatapoint(_spOutNumberOfReceivedMessagesCurrentMinute, _primaryMqttConnection.receivedCountMinute);
                    SetDatapoint(_spOutNumberOfReceivedMessagesTotal, _primaryMqttConnection.receivedCountTotal);
                    SetDatapoint(_spOutNumberOfReceivedBytesCurrentDay, _primaryMqttConnection.receivedBytesDay);
                    SetDatapoint(_spOutNumberOfReceivedBytesCurrentHour, _primaryMqttConnection.receivedBytesHour);
                    SetDatapoint(_spOutNumberOfReceivedBytesCurrentMinute, _primaryMqttConnection.receivedBytesMinute);
                    SetDatapoint(_spOutNumberOfReceivedBytesTotal, _primaryMqttConnection.receivedBytesTotal);
                }
                else
                {
                    MqttConnectionChannel currentMqttConnectionChannel = null;
                    MqttClientWrapper connection = null;

                    // Both dictionaries must contain the GUID; if only one does, no statistics are
                    // written for that broker.
                    if (_additionalMqttConnectionChannels.ContainsKey(Args.guid) && _additionalMqttConnections.ContainsKey(Args.guid))
                    {
                        currentMqttConnectionChannel = _additionalMqttConnectionChannels[Args.guid];
                        connection = _additionalMqttConnections[Args.guid];

                        // The first argument is null here, so the target is given by the
                        // connection channel together with a suffix key instead of a datapoint
                        // field.
                        SetDatapoint(null, connection.receivedCountDay, currentMqttConnectionChannel, "SpNameSuffix_receivedCountDay");
                        SetDatapoint(null, connection.receivedCountHour, currentMqttConnectionChannel, "SpNameSuffix_receivedCountHour");
                        SetDatapoint(null, connection.receivedCountMinute, currentMqttConnectionChannel, "SpNameSuffix_receivedCountMinute");
                        SetDatapoint(null, connection.receivedCountTotal, currentMqttConnectionChannel, "SpNameSuffix_receivedCountTotal");
                        SetDatapoint(null, connection.receivedBytesDay, currentMqttConnectionChannel, "SpNameSuffix_receivedBytesDay");
                        SetDatapoint(null, connection.receivedBytesHour, currentMqttConnectionChannel, "SpNameSuffix_receivedBytesHour");
                        SetDatapoint(null, connection.receivedBytesMinute, currentMqttConnectionChannel, "SpNameSuffix_receivedBytesMinute");
                        SetDatapoint(null, connection.receivedBytesTotal, currentMqttConnectionChannel, "SpNameSuffix_receivedBytesTotal");
                    }
                }
            }
            catch
            {
                //ignore
            }

            // With no active master every message is dropped after its statistics have been
            // written.
            if (_currentMaster == null)
            {
                return;
            }
            if (!Args.guid.Equals(_currentMaster.ClientGuid))
            {
                PrintMessageToDebugSp("Ignore message - broker is not the active master.", false, true, 1);
                return;
            }

            //startup ignore duration
            if (_Property_StartupIgnoreDuration > 0 && DateTime.Now < _primaryMqttConnection.serverStart.AddSeconds(_Property_StartupIgnoreDuration))
            {
                // The window is measured from the primary connection's serverStart even when the
                // master is an additional broker. Example: with a duration of 10, messages are
                // ignored until serverStart plus 10 seconds; a duration of 0 or less turns the
                // check off.
                PrintMessageToDebugSp("Ignore message during startup.", false, true, 2);
                return;
            }

            // The lookup uses the exact full topic string as the key, so a topic that is not
            // mapped is dropped without a log entry.
            if (_mapFullTopicToChannel.ContainsKey(Args.topic))
            {
                MqttClientChannel channel = _mapFullTopicToChannel[Args.topic];

                //convert value
                Object newValue = ConvertValue(channel, Args);

                // ValueChanged stores newValue as the channel's last "DecodedValue" whether or not
                // it differs, so later comparisons are made against the newest value.
                bool shouldSend = channel.ValueChanged("DecodedValue", newValue, true); //update always the last value and send to recipients on change
                if (!shouldSend)
                {
                    // An unchanged value can still go out when the channel's "ValuePublished"
                    // timing check passes with the argument 1000; otherwise repeated identical
                    // payloads are not sent again.
                    shouldSend = channel.ValueChangeTimedOut("ValuePublished", 1000);
                }

                if (shouldSend)
                {
                    SendObjectToDriverGateways(channel, newValue);
                }

                // Every shared property below, including the timestamp, is left untouched when
                // shouldSend is false, so they reflect the last sent value and not the last
                // received one.
                if (shouldSend)
                {
                    //set relevant shared properties
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"));
                    // Property names are derived from channel name, topic and suffix; a property
                    // that does not exist is skipped. The payload is sent with one leading zero
                    // byte, so payload {0x41, 0x42} becomes {0x00, 0x41, 0x42}.
                    if (sp != null && Args.payload != null)
                    {
                        List<byte> resultBytes = new List<byte>() { 0 };
                        resultBytes.AddRange(Args.payload);
                        sp.SendValue(new DataPointByteArrayValue(resultBytes.ToArray()));
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"));
                    if (sp != null)
                    {
                        // newValue is the output of ConvertValue for this channel, not the raw
                        // payload.
                        sp.SendValue(newValue);
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"));
                    if (sp != null)
                    {
                        // Local processing time when the message was handled, not a time taken
                        // from the broker or the payload.
                        sp.SendValue(DateTime.Now);
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"));
                    if (sp != null)
                    {
                        sp.SendValue(Args.qos);
                    }
                    // The payload string is used for profile parsing; TTN decoding reads
                    // Args.payloadString again on its own.
                    String json = Args.payloadString;

                    // Only channels with a profile ID have their JSON walked. If parsing fails,
                    // jsonObj stays null; HandleProfileFields then throws on GetType inside its
                    // own try and returns without setting any field.
                    if (!String.IsNullOrEmpty(channel.ProfileId))
                    {
                        JObject jsonObj = null;
                        try
                        {
                            jsonObj = JObject.Parse(json);
                        }
                        catch
                        {
                            PrintMessageToDebugSp("Exception parsing message to json object: " + json, true, false, 1);
                        }
                        // Starts empty; only the JProperty branch of HandleProfileFields adds to
                        // it.
                        string objectHierarchie = "";

                        HandleProfileFields(channel, jsonObj, objectHierarchie);
                    }

                    // All TTN properties sit in one try block, so an exception part way through
                    // (bad base64, missing metadata or gateway list) stops the properties that
                    // follow, while those already sent keep their new values.
                    if (channel.CodingType == CodingTypes.Ttn)
                    {
                        //Bereitstellung TTN-Daten
                        try
                        {
                            // A null result from deserialization skips every TTN property without
                            // an error.
                            TTNObject obj = Newtonsoft.Json.JsonConvert.DeserializeObject<TTNObject>(Args.payloadString);
                            if (obj != null)
                            {
                                // Each TTN field goes to its own optional shared property; as with
                                // the others, a missing property is skipped.
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnSerial"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.hardware_serial);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPort"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.port);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnAppId"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.app_id);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnCounter"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.counter);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnDeviceId"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.dev_id);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawString"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.payload_raw);
                                }
                                // The decoded raw bytes get the same single leading zero byte as
                                // the _Payload property; for example, base64 "QUI=" becomes {0x00,
                                // 0x41, 0x42}.
                                List<byte> resultBytes = new List<byte>() { 0 };
                                resultBytes.AddRange(Convert.FromBase64String(obj.payload_raw));
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadRawBytes"));
                                if (sp != null)
                                {
                                    sp.SendValue(new DataPointByteArrayValue(resultBytes.ToArray()));
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnPayloadFields"));
                                // This is evaluated before the null check on sp; a message
                                // without payload_fields yields a null string.
                                String payloadFields = obj.payload_fields?.ToString();
                                if (sp != null)
                                {
                                    sp.SendValue(payloadFields);
                                }
                                // metadata is read without a null check; when it is absent the
                                // access throws, the catch below absorbs it, and no metadata or
                                // gateway property is sent.
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaAirTime"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.airtime);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaCodingRate"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.coding_rate);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaDataRate"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.data_rate);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaFrequency"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.frequency);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaModulation"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.modulation);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaTime"));
                                if (sp != null)
                                {
                                    sp.SendValue(obj.metadata.time);
                                }
                                sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysCount"));
                                if (sp != null)
                                {
                                    // The count covers all gateways in the message, while the
                                    // properties that follow describe only one of them.
                                    sp.SendValue(obj.metadata.gateways.Count);
                                }

                                // Picks the gateway with the highest rssi; the comparison is
                                // strict, so on a tie the earlier one wins. Example: rssi -100,
                                // -80, -80 selects the second entry. An empty list leaves gw null
                                // and no gateway property is sent.
                                Gateway gw = null;
                                foreach (Gateway g in obj.metadata.gateways)
                                {
                                    if (gw == null)
                                    {
                                        gw = g;
                                    }
                                    else if (g.rssi > gw.rssi)
                                    {
                                        gw = g;
                                    }
                                }
                                if (gw != null)
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysChannel"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.channel);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysId"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.gtw_id);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTrusted"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.gtw_trusted);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLatitude"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.latitude);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysLongitude"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.longitude);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRfChain"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.rf_chain);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysRsi"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.rssi);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysSnr"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.snr);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTime"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.time);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TtnMetaGatewaysTimestamp"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(gw.timestamp);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each gateway is checked on its own, so one value may go to several gateways in one call.
        /// The channel's SendToGateway check receives the value, so the channel can accept a value
        /// for one gateway and refuse it for another.
        /// </summary>
        private void SendObjectToDriverGateways(MqttClientChannel channel, Object newValue)
        {
            if (channel == null)
            {
                return;
            }

            // Each gateway is used only when its connector has a nonzero NETID and the channel
            // accepts the value for it. CYTEZA goes through the throttled queue, while Modbus and
            // BACnet are sent directly.
            if (_spDriverConnectCyteza.NETID != 0 && channel.SendToGateway(Gateways.Cyteza, newValue))
            {
                // The CYTEZA and Modbus names are the topic with '/' replaced by '.', so a/b/c
                // becomes a.b.c.
                AddToCytezaQueue(new CytezaQueueObject() { channel = channel, packet = new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = channel.Topic.Replace("/", "."), Value = newValue } });
            }
            // Modbus packets are sent at once on the calling thread, with no queue and no delay.
            if (_spDriverConnectModbus.NETID != 0 && channel.SendToGateway(Gateways.Modbus, newValue))
            {
                DriverConnectNetPacket container = new DriverConnectNetPacket() { AutoIdSender = AutoIncrementID, Name = channel.Topic.Replace("/", "."), Value = newValue };
                PrintMessageToDebugSp(string.Format("Send object to modbus. {0} -> {1}", container.Name, container.Value), false, true, 1);
                _spDriverConnectModbus.SendValue(container);
            }
            // The channel must return a BACnet reference; when GetBacnetReference returns false
            // nothing is sent. The server object has no device instance field, so
            // deviceInstanceNumber is filled and then not used. The packet name is the topic with
            // its '/' characters kept.
            if (_spDriverConnectBacnetServer.NETID != 0 && channel.SendToGateway(Gateways.BacnetServer, newValue))
            {
                DriverConnectNetPacket container = new DriverConnectNetPacket();
                Sydefen.Definitions.BacNetServer.DriverInterconnectObject obj = new Sydefen.Definitions.BacNetServer.DriverInterconnectObject() { Value = newValue };
                uint deviceInstanceNumber = 0;
                if (channel.GetBacnetReference(ref obj.ObjectType, ref obj.ObjectInstanceNumber, ref deviceInstanceNumber))
                {
                    container.AutoIdSender = AutoIncrementID;
                    container.Name = channel.Topic;
                    container.Value = obj;

                    PrintMessageToDebugSp(string.Format("Send object to bacnet servert. {0} -> {1}", container.Name, obj.Value), false, true, 1);
                    _spDriverConnectBacnetServer.SendValue(container);
                }
            }
            // Same as the server path, except that the client object also receives the device
            // instance number from the channel.
            if (_spDriverConnectBacnetClient.NETID != 0 && channel.SendToGateway(Gateways.BacnetClient, newValue))
            {
                DriverConnectNetPacket container = new DriverConnectNetPacket();
                Sydefen.Definitions.BacNetClient.DriverInterconnectObject obj = new Sydefen.Definitions.BacNetClient.DriverInterconnectObject() { Value = newValue };
                if (channel.GetBacnetReference(ref obj.ObjectType, ref obj.ObjectInstanceNumber, ref obj.DeviceInstanceNumber))
                {
                    container.AutoIdSender = AutoIncrementID;
                    container.Name = channel.Topic;
                    container.Value = obj;

                    PrintMessageToDebugSp(string.Format("Send object to bacnet client. {0} -> {1}", container.Name, obj.Value), false, true, 1);
                    _spDriverConnectBacnetClient.SendValue(container);
                }
            }
        }

        /// <summary>
        /// Buffers outgoing channel/raw pairs and makes sure at most one background task publishes
        /// them in FIFO order. A call with a null channel or raw enqueues nothing but can still
        /// start a task to drain entries already queued.
        /// </summary>
        private void AddToProcessQueue(MqttClientChannel channel, byte[] raw)
        {
            //add value to queue
            if (channel != null && raw != null)
            {
                _mqttQueue.Enqueue(new MqttQueueObject(channel, raw));
            }

            bool startMqttThread = false;
            // The flag is read and set under this lock, so when several callers arrive together
            // only one of them sets startMqttThread.
            lock (mqttQueueRunningLock)
            {
                //if an old task hangs but this function is called again -> max queue elements is exceeded -> clear queue
                if (!mqttQueueRunning)
                {
                    // Trimming happens only while no task is running and dequeues from the head,
                    // so the oldest entries are dropped. Example: with MqttQueueMaxSize 100 and
                    // 103 queued, the three oldest are removed.
                    try
                    {
                        while (_mqttQueue.Count > MqttQueueMaxSize)
                        {
                            MqttQueueObject obj;
                            _mqttQueue.TryDequeue(out obj);
                        }
                    }
                    catch
                    {
                    }
                }

                //start task if needed
                if (!mqttQueueRunning && _primaryMqttConnection != null)
                {
                    // Nothing starts while the primary connection is null; entries then stay
                    // queued until a later call finds a connection.
                    if (_mqttQueue.Count > 0)
                    {
                        startMqttThread = true;
                        mqttQueueRunning = true;
                    }
                }
            }

            //start task
            if (startMqttThread)
            {
                // The task publishes entries one by one and stops as soon as it sees an empty
                // queue. An exception from PublishMessage ends the loop, and any remaining entries
                // wait for the next call.
                Task.Factory.StartNew(() =>
                {
                    //process messages after another
                    try
                    {
                        while (true)
                        {
                            MqttQueueObject mqttObj = null;
                            if (_mqttQueue.Count == 0)
                            {
                                break;
                            }
                            if (_mqttQueue.TryDequeue(out mqttObj))
                            {
                                if (mqttObj != null)
                                {
                                    PublishMessage(mqttObj.Channel, mqttObj.Raw);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The flag is reset outside the try, so an exception while publishing cannot
                    // leave it true; if it stayed true, no later call would ever start a task
                    // again.
                    lock (mqttQueueRunningLock)
                    {
                        mqttQueueRunning = false;
                    }

                    return;
                });
            }
        }

        /// <summary>
        /// adds new value to CYTEZA queue, when delay is more than 0
        /// </summary>
        private void AddToCytezaQueue(MqttClientComponent.CytezaQueueObject cytezaQueueObject)
        {
            // Without a CYTEZA connector the value is dropped before the delay setting is
            // consulted.
            if (_spDriverConnectCyteza.NETID == 0)
            {
                return;
            }
            try
            {
                // With a delay of 0 the packet is sent at once on the caller's thread;
                // SendObjectToCyteza then skips its sleep.
                if (_Property_CytezaDelay == 0)
                {
                    SendObjectToCyteza(cytezaQueueObject);
                }
                else
                {
                    // When the queue holds _Property_CytezaQueuesize items, the newest value is
                    // dropped and only logged. Queued values are kept.
                    if (_cytezaQueue.Count < _Property_CytezaQueuesize)
                    {
                        _cytezaQueue.Enqueue(cytezaQueueObject);
                    }
                    else
                    {
                        PrintMessageToDebugSp(String.Format("AddToCytezaQueue() Error - CYTEZA queue is full ({0} elements). Ignore new value {1}", _cytezaQueue.Count, cytezaQueueObject.ToString()), false, false, 1);
                    }
                }
            }
            catch
            {
                //wichtig - sonst wird der thread erschossen
            }
        }

        /// <summary>
        /// thread funktion to process fifo queue with delay between the messages
        /// </summary>
        public void CytezaQueueThreadFunction()
        {
            // The flag shows whether this loop is active; it is true from entry until
            // StopRequested ends the loop. The catch around each pass keeps one failing send from
            // ending the thread.
            _CytezaQueueThreadWorking = true;
            while (!StopRequested)
            {
                try
                {
                    // The queue is drained completely before the 20 ms idle sleep, so a backlog is
                    // not slowed by polling, only by the CYTEZA delay.
                    while (_cytezaQueue.Count > 0)
                    {
                        //get value from queue
                        MqttClientComponent.CytezaQueueObject queueObj = null;
                        // TryDequeue can fail even when Count was positive; the outer while then
                        // simply checks again.
                        if (_cytezaQueue.TryDequeue(out queueObj))
                        {
                            if (queueObj != null && queueObj.packet != null)
                            {
                                SendObjectToCyteza(queueObj);
                            }
                        }
                    }
                    Thread.Sleep(20);
                }
                catch (Exception e)
                {
                }
            }
            _CytezaQueueThreadWorking = false;
        }

        /// <summary>
        /// sends object to cyteza
        /// </summary>
        private void SendObjectToCyteza(MqttClientComponent.CytezaQueueObject queueObj)
        {
            // Shared end point for both the direct path and the queued path. The channel's
            // "CytezaValue" timestamp is updated before sending, and the delay follows the send.
            if (queueObj == null)
            {
                return;
            }
            DriverConnectNetPacket container = null;
            if (queueObj.channel != null)
            {
                // The "CytezaValue" timestamp is set when the packet actually leaves, not when it was
                // queued.
                queueObj.channel.SetTimeStamp("CytezaValue");
            }

            container = queueObj.packet;

            //print debug message
            PrintMessageToDebugSp(String.Format("Send queued object to cyteza. {0} -> {1}", container.Name, container.Value), false, true, 1);

            // The null-conditional call skips the send if the connector field is null; the debug
            // line above is still written.
            _spDriverConnectCyteza?.SendValue(container);

            // Sleeping here spaces consecutive CYTEZA packets by _Property_CytezaDelay. The direct path
            // pays the same delay on the caller's thread.
            if (_Property_CytezaDelay > 0)
            {
                Thread.Sleep(_Property_CytezaDelay);
            }
        }


        /// <summary>
        /// Walks a parsed JSON tree recursively. JObject and JArray recurse into their children,
        /// JProperty into its value, and each JValue leaf is turned into a field path and passed to
        /// TriggerFieldSp. Types are compared exactly, so subclasses of these token types and other
        /// token kinds do nothing. Any exception, including a null jsonObject, ends the walk for
        /// that branch without a log entry.
        /// </summary>
        private void HandleProfileFields(MqttClientChannel channel, object jsonObject, string objectHierarchie)
        {
            try
            {
                if (jsonObject.GetType() == typeof(JObject))
                {
                    JObject obj = (JObject)jsonObject;
                    foreach (JToken child in obj.Children())
                    {
                        HandleProfileFields(channel, child, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JArray))
                {
                    JArray arr = (JArray)jsonObject;
                    foreach (JToken child in arr.Children())
                    {
                        HandleProfileFields(channel, child, objectHierarchie);
                    }
                }
                else if (jsonObject.GetType() == typeof(JProperty))
                {
                    JProperty prop = (JProperty)jsonObject;
                    foreach (JToken child in prop.Children())
                    {
                        // A child with no values (a scalar) is passed on unchanged; a child
                        // holding an object or array first adds the property name to
                        // objectHierarchie.
                        if (!child.HasValues)
                        {
                            HandleProfileFields(channel, child, objectHierarchie);
                        }
                        else
                        {
                            objectHierarchie += prop.Name;
                            HandleProfileFields(channel, child, objectHierarchie);
                        }
                    }
                }
                else if (jsonObject.GetType() == typeof(JValue))
                {
                    // The path sent on is built from Json.NET's own Path of the leaf, not from
                    // objectHierarchie.
                    JValue value = (JValue)jsonObject;
                    string path = value.Path;
                    // Json.NET writes names that contain special characters as ['...']. Each such
                    // part is unwrapped and its own dots are protected as "#$#". Example:
                    // a['b.c'].d gives before "a", part "b#$#c" and after ".d", so the result is
                    // a.b#$#c.d.
                    while (path.Contains("['"))
                    {
                        int idxSquareLeft = path.IndexOf("['");
                        int idxSquareRight = path.IndexOf("']");
                        String arrayPathBefore = path.Substring(0, idxSquareLeft);
                        String arrayPartPath = path.Substring(idxSquareLeft + 2, idxSquareRight - idxSquareLeft - 2).Replace(".", "#$#");
                        String arrayPathAfter = path.Substring(idxSquareRight + 2, path.Length - idxSquareRight - 2);
                        if (!String.IsNullOrEmpty(arrayPathBefore))
                        {
                            arrayPathBefore = arrayPathBefore + ".";
                        }
                        path = arrayPathBefore + arrayPartPath + arrayPathAfter;
                    }
                    // Separators become '#' and protected dots turn back into '.'; a.b#$#c.d
                    // becomes a#b.c#d, and a plain a.b.c becomes a#b#c. Array indices stay as
                    // written, so a[0].b gives a[0]#b.
                    String fixedPath = path.Replace(".", "#");
                    fixedPath = fixedPath.Replace("#$#", ".");

                    TriggerFieldSp(channel, fixedPath, value.Value);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Stores the raw leaf value on the channel first, then looks for the profile entry whose
        /// generated SP names include this path. That entry only scales numbers and parses date
        /// strings before the value is sent to the SP named from device and path.
        /// </summary>
        private void TriggerFieldSp(MqttClientChannel device, String path, object value)
        {
            device.SetFieldValue(path, value);

            //find object field
            DeviceProfile deviceField = null;
            // Only non-container profiles with the channel's ProfileId are checked; the first
            // entry whose SP name list contains the path is used.
            foreach (DeviceProfile fld in _Property_Profiles.Values)
            {
                if (!fld.IsContainer)
                {
                    if (fld.ProfileId.Equals(device.ProfileId))
                    {
                        List<string> slaveSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(fld, _ProfilesById, null);                        
                        foreach (string slaveSp in slaveSpNames)
                        {
                            if (slaveSp.Equals(path))
                            {
                                deviceField = fld;

                                break;
                            }

                        }
                    }
                    // Stops the outer loop once a match is found, so later profiles with the same
                    // name are never considered.
                    if ((deviceField != null))
                    {
                        break;
                    }
                }
            }
            // Numeric values are scaled only when a profile entry matched, and they become double.
            // Example: raw 215 with Factor 0.1 is sent as 21.5. Without a match the value is sent
            // unchanged.
            if (SydefenValueChecker.IsNumeric(value))
            {
                if (deviceField != null)
                {
                    value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * deviceField.Factor;
                }
            }
            else if (value != null && value.GetType() == typeof(DateTime))
            {
                try
                {
                    value = Convert.ToDateTime(value);
                }
                catch
                {
                }
            }
            else if (value != null && value.GetType() == typeof(string))
            {
                // A string becomes a DateTime only if the matched field's declared type is
                // DateTime and TryParse succeeds; otherwise the original string is sent.
                if (deviceField != null && deviceField.Type.DataType == TypeSurrogate.Create(typeof(DateTime).FullName).DataType)
                {
                    DateTime time;
                    if (DateTime.TryParse((string)value, out time))
                    {
                        value = time;
                    }
                }
            }

            // The SP name comes from the device and the path, not from the matched profile entry,
            // so a value is sent even when no profile entry matched.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(MqttClient_HelperFunctions.GetSpNameFromDeviceField(device, path));
            if (sp != null)
            {
                sp.SendValue(value);
            }
            else
            {
                PrintMessageToDebugSp("SP not found for json object path: " + path, false, true, 1);
            }
        }

        /// <summary>
        /// Deserializes responseString into responseobjectType using DataContractJsonSerializer.
        /// Any failure, including a null string or a JSON text that does not fit the type, returns
        /// null instead of throwing, so callers must check the result.
        /// </summary>
        public static Object GetResponseObject(Type responseobjectType, String responseString)
        {
            var ser = new DataContractJsonSerializer(responseobjectType);

            Object responseObject = null;
            try
            {
                // The string is encoded as UTF-16 little-endian bytes; DataContractJsonSerializer
                // detects this encoding from the byte pattern of the stream.
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))  //The reason "Encoding.Unicode" is used is to support Chinese Characters
                {
                    responseObject = ser.ReadObject(ms);
                }
            }
            catch (Exception e)
            {
            }

            return responseObject;
        }

    }
}
