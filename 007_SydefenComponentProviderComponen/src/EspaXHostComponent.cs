/*
 * Connects the component to an ESPA-X server through an EspaXHostWrapper and turns what the server
 * sends into shared-property values. InitEspaXHost builds the wrapper from the configured
 * properties, wires its events and connects. Received packets are then routed by type to handler
 * methods, and connection changes drive the driver-state output. A status timer runs in a cycle:
 * when it fires it stops itself and asks for all states, and the ProcessesSyncedIndication answer
 * prunes calls and restarts the timer. Here _CurrentCalls is only changed under callLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.EspaXHost;
using System.Xml.Serialization;
using System.IO;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Xml;
using Sydefen.Utils.Database.EspaXHost;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions.EagleDataStoreCommunication;

namespace Sydefen.ComponentProvider.Components
{
    namespace EspaXHost
    {
        public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
        {
            #region Properties
            /// <summary>
            /// Replaced by a fresh instance each time StartStatusTimer runs; it is null after
            /// StopStatusTimer until the next start.
            /// </summary>
            private System.Timers.Timer _StatusUpdateTimer = new System.Timers.Timer();

            private bool _DriverActivated = true;
            /// <summary>
            /// Maps a process ID to the channel carrying that call; the pruning below touches it
            /// only while holding callLock.
            /// </summary>
            private Dictionary<string, EspaXHostChannel> _CurrentCalls = new Dictionary<string, EspaXHostChannel>();
            private object callLock = new object();

            // channel-name -> channel-id
            private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

            EspaXHostDatabaseAccessLayer _DB = new EspaXHostDatabaseAccessLayer();

            /// <summary>
            /// Process IDs checked against _CurrentCalls when a ProcessesSyncedIndication arrives;
            /// a call whose ID is absent here is dropped.
            /// </summary>
            private List<string> currentProcesses = new List<string>();
            #endregion

            #region Handlers for Response messages from SERVER
            /// <summary>
            /// Publishes the server's hot-standby, health and load in two forms: the raw strings,
            /// and one boolean output per known state, so a consumer can watch a single state.
            /// Example: a load that maps to Heavy sends true to the Heavy output and false to the
            /// other seven load outputs; health works the same way over four outputs.
            /// </summary>
            private void Handle_SystemStateIndication(string xml)
            {
                try
                {
                    SystemStateIndication indication;

                    XmlSerializer ser = new XmlSerializer(typeof(SystemStateIndication));
                    using (TextReader reader = new StringReader(xml))
                    {
                        indication = (SystemStateIndication)ser.Deserialize(reader);
                    }

                    // A document that deserializes without the child element is reported on the
                    // info output, not as an error.
                    if (indication != null && indication.SystemStateIndicationChild != null)
                    {
                        // The health and load strings are turned into enum values through their
                        // descriptions, and the descriptions are printed back in the debug line.
                        Sydefen.Definitions.EspaXHost.ServerHealthStates tHealthState = Sydefen.Definitions.EspaXHost.HelperFunctions.GetEnumFromDescription<Sydefen.Definitions.EspaXHost.ServerHealthStates>(indication.SystemStateIndicationChild.Health);
                        Sydefen.Definitions.EspaXHost.ServerLoadStates tLoadState = Sydefen.Definitions.EspaXHost.HelperFunctions.GetEnumFromDescription<Sydefen.Definitions.EspaXHost.ServerLoadStates>(indication.SystemStateIndicationChild.Load);

                        PrintMessageToDebugSp("Server status indication received: Hotstandby = " + indication.SystemStateIndicationChild.HotStandby.ToString() + " / Load = " + Sydefen.Definitions.EspaXHost.HelperFunctions.GetEnumDescription(tLoadState) + " / Health = " + Sydefen.Definitions.EspaXHost.HelperFunctions.GetEnumDescription(tHealthState), false);

                        _spOutSystemStateHotStandby.SendValue(indication.SystemStateIndicationChild.HotStandby);
                        _spOutSystemStateHealth.SendValue(indication.SystemStateIndicationChild.Health);
                        _spOutSystemStateHealthNoData.SendValue(tHealthState == Sydefen.Definitions.EspaXHost.ServerHealthStates.NoData);
                        _spOutSystemStateHealthOk.SendValue(tHealthState == Sydefen.Definitions.EspaXHost.ServerHealthStates.Ok);
                        _spOutSystemStateHealthOutOfService.SendValue(tHealthState == Sydefen.Definitions.EspaXHost.ServerHealthStates.OutOfService);
                        _spOutSystemStateHealthProblem.SendValue(tHealthState == Sydefen.Definitions.EspaXHost.ServerHealthStates.Problem);
                        _spOutSystemStateLoad.SendValue(indication.SystemStateIndicationChild.Load);
                        _spOutSystemStateLoadFull.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Full);
                        _spOutSystemStateLoadHeavy.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Heavy);
                        _spOutSystemStateLoadLow.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Low);
                        _spOutSystemStateLoadMedium.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Medium);
                        _spOutSystemStateLoadNo.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.No);
                        _spOutSystemStateLoadNormal.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Normal);
                        _spOutSystemStateLoadOverload.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Overload);
                        _spOutSystemStateLoadUnknown.SendValue(tLoadState == Sydefen.Definitions.EspaXHost.ServerLoadStates.Unknown);
                    }
                    else
                    {
                        PrintMessageToDebugSp("System State indication received - but failed to deserialize object: " + xml, false);
                    }

                }
                catch
                {
                    // Any exception from parsing, enum lookup or sending lands here, so one bad
                    // packet is logged as an error and does not propagate into the wrapper's event
                    // call.
                    PrintMessageToDebugSp("Error parsing Server Status Indication Packet." + xml, true);
                }
            }
            #endregion

            /// <summary>
            /// Can be called again: an existing wrapper is closed and dropped first, so the
            /// component holds one connection at a time.
            /// </summary>
            private void InitEspaXHost()
            {
                SimpleTrace.Info("Component Init started: " + this.Name);

                // Environment.TickCount is in milliseconds, and the difference logged at the end
                // covers the whole init whether it succeeded, failed or threw.
                int time = Environment.TickCount;
                try
                {
                    if (_EspaWrapper != null)
                    {
                        _EspaWrapper?.Close();
                        _EspaWrapper = null;
                    }

                    Connection con = new Connection();
                    con.Server = _Property_ServerAddress;
                    con.Port = _Property_ServerPort;
                    con.User = _Property_User;
                    con.Password = _Property_Password;
                    con.SessionId = "";
                    con.Timeout = 5000;

                    _EspaWrapper = new EspaXHostWrapper(con, _Property_ClientName, "Sydefen SCADA", _Property_HeartbeatIntervall);
                    // Handlers are attached before Init, so events raised while connecting can
                    // already reach them.
                    _EspaWrapper.OnConnectionChanged += new EspaXHostConnectionChangedEventDelegate(_EspaWrapper_OnConnectionChanged);
                    _EspaWrapper.OnPacketReceived += new EspaXHostPacketRecivedEventDelegate(_EspaWrapper_OnPacketReceived);
                    _EspaWrapper.OnDebugMessage += new EspaXHostDebugMessageEventDelegate(_EspaWrapper_OnDebugMessage);
                    _EspaWrapper.OnPacketSent += _EspaWrapper_OnPacketSent;
                    // The timer is started before Init, so a state request follows five minutes
                    // later whether Init succeeds, fails or throws.
                    StartStatusTimer();

                    string error;
                    // Init reports failure through its return value and the error text, and both
                    // outcomes set the driver-state output.
                    if (_EspaWrapper.Init(out error))
                    {
                        PrintMessageToDebugSp("Connected to ESPA-X Server.", false);
                        _spOutDriverState.SendValue(true);
                    }
                    else
                    {
                        _spOutDriverState.SendValue(false);
                        PrintMessageToDebugSp("Error connecting to ESPA-X Server: " + error, true);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from setup are only traced, not sent to the debug outputs, and
                    // the driver-state output is not updated on this path.
                    SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + e.Message);
                }

                SimpleTrace.Info($"Component Init done: {this.Name} -> {Environment.TickCount - time}ms");
            }

            private void _EspaWrapper_OnPacketSent(EspaXHostPacketSentEventArgs Args)
            {
                // Sent packets are only echoed while the debug output exists.
                _spOutDebugMessagesSent?.SendValue(Args.Xml);
            }

            private void _EspaWrapper_OnDebugMessage(EspaXHostDebugMessageEventArgs Args)
            {
                PrintMessageToDebugSp("Debug Message from the ESPA Wrapper: " + Args.info, false);
            }

            private void _EspaWrapper_OnPacketReceived(EspaXHostPacketRecivedEventArgs Args)
            {
                // Every received packet is echoed with its datagram number and type before
                // dispatch, including types the switch ignores.
                _spOutDebugMessagesReceived.SendValue("Message Received. DatagrammNumber = " + Args.DatagramNumber.ToString() + " / Type = " + Args.PacketType.ToString() + Environment.NewLine + Args.Xml);

                switch (Args.PacketType)
                {
                    case PacketTypes.ErrorIndication:
                        Handle_ErrorIndication(Args.Xml);
                        break;
                    case PacketTypes.SystemStateIndication:
                        Handle_SystemStateIndication(Args.Xml);
                        break;
                    case PacketTypes.ProcessStartedIndication:
                        Handle_ProcessStartedIndication(Args.Xml);
                        break;
                    case PacketTypes.ProcessEndedIndication:
                        Handle_ProcessEndedIndication(Args.Xml);
                        break;
                    case PacketTypes.ProcessStatusIndication:
                        Handle_ProcessStatusIndication(Args.Xml);
                        break;
                    case PacketTypes.ProcessesSyncedIndication:
                        try
                        {
                            ProcessSyncedIndication indication;

                            XmlSerializer ser = new XmlSerializer(typeof(ProcessSyncedIndication));
                            using (TextReader reader = new StringReader(Args.Xml))
                            {
                                indication = (ProcessSyncedIndication)ser.Deserialize(reader);
                            }

                            // The keys are copied first because removing entries from a Dictionary
                            // while enumerating it throws. Each call whose ID is not in
                            // currentProcesses has its channel reset and its entry removed; any
                            // exception in this loop is swallowed, and the lock is still released.
                            lock (callLock)
                            {
                                try
                                {
                                    List<string> currentCallsCopy = new List<string>(_CurrentCalls.Keys);
                                    foreach (string processId in currentCallsCopy)
                                    {
                                        if (!currentProcesses.Contains(processId))
                                        {
                                            _CurrentCalls[processId]._DbId = -1;
                                            _CurrentCalls[processId].ProcessInProgress = false;
                                            _CurrentCalls.Remove(processId);
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }

                            // Restarts the five-minute countdown, which closes the cycle: the
                            // timer fires, RequestAllStates is called, the synced indication
                            // arrives, and a new timer starts.
                            StartStatusTimer();

                            PrintMessageToDebugSp("All Process status messages synced.", false);
                        }
                        catch
                        {
                            PrintMessageToDebugSp("Error parsing Processes Synced Indication Packet." + Args.Xml, true);
                        }
                        break;
                    case PacketTypes.ProcessSubscriberEventIndication:
                        Handle_ProcessSubscriberEventIndication(Args.Xml);
                        break;
                    // Other packet types only appear on the received-debug output.
                    default:
                        break;
                }
            }

            private void _EspaWrapper_OnConnectionChanged(EspaXHostConnectionChangedEventArgs Args)
            {
                _spOutDriverState.SendValue(Args.ConnectedAndLoggedIn);
                PrintMessageToDebugSp("Connection Changed Event. Connected & Logged in = " + Args.ConnectedAndLoggedIn.ToString() + " / details = " + Args.info, false);
            }

            public override bool ShowInDataPointListWindow()
            {
                return false;
            }

            /// <summary>
            /// Any existing timer is stopped and disposed first, so repeated calls restart the
            /// countdown instead of stacking timers. The interval is 5 * 60 * 1000 = 300000 ms,
            /// five minutes.
            /// </summary>
            private void StartStatusTimer()
            {
                if (_StatusUpdateTimer != null)
                {
                    StopStatusTimer();
                }

                _StatusUpdateTimer = new System.Timers.Timer();
                _StatusUpdateTimer.Interval = 5 * 60 * 1000;
                _StatusUpdateTimer.Elapsed += new System.Timers.ElapsedEventHandler(_StatusUpdateTimer_Elapsed);
                _StatusUpdateTimer.Start();
            }

            private void StopStatusTimer()
            {
                if (_StatusUpdateTimer != null)
                {
                    // A new delegate instance still removes the earlier subscription, because
                    // delegates compare equal by target and method.
                    _StatusUpdateTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_StatusUpdateTimer_Elapsed);
                    _StatusUpdateTimer.Stop();
                    _StatusUpdateTimer.Dispose();
                    _StatusUpdateTimer = null;
                }
            }

            /// <summary>
            /// System.Timers.Timer raises Elapsed on a thread-pool thread, so RequestAllStates runs
            /// off the caller's thread. The timer is disposed before the request, so each timer
            /// fires once, and a new one comes only from StartStatusTimer.
            /// </summary>
            void _StatusUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
            {
                this.StopStatusTimer();
                RequestAllStates();
            }

            #region IDataStoreAccess Members
            private void RuntimeValuesStore()
            {
            }

            private void RuntimeValuesLoad()
            {
            }
            #endregion

            /// <summary>
            /// Errors go to the error output and to the trace log with an EspaXHost prefix, while
            /// info messages go only to the info output. Outputs are null-checked, so a message
            /// sent before its output exists is dropped, apart from the error trace.
            /// </summary>
            private void PrintMessageToDebugSp(string message, bool isError)
            {
                string tMessage = message;

                if (isError)
                {
                    if (_spOutDebugError != null)
                    {
                        _spOutDebugError.SendValue(tMessage);
                    }

                    SimpleTrace.Error("EspaXHost: " + message);
                }
                else
                {
                    if (_spOutDebugInfo != null)
                    {
                        _spOutDebugInfo.SendValue(tMessage);
                    }
                }
            }

            /// <summary>
            /// Rebuilt from _Property_Channels on each call. If two channels share a name, the
            /// first one enumerated keeps the entry and later ones are skipped, so Add never throws
            /// on duplicates. IDs are stored as strings.
            /// </summary>
            private void FillChannelMap()
            {
                this._channelMapNameToId.Clear();

                foreach (EspaXHostChannel channel in this._Property_Channels.Values)
                {
                    if (!this._channelMapNameToId.ContainsKey(channel.Name))
                    {
                        this._channelMapNameToId.Add(channel.Name, channel.ID.ToString());
                    }
                }
            }

            public override bool IsConnection()
            {
                return true;
            }
        }

    }

}
