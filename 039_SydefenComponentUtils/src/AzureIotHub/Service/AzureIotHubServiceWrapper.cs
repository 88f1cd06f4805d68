/*
 * Wraps the Azure IoT Hub service SDK for three jobs: listing device registrations through
 * DevicesProcessor, watching one device's messages to the cloud, and sending messages to a device.
 * Monitor keeps one cancellation source per device id and starts MonitorEventHubAsync, which opens
 * a receiver on the built-in event endpoint and hands it to ProcessOutput. CancelMonitor cancels
 * that source so the loop ends and the receiver is closed. Received messages reach OnMessage and
 * diagnostics reach OnDebugMessage. SendMessage can stamp the text with the local time, as a JSON
 * property when the text is a JSON object or array.
 */
using Sydefen.Utils;
using Microsoft.Azure.Devices;
using Microsoft.Azure.Devices.Common;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.AzureIotHub.Service
{
    public class AzureIotHubServiceWrapper
    {
        public class DebugMessageEventArgs : EventArgs
        {
            public string info;
        }

        public class MessageEventArgs: EventArgs
        {
            public string DeviceId;
            public EventData EventData;
            public string MessageInfoString;
        }

        public delegate void DebugMessageDelegate(DebugMessageEventArgs Args);
        public DebugMessageDelegate OnDebugMessage;

        public delegate void MessageDelegate(MessageEventArgs Args);
        public MessageDelegate OnMessage;

        private string _connectionString;
        private string _protocolGateway;
        /// <summary>
        /// One cancellation source per monitored device id; Monitor replaces an entry and
        /// CancelMonitor removes it, so at most one receiver loop per device is left uncancelled.
        /// </summary>
        private Dictionary<string, CancellationTokenSource> _devicesCancellationTokens = new Dictionary<string, CancellationTokenSource>();
    
        public AzureIotHubServiceWrapper(string connectionString, string protocolGateway)
        {
            _connectionString = connectionString;
            _protocolGateway = protocolGateway;
        }

        public bool CheckConnection()
        {
            bool success = true;

            return success;
        }

        /// <summary>
        /// Builds a new DevicesProcessor per call; any exception is appended as its bare message to
        /// log.txt in the working directory and null is returned, so callers must check for null
        /// rather than catch.
        /// </summary>
        public async Task<List<DeviceEntity>> GetDevicesAssync(bool getDetails, bool getDetailsAssync)
        {
            List<DeviceEntity> deviceEntities;
            try
            {
                DevicesProcessor deviceProcessor = new DevicesProcessor(_connectionString, _protocolGateway);
                deviceEntities = await deviceProcessor.GetDevices(getDetails, getDetailsAssync);

            }
            catch (Exception e)
            {
                File.AppendAllText("log.txt", e.Message);
                return null;
            }
            return deviceEntities;
        }

        private void SendDebugMessage(string message)
        {
            DebugMessageDelegate onDbg = OnDebugMessage;
            onDbg?.Invoke(new DebugMessageEventArgs() { info = message });
        }

        public bool Monitor(string deviceId)
        {
            bool success = true;

            // add cancel handler for this monitor thread
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            if (!_devicesCancellationTokens.ContainsKey(deviceId))
            {
                _devicesCancellationTokens.Add(deviceId, cancellationTokenSource);
            }
            else
            {
                // A monitor already running for this id is cancelled, so its loop throws at its
                // next cancellation check and closes its receiver, before the new source takes its
                // place.
                _devicesCancellationTokens[deviceId].Cancel();
                _devicesCancellationTokens[deviceId] = cancellationTokenSource;
            }

            // This call is not awaited: Monitor returns true before the receiver exists, and setup
            // errors only reach OnDebugMessage. Starting at DateTime.UtcNow means only events
            // enqueued from now on are read.
            MonitorEventHubAsync(DateTime.UtcNow, cancellationTokenSource.Token, deviceId, "$Default");

            return success;
        }

        /// <summary>
        /// Cancelling ends the loop within about a second, the receive timeout in ProcessOutput;
        /// whether the id was found is reported only through OnDebugMessage.
        /// </summary>
        public void CancelMonitor(string deviceId)
        {
            if(_devicesCancellationTokens.ContainsKey(deviceId))
            {
                _devicesCancellationTokens[deviceId].Cancel();
                _devicesCancellationTokens.Remove(deviceId);
                SendDebugMessage("Monitor cancelation of device " + deviceId + " done.");
            }
            else
            {
                SendDebugMessage("Monitor cancelation of device " + deviceId + " failed (cancelation token not found).");

            }
        }

        /// <summary>
        /// Declared async void, so no caller can observe its failure; every exit, cancellation
        /// included, lands in the catch below.
        /// </summary>
        private async void MonitorEventHubAsync(DateTime startTime, CancellationToken ct, string deviceId, string consumerGroupName)
        {
            EventHubClient eventHubClient = null;
            EventHubReceiver eventHubReceiver = null;
            try
            {
                eventHubClient = EventHubClient.CreateFromConnectionString(_connectionString, "messages/events");
                SendDebugMessage("receiving events for device " + deviceId);
                var iotHubPartitionCount = eventHubClient.GetRuntimeInformation().PartitionCount;
                // IoT Hub sends each device's messages to the partition its id hashes to, so one
                // receiver on that partition sees all of them; other devices sharing the partition
                // are filtered out in ProcessOutput.
                var ownerPartition = EventHubPartitionKeyResolver.ResolveToPartition(deviceId, iotHubPartitionCount);
                eventHubReceiver = eventHubClient.GetConsumerGroup(consumerGroupName).CreateReceiver(ownerPartition, startTime);

                // ProcessOutput leaves its loop only by throwing, so this await always ends in an
                // exception, which is why the receiver and client are closed in the catch and
                // nowhere else.
                await Task.Run(() =>
                {
                    return ProcessOutput(eventHubReceiver, deviceId, ct);
                }, ct);
            }
            catch (Exception e)
            {
                if (ct.IsCancellationRequested)
                {
                    SendDebugMessage("Stopped Monitoring events for device " + deviceId + ". " + e.Message);
                }
                else
                {
                    SendDebugMessage("Stopped Monitoring events for device " + deviceId + ". " + e.Message);
                }
                // Close the clients
                if (eventHubReceiver != null)
                {
                    eventHubReceiver.Close();
                }
                if (eventHubClient != null)
                {
                    eventHubClient.Close();
                }
            }
        }

        public bool ProcessOutput(EventHubReceiver eventHubReceiver, string deviceId, CancellationToken ct)
        {
            while (true)
            {
                ct.ThrowIfCancellationRequested();
                // Blocks this thread for up to one second per receive; a null result means no
                // event arrived, and the loop returns to the cancellation check.
                EventData eventData = eventHubReceiver.ReceiveAsync(TimeSpan.FromSeconds(1)).Result;
                if (eventData != null)
                {
                    string data = Encoding.UTF8.GetString(eventData.GetBytes());
                    string activeDevice = eventData.SystemProperties["iothub-connection-device-id"].ToString();

                    // Exact, case-sensitive comparison; events from other devices on the same
                    // partition are dropped without notice.
                    if (string.CompareOrdinal(deviceId, activeDevice) == 0)
                    {
                        // For body {"t":21} and one property a=1 the text is Data:[{"t":21}]
                        // directly followed by Properties: and a line 'a': '1'.
                        string info = "";
                        info += "Data:[" + data + "]";
                        if (eventData.Properties.Count > 0)
                        {
                            info += "Properties:\r\n";
                            foreach (KeyValuePair<string, object> prop in eventData.Properties)
                            {
                                info += string.Format("'{0}': '{1}'\r\n", prop.Key, prop.Value);
                            }
                        }
                        MessageDelegate onMsg = OnMessage;
                        onMsg?.Invoke(new MessageEventArgs() { DeviceId = deviceId, MessageInfoString = info, EventData = eventData });
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the caller at the first await; any failure is reported only through
        /// OnDebugMessage, never thrown.
        /// </summary>
        public async void SendMessage(string deviceId, string message, bool addTimestamp)
        {
            try
            {
                string sendMsg = "";
                if(addTimestamp)
                {
                    // Null or empty text is replaced by the timestamp alone, formatted with the
                    // current culture.
                    if(String.IsNullOrEmpty(message))
                    {
                        sendMsg = DateTime.Now.ToLocalTime().ToString();
                    }
                    else if(isInJsonFormat(message))
                    {
                        DateTime localTimestamp = DateTime.Now.ToLocalTime();
                        JValue localTimestampWrapper = new JValue(localTimestamp);
                        JToken parsedMsg = JToken.Parse(message);

                        // An object gets a timestamp property; if it already has one, JObject.Add
                        // throws and the catch reports the error instead of sending.
                        if(parsedMsg.Type.Equals(JTokenType.Object))
                        {
                            JObject parsedJson = (JObject)parsedMsg;
                            parsedJson.Add("timestamp", localTimestampWrapper);
                            sendMsg = parsedJson.ToString();
                        }
                        else if (parsedMsg.Type.Equals(JTokenType.Array))
                        {
                            // An array cannot take a property, so it is wrapped: [1,2] becomes an
                            // object whose message holds [1,2] and whose timestamp holds the time.
                            JObject wrapperJsonObject = new JObject();
                            wrapperJsonObject.Add("message", (JArray)parsedMsg);
                            wrapperJsonObject.Add("timestamp", localTimestampWrapper);
                            sendMsg = wrapperJsonObject.ToString();
                        }
                    }
                    else
                    {
                        // Any other text is prefixed, so hello becomes the local time followed by
                        // " - hello".
                        sendMsg = DateTime.Now.ToLocalTime().ToString() + " - " + message;
                    }
                }
                else
                {
                    // The result is discarded; the call's only effect is a debug notice when the
                    // text is bracketed but fails to parse, and the text is sent unchanged either
                    // way.
                    isInJsonFormat(message);
                    sendMsg = message;
                }

                ServiceClient serviceClient = ServiceClient.CreateFromConnectionString(_connectionString);

                var commandMessage = new Microsoft.Azure.Devices.Message(Encoding.ASCII.GetBytes(sendMsg));
                // Full acknowledgement requests both positive and negative delivery feedback from
                // the hub, and each message gets a fresh GUID as its id.
                commandMessage.Ack = DeliveryAcknowledgement.Full;
                commandMessage.MessageId = Guid.NewGuid().ToString();
                await serviceClient.SendAsync(deviceId, commandMessage);
                await serviceClient.CloseAsync();
            }
            catch (Exception e)
            {
                DebugMessageDelegate onDbg = OnDebugMessage;
                onDbg?.Invoke(new DebugMessageEventArgs() { info = ExceptionHelper.GetaAllMessages(e) });
            }
        }

        /// <summary>
        /// A bracket check on the trimmed text comes first, so only text shaped like an object or
        /// array is fully parsed; a parse failure is reported through OnDebugMessage with the
        /// offending text and yields false.
        /// </summary>
        private bool isInJsonFormat(string str)
        { 
            str = str.Trim();
            if ((str.StartsWith("{") && str.EndsWith("}")) || //For object
                (str.StartsWith("[") && str.EndsWith("]"))) //For array
            {
                try
                {
                    var obj = JToken.Parse(str);
                    return true;
                }
                catch (JsonReaderException jex)
                {
                    OnDebugMessage?.Invoke(new DebugMessageEventArgs() { info = "Message is invalid JSON: " + str  + "\r\n" + ExceptionHelper.GetaAllMessages(jex) });
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
