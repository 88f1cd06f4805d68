/*
 * Connects the component to a Hue bridge and mirrors bridge state onto output shared properties
 * through three timers. InitPhillipsHue resets the first-start flags and replaces any existing
 * wrapper. It then subscribes to lamp, group and sensor status events, starts the connection-check
 * and config-check timers, and runs a first UpdateConfiguration. Each config-check tick hands
 * UpdateConfiguration to a task. That method refreshes group lamp lists and sends the bridge
 * config values that differ from the last stored config, or every value on the first pass. A
 * separate dimm timer keeps pressing the increase or decrease button of each registered sensor
 * channel until the last channel is removed, and DimmLock guards the channel dictionary shared by
 * start, stop and tick.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Utils.PhillipsHue;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        #region Open
        #region Overrides
        /// <summary>
        /// Returning true lists this component in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        #endregion
        #region ConnectionComponentInfo
        /// <summary>
        /// Building the connection info is delegated to the creator, which gets this component and
        /// the lazily built shared property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return PhillipsHueConnectionComponentInfoCreator.Create(this, lst);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns _Connected as it stands at the end. If the wrapper constructor or Init throws,
        /// the exception is only logged, the timers are still started, and the returned value is
        /// whatever _Connected held before this call.
        /// </summary>
        private bool InitPhillipsHue()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            // The tick count is read only so the duration of the whole init can be traced in
            // milliseconds at the end.
            int starttime = Environment.TickCount;
            try
            {
                // Resetting these flags makes the next lamp and group status events count as a
                // first start and clears the send task state. With _ConfigOnceWritten false, the
                // next UpdateConfiguration sends every config value unconditionally instead of
                // only changed ones.
                FirstStartLightInfos = true;
                FirstStartGroupInfos = true;
                _SendTaskRunning = false;
                _ConfigOnceWritten = false;
                string error = "";

                // On re-init an existing wrapper is closed through CloseHue before a new one is
                // created, so the old instance is not left alongside the new one.
                if (_Hue != null)
                {
                    CloseHue();
                }

                // While connecting, the response output shows progress and the connection state
                // output is set to false.
                _SPOutSendResponses.SendValue($"{GetTimeString()}: Connecting...)");
                _SPOutConnectionState.SendValue(false);

                try
                {
                    // The wrapper is built from the configured server, timeout and user
                    // properties.
                    _Hue = new PhillipsHueWrapper(_Property_Server, _Property_Timeout, _Property_User);
                    if (_Hue != null)
                    {
                        // The handlers are attached before Init is called, so any status event the
                        // wrapper raises from Init onwards reaches them.
                        _Hue.OnLampStatusReceived += _Hue_OnLampStatusReceived;
                        _Hue.OnGroupStatusReceived += _Hue_OnGroupStatusReceived;
                        _Hue.OnSensorStatusReceived += _Hue_OnSensorStatusReceived;
                        // The value passed is the update interval property times 1000, so a
                        // setting of 5 becomes 5000. Either way, the result or the error text from
                        // Init is written to the response output.
                        if (_Hue.Init(_Property_UpdateInterval * 1000, ref error))
                        {
                            _SPOutSendResponses.SendValue($"{GetTimeString()}: Connection established");
                        }
                        else
                        {
                            _SPOutSendResponses.SendValue($"{GetTimeString()}: {error}");
                        }
                        // The connection state comes from IsConnected with the connection check
                        // interval, separately from whether Init reported success.
                        _Connected = _Hue.IsConnected(_ConnectionCheckIntervalMS);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"Philips Hue Init Error: {ex.Message}");
                }
                // Both timers are started whether connecting succeeded, failed or threw, and the
                // connection state output is updated afterwards.
                StartConnectionTimer();
                StartBridgeConfigCheckTimer();
                _SPOutConnectionState.SendValue(_Connected);
                // This first UpdateConfiguration runs synchronously with _ConfigOnceWritten still
                // false, so every bridge config output gets an initial value before init returns.
                UpdateConfiguration();
            }
            catch (Exception ex2)
            {
                SimpleTrace.Error($"Component Init exception: {Name} -> {ex2.Message}");
            }
            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - starttime}ms");
            return _Connected;
        }
        /// <summary>
        /// Any existing config-check timer is stopped and disposed first, so only one such timer
        /// fires at _ConfigCheckIntervalMS.
        /// </summary>
        private void StartBridgeConfigCheckTimer()
        {
            if (_ConfigCheckTimer != null)
            {
                StopBridgeConfigCheckTimer();
            }
            _ConfigCheckTimer = new System.Timers.Timer();
            _ConfigCheckTimer.Interval = _ConfigCheckIntervalMS;
            // Removing the handler before adding it keeps exactly one subscription. On a freshly
            // created timer the removal has no effect.
            _ConfigCheckTimer.Elapsed -= _ConfigCheckTimer_Elapsed;
            _ConfigCheckTimer.Elapsed += _ConfigCheckTimer_Elapsed;
            _ConfigCheckTimer.Start();
        }
        /// <summary>
        /// Elapsed is raised on a thread pool thread. The work is moved to a separate task, and
        /// runs that overlap an unfinished one return at once through the updateRunning check.
        /// </summary>
        private void _ConfigCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)

        {
            System.Threading.Tasks.Task.Factory.StartNew(() => UpdateConfiguration()); // not in timer time
        }
        /// <summary>
        /// Sends each bridge config field whose value differs from _LastConfig, or every field
        /// while _ConfigOnceWritten is false, and then stores the new config as _LastConfig for the
        /// next comparison. The updateRunning flag makes a call that arrives during a run return
        /// without doing anything.
        /// </summary>
        private void UpdateConfiguration()
        {
            // The flag is cleared at the end of the method whether or not the bridge returned a
            // config.
            if (updateRunning) return;
            updateRunning = true;
            if (_Hue != null)
            {
                try
                {
                    // Group lamp lists are refreshed first, independently of whether the config
                    // read below succeeds.
                    UpdateGroupConfig();

                    JsonBridgeConfiguration config;
                    string msg;
                    if (_Hue.GetConfiguration(out config, out msg))
                    {
                        #region Config
                        #region Version Config
                        // Every check in this region follows the same pattern. On the first pass
                        // the left side of || is true, so the value is sent without reading
                        // _LastConfig. Later a value is sent only when it changed, so an unchanged
                        // BridgeName, for example, sends nothing.
                        if (!_ConfigOnceWritten || _LastConfig.BridgeApiVersion != config.BridgeApiVersion)
                        {
                            _SPOutBridgeApiVersion.SendValue(config.BridgeApiVersion);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeGateway != config.BridgeGateway)
                        {
                            _SPOutBridgeGateway.SendValue(config.BridgeGateway);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeID != config.BridgeID)
                        {
                            _SPOutBridgeID.SendValue(config.BridgeID);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeIpAddress != config.BridgeIpAddress)
                        {
                            _SPOutBridgeIpAddress.SendValue(config.BridgeIpAddress);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeMAC != config.BridgeMAC)
                        {
                            _SPOutBridgeMAC.SendValue(config.BridgeMAC);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeModelId != config.BridgeModelId)
                        {
                            _SPOutBridgeModelId.SendValue(config.BridgeModelId);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeName != config.BridgeName)
                        {
                            _SPOutBridgeName.SendValue(config.BridgeName);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeSwVersion != config.BridgeSwVersion)
                        {
                            _SPOutBridgeSwVersion.SendValue(config.BridgeSwVersion);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.BridgeZigBeeChannel != config.BridgeZigBeeChannel)
                        {
                            _SPOutBridgeZigBeeChannel.SendValue(config.BridgeZigBeeChannel);
                        }
                        #endregion
                        #region Portal Services Config
                        // Empty sub-objects are filled into _LastConfig so the comparisons below
                        // can read PortalState, SwUpdate and its device type lists without null
                        // checks.
                        if (_LastConfig.PortalState == null)
                        {
                            _LastConfig.PortalState = new PortalState();
                        }
                        if (_LastConfig.SwUpdate == null)
                        {
                            _LastConfig.SwUpdate = new SwUpdate();
                        }
                        if (_LastConfig.SwUpdate.DeviceTypes == null)
                        {
                            _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                        }
                        if (_LastConfig.SwUpdate.DeviceTypes.Lights == null)
                        {
                            _LastConfig.SwUpdate.DeviceTypes.Lights = new List<string>();
                        }
                        if (_LastConfig.SwUpdate.DeviceTypes.Sensors == null)
                        {
                            _LastConfig.SwUpdate.DeviceTypes.Sensors = new List<string>();
                        }

                        if (!_ConfigOnceWritten || _LastConfig.PortalConnection != config.PortalConnection)
                        {
                            _SPOutPortalConnection.SendValue(config.PortalConnection);
                        }
                        if (!_ConfigOnceWritten || _LastConfig.PortalServices != config.PortalServices)
                        {
                            _SPInOutPortalServices.SendValue(config.PortalServices); // bug in Hue System that allways false is written back => SPIN
                        }
                        // Portal state values are sent only when the bridge returned a
                        // PortalState. If the previous config had none, all four values are sent.
                        if (config.PortalState != null)
                        {
                            if (!_ConfigOnceWritten || _LastConfig.PortalState == null || _LastConfig.PortalState.Communication != config.PortalState.Communication)
                            {
                                _SPOutPortalStateCommunication.SendValue(config.PortalState.Communication);
                            }
                            if (!_ConfigOnceWritten || _LastConfig.PortalState == null || _LastConfig.PortalState.Incoming != config.PortalState.Incoming)
                            {
                                _SPOutPortalStateIncomming.SendValue(config.PortalState.Incoming);
                            }
                            if (!_ConfigOnceWritten || _LastConfig.PortalState == null || _LastConfig.PortalState.Outgoing != config.PortalState.Outgoing)
                            {
                                _SPOutPortalStateOutgoing.SendValue(config.PortalState.Outgoing);
                            }
                            if (!_ConfigOnceWritten || _LastConfig.PortalState == null || _LastConfig.PortalState.SignedOn != config.PortalState.SignedOn)
                            {
                                _SPOutPortalStateSignedOn.SendValue(config.PortalState.SignedOn);
                            }
                        }
                        #endregion
                        #region Software Update
                        // The software update block runs only when the bridge reports SwUpdate.
                        // Missing parts of the stored config are filled in again before they are
                        // compared.
                        if (config.SwUpdate != null)
                        {
                            if (_LastConfig.SwUpdate == null)
                            {
                                _LastConfig.SwUpdate = new SwUpdate();
                            }
                            if (_LastConfig.SwUpdate.DeviceTypes == null)
                            {
                                _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                            }
                            if (_LastConfig.SwUpdate.DeviceTypes.Lights == null)
                            {
                                _LastConfig.SwUpdate.DeviceTypes.Lights = new List<string>();
                            }
                            if (_LastConfig.SwUpdate.DeviceTypes.Sensors == null)
                            {
                                _LastConfig.SwUpdate.DeviceTypes.Sensors = new List<string>();
                            }
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.CheckForUpdate != config.SwUpdate.CheckForUpdate)
                            {
                                _SPInOutUpdateCheckFor.SendValue(config.SwUpdate.CheckForUpdate); // this is no error => sending back change to request update
                            }
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.DeviceTypes.Bridge != config.SwUpdate.DeviceTypes.Bridge)
                            {
                                _SPOutUpdateRequiredBridge.SendValue(config.SwUpdate.DeviceTypes.Bridge);
                            }
                            // Here lampsRequired holds whether the previous config listed any
                            // lights, and sensorsRequired holds whether the new config lists any
                            // lights. The output is sent when the two differ. For example, an old
                            // empty list against new ["3"] compares false with true and sends
                            // true.
                            bool lampsRequired = false;
                            if (_LastConfig.SwUpdate.DeviceTypes != null && _LastConfig.SwUpdate.DeviceTypes.Lights != null)
                            {
                                lampsRequired = (_LastConfig.SwUpdate.DeviceTypes.Lights.Count > 0);
                            }
                            else
                            {
                                if (_LastConfig.SwUpdate.DeviceTypes == null)
                                {
                                    _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                                }
                                if (_LastConfig.SwUpdate.DeviceTypes.Lights == null)
                                {
                                    _LastConfig.SwUpdate.DeviceTypes.Lights = new List<string>();
                                }
                            }
                            bool sensorsRequired = false;
                            if (config.SwUpdate.DeviceTypes != null && config.SwUpdate.DeviceTypes.Lights != null)
                            {
                                sensorsRequired = (config.SwUpdate.DeviceTypes.Lights.Count > 0);
                            }
                            else
                            {
                                // Missing device types or a missing lights list in the new config
                                // are replaced with empty ones, so the list comparison and joining
                                // below can iterate them.
                                if (config.SwUpdate.DeviceTypes == null)
                                {
                                    config.SwUpdate.DeviceTypes = new DeviceTypes();
                                }
                                if (config.SwUpdate.DeviceTypes.Lights == null)
                                {
                                    config.SwUpdate.DeviceTypes.Lights = new List<string>();
                                }
                            }
                            if (!_ConfigOnceWritten || lampsRequired != sensorsRequired)
                            {
                                _SPOutUpdateRequiredLights.SendValue(sensorsRequired);
                            }

                            // A two-way membership test. The list counts as changed if any new
                            // entry is absent from the old list or any old entry is absent from
                            // the new one. Order and duplicates are ignored, so ["1","2"] against
                            // ["2","1"] is no change.
                            bool ListChanged = false;
                            foreach (string newlight in config.SwUpdate.DeviceTypes.Lights)
                            {
                                if (!(_LastConfig.SwUpdate.DeviceTypes.Lights.Contains(newlight)))
                                {
                                    ListChanged = true;
                                    break;
                                }
                            }
                            foreach (string oldlight in _LastConfig.SwUpdate.DeviceTypes.Lights)
                            {
                                if (!(config.SwUpdate.DeviceTypes.Lights.Contains(oldlight)))
                                {
                                    ListChanged = true;
                                    break;
                                }
                            }
                            // The single | evaluates both sides, which gives the same result here
                            // as ||.
                            if (!_ConfigOnceWritten | ListChanged)
                            {
                                // Entries are joined with "; ", so ["1","4"] becomes "1; 4". An
                                // empty list sends an empty string.
                                string s = "";
                                foreach (string light in config.SwUpdate.DeviceTypes.Lights)
                                {
                                    if (s != "") s += "; ";
                                    s += light;
                                }
                                _SPOutUpdateRequiredLightsList.SendValue(s);
                            }

                            // Both variables are reused for sensors. lampsRequired now means the
                            // previous sensor list was non-empty, and sensorsRequired means the
                            // new one is non-empty.
                            lampsRequired = false;

                            if (_LastConfig.SwUpdate != null && _LastConfig.SwUpdate.DeviceTypes != null && _LastConfig.SwUpdate.DeviceTypes.Sensors != null)
                            {
                                lampsRequired = (_LastConfig.SwUpdate.DeviceTypes.Sensors.Count > 0);
                            }
                            else
                            {
                                if (_LastConfig.SwUpdate.DeviceTypes == null)
                                {
                                    _LastConfig.SwUpdate.DeviceTypes = new DeviceTypes();
                                }
                                if (_LastConfig.SwUpdate.DeviceTypes.Sensors == null)
                                {
                                    _LastConfig.SwUpdate.DeviceTypes.Sensors = new List<string>();
                                }
                            }
                            sensorsRequired = false;
                            if (config.SwUpdate.DeviceTypes != null && config.SwUpdate.DeviceTypes.Sensors != null)
                            {
                                sensorsRequired = (config.SwUpdate.DeviceTypes.Sensors.Count > 0);
                            }
                            else
                            {
                                // Same as for lights: missing parts of the new config are created
                                // empty so the sensor list loops can run.
                                if (config.SwUpdate.DeviceTypes == null)
                                {
                                    config.SwUpdate.DeviceTypes = new DeviceTypes();
                                }
                                if (config.SwUpdate.DeviceTypes.Sensors == null)
                                {
                                    config.SwUpdate.DeviceTypes.Sensors = new List<string>();
                                }
                            }
                            if (!_ConfigOnceWritten || lampsRequired != sensorsRequired)
                            {
                                _SPOutUpdateRequiredSensors.SendValue(sensorsRequired);
                            }

                            // The same two-way comparison is applied to the sensor lists, followed
                            // by the same "; " joining.
                            ListChanged = false;
                            foreach (string newSensor in config.SwUpdate.DeviceTypes.Sensors)
                            {
                                if (!(_LastConfig.SwUpdate.DeviceTypes.Sensors.Contains(newSensor)))
                                {
                                    ListChanged = true;
                                    break;
                                }
                            }
                            foreach (string oldSensor in _LastConfig.SwUpdate.DeviceTypes.Sensors)
                            {
                                if (!(config.SwUpdate.DeviceTypes.Sensors.Contains(oldSensor)))
                                {
                                    ListChanged = true;
                                    break;
                                }
                            }
                            if (!_ConfigOnceWritten | ListChanged)
                            {
                                string sensorList = "";
                                foreach (string sensor in config.SwUpdate.DeviceTypes.Sensors)
                                {
                                    if (sensorList != "") sensorList += "; ";
                                    sensorList += sensor;
                                }
                                _SPOutUpdateRequiredSensorsList.SendValue(sensorList);
                            }
                            // Notify, Text, UpdateState and Url follow the first-pass-or-changed
                            // rule used above.
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.Notify != config.SwUpdate.Notify)
                            {
                                _SPOutUpdateNotify.SendValue(config.SwUpdate.Notify);
                            }
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.Text != config.SwUpdate.Text)
                            {
                                _SPOutUpdateText.SendValue(config.SwUpdate.Text);
                            }
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.UpdateState != config.SwUpdate.UpdateState)
                            {
                                // UpdateState is cast to sbyte and sent as an 8-bit signed data
                                // point.
                                _SPOutUpdateState.SendValue(new DataPoint8BitSignedValue((sbyte)config.SwUpdate.UpdateState));
                            }
                            if (!_ConfigOnceWritten || _LastConfig.SwUpdate.Url != config.SwUpdate.Url)
                            {
                                _SPOutUpdateUrl.SendValue(config.SwUpdate.Url);
                            }
                        }
                        #endregion
                        // These are set only after a successful GetConfiguration and after all
                        // sends, so the next run compares against this config and sends only
                        // differences.
                        _ConfigOnceWritten = true;
                        _LastConfig = config;
                        #endregion
                    }
                    else
                    {
                        SimpleTrace.Error("PhilipsHue UpdateConfiguration() error: " + msg);
                    }
                    // An update check is requested only when _LastUpdateCheck is more than one
                    // hour in the past and the reported update state is below 2.
                    if (_LastUpdateCheck < DateTime.Now.AddHours(-1))
                    {
                        if ((config.SwUpdate != null))
                        {
                            if (config.SwUpdate.UpdateState < 2) // State 2 = download started, 3= download done.
                            {
                                _Hue.InitiateUpdateCheck(out msg); // Hue will ask for new Version.
                                // The bridge's reply to the update check is written to the
                                // response output only when Verbose is set.
                                if (Verbose)
                                {
                                    _SPOutSendResponses.SendValue(msg);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // The statement is outside the try, so the flag is also cleared after an exception
            // that the empty catch swallowed.
            updateRunning = false;
        }
        /// <summary>
        /// For each group the bridge returns, finds the configured group with the same number and
        /// replaces its lamp list with the one parsed from that group's Lights text. Bridge groups
        /// with no configured match are ignored, and if GetAllGroups fails nothing changes.
        /// </summary>
        private void UpdateGroupConfig()
        {
            if (_Hue != null)
            {
                List<Group> gs = new List<Group>();
                string msgg = "";
                if (_Hue.GetAllGroups(out gs, out msgg))
                {
                    foreach (Group gr in gs)
                    {
                        foreach (PhillipsHueGroup point in _Property_Groups.Values)
                        {
                            if (point.Number == gr.GetGroupNumber())
                            {
                                point.Lamps = point.GetLampListFromCsv(gr.Lights);
                                break;
                            }                            
                        }
                    }                    
                }
            }
        }
        /// <summary>
        /// The handler is detached before the timer is stopped and disposed, and the field is set
        /// to null so a later start or stop finds no timer.
        /// </summary>
        private void StopBridgeConfigCheckTimer()
        {
            if (_ConfigCheckTimer != null)
            {
                _ConfigCheckTimer.Elapsed -= _ConfigCheckTimer_Elapsed;
                _ConfigCheckTimer.Stop();
                _ConfigCheckTimer.Dispose();
                _ConfigCheckTimer = null;
            }
        }
        /// <summary>
        /// The stop request is cleared after the old timer is stopped, so ticks of the new timer are not told to stop.
        /// </summary>
        private void StartConnectionTimer()
        {
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }
            _StopRequestedConnectionTimer = false;
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervalMS;
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }
        /// <summary>
        /// The stop request is set first. The method then waits in 10 ms steps while
        /// _ConnectionCheckTimerRunning is true, so the timer is disposed only when no check tick
        /// is marked as running. It blocks the caller for as long as that flag stays set.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                while (_ConnectionCheckTimerRunning)
                {
                    System.Threading.Thread.Sleep(10);
                }
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }
        /// <summary>
        /// Records or overwrites the dimming direction for the channel. For example, channel A set
        /// to increase and then to decrease ends as false. All channels share one timer, which is
        /// created only on the first request, and later calls just update the dictionary.
        /// </summary>
        private void StartDimmTimer(string sensorChannelName, bool increase)
        {
            lock (DimmLock)
            {
                try
                {
                    if (!DimmSensorChannels.ContainsKey(sensorChannelName))
                    {
                        DimmSensorChannels.Add(sensorChannelName, increase);
                    }
                    else
                    {
                        DimmSensorChannels[sensorChannelName] = increase;
                    }
                }
                catch
                {
                }
            }

            // The timer is created only when none exists, so every registered channel is served by
            // the same ticks at _DimmInterval.
            if (_DimmTimer == null)
            {
                _DimmTimer = new System.Timers.Timer();
                _DimmTimer.Interval = _DimmInterval;
                _DimmTimer.Elapsed -= _DimmTimer_Elapsed;
                _DimmTimer.Elapsed += _DimmTimer_Elapsed;
                _DimmTimer.Start();
            }
        }

        /// <summary>
        /// On each tick, every registered channel has its shared property looked up by the channel
        /// name plus the increase or decrease suffix, and true is sent to it. A channel whose
        /// property is not found is skipped, and an exception stops the remaining channels for that
        /// tick and is logged.
        /// </summary>
        private void _DimmTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (DimmLock)
            {
                try
                {

                    foreach (string sensorChannelName in DimmSensorChannels.Keys)
                    {
                        SharedProperty button;
                        if (DimmSensorChannels[sensorChannelName])
                        {
                            button = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(sensorChannelName, "DimmSwitchButtonIncrease"));
                        }
                        else
                        {
                            button = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(sensorChannelName, "DimmSwitchButtonDecrease"));
                        }

                        if (button != null)
                        {
                            button.SendValue(new DataPointBooleanValue(true));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error($"PhilipsHue _DimmTimer_Elapsed() Exception: {ex.Message}");
                }
            }
        }
        /// <summary>
        /// A null channel name stops the timer unconditionally. Otherwise that channel is removed,
        /// and the timer stops only when no channels remain. For example, if A and B are dimming,
        /// stopping A keeps the timer running for B.
        /// </summary>
        private void StopDimmTimer(string sensorChannelName)
        {
            bool stop = (sensorChannelName == null);
            lock (DimmLock)
            {
                try
                {
                    if (sensorChannelName != null)
                    {
                        if (DimmSensorChannels.ContainsKey(sensorChannelName))
                        {
                            DimmSensorChannels.Remove(sensorChannelName);
                        }
                        stop = (DimmSensorChannels.Count == 0);
                    }
                }
                catch
                {
                }
            }

            // The timer is disposed and set to null so the next StartDimmTimer creates a new one.
            if (_DimmTimer != null)
            {
                if (stop)
                {
                    _DimmTimer.Elapsed -= _DimmTimer_Elapsed;
                    _DimmTimer.Stop();
                    _DimmTimer.Dispose();
                    _DimmTimer = null;
                }
            }
        }
        #endregion


        #endregion
    }
}
