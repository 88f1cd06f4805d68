/*
 * Forwards MQTT messages between two brokers. Two MqttClientWrapper clients, A and B, subscribe to
 * the same topic list built from the Channels property, and every message one client receives is
 * published through the other. The shared _skipBridgedtopics list stops a forwarded message from
 * bouncing back when it is delivered again to the other client's subscriber. The lifecycle runs in
 * this order: InitStaticProperties registers the properties and shared properties, AfterLoad and
 * TurnOn read DriverOnOff, and SendValuesAfterAllComponentsAreTurnedOn starts the bridge on a
 * background task. TurnOff, SimulationOff, Dispose and the DriverOnOff shared property stop it
 * through CleanUp. Connection events and a one-second timer publish per-client and combined state
 * and uptime, and the timer sends periodic "connectionCheck" pings.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttBridge;
using Sydefen.Definitions.MqttClient;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.MqttBridge
{
    /// <summary>
    /// Component to bridge MQTT topics between two brokers.
    /// </summary>
    public class MqttBridgeComponent : SydefenComponent
    {
        #region Properties

        /// <summary>
        /// Each accessor reads or writes the component value stored under the same name that
        /// InitStaticProperties registers, so the string keys must stay identical in both places.
        /// </summary>
        public Definitions.MqttBridge.MqttBridgeChannelList _Property_Channels { get { return (Definitions.MqttBridge.MqttBridgeChannelList)GetValue("Channels"); } set { SetValue("Channels", value); } }
        public Definitions.MqttClient.MqttClientConnectionConfig _Property_ConnectionA { get { return (Definitions.MqttClient.MqttClientConnectionConfig)GetValue("ConnectionA"); } set { SetValue("ConnectionA", value); } }
        public Definitions.MqttClient.MqttClientConnectionConfig _Property_ConnectionB { get { return (Definitions.MqttClient.MqttClientConnectionConfig)GetValue("ConnectionB"); } set { SetValue("ConnectionB", value); } }
        public bool _Property_DriverOnOff { get { return (bool)GetValue("DriverOnOff"); } set { SetValue("DriverOnOff", value); } }

        #endregion Properties

        #region Data

        /// <summary>
        /// Created in InitMqttBridge from the connection config held at that time. A config changed
        /// later only reaches the broker on the next init.
        /// </summary>
        private MqttClientWrapper _mqttA = null;
        private MqttClientWrapper _mqttB = null;
        /// <summary>
        /// Rebuilt in InitMqttBridge from the channel topics and passed to both clients, so A and B
        /// subscribe to the same topics.
        /// </summary>
        private List<string> _topicsToBridge = new List<string>();
        /// <summary>
        /// Holds topics just forwarded in either direction; both message handlers share it and lock
        /// on it. An entry is removed by the next message on that topic at either client, and that
        /// message is not forwarded.
        /// </summary>
        private List<string> _skipBridgedtopics = new List<string>();
        /// <summary>
        /// Set true by CleanUp and false by InitMqttBridge.
        /// </summary>
        private bool StopRequested;
        private bool DriverActivated = true;
        /// <summary>
        /// Environment.TickCount of the last connectionCheck ping. The timer compares it with
        /// ExplicitPublishCheckInterval.
        /// </summary>
        private int LastExplicitPublishCheck;
        /// <summary>
        /// Starts at the startup value on each init and switches to the runtime value after the
        /// first ping, so the first probe comes after 5000 ms and later ones every 60000 ms.
        /// </summary>
        private int ExplicitPublishCheckInterval;
        private int ExplicitPublishCheckIntervalAtStartup = 5000;
        private int ExplicitPublishCheckIntervalAtRuntime = 60000;

        private Timer _SecondTimer;
        private bool Verbose = false;
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spOutStateA;
        private SharedProperty _spOutStateB;
        private SharedProperty _spOutState;
        private SharedProperty _spOutUptimeA;
        private SharedProperty _spOutUptimeB;
        private SharedProperty _spOutUptime;
        private SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// DateTime.MinValue means "not connected". The timer skips uptime values whose start is
        /// MinValue.
        /// </summary>
        private DateTime _serverStartA = DateTime.MinValue;
        private DateTime _serverStartB = DateTime.MinValue;
        /// <summary>
        /// Set only when the second client comes up while the other is already connected, so bridge
        /// uptime counts from when both were connected.
        /// </summary>
        private DateTime _bridgeStart = DateTime.MinValue;

        /* Diese Felder dienen dazu zwei Trigger von Client A und B
         * zusammenzuführen. Ziel ist es nur bei Änderung des
         * Status von einem Client die Broker-/Components-Componente
         * zu benachrichtigen.
         */
        private bool? lastConnectionStateA = null;
        /// <summary>
        /// Null means no event has been seen since the last init, so the first event of each client
        /// always counts as a change and is published.
        /// </summary>
        private bool? lastConnectionStateB = null;
        /// <summary>
        /// Tracks the combined state (A and B both connected).
        /// </summary>
        private bool lastConnectionState = false;
        /// <summary>
        /// Updated on every event, even when the state has not changed, so the combined State value
        /// always uses the latest status of both clients.
        /// </summary>
        private bool clientAConnected = false;
        private bool clientBConnected = false;
        

        #endregion Data

        #region Konstruktor, (De)Initialisierung

        /// <summary>
        /// Lifecycle Method
        /// Will be called to initialize the static Properties of the component
        /// </summary>
        public override void InitStaticProperties()
        {
            // Base properties are registered first, then the four persistent properties with their
            // defaults: an empty channel list, empty configs, and the driver off.
            base.InitStaticProperties(); 
            AddProperty("Channels", typeof(MqttBridgeChannelList), (ushort)PropertyAccess.readwrite, new MqttBridgeChannelList());
            AddProperty("ConnectionA", typeof(MqttClientConnectionConfig), (ushort)PropertyAccess.readwrite, new MqttClientConnectionConfig());
            AddProperty("ConnectionB", typeof(MqttClientConnectionConfig), (ushort)PropertyAccess.readwrite, new MqttClientConnectionConfig());
            AddProperty("DriverOnOff", typeof(bool), (ushort)PropertyAccess.readwrite, false);

            // The only shared property that both accepts values (routed to SPHandler_DriverOnOff)
            // and is sent out, echoing the current DriverActivated state.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
                    typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_DriverOnOff, null, true, false);
            // Text output for PrintMessageToDebugSp. It carries connection changes,
            // bridged-message traces and client debug text.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            // Input only. Its handler toggles Verbose, which decides whether verbose-only debug
            // messages are emitted.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPHandler_DebugVerbose, null, true, false);
            // State is true only while both clients are connected. StateA and StateB carry each
            // client's own status.
            _spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool), null, true);
            _spOutStateA = SharedProperties.AddSharedProperty(GetID, "StateA", typeof(bool), null, true);
            _spOutStateB = SharedProperties.AddSharedProperty(GetID, "StateB", typeof(bool), null, true);
            // Uptime values are TimeSpans sent on every connection change and every timer tick, or
            // null while the matching start time is unset.
            _spOutUptimeA = SharedProperties.AddSharedProperty(GetID, "UptimeA", typeof(TimeSpan), null, true);
            _spOutUptimeB = SharedProperties.AddSharedProperty(GetID, "UptimeB", typeof(TimeSpan), null, true);
            _spOutUptime = SharedProperties.AddSharedProperty(GetID, "Uptime", typeof(TimeSpan), null, true);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // DriverActivated was set from the DriverOnOff property in AfterLoad and TurnOn, so a
            // bridge saved as off is not started.
            if (DriverActivated)
            {
                // InitMqttBridge runs on a background task, so this lifecycle call does not wait
                // for its 50 ms sleep and the two connect calls.
                Task.Factory.StartNew(() =>
                {
                    InitMqttBridge();
                });
            }

            // Sent whether or not the bridge started, so subscribers see the effective on/off
            // state.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Returns without action on a missing name or info.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Only a non-empty display name overrides the current one.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Builds a display name from the part of spName before its last underscore, then "#", then
        /// the resource text for resKeySuffix. Example: "Topic_3" with suffix key K gives "Topic#"
        /// plus the text for K. With no underscore, LastIndexOf gives -1, Substring throws, and the
        /// catch returns spName unchanged, as it does for a null spName.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string SpDisplayName;
            try
            {
                int pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                SpDisplayName = spName.Substring(0, pos) + "#";
                SpDisplayName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                SpDisplayName = spName;
            }
            return SpDisplayName;
        }

        public override void SimulationOff()
        {
            // Cleanup runs on a background task, so base.SimulationOff runs without waiting for
            // the clients to close.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Cleans up by closing all opened resources
        /// </summary>
        private void CleanUp()
        {
            // Stop-/Cleanup-Langlaufende Aufrufe, EventHandler etc.
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var startTick = Environment.TickCount;

            try
            {
                StopRequested = true;
                StopSecondTimer();

                // The client fields are not cleared here. A later InitMqttBridge replaces them
                // with new instances.
                if (_mqttA != null)
                {
                    _mqttA.OnDebug -= OnDebug;
                    _mqttA.OnConnectionChanged -= OnConnectionChangedA;
                    _mqttA.OnMessageReceived -= OnBridgeClientAMessage;
                    _mqttA.Close(true);
                }

                if (_mqttB != null)
                {
                    _mqttB.OnDebug -= OnDebug;
                    _mqttB.OnConnectionChanged -= OnConnectionChangedB;
                    _mqttB.OnMessageReceived -= OnBridgeClientBMessage;
                    _mqttB.Close(true);
                }

                // Null tells consumers that state and uptime are unknown rather than false or
                // zero.
                _spOutState?.SendValue(null);
                _spOutStateA?.SendValue(null);
                _spOutStateB?.SendValue(null);
                _spOutUptime?.SendValue(null);
                _spOutUptimeA?.SendValue(null);
                _spOutUptimeB?.SendValue(null);
            }
            catch (Exception e) { SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message); }

            SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - startTick) + "ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called to initialize the dynamic Properties of the component
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called after the XML properties are loaded
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Copies each channel's shared property ID, matched by the channel name, into the
            // channel. Channels without a matching shared property keep their current SPID.
            foreach (var channel in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // Get Driver Activated from property
            DriverActivated = _Property_DriverOnOff;

            FillChannelMap();
            RuntimeValuesLoad();
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called when the component is disposed
        /// </summary>
        public override void Dispose()
        {
            // Cleanup runs on a background task, so base.Dispose can proceed before the clients
            // have closed.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called when the component is turned on
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            // Get Driver Activated from property
            DriverActivated = _Property_DriverOnOff;
        }
        /// <summary>
        /// Lifecycle Method
        /// Will be called when the component is turned off
        /// </summary>
        public override void TurnOff()
        {
            // Cleanup runs on a background task, so base.TurnOff runs without waiting for the
            // clients to close.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first. The names below are dispatched only
            // when the base reports failure.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        success = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "ConnectionA":
                        success = TriggerConnectionA(value, ref errorMessage);
                        break;
                    case "ConnectionB":
                        success = TriggerConnectionB(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        success = this.TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    default:
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called when connection config has been changed
        /// </summary>
        public bool TriggerConnectionA(object Value, ref string ErrorMessage)
        {
            // Only stores the new config. Running clients keep their old settings until the next
            // InitMqttBridge. A value of the wrong type makes the cast throw, which leaves the
            // property unchanged and returns false with the exception text.
            bool success = false;
            try
            {
                _Property_ConnectionA = (MqttClientConnectionConfig)Value;
                success = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return success;
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called when connection config has been changed
        /// </summary>
        public bool TriggerConnectionB(object Value, ref string ErrorMessage)
        {
            // Same rule as for ConnectionA: only the stored config changes, and a wrong type
            // returns false with the exception message.
            bool success = false;
            try
            {
                _Property_ConnectionB = (MqttClientConnectionConfig)Value;
                success = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return success;
        }

        /// <summary>
        /// Lifecycle Method
        /// Will be called when onoff config has been changed
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            // Updates the stored flag and DriverActivated but does not start or stop the bridge.
            // Only SPHandler_DriverOnOff does that. Convert.ToBoolean throws on values it cannot
            // convert, and the method then returns false.
            bool success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                success = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return success;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // A value of the wrong type throws here, so the old list is kept. The new channel
                // topics are used the next time InitMqttBridge rebuilds the subscription list.
                var chl = (MqttBridgeChannelList)Value;

                _Property_Channels = chl;

                success = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return success;
        }

        #endregion (De)Initialisierung


        #region SharedProperties

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not booleans are ignored, and Verbose keeps its previous setting.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }


        /// <summary>
        /// Acts only on a real transition. Off to on starts the bridge and on to off runs CleanUp,
        /// each on a background task. Receiving the current state again does nothing apart from
        /// re-storing the flag.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var onoff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (onoff && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitMqttBridge();
                    });
                }
                else if (!onoff && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                // Updated after the transition check so the check compares against the previous
                // state.
                DriverActivated = onoff;
            }
        }

        #endregion SharedProperties

        #region Implementation

        /// <summary>
        /// Resets all connection bookkeeping so the first events from the new clients are treated
        /// as changes. It then builds both clients with the same topic list, attaches handlers
        /// before connecting so no early event is missed, connects A then B, and starts the timer.
        /// An exception stops the remaining steps and is reported to Debug and the trace log.
        /// </summary>
        private void InitMqttBridge()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            var startTick = Environment.TickCount;

            StopRequested = false;
            ExplicitPublishCheckInterval = ExplicitPublishCheckIntervalAtStartup;
            lastConnectionStateA = null;
            lastConnectionStateB = null;
            lastConnectionState = false;
            _serverStartA = DateTime.MinValue;
            _serverStartB = DateTime.MinValue;
            _bridgeStart = DateTime.MinValue;

            try
            {
                // Both lists are cleared, so a restart forgets pending echo suppressions and picks
                // up the current channel set.
                _skipBridgedtopics.Clear();
                _topicsToBridge.Clear();

                foreach (var channel in _Property_Channels.Values)
                {
                    // Duplicate channel topics are added as given.
                    _topicsToBridge.Add(channel.Topic);
                }

                _mqttA = new MqttClientWrapper(
                    _Property_ConnectionA, _topicsToBridge, null, false, true, 60);
                _mqttA.OnDebug += OnDebug;
                _mqttA.OnConnectionChanged += OnConnectionChangedA;
                _mqttA.OnMessageReceived += OnBridgeClientAMessage;

                _mqttB = new MqttClientWrapper(
                    _Property_ConnectionB, _topicsToBridge, null, false, true, 60);
                _mqttB.OnDebug += OnDebug;
                _mqttB.OnConnectionChanged += OnConnectionChangedB;
                _mqttB.OnMessageReceived += OnBridgeClientBMessage;

                // Reset shared properties and expect client connection changed events to happen
                _spOutState.SendValue(null);
                _spOutStateA.SendValue(null);
                _spOutStateB.SendValue(null);

                // short delay before connecting
                Thread.Sleep(50);

                PrintMessageToDebugSp("Connection initialized.", false, false);

                _mqttA.Connect();
                _mqttB.Connect();
                StartSecondTimer();
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing MqttBridge: " + e.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - startTick) + "ms");
        }

        /// <summary>
        /// Forwards a message from A to B with its QoS and retain flag. Example: A receives "x"
        /// while the list is empty, so "x" is added and published to B. When B's subscription then
        /// delivers "x", OnBridgeClientBMessage finds it, removes it and does not send it back to
        /// A.
        /// </summary>
        private void OnBridgeClientAMessage(MqttClientWrapper.MessageReceivedArgs Args)
        {
            if (_mqttB != null)
            {
                var qos = (MQTTnet.Protocol.MqttQualityOfServiceLevel)Args.qos;
                bool retain = false;
                // Args.retain is a string. If it does not parse, retain stays false.
                bool.TryParse(Args.retain, out retain);

                // The lock makes the check-and-update on the shared list atomic against the B
                // handler, which may run on another thread.
                lock (_skipBridgedtopics)
                {
                    try
                    {
                        if (!_skipBridgedtopics.Contains(Args.topic))
                        {
                            _skipBridgedtopics.Add(Args.topic);
                            // The topic is recorded before Publish, so an exception from Publish
                            // is swallowed by the catch below with the topic still in the list.
                            _mqttB.Publish(Args.topic, Args.payload, qos, retain);

                            PrintMessageToDebugSp($"Bridged topic received from Client A to Client B. Topic = {Args.topic}: {Args.payloadString} (retain = {Args.retain}, QOS={Args.qos})", false, true);
                        }
                        else
                        {
                            // This is the echo of a message just forwarded from B, so it is
                            // consumed instead of being sent back to A.
                            _skipBridgedtopics.Remove(Args.topic);
                        }
                    }
                    catch
                    {
                        /* If Topic is forbidden */
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of OnBridgeClientAMessage for the B-to-A direction. It uses the same shared list,
        /// so an echo is suppressed whichever side it arrives on.
        /// </summary>
        private void OnBridgeClientBMessage(MqttClientWrapper.MessageReceivedArgs Args)
        {
            if (_mqttA != null)
            {
                var qos = (MQTTnet.Protocol.MqttQualityOfServiceLevel)Args.qos;
                bool retain = false;
                bool.TryParse(Args.retain, out retain);

                lock (_skipBridgedtopics)
                {
                    try
                    {
                        if (!_skipBridgedtopics.Contains(Args.topic))
                        {
                            _skipBridgedtopics.Add(Args.topic);
                            _mqttA.Publish(Args.topic, Args.payload, qos, retain);

                            PrintMessageToDebugSp($"Bridged topic received from Client B to Client A. Topic = {Args.topic}: {Args.payloadString} (retain = {Args.retain}, QOS={Args.qos})", false, true);
                        }
                        else
                        {
                            _skipBridgedtopics.Remove(Args.topic);
                        }
                    }
                    catch
                    {
                        /* If Topic is forbidden */
                    }
                }
            }
        }

        /// <summary>
        /// Non-verbose client messages also go to the trace log. Verbose ones are shown only while
        /// Verbose is on and are never traced.
        /// </summary>
        private void OnDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

        /// <summary>
        /// Records A's status. On a real change it reports StateA and the combined State. A
        /// disconnect clears A's uptime and bridge uptime. A first connect starts A's clock, and
        /// also the bridge clock if B is already up. Example: A connects at 10:00:00 and B at
        /// 10:00:05, so ten seconds after A connected the timer sends UptimeA 10 s, UptimeB 5 s and
        /// Uptime 5 s.
        /// </summary>
        private void OnConnectionChangedA(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            clientAConnected = Args.connected;

            if (lastConnectionStateA != Args.connected)
            {
                PrintMessageToDebugSp("Client A Connection -> " + Args.connected, false, false);
                _spOutStateA.SendValue(Args.connected);
                _spOutState.SendValue((clientAConnected && clientBConnected));
            }

            // Runs on every disconnect event, repeated ones included, so the uptime outputs are
            // nulled each time.
            if (!Args.connected)
            {
                _serverStartA = DateTime.MinValue;
                _bridgeStart = DateTime.MinValue;
                _spOutUptime.SendValue(null);
                _spOutUptimeA.SendValue(null);
            }
            else if (lastConnectionStateA != true)
            {
                _serverStartA = DateTime.Now;
                _spOutUptimeA.SendValue(DateTime.Now - _serverStartA);

                if (clientBConnected)
                {
                    _bridgeStart = DateTime.Now;
                    _spOutUptime.SendValue(DateTime.Now - _bridgeStart);
                }
            }

            lastConnectionStateA = Args.connected;
            lastConnectionState = (clientAConnected && clientBConnected);
        }

        /// <summary>
        /// Mirror of OnConnectionChangedA for client B. Bridge uptime starts only when B connects
        /// while A is already connected, or in the A handler in the reverse order.
        /// </summary>
        private void OnConnectionChangedB(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            clientBConnected = Args.connected;

            if (lastConnectionStateB != Args.connected)
            {
                PrintMessageToDebugSp("Client B Connection -> " + Args.connected, false, false);
                _spOutStateB.SendValue(Args.connected);
                _spOutState.SendValue((clientAConnected && clientBConnected));
            }

            if (!Args.connected)
            {
                _serverStartB = DateTime.MinValue;
                _bridgeStart = DateTime.MinValue;
                _spOutUptime.SendValue(null);
                _spOutUptimeB.SendValue(null);
            }
            else if (lastConnectionStateB != true)
            {
                _serverStartB = DateTime.Now;
                _spOutUptimeB.SendValue(DateTime.Now - _serverStartB);

                if (clientAConnected)
                {
                    _bridgeStart = DateTime.Now;
                    _spOutUptime.SendValue(DateTime.Now - _bridgeStart);
                }
            }

            lastConnectionStateB = Args.connected;
            lastConnectionState = (clientAConnected && clientBConnected);
        }

        private void StartSecondTimer()
        {
            // Any existing timer is stopped and disposed first, so a re-init never leaves two
            // timers running.
            if (_SecondTimer != null)
            {
                StopSecondTimer();
            }

            // Initilisieren des Timers
            _SecondTimer = new Timer();
            // One tick per second sets the granularity of the uptime outputs and of the ping
            // interval check.
            _SecondTimer.Interval = 1000;
            // Detaching first keeps exactly one Elapsed subscription.
            _SecondTimer.Elapsed -=
                        new System.Timers.ElapsedEventHandler(_SecondTimer_Elapsed);
            _SecondTimer.Elapsed +=
                        new System.Timers.ElapsedEventHandler(_SecondTimer_Elapsed);

            _SecondTimer.Start();
        }

        private void StopSecondTimer()
        {
            if (_SecondTimer != null)
            {
                // The handler is detached before Stop and Dispose, and the field is set to null so
                // StartSecondTimer and repeated cleanups see no timer.
                _SecondTimer.Elapsed -=
                            new System.Timers.ElapsedEventHandler(_SecondTimer_Elapsed);
                _SecondTimer.Stop();
                _SecondTimer.Dispose();
                _SecondTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every second, alongside the MQTT callbacks. It sends each
        /// uptime whose start time is set, then decides whether a connectionCheck ping is due.
        /// </summary>
        private void _SecondTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Client A Uptime senden
            if (_spOutUptimeA != null)
            {
                if (_serverStartA != DateTime.MinValue)
                {
                    _spOutUptimeA.SendValue(DateTime.Now - _serverStartA);
                }
            }

            // Client B Uptime senden
            if (_spOutUptimeB != null)
            {
                if (_serverStartB != DateTime.MinValue)
                {
                    _spOutUptimeB.SendValue(DateTime.Now - _serverStartB);
                }
            }

            // Bridge Uptime senden
            if (_spOutUptime != null)
            {
                if (_bridgeStart != DateTime.MinValue)
                {
                    _spOutUptime.SendValue(DateTime.Now - _bridgeStart);
                }
            }

            // Pings each client that exists. The first due ping switches the interval from the
            // startup to the runtime value.
            if (_mqttA != null || _mqttB != null)
            {
                // Check if an explicit publish has to be executed to check the connection status
                if (TimeFunctions.IsTimeoutEllapsed(LastExplicitPublishCheck, ExplicitPublishCheckInterval))
                {
                    ExplicitPublishCheckInterval = ExplicitPublishCheckIntervalAtRuntime;
                    LastExplicitPublishCheck = Environment.TickCount;
                    if (_mqttA != null)
                        _mqttA.Publish("connectionCheck", System.Text.Encoding.UTF8.GetBytes("ping"));
                    if (_mqttB != null)
                        _mqttB.Publish("connectionCheck", System.Text.Encoding.UTF8.GetBytes("ping"));
                }
            }
        }

        /// <summary>
        /// Method is used to decide whether the data in the DataPointListPresenter should be displayed with prefix or not.
        /// E.g.: Data recorded from data packets contain prefixes, data recorded from shared properties don't.
        /// </summary>
        /// <returns></returns>
        public override bool ShowInDataPointListWindow()
        {
            // Returning false means data is shown without prefixes, as for shared-property data in
            // the summary example.
            return false;
        }

        /// <summary>
        /// verboseOnly messages are dropped unless Verbose is on. Messages that pass go to the
        /// Debug shared property, and with traceLog also to the error trace with an "MqttBridge: "
        /// prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string innerMessage = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(innerMessage);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("MqttBridge: " + message);
                }
            }
        }

        /// <summary>
        /// Any necessary runtime data will be stored here
        /// </summary>
        private void RuntimeValuesStore()
        {
        }

        /// <summary>
        /// Any necessary runtime data will be loaded here.
        /// The load method can only be called once automatically when the component is created from profiles
        /// </summary>
        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Called from AfterLoad after the channel SPIDs are resolved.
        /// </summary>
        private void FillChannelMap()
        {
        }

        public override bool IsConnection()
        {
            // Returns true, marking this component as a connection.
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            // Returns the fixed value 200 as the license value.
            return 200;
        }

        #endregion Implementation
    }
}
