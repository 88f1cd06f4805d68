/*
 * Wraps one MQTTnet client so its owner gets callbacks, automatic reconnects and traffic counters.
 * The constructor stores the settings and builds the client with connect, receive and disconnect
 * handlers, but it does not connect. The owner calls Connect, which builds the options (WebSocket
 * or TCP, TLS, last will, credentials) and blocks until the attempt ends or a timer cancels it
 * after ResponseTimeout seconds. Each successful connect raises OnConnectionChanged and subscribes
 * to the stored topics. A five-second timer rebuilds the client and retries while a connection is
 * wanted but down. Both Publish overloads check the connection, send, update the minute, hour, day
 * and total counters, and raise OnMessagePublished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Options;
using MQTTnet.Formatter;

namespace Sydefen.ComponentUtils.Mqtt
{
    /// <summary>
    /// Each instance owns one client at a time: Close(false) and CreateMqttClient replace
    /// _mqttClient, while the Guid, topics, last will and counters carry over.
    /// </summary>
    public class MqttClientWrapper
    {
        public delegate void MessageRecivedDelegate(MessageReceivedArgs Args);
        public delegate void MessagePublishedDelegate(MessagePublishedArgs Args);
        public delegate void DebugDelegate(DebugEventArgs Args);
        public delegate void ConnectionChangedDelegate(ConnectionChangedEventArgs Args);
        /// <summary>
        /// payloadString is the UTF-8 decoding of payload, empty when payload is null, and retain
        /// is the bool written as text ("True" or "False").
        /// </summary>
        public class MessageReceivedArgs : EventArgs
        {
            public Guid guid;
            public string topic;
            public byte[] payload;
            public string payloadString;
            public byte qos;
            public string retain;
        }
        /// <summary>
        /// The two-argument Publish overload leaves qos at 0 and retain null here, because it never
        /// sets them.
        /// </summary>
        public class MessagePublishedArgs : EventArgs
        {
            public Guid guid;
            public string topic;
            public byte[] payload;
            public string payloadString;
            public byte qos;
            public string retain;
        }
        /// <summary>
        /// verbose marks detail output; verboseLevel 2 is used for subscription notices and for
        /// repeated connect or disconnect messages, and stays 1 otherwise.
        /// </summary>
        public class DebugEventArgs : EventArgs
        {
            public string message;
            public bool verbose;
            public int verboseLevel = 1;
        }
        /// <summary>
        /// Carries either a normal state change in connected, or requestCompleteReInit from the
        /// reconnect timer after repeated failures; in that case connected is left false.
        /// </summary>
        public class ConnectionChangedEventArgs : EventArgs
        {
            public Guid guid;
            public bool connected;
            public bool requestCompleteReInit;
        }

        /// <summary>
        /// These are plain delegate fields, not events, so the owner assigns or combines them, and
        /// every raise site checks for null first.
        /// </summary>
        public MessageRecivedDelegate OnMessageReceived;
        public MessagePublishedDelegate OnMessagePublished;
        public DebugDelegate OnDebug;
        public ConnectionChangedDelegate OnConnectionChanged;

        /// <summary>
        /// Replaced by CreateMqttClient and set to null by Close; every use below checks for null
        /// first, except the catch block in the two-argument Publish.
        /// </summary>
        IMqttClient _mqttClient = null;
        /// <summary>
        /// Set once in the constructor and stamped on every event, so an owner with several
        /// wrappers can tell them apart across client rebuilds.
        /// </summary>
        Guid _clientGuid;
        public Guid ClientGuid { get { return _clientGuid; } }
        /// <summary>
        /// Keep-alive period in seconds, passed to WithKeepAlivePeriod on each Connect.
        /// </summary>
        int _keepAliveTimeout = 60;


        private MqttClientConnectionConfig _config;
        /// <summary>
        /// Loaded from ServerCertificate during Connect; the TLS callback uses it to accept a
        /// server certificate that has policy errors.
        /// </summary>
        private X509Certificate cert;
        /// <summary>
        /// Written by the connect and disconnect handlers and by Publish on a communication error;
        /// volatile because handlers and timers run on other threads.
        /// </summary>
        public volatile bool IsConnected;
        /// <summary>
        /// Set by Connect and cleared only by Close(true); the reconnect timer retries only while
        /// it is true.
        /// </summary>
        private volatile bool _shouldBeConnected;
        /// <summary>
        /// The session is clean, so the broker keeps no subscriptions between connections; the
        /// connect handler subscribes to these topics again after every connect.
        /// </summary>
        private List<string> _topics;
        private System.Timers.Timer _reconnectTimer;
        private MqttClientLastWill _lastWill;
        /// <summary>
        /// Stops a Connect from the owner and one from the reconnect timer from running at the same
        /// time.
        /// </summary>
        private volatile bool _connectionInProgress = false;

        /// <summary>
        /// The counters only go up through IncrementStatistics_*, and only the Reset methods clear
        /// them, so the minute, hour and day buckets hold whatever has accumulated since the owner
        /// last reset them.
        /// </summary>
        public uint publishedCountMinute;
        public uint publishedCountHour;
        public uint publishedCountDay;
        public uint publishedCountTotal;
        public uint receivedCountMinute;
        public uint receivedCountHour;
        public uint receivedCountDay;
        public uint receivedCountTotal;
        public uint publishedBytesMinute;
        public uint publishedBytesHour;
        public uint publishedBytesDay;
        public uint publishedBytesTotal;
        public uint receivedBytesMinute;
        public uint receivedBytesHour;
        public uint receivedBytesDay;
        public uint receivedBytesTotal;
        public bool lastConnectionState;
        public int uptimeSeconds;
        public DateTime serverStart = DateTime.MinValue;
        public int? lastUptimeSent = null;

        private bool _disableSubscriptionMessgaes = false;

        /// <summary>
        /// Exceptions from building the client are written to the trace rather than thrown, so the
        /// constructor always returns an instance.
        /// </summary>
        public MqttClientWrapper(MqttClientConnectionConfig config, List<string> topicsToSubscribe = null,
            MqttClientLastWill lastWill = null, bool disableSubscriptionMessgaes = false, bool autoReconnect = true, int keepAliveTimeout = 60)
        {
            _clientGuid = Guid.NewGuid();
            // Gives ConnectCancelationTimer_Elapsed a source before the first attempt; Connect
            // replaces it on every attempt.
            cts = new System.Threading.CancellationTokenSource();
            _disableSubscriptionMessgaes = disableSubscriptionMessgaes;
            _config = config;
            _keepAliveTimeout = keepAliveTimeout;
            _topics = topicsToSubscribe;
            _lastWill = lastWill;

            try
            {
                CreateMqttClient();
            }
            catch(Exception ex)
            {
                SimpleTrace.Error("MQTT Constructor Exception: " + ex.Message);
            }

            // The timer starts at once, but its ticks do nothing until Connect has set
            // _shouldBeConnected. With autoReconnect false, _reconnectTimer stays null and every
            // later timer step is skipped.
            if (autoReconnect)
            {
                _reconnectTimer = new System.Timers.Timer();
                _reconnectTimer.Interval = 5000;
                _reconnectTimer.Elapsed += _reconnectTimer_Elapsed;
                _reconnectTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a fresh client and attaches the three handlers; the constructor calls it, and so
        /// does each reconnect attempt after Close(false) has disposed the old client. The handlers
        /// read the _mqttClient field, not a captured client.
        /// </summary>
        void CreateMqttClient()
        {
            try
            {
                MqttFactory factory = new MqttFactory();
                _mqttClient = factory.CreateMqttClient();
                _mqttClient.UseConnectedHandler(async e =>
                {
                    // Cleared so the next disconnect is reported at the normal level and raises
                    // OnConnectionChanged again.
                    disconnectDebugSend = false;
                    IsConnected = true;
                    try
                    {
                        if (OnConnectionChanged != null)
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs()
                            {
                                guid = _clientGuid,
                                connected = IsConnected
                            });
                        }
                        // Topics are subscribed one SubscribeAsync call at a time, in list order,
                        // after OnConnectionChanged has already reported the connection.
                        if (_topics != null)
                        {

                            foreach (var topic in _topics)
                            {
                                try
                                {
                                    TopicFilter filter = new TopicFilterBuilder().WithTopic(topic).Build();
                                    if (filter != null)
                                    {
                                        await _mqttClient.SubscribeAsync(new TopicFilter[] { filter });
                                    }
                                    if (!_disableSubscriptionMessgaes)
                                    {
                                        if (OnDebug != null)
                                        {
                                            OnDebug(new DebugEventArgs()
                                            {
                                                message = "Subscribed to topic " + topic + ".",
                                                verbose = true,
                                                verboseLevel = 2
                                            });
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (OnDebug != null)
                                    {
                                        OnDebug(new DebugEventArgs()
                                        {
                                            message = "Exception subscribing to topic " + topic + ": " + ex.Message,
                                            verbose = false
                                        });
                                    }
                                    // While still connected, a failed subscription skips only that
                                    // topic. Once disconnected, the loop stops, and the remaining
                                    // topics are subscribed on the next connect.
                                    if (!IsConnected)
                                    {
                                        if (OnDebug != null)
                                        {
                                            OnDebug(new DebugEventArgs()
                                            {
                                                message = "Client is disconnected - cancel subscriptions.",
                                                verbose = false,
                                            });
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                });

                _mqttClient.UseApplicationMessageReceivedHandler(e =>
                {
                    // Only messages with a payload are counted. The event still fires for the
                    // others, with payloadString set to an empty string.
                    if (e != null && e.ApplicationMessage != null && e.ApplicationMessage.Payload != null)
                    {
                        IncrementStatistics_Received(e.ApplicationMessage.Payload.Length);
                    }
                    if (OnMessageReceived != null)
                    {
                        // qos is the enum value cast to a byte, so 0, 1 or 2.
                        OnMessageReceived(new MessageReceivedArgs()
                        {
                            guid = _clientGuid,
                            topic = e.ApplicationMessage.Topic,
                            payload = e.ApplicationMessage.Payload,
                            payloadString = System.Text.Encoding.UTF8.GetString(e.ApplicationMessage.Payload ?? new byte[0]),
                            qos = (byte)e.ApplicationMessage.QualityOfServiceLevel,
                            retain = e.ApplicationMessage.Retain.ToString()
                        });
                    }
                });

                _mqttClient.UseDisconnectedHandler(async e =>
                {
                    // Cleared before anything else so that Publish and the reconnect timer see the
                    // drop immediately.
                    IsConnected = false;
                    try
                    {
                        string infoString = "Disconnected from Server.";
                        if (e.Exception != null)
                        {
                            infoString = infoString + " Error was: " + e.Exception.Message;
                        }
                        // Only the first disconnect after a connect is reported at the normal
                        // level and raises OnConnectionChanged. Later ones go out as verbose level
                        // 2 until a connect resets the flag.
                        if (!disconnectDebugSend)
                        {
                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs()
                                {
                                    message = infoString,
                                    verbose = false
                                });
                            }
                            if (OnConnectionChanged != null)
                            {
                                OnConnectionChanged(new ConnectionChangedEventArgs()
                                {
                                    guid = _clientGuid,
                                    connected = IsConnected
                                });
                            }
                            disconnectDebugSend = true;
                        }
                        else
                        {
                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs()
                                {
                                    message = infoString,
                                    verbose = true,
                                    verboseLevel = 2
                                });
                            }
                        }
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs()
                    {
                        message = "Exception during CreateMqttClient(): " + ex.Message,
                        verbose = false,
                    });
                }
            }

        }

        /// <summary>
        /// Blocks the caller until ConnectAsync completes, fails or is cancelled, then returns the
        /// client's own IsConnected rather than the wrapper's flag. If another Connect is running,
        /// it returns false at once.
        /// </summary>
        public bool Connect()
        {
            // Set before the in-progress check, so a call that overlaps a running attempt still
            // marks the connection as wanted for the reconnect timer.
            _shouldBeConnected = true;
            if (_connectionInProgress)
            {
                return false;
            }
            _connectionInProgress = true;
            bool retVal = false;
            if (string.IsNullOrEmpty(_config.Server))
            {
                return false;
            }
            try
            {
                // Clean session is why the connect handler subscribes to the topics again. The
                // communication timeout uses the same ResponseTimeout seconds as the cancel timer
                // below.
                var optionsBuilder = new MqttClientOptionsBuilder()
                .WithClientId(_config.ClientId)
                .WithCleanSession(true)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(_keepAliveTimeout))
                .WithCommunicationTimeout(TimeSpan.FromSeconds(_config.ResponseTimeout));
                if (_lastWill != null)
                {
                    try
                    {
                        // The last will is added only when both topic and payload are non-empty;
                        // its payload is sent as UTF-8 bytes. Errors here only drop the will.
                        if (!string.IsNullOrEmpty(_lastWill.Topic) && !string.IsNullOrEmpty(_lastWill.Payload))
                        {
                            var appMsgBuilder = new MqttApplicationMessage()
                            {
                                Topic = _lastWill.Topic,
                                Payload = System.Text.Encoding.UTF8.GetBytes(_lastWill.Payload),
                                QualityOfServiceLevel = _lastWill.QoS,
                                Retain = _lastWill.Retain
                            };
                            optionsBuilder.WithWillMessage(appMsgBuilder);
                        }
                    }
                    catch { }
                }
                if (_config.UseWebsocket)
                {
                    // Server "broker" with Port 8080 gives "broker:8080/mqtt"; port 0 is written
                    // into the address as it stands, unlike in the TCP branch.
                    string server = $"{_config.Server}:{_config.Port}/mqtt";
                    optionsBuilder.WithWebSocketServer(server, null);
                    if (_config.UseTls)
                    {
                        optionsBuilder.WithTls();
                    }
                }
                else
                {
                    // Port 0 means no port was configured, so the library's default port is used.
                    if (_config.Port != 0)
                    {
                        optionsBuilder = optionsBuilder.WithTcpServer(_config.Server, _config.Port);
                    }
                    else
                    {
                        optionsBuilder = optionsBuilder.WithTcpServer(_config.Server);
                    }
                    if (_config.UseTls)
                    {
                        // The callback accepts a certificate without policy errors. Otherwise it
                        // accepts only if AcceptAnyCerificate is set, or if the presented
                        // certificate equals cert, which X509Certificate.Equals decides by issuer
                        // and serial number. With neither, the handshake is refused.
                        var certParams = new MqttClientOptionsBuilderTlsParameters()
                        {
                            CertificateValidationCallback = (x, y, z, o) =>
                            {
                                if (z == System.Net.Security.SslPolicyErrors.None)
                                {
                                    return true;
                                }
                                else
                                {
                                    if (_config.AcceptAnyCerificate)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        bool retVal = false;
                                        if (cert != null)
                                        {
                                            retVal = x.Equals(cert);
                                        }
                                        return retVal;
                                    }
                                }
                            },
                            AllowUntrustedCertificates = _config.AcceptAnyCerificate,

                            IgnoreCertificateChainErrors = false,
                            IgnoreCertificateRevocationErrors = false,

                            UseTls = true
                        };

                        // The file is used only if it exists; a missing file leaves cert as an
                        // earlier attempt loaded it, or null.
                        if (!string.IsNullOrEmpty(_config.ServerCertificate))
                        {
                            if (File.Exists(_config.ServerCertificate))
                            {
                                cert = X509Certificate.CreateFromCertFile(_config.ServerCertificate);
                                certParams.Certificates = new List<byte[]>()
                                {
                                    File.ReadAllBytes(_config.ServerCertificate)
                                };

                            }
                        }
                        optionsBuilder.WithTls(certParams);
                    }
                }
                if (!string.IsNullOrEmpty(_config.User))
                {
                    optionsBuilder = optionsBuilder.WithCredentials(_config.User, _config.Password);
                }
                // Pins the protocol to MQTT 3.1.1.
                optionsBuilder = optionsBuilder.WithProtocolVersion(MqttProtocolVersion.V311);

                var options = optionsBuilder.Build();

                // ResponseTimeout is in seconds, so 10 gives 10000 ms. When the timer fires it
                // cancels cts, which aborts the blocked ConnectAsync.
                var connectCancelationTimer = new System.Timers.Timer(_config.ResponseTimeout * 1000d);
                connectCancelationTimer.Elapsed += ConnectCancelationTimer_Elapsed;
                connectCancelationTimer.Start();
                try
                {
                    // A new source is needed for each attempt, because a source stays cancelled
                    // once the timer has fired.
                    cts = new System.Threading.CancellationTokenSource();
                    if (_mqttClient != null)
                    {
                        _mqttClient.ConnectAsync(options, cts.Token).GetAwaiter().GetResult();
                    }
                }
                catch(Exception ex)
                {
                    // The first failure is reported at the normal level and later ones at verbose
                    // level 2, until a successful Connect clears the flag.
                    if (!connectFailedDebugSend)
                    {
                        if (OnDebug != null)
                        {
                            OnDebug(new DebugEventArgs()
                            {
                                message = "Connect() failed: " + ex.Message,
                                verbose = false,
                            });
                        }
                        connectFailedDebugSend = true;
                    }
                    else
                    {
                        if (OnDebug != null)
                        {
                            OnDebug(new DebugEventArgs()
                            {
                                message = "Connect() failed: " + ex.Message,
                                verbose = true,
                                verboseLevel = 2,
                            });
                        }
                    }
                    connectFailedDebugSend = true;
                }
                finally {
                    // Stopped and unhooked so that the timer cannot cancel the source of a later
                    // attempt.
                    if (connectCancelationTimer != null)
                    {
                        connectCancelationTimer.Stop();
                        connectCancelationTimer.Elapsed -= ConnectCancelationTimer_Elapsed;
                        connectCancelationTimer = null;
                    }
                }
                if (_mqttClient != null)
                {
                    retVal = _mqttClient.IsConnected;
                }
                else
                {
                    retVal = false;
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error("MQTT ConnectAsync Exception: " + ex.Message);
            }
            if (retVal)
            {
                connectFailedDebugSend = false;
            }
            // Turns the reconnect timer back on, because _reconnectTimer_Elapsed switches it off
            // while it calls Connect.
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Enabled = true;
            }
            _connectionInProgress = false;
            return retVal;
        }

        /// <summary>
        /// The timer is switched off while the handler runs, so slow attempts don't overlap. From
        /// the tenth failure in a row, every further failure raises requestCompleteReInit, until a
        /// success resets the count.
        /// </summary>
        private void _reconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _reconnectTimer.Enabled = false;
            if (_shouldBeConnected && !IsConnected)
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs()
                    {
                        message = "_reconnectTimer_Elapsed - try reconnect",
                        verbose = true
                    });
                }
                // Close(false) disposes only the client; _shouldBeConnected and the timer stay as
                // they are for the retry.
                Close(false);
                CreateMqttClient();
                if (!Connect())
                {
                    successiveFailedCount++;
                    if (successiveFailedCount >= 10)
                    {
                        if (OnConnectionChanged != null)
                        {
                            OnConnectionChanged(new ConnectionChangedEventArgs()
                            {
                                guid = _clientGuid,
                                requestCompleteReInit = true
                            });
                        }
                    }
                }
                else
                {
                    successiveFailedCount = 0;
                }
            }
            // Close(true) sets the field to null, so a timer the owner has torn down is not
            // switched back on.
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Enabled = true;
            }
        }

        /// <summary>
        /// cleanUp true is a full shutdown that clears the wanted flag and removes the reconnect
        /// timer. false only disconnects and disposes the client. Errors are ignored, and the field
        /// becomes null either way, so Publish returns early until CreateMqttClient runs.
        /// </summary>
        public void Close(bool cleanUp = true)
        {
            if (cleanUp)
            {
                _shouldBeConnected = false;
                if (_reconnectTimer != null)
                {
                    _reconnectTimer.Enabled = false;
                    _reconnectTimer.Elapsed -= _reconnectTimer_Elapsed;
                    _reconnectTimer.Stop();
                    _reconnectTimer = null;
                }
            }
            if (_mqttClient != null)
            {
                try
                {
                    _mqttClient?.DisconnectAsync().GetAwaiter().GetResult();
                    _mqttClient.Dispose();
                }
                catch { }
                _mqttClient = null;
            }
        }

        /// <summary>
        /// Flags that move repeated connect-failure and disconnect messages down to verbose level
        /// 2; they are reset on success and on connect respectively.
        /// </summary>
        private volatile bool connectFailedDebugSend = false;
        private volatile bool disconnectDebugSend = false;

        /// <summary>
        /// Number of failed reconnect attempts in a row, compared with 10 in
        /// _reconnectTimer_Elapsed.
        /// </summary>
        int successiveFailedCount = 0;

        private System.Threading.CancellationTokenSource cts = null;
        /// <summary>
        /// Runs on a timer thread, and any exception from Cancel is ignored.
        /// </summary>
        private void ConnectCancelationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (cts != null)
            {
                try
                {
                    cts.Cancel();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns without sending or queueing when there is no client, either connected flag is
        /// false, or the topic is empty. A null payload is sent, but it is neither counted nor
        /// given a non-empty payloadString.
        /// </summary>
        public async Task Publish(string topic, byte[] payload, MQTTnet.Protocol.MqttQualityOfServiceLevel qos,
            bool retain)
        {
            try
            {
                if (_mqttClient == null)
                {
                    return;
                }
                if (!IsConnected)
                {
                    return;
                }
                if (!_mqttClient.IsConnected)
                {
                    return;
                }
                if (string.IsNullOrEmpty(topic))
                {
                    return;
                }
                try
                {
                    var msg = new MqttApplicationMessageBuilder()
                        .WithTopic(topic)
                        .WithPayload(payload)
                        .WithRetainFlag(retain)
                        .Build();
                    // QoS is set on the built message because the builder chain here does not set
                    // it.
                    msg.QualityOfServiceLevel = qos;
                    if (_mqttClient != null)
                    {
                        if (_mqttClient.IsConnected)
                        {
                            await _mqttClient.PublishAsync(msg);
                            if (payload != null)
                            {
                                IncrementStatistics_Published(payload.Length);
                            }
                            string payloadString = "";
                            try
                            {
                                payloadString = Encoding.UTF8.GetString(payload ?? new byte[0]);
                            }
                            catch { }
                            if (OnMessagePublished != null)
                            {
                                OnMessagePublished(new MessagePublishedArgs()
                                {
                                    guid = _clientGuid,
                                    topic = topic,
                                    payload = payload,
                                    payloadString = payloadString,
                                    qos = (byte)qos,
                                    retain = retain.ToString(),
                                });
                            }

                        }
                    }
                }
                catch (MQTTnet.Exceptions.MqttCommunicationException)
                {
                    // The wrapper marks itself down and reports it only if it still thought it was
                    // connected and the client confirms the drop. Otherwise the error is dropped,
                    // and the reconnect timer handles recovery.
                    if (IsConnected)
                    {
                        if (_mqttClient == null || !_mqttClient.IsConnected)
                        {
                            IsConnected = false;
                            if (OnDebug != null)
                            {
                                OnDebug(new DebugEventArgs()
                                {
                                    message = "Disconnected from Server.",
                                    verbose = false
                                });
                            }
                            if (OnConnectionChanged != null)
                            {
                                OnConnectionChanged(new ConnectionChangedEventArgs()
                                {
                                    guid = _clientGuid,
                                    connected = IsConnected
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (OnDebug != null)
                    {
                        OnDebug(new DebugEventArgs()
                        {
                            message = "Publish() failed: " + ex.Message,
                            verbose = false
                        });
                    }
                }
            }
            catch(Exception ex)
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs()
                    {
                        message = "General error in Publish: " + ex.Message,
                        verbose = false,
                    });
                }
            }
        }

        /// <summary>
        /// Runs the same checks as the other overload but sends with the library's default QoS and
        /// retain. The published event leaves qos at 0 and retain null.
        /// </summary>
        public async Task Publish(string topic, byte[] payload)
        {
            if (_mqttClient == null)
            {
                return;
            }
            if (!IsConnected)
            {
                return;
            }
            if (!_mqttClient.IsConnected)
            {
                return;
            }
            if (string.IsNullOrEmpty(topic))
            {
                return;
            }
            try
            {
                await _mqttClient.PublishAsync(topic, payload);
                if (payload != null)
                {
                    IncrementStatistics_Published(payload.Length);
                }
                string payloadString = "";
                try
                {
                    payloadString = Encoding.UTF8.GetString(payload ?? new byte[0]);
                }
                catch { }
                if (OnMessagePublished != null)
                {
                    OnMessagePublished(new MessagePublishedArgs()
                    {
                        guid = _clientGuid,
                        topic = topic,
                        payload = payload,
                        payloadString = payloadString
                    });
                }

            }
            catch (MQTTnet.Exceptions.MqttCommunicationException)
            {
                // Unlike the other overload, this reacts whenever the client reports a drop, even
                // if IsConnected was already false.
                if (!_mqttClient.IsConnected)
                {
                    IsConnected = false;
                    if (OnDebug != null)
                    {
                        OnDebug(new DebugEventArgs()
                        {
                            message = "Disconnected from Server.",
                            verbose = false
                        });
                    }
                    if (OnConnectionChanged != null)
                    {
                        OnConnectionChanged(new ConnectionChangedEventArgs()
                        {
                            guid = _clientGuid,
                            connected = IsConnected
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                if (OnDebug != null)
                {
                    OnDebug(new DebugEventArgs()
                    {
                        message = "Publish() failed: " + ex.Message,
                        verbose = false
                    });
                }
            }
        }

        /// <summary>
        /// Clears all four buckets for both directions.
        /// </summary>
        public void ResetStatistics()
        {
            ResetMinute();
            ResetHour();
            ResetDay();
            ResetTotal();
        }

        public void ResetMinute()
        {

            receivedCountMinute = 0;
            receivedBytesMinute = 0;
            publishedCountMinute = 0;
            publishedBytesMinute = 0;
        }

        public void ResetHour()
        {
            receivedCountHour = 0;
            receivedBytesHour = 0;
            publishedCountHour = 0;
            publishedBytesHour = 0;
        }

        public void ResetDay()
        {
            receivedCountDay = 0;
            receivedBytesDay = 0;
            publishedCountDay = 0;
            publishedBytesDay = 0;
        }
        public void ResetTotal()
        {
            receivedCountTotal = 0;
            receivedBytesTotal = 0;
            publishedCountTotal = 0;
            publishedBytesTotal = 0;
        }

        /// <summary>
        /// A 120-byte payload adds 1 to each of the four counts and 120 to each of the four byte
        /// totals. The uint sums wrap past 4,294,967,295 in the default unchecked context.
        /// </summary>
        void IncrementStatistics_Published(int byteCount)
        {
            publishedCountTotal++;
            publishedCountMinute++;
            publishedCountHour++;
            publishedCountDay++;
            publishedBytesTotal += (uint)byteCount;
            publishedBytesMinute += (uint)byteCount;
            publishedBytesHour += (uint)byteCount;
            publishedBytesDay += (uint)byteCount;
        }
        void IncrementStatistics_Received(int byteCount)
        {
            receivedCountTotal++;
            receivedCountMinute++;
            receivedCountHour++;
            receivedCountDay++;
            receivedBytesTotal += (uint)byteCount;
            receivedBytesMinute += (uint)byteCount;
            receivedBytesHour += (uint)byteCount;
            receivedBytesDay += (uint)byteCount;
        }
    }
}
