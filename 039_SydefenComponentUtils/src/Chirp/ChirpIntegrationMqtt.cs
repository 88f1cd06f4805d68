/*
 * Receives device events through an MQTT broker and re-raises them through the shared integration
 * events. Init builds one subscription pattern per distinct application and device pair in the
 * device list. It creates a wrapper client with a new random client id and no credentials or TLS,
 * attaches private handlers for debug, connection and message events, and connects. Incoming
 * messages are filtered by topic shape and raised as OnDeviceEvent; connection changes and debug
 * text are forwarded as integration events.
 */
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.MqttClient;
using System;
using System.Collections.Generic;
using static Sydefen.ComponentUtils.Mqtt.MqttClientWrapper;

namespace Sydefen.ComponentUtils.Chirp
{
    class ChirpIntegrationMqtt : IChirpIntegration
    {
        public event ChirpDebugEventDelegate OnDebug;
        public event ChirpEventSystemConnectionEventDelegate OnConnection;
        public event ChirpDeviceMessageEventDelegate OnDeviceEvent;


        private Mqtt.MqttClientWrapper _mqttclient;
        Connection Connection;

        public ChirpIntegrationMqtt(Connection connection)
        {
            Connection = connection;
        }

        public bool Init(Definitions.Chirp.ChirpDeviceList devices)
        {
            bool ReturnValue = false;

            try
            {                
                // Duplicates are skipped, so two list entries with the same ApplicationId and
                // DeviceEuid produce a single "#" wildcard subscription.
                List<string> topics = new List<string>();

                // subscription to the used applications
                foreach (var device in devices.Values)
                {
                    // MQTT subscriptions different from typical subscription
                    // "application/" instead of "lora"
                    string sub = "application/" + device.ApplicationId + "/device/" + device.DeviceEuid + "/#";

                    if (!topics.Contains(sub))
                        topics.Add(sub);
                }

                // A new GUID is generated on every Init, so each Init connects as a new client id.
                string ClientId = Guid.NewGuid().ToString();
				MqttClientConnectionConfig config = new MqttClientConnectionConfig
				{
					ClientId = ClientId,
					Server = Connection.Server,
					Port = Connection.PortMqtt,
					User = "",
					Password = "",
					UseTls = false,
					AcceptAnyCerificate = false,
					ServerCertificate = "",
					UseWebsocket = false
				};

				_mqttclient = new MqttClientWrapper(config, topics,
                    null,  // willmessage
                    false,  // RetainMessage
                    true, // clean session to prevent keeping all messages in queue
                    60);

                _mqttclient.OnDebug += _mqtt_OnDebug;
                _mqttclient.OnConnectionChanged += _mqtt_OnConnectionChanged;
                _mqttclient.OnMessageReceived += _mqtt_OnMessage;

                _mqttclient.Connect();

                // Returns true once Connect returns without throwing. The actual connection state
                // arrives later through OnConnectionChanged.
                ReturnValue = true;
            }
            catch
            {
            }
            return ReturnValue;
        }

        public void Close()
        {
            // Close before Init, or after an Init that failed before the client was created, does
            // nothing.
            if (_mqttclient != null)
                _mqttclient.Close(true);
        }

        /// <summary>
        /// Example: "application/a1/device/0102/event/up" splits into 6 parts and is raised with
        /// app "a1" and device "0102". A topic with fewer than 6 parts, or whose fifth part is not
        /// "event", raises nothing.
        /// </summary>
        private void _mqtt_OnMessage(MessageReceivedArgs Args)
        {
            string[] topicParts = Args.topic.Split('/');
            if ((topicParts.Length >= 1) && (topicParts[0].Equals("application")))
            {
                string app = topicParts[1];

                if ((topicParts.Length >= 4) && (topicParts[2].Equals("device")))
                {
                    string device = topicParts[3];

                    if ((topicParts.Length >= 6) &&
                        (topicParts[4].Equals("event")))
                    {

                        OnDeviceEvent?.Invoke(new ChirpDeviceMessageEventArgs()
                        {
                            topic = Args.topic,
                            message = Args.payloadString,
                            deviceId = device,
                            appId = app
                        });


                    }


                }

            }

        }


        /// <summary>
        /// The wrapper's connection state is passed through unchanged as the integration's
        /// connected value.
        /// </summary>
        private void _mqtt_OnConnectionChanged(ConnectionChangedEventArgs Args)
        {
            OnConnection?.Invoke(new ChirpEventSystemConnectionEventArgs()
            {
                connected = Args.connected
            });
        }

        /// <summary>
        /// Debug text from the wrapper is always forwarded as non-verbose.
        /// </summary>
        private void _mqtt_OnDebug(DebugEventArgs Args)
        {
            OnDebug?.Invoke(new ChirpDebugEventArgs()
            {
                message = Args.message,
                verbose = false,
            });
        }


    }
}
