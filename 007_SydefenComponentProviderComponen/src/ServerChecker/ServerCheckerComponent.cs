/*
 * Runs periodic and on-demand reachability checks (ping, TCP connect or HTTP GET) for a
 * configurable list of server channels, and publishes each result through per-channel shared
 * properties. The channel list and an on/off switch are persisted properties, and each channel
 * gets eight dynamic shared properties named from the channel name. Turning the driver on starts
 * one low-priority background thread that polls the channels once a second and runs each due check
 * on a pool task. Stop requests from turn-off, simulation-off, dispose or the on/off input set a
 * volatile flag, and the cleanup waits up to two seconds before aborting the thread. Manual checks
 * arrive either for all channels through a flag the thread reads, or for one channel through its
 * own check input.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Faceplate;
using Sydefen.Definitions;
using Sydefen.Definitions.ClassInformation;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ErrorInformation;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.ServerChecker;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.ServerChecker
{
    public class ServerCheckerComponent : SydefenComponent
    {
        #region Properties

        /// <summary>
        /// Persisted channel list, kept in the component's property store under "Channels".
        /// Assigning it goes through SetValue, and changes made while running are handled in
        /// TriggerChannelsChanged.
        /// </summary>
        public ServerCheckerChannelList _Property_Channels
        {
            get { return (ServerCheckerChannelList) GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Persisted on/off setting. The runtime state lives separately in _DriverActivated, which
        /// is copied from this value on TurnOn and on property changes.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool) GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion

        /// <summary>
        /// Registers both persisted properties with their defaults (an empty list and false), then
        /// the three static shared properties: the on/off input/output, the debug text output and
        /// the check-all trigger. The returned handles are kept in fields for later SendValue
        /// calls.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Channels", typeof(ServerCheckerChannelList), (ushort)PropertyFlags.RTActive, new ServerCheckerChannelList());
            AddProperty("DriverOnOff", typeof(bool), PropertyFlags.None, false);

            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            _spOutDebug         = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spInManualCheckAll = this.SharedProperties.AddSharedProperty(GetID, "CheckAll", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformManualCheck);
        }

        /// <summary>
        /// Starts the checker only after every component is on, so the first results have
        /// receivers. Init runs on a task because it logs and starts a thread. The current on/off
        /// state is then echoed on the shared property in either case.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverActivated)
            {
                Task.Factory.StartNew(() => 
                {
                    InitServerChecker();
                });
            }
            _spInOutDriverOnOff.SendValue(_DriverActivated);
        }

        /// <summary>
        /// Supplies translated display names for the per-channel dynamic shared properties. It
        /// matches the name by its suffix and copies the result to the live shared property when
        /// one exists. Names that match no suffix keep whatever DisplayName the info object already
        /// has.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if(string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if(spName.EndsWith("DynSpCheck"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixCheck");
            }
            else if(spName.EndsWith("DynSpResult"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixResult");
            }
            else if(spName.EndsWith("SpNameSuffixResponseTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixResponseTime");
            }
            else if(spName.EndsWith("SpNameSuffixLastSeen"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixLastSeen");
            }
            else if(spName.EndsWith("SpNameSuffixLastSeenDate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixLastSeenDate");
            }
            else if(spName.EndsWith("SpNameSuffixLastSeenTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixLastSeenTime");
            }
            else if(spName.EndsWith("SpNameSuffixLastCheck"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixLastCheck");
            }
            else if(spName.EndsWith("SpNameSuffixNextCheck"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "ServerChecker.SpNameSuffixNextCheck");
            }

            if(sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the resource text. For
        /// example, "A#B" with a resource text of "Check" gives "A#Check". When there is no '#',
        /// LastIndexOf returns -1 and Substring throws. The catch then logs the error and returns
        /// the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string txt;
            try
            {
                var pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                txt = spName.Substring(0, pos) + "#";
                txt = txt + PDRes.GetString(resKey);
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                txt = spName;
            }
            return txt;
        }

        #region IDriver implementation

        /// <summary>
        /// Cleanup runs on a task so that the base shutdown isn't blocked by the wait of up to two
        /// seconds for the thread.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => 
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        // Clean-Up: Stop Thread
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var startTime = Environment.TickCount;
            try
            {
                // Set first so that the thread's loop and its per-channel loop both exit at their
                // next check.
                _StopRequested = true;
                try
                {
                    var ticksStart = Environment.TickCount;
                    while (_UpdateThreadRunning && !TimeFunctions.IsTimeoutEllapsed(ticksStart, 2000))
                    {
                        Thread.Sleep(100);
                    }
                    if (_UpdateThreadRunning)
                    {
                        _UpdateThread.Abort();
                    }
                }
                catch
                {
                    // Here is nothing to do
                }
                // Cleared even when the abort threw, so a later init always creates a fresh
                // thread.
                _UpdateThread = null;
                PrintToDebugSp("Clean up done.", false);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            var endTime = Environment.TickCount;
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, (endTime - startTime)));
        }

        #endregion

        /// <summary>
        /// Creates eight shared properties for every channel. The "DynSpCheck" one is an input
        /// routed to SPH_ChannelCheckReceived. The others are outputs for the result, the response
        /// time in ms, the last-seen time as DateTime, date and time values, and the last and next
        /// check times.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach(var ch in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DynSpCheck"), null, new Type[] {typeof(bool), typeof(DataPointBooleanValue)}, SPHandler_ChannelCheckReceived);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "DynSpResult"), typeof(DataPointBooleanValue));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixResponseTime"), typeof(DataPoint2OctetUnsignedValue));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLastSeen"), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLastSeenDate"), typeof(DataPointDateValue));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLastSeenTime"), typeof(DataPointTimeValue));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLastCheck"), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixNextCheck"), typeof(DateTime));
            }
        }

        /// <summary>
        /// After loading, each channel takes the SPID of a shared property whose internal name
        /// equals the channel name, if there is one. Then the name-to-ID map is rebuilt so the
        /// check handlers can resolve channels.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var ch in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }
            FillChannelMap();
        }

        /// <summary>
        /// Same background cleanup as on simulation-off, started before the base dispose runs.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => 
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Applies the persisted on/off setting to the runtime flag. The thread itself is started
        /// later, in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Stops the thread on a task and does not wait for it, so base.TurnOff returns before the
        /// thread has ended.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// The component-specific handlers run only when the base call returned false, and their
        /// result replaces the return value. Names other than "Channels" and "DriverOnOff" pass the
        /// base result through unchanged.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var error = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!error)
            {
                // check property name
                if (sInternalPropertyName == "Channels")
                {
                    error = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    error = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return error;
        }

        /// <summary>
        /// Reconciles the dynamic shared properties with the new list and then rebuilds the name
        /// map. A failed cast or any other exception is logged and reported through ErrorMessage,
        /// and false is returned.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var rc = false;

            try
            {
                var channels = (ServerCheckerChannelList)Value;
                rc = SetDynamicSharedProperties(channels);
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return rc;
        }

        /// <summary>
        /// Stores the new setting and updates the runtime flag. The change does not start or stop
        /// the thread here; that happens through the shared-property handler or the next turn-on.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var rc = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverActivated = _Property_DriverOnOff;
                rc = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return rc;
        }

        /// <summary>
        /// Delegates adding and removing per-channel shared properties to the trimmer, which gets
        /// the new and current lists and the check handler for newly created inputs. Returns false
        /// only when the trimmer throws.
        /// </summary>
        private bool SetDynamicSharedProperties(ServerCheckerChannelList newList)
        {
            var rc = true;

            try
            {
                ServerCheckerChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelCheckReceived, newList, _Property_Channels, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Only raises a flag. The update thread checks all channels on its next pass, within about
        /// a second, and then clears the flag. Without a running thread, the request is dropped and
        /// reported on the debug output.
        /// </summary>
        private void SPHandler_PerformManualCheck(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (_UpdateThread != null)
                {
                    _ManualCheckAllRequested = true;
                }
                else
                {
                    PrintToDebugSp("Component deactivated.", false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Any value written to a channel's check input triggers a manual check, because the value
        /// itself is not inspected. The channel name is taken from the shared-property name, turned
        /// into the ID through the map and then looked up in the list. If either lookup fails, the
        /// request is ignored without a message.
        /// </summary>
        private void SPHandler_ChannelCheckReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_UpdateThread != null)
            {
                var id = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpCheck");
                if (_channelMapNameToId.ContainsKey(id))
                {
                    id = _channelMapNameToId[id];
                    if (_Property_Channels.Contains(id))
                    {
                        var ch = _Property_Channels[id];
                        // Runs on the thread pool so that the caller isn't held up by a check that
                        // can last up to the channel timeout.
                        Task.Run(() =>
                        {
                            CheckConnection(ch, true);
                        });
                    }
                }
            }
            else
            {
                PrintToDebugSp("Component deactivated.", false);
            }
        }

        /// <summary>
        /// Non-boolean values are ignored. True starts the checker only if no thread exists, and
        /// false stops it only if one exists, so repeated equal values cause no restarts. The
        /// persisted DriverOnOff property is not changed here.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // check property value
            if (SydefenValueChecker.IsBoolean(value))
            {
                _DriverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_DriverActivated)
                {
                    if (_UpdateThread == null)
                    {
                        Task.Factory.StartNew(() => 
                        {
                            InitServerChecker();
                        });
                    }
                }
                else
                {
                    if (_UpdateThread != null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Resets every channel's last-check time, then creates and starts the update thread if
        /// none exists, clearing the stop flag first. A stale stop request would otherwise end the
        /// new thread immediately. The elapsed time is traced.
        /// </summary>
        private void InitServerChecker()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            var startTime = Environment.TickCount;
            try
            {
                foreach (var ch in _Property_Channels.Values)
                {
                    ch.LastCheckTimestamp = DateTime.MinValue;
                }

                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction) {Priority = ThreadPriority.Lowest};
                    _UpdateThread.Start();
                }
                PrintToDebugSp("Init done.", false);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            var endTime = Environment.TickCount;
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, (endTime - startTime)));
        }

        #region IDataPointListWindow

        /// <summary>
        /// Includes this component in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Connection data points are built by a separate creator from this component and the
        /// lazily supplied list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return ServerCheckerConnectionComponentInfoCreator.Create(this, lst);
        }

        #endregion

        /// <summary>
        /// Takes a snapshot of the channels at start, so channels added or removed later are not
        /// polled until the thread is restarted. Each pass starts a pool task for every channel
        /// that is due by RequestRequired, or for every channel when a check-all was requested, and
        /// then sleeps one second. Exceptions are shown on the debug output and the loop continues
        /// until _StopRequested is set.
        /// </summary>
        public void UpdateThreadFunction()
        {
            var channels = new List<ServerCheckerChannel>();
            foreach (var ch in _Property_Channels.Values)
            {
                channels.Add(ch);
            }

            // Set only after the snapshot is taken. CleanUp relies on this flag and the reset at
            // the end to know when the thread has finished.
            _UpdateThreadRunning = true;
            while (!_StopRequested)
            {
                try
                {
                    var now = DateTime.Now;
                    foreach (var ch in channels)
                    {
                        if (_StopRequested)
                        {
                            break;
                        }

                        if (!_ManualCheckAllRequested && !ch.RequestRequired(now))
                        {
                            continue;
                        }

                        Task.Run(() =>
                        {
                            CheckConnection(ch, _ManualCheckAllRequested);
                        });
                    }
                    // Cleared after the pass so that a check-all request covers exactly one pass
                    // over the channels.
                    _ManualCheckAllRequested = false;
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    PrintToDebugSp("Check-Thread Error: " + ex.Message, true);
                }
            }
            _UpdateThreadRunning = false;
        }

        #region Members

        /// <summary>
        /// Runtime on/off state. It starts as true, but TurnOn overwrites it with the persisted
        /// setting.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Non-null exactly while the checker counts as active. The input handlers use it as the
        /// activity test.
        /// </summary>
        private Thread _UpdateThread;
        /// <summary>
        /// These flags are volatile because they are written and read across the update thread,
        /// pool tasks and caller threads.
        /// </summary>
        private volatile bool _StopRequested;
        private volatile bool _UpdateThreadRunning;
        private volatile bool _ManualCheckAllRequested;

        private SharedProperty _spOutDebug;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInManualCheckAll;

        /// <summary>
        /// Maps channel names to channel IDs as strings, so that a check input can be resolved from
        /// its shared-property name.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        #endregion

        #region Helpers
        
        /// <summary>
        /// Writes a message with a local timestamp, such as "2024-01-31 08:05:09 -&gt; Init done.",
        /// to the debug shared property when it exists. When traceLog is true, the message is also
        /// traced at error level.
        /// </summary>
        private void PrintToDebugSp(string message, bool traceLog)
        {
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(DateTime.Now.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss") + " -> " + message);
            }
            if (traceLog)
            {
                SimpleTrace.Error("ServerChecker: " + message);
            }
        }

        /// <summary>
        /// Runs one check for a channel and publishes the results. Monitor.TryEnter on the
        /// channel's lock makes overlapping requests for the same channel return at once instead of
        /// queueing. The last-check time is set before the test, so RequestRequired sees the
        /// channel as just checked while the test is still running.
        /// </summary>
        private void CheckConnection(ServerCheckerChannel channel, bool manual)
        {
            SimpleTrace.Verbose("ServerChecker: CheckConnection <" + channel.Name + "> called");
            if (!System.Threading.Monitor.TryEnter(channel.CheckConnectionLock))
            {
                SimpleTrace.Verbose("ServerChecker: CheckConnection <" + channel.Name + "> locked/running");
                return;
            }
            try
            {
                channel.LastCheckTimestamp = DateTime.Now;

                SimpleTrace.Verbose("ServerChecker: CheckConnection <" + channel.Name + "> will be performed now");
                var stateLog = "not performed";
                double duration = 0;
                try
                {
                    // Any of these lookups can return null, for example when the properties were
                    // not created. Each send below is guarded separately.
                    var spStatus = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpResult"));
                    var spResponse = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponseTime"));
                    var spLastSeen = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeen"));
                    var spLastSeenDate = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenDate"));
                    var spLastSeenTime = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastSeenTime"));
                    var spLastCheck = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastCheck"));
                    var spNextCheck = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixNextCheck"));

                    bool rc = false;
                    try
                    {
                        string typeText = "automatic";
                        if (manual)
                        {
                            typeText = "manual";
                        }
                        PrintToDebugSp("Starting " + typeText + " connection check of channel " + channel.Name, false);

                        var stopWatch = new System.Diagnostics.Stopwatch();
                        stopWatch.Start();
                        // A connection type not listed here leaves rc false, so the check is
                        // reported as failed with a duration near zero.
                        switch (channel.ConnectionType)
                        {
                            case ConnectionType.Ping:
                                rc = TestPing(channel);
                                break;
                            case ConnectionType.Tcp:
                                rc = TestTcp(channel);
                                break;
                            case ConnectionType.Http:
                                rc = TestHttp(channel);
                                break;
                        }
                        stopWatch.Stop();
                        duration = stopWatch.Elapsed.TotalMilliseconds;
                    }
                    catch (Exception)
                    {
                        // here nothing to do
                    }
                    stateLog = " passed";
                    if (!rc)
                    {
                        stateLog = " failed";
                    }
                    PrintToDebugSp(string.Format("Connection check of channel {0} {1} in {2}ms", channel.Name, stateLog, Math.Floor(duration)), false);

                    if (spStatus != null)
                    {
                        spStatus.SendValue(new DataPointBooleanValue(rc));
                    }

                    // The response-time property holds an unsigned 16-bit value, so the duration
                    // is clamped. For example, 70000 ms is sent as 65535, while 12.7 ms becomes 13
                    // through Convert.ToUInt16, which rounds.
                    if (duration > UInt16.MaxValue)
                    {
                        duration = UInt16.MaxValue;
                    }
                    if (spResponse != null)
                    {
                        spResponse.SendValue(new DataPoint2OctetUnsignedValue(Convert.ToUInt16(duration)));
                    }

                    // The last-seen outputs are updated only on success, so they keep the time of
                    // the most recent successful check.
                    if (rc)
                    {
                        if (spLastSeen != null)
                        {
                            spLastSeen.SendValue(DateTime.Now);
                        }
                        if (spLastSeenDate != null)
                        {
                            spLastSeenDate.SendValue(new DataPointDateValue(DateTime.Now));
                        }
                        if (spLastSeenTime != null)
                        {
                            spLastSeenTime.SendValue(new DataPointTimeValue(DateTime.Now));
                        }
                    }

                    if (spLastCheck != null)
                    {
                        spLastCheck.SendValue(DateTime.Now);
                    }

                    // The next-check estimate uses CheckInterval in minutes, counted from the end
                    // of this check.
                    if (spNextCheck != null)
                    {
                        spNextCheck.SendValue(DateTime.Now.AddMinutes(channel.CheckInterval));
                    }
                }
                finally
                {
                    // Released before the final trace, so a new check of the same channel can
                    // start right away.
                    System.Threading.Monitor.Exit(channel.CheckConnectionLock);
                }
                SimpleTrace.Verbose(String.Format("ServerChecker: CheckConnection <{0}> {1} in {2}ms", channel.Name, stateLog, Math.Floor(duration)));
            }
            catch(Exception ex)
            {
                SimpleTrace.Verbose("ServerChecker: CheckConnection <" + channel.Name + "> error: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the URI with UriBuilder, which assumes http when the address has no scheme, and
        /// sends a GET with the channel timeout converted from seconds to ms. A failed request
        /// still counts as reachable unless its status code is one of those listed. For example,
        /// 503 gives false, but 401 or 403 gives true, because the server answered. A bad address
        /// is reported separately from other request errors.
        /// </summary>
        private bool TestHttp(ServerCheckerChannel channel)
        {
            bool rc = false;

            try
            {
                Uri uri = null;
                try
                {
                    uri = new UriBuilder(channel.Address).Uri; 
                    Authentication auth = null;
                    Dictionary<string, string> queryParams = null;
                    string requestBody = "";
                    string responseContent;
                    System.Net.HttpStatusCode statusCode;
                    string responseLocation;
                    rc = Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(uri.AbsoluteUri, auth, queryParams, requestBody, channel.Timeout * 1000, WebRequestTypes.Get, Sydefen.Definitions.QueryFormat.JSON, out responseContent, out statusCode, out responseLocation);
                    // if statuscode contains an error tell it -> standard framework will not
                    if (!rc)
                    {
                        switch (statusCode)
                        {
                            case System.Net.HttpStatusCode.MovedPermanently:
                            case System.Net.HttpStatusCode.NotFound:
                            case System.Net.HttpStatusCode.MethodNotAllowed:
                            case System.Net.HttpStatusCode.NotAcceptable:
                            case System.Net.HttpStatusCode.ProxyAuthenticationRequired:
                            case System.Net.HttpStatusCode.RequestTimeout:
                            case System.Net.HttpStatusCode.InternalServerError:
                            case System.Net.HttpStatusCode.NotImplemented:
                            case System.Net.HttpStatusCode.ServiceUnavailable:
                            case System.Net.HttpStatusCode.GatewayTimeout:
                                rc = false;
                                break;
                            default:
                                rc = true;
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    PrintToDebugSp("Can not create URI out of the given address " + channel.Address, true);
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp("Request Error: " + ex.Message, true);
            }

            return rc;
        }

        /// <summary>
        /// Sends one ICMP echo with the channel timeout in ms. Only an IPStatus.Success reply
        /// counts. Timeouts, unreachable replies and exceptions all give false.
        /// </summary>
        private bool TestPing(ServerCheckerChannel channel)
        {
            bool rc = false;

            try
            {
                var p = new System.Net.NetworkInformation.Ping();
                var reply = p.Send(channel.Address, channel.Timeout * 1000);
                if ((reply != null) && (reply.Status == System.Net.NetworkInformation.IPStatus.Success))
                {
                    rc = true;
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp("Request Error: " + ex.Message, true);
            }

            return rc;
        }

        /// <summary>
        /// Starts an IPv4 TCP connect and waits up to the timeout. The result is whether the socket
        /// is connected when the wait ends, not the wait's own outcome. The finally block closes
        /// the socket on every path, including the early return. After an exception, which is shown
        /// on the debug output, the method returns the success value.
        /// </summary>
        private bool TestTcp(ServerCheckerChannel channel)
        {
            bool success = false;

            System.Net.Sockets.Socket s = null;
            try
            {
                s = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                s.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.DontLinger, false);
                var result = s.BeginConnect(channel.Address, channel.Port, null, null);
                success = result.AsyncWaitHandle.WaitOne(channel.Timeout * 1000, true);
                return s.Connected;
            }
            catch (Exception ex)
            {
                PrintToDebugSp("Request Error: " + ex.Message, true);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }
            return success;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Rebuilds the map from the current channel list. When two channels share a name, the
        /// first one keeps the entry and later ones cannot be reached through their check inputs.
        /// </summary>
        private void FillChannelMap()
        {
            _channelMapNameToId.Clear();
            foreach (var ch in _Property_Channels.Values)
            {
                if (!_channelMapNameToId.ContainsKey(ch.Name))
                {
                    _channelMapNameToId.Add(ch.Name, ch.ID.ToString());
                }
            }
        }

        #endregion
    }
}
