/*
 * Manages the connection to a Loxone miniserver through a LoxoneWrapper and turns the wrapper's
 * pushed events into shared property values. InitLoxone resets state, builds a fresh wrapper via
 * LoxoneReInit, subscribes seven wrapper events before connecting, pushes structure file info, and
 * always starts a 30-second timer. That timer's handler retries InitLoxone while _Connected is
 * false and rechecks the structure file version on every tick. Value and text state callbacks
 * route each state UUID through LoxoneIdSpNameMap to shared property internal names, and derive
 * extra byte, RGB and HSV values for dimmer, jalousie and color picker controls. TriggerDevices
 * rebuilds that map, the flat control list and the channel map when the configured control list
 * changes, while TriggerConnection and TriggerDriverOnOff store the connection settings and the
 * switch that allows an automatic reinit after a drop.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Loxone;
using Sydefen.ComponentModel.Facade.Definitions;
using Sydefen.ComponentUtils.Loxone;
using Sydefen.Definitions;
using Sydefen.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneComponent : SydefenComponent
    {
        #region Helperssss
        /// <summary>
        /// Resolves a device UUID in two steps: UUID to channel id via _DeviceUuidToChannelIdMap,
        /// then channel id to the configured control in _Property_Controls. Returns null when
        /// either lookup misses, so callers must check the result for null.
        /// </summary>
        private LoxoneControl GetControl(string deviceUuid)
        {
            LoxoneControl ret = null;

            if (_DeviceUuidToChannelIdMap.ContainsKey(deviceUuid))
            {
                string chId = _DeviceUuidToChannelIdMap[deviceUuid];
                if (_Property_Controls.Contains(chId))
                {
                    ret = _Property_Controls[chId];
                }
            }

            return ret;
        }
        #endregion

        #region Info related - Set to your needs
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Builds the connection datapoint info from this component, the lazily supplied shared
        /// property list and the flat _AllControls list, so its content depends on the last
        /// TriggerDevices call.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(System.Lazy<SharedPropertyInfoList> lst)
        {
            return LoxoneConnectionComponentInfoCreator.Create(this, lst, _AllControls);
        }
        #endregion

        #region Init - Usually no change needed
        /// <summary>
        /// Performs a full connect and always ends by restarting the check timer, so a failed first
        /// attempt is retried from the timer handler. Connection state is published as false first
        /// and then as the outcome, so listeners see a fresh transition. The return value is the
        /// final _Connected flag.
        /// </summary>
        private bool InitLoxone()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            // Start tick count; the elapsed milliseconds are logged at the end as TickCount minus
            // this value.
            int _Timestamp = System.Environment.TickCount;
            // Clearing the send flag lets StartCommandTask start a new task after a reinit;
            // _Connected stays false until LoxoneReInit reports success.
            this._SendTaskRunning = false;
            this._Connected = false;
            _SPOutDebug.SendValue(GetTimeString() + ": Connecting...)");
            _SPOutConnectionState.SendValue(false);
            try
            {
                if (LoxoneReInit())
                {
                    _SPOutConnectionState.SendValue(_Connected);
                    // The structure file check is forced here so room, category and control name
                    // properties are pushed even when the version has not changed since the last
                    // check.
                    CheckStructureFile(true);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Loxone Init Exception: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            // Started outside the try block so the periodic reconnect runs even when the init
            // threw.
            StartConnectionTimer();
            _SPOutConnectionState.SendValue(_Connected);
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - _Timestamp));
            return _Connected;
        }

        /// <summary>
        /// Replaces any existing wrapper with a new one built from the current
        /// _Property_Connection, so connection setting changes take effect on the next call.
        /// Returns the Connect result, or false when creating or connecting throws.
        /// </summary>
        private bool LoxoneReInit()
        {
            if (_Loxone != null)
            {
                // Closing first detaches the old wrapper's handlers; without it the old and new
                // wrapper could both raise events into this component.
                CloseLoxone();//stops timers, miniserver - everything 

            }

            try
            {//try create new instance
                _Loxone = new LoxoneWrapper(_Property_Connection);

                if (_Loxone != null)
                {
                    // Handlers are attached before Connect so events raised while the connection
                    // is being set up are already received.
                    _Loxone.OnConnectionChanged += _Loxone_OnConnectionChanged;
                    _Loxone.OnDayTimers += _Loxone_OnDayTimers;
                    _Loxone.OnDebugMessage += _Loxone_OnDebugMessage;
                    _Loxone.OnLoxoneWebsocketTextMessage += _Loxone_OnLoxoneWebsocketTextMessage;
                    _Loxone.OnTextStates += _Loxone_OnTextStates;
                    _Loxone.OnValueStates += _Loxone_OnValueStates;
                    _Loxone.OnWeatherInfos += _Loxone_OnWeatherInfos;

                    _Connected = Connect();
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Loxone Init Exception: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
                _Connected = false;
            }

            return _Connected;
        }

        /// <summary>
        /// Connects in two stages: a reachability request, then the websocket connect with token.
        /// The first failing stage prints its response details to the debug property and returns
        /// false. The session token is read only after a successful connect, where tokenResp is
        /// filled.
        /// </summary>
        private bool Connect()
        {
            string resp;
            string info;
            if (_Loxone.Request_CheckServer(out resp, out info))
            {
                PrintMessageToDebugSp("Server reachable. Details: " + resp, false, true);
            }
            else
            {
                PrintMessageToDebugSp("Server not reachable. " + info, true, false);
                return false;
            }

            GetTokenResponseRoot tokenResp;
            string doubleQualifiedWarnings;
            if (_Loxone.Connect(5, true, out tokenResp, true, out doubleQualifiedWarnings, out resp, out info, true, true))
            {
                PrintMessageToDebugSp("Web socket connection established. Got session token: " + tokenResp.Response.Value.Token, false, true);
            }
            else
            {
                PrintMessageToDebugSp("Could not establish websocket connection. " + "\r\n" + "Error: " + info + "\r\n" + "Info: " + doubleQualifiedWarnings + "\r\n" + "LastResponse: " + resp, true, false);
                return false;
            }

            return true;
        }
        #region Loxone Callbacks

        /// <summary>
        /// Debug output only: each weather info's UUID is replaced by its mapped name when
        /// LoxoneIdNameMappings has one, then one line per entry lists all of the entry's fields on
        /// the weather debug property.
        /// </summary>
        private void _Loxone_OnWeatherInfos(LoxoneWeatherInfosReceivedEventArgs Args)
        {
            foreach (WeatherInfo wi in Args.weatherInfos)
            {
                string id = wi.UUID.GetString();
                if (LoxoneIdNameMappings.ContainsKey(id))
                {
                    id = LoxoneIdNameMappings[id];
                }
                PrintMessageToDebugSp(id + " -> got " + wi.Entries.Count.ToString() + " infos. Last updated at " + wi.LastUpdate.ToString(), false, true);
                foreach (WeatherEntry we in wi.Entries)
                {
                    _SPOutDebugWeatherInfo.SendValue("WeatherType=" + we.WeatherType.ToString() + " BarometricPressure=" + we.BarometricPressure.ToString() + " DewPoint=" + we.DewPoint.ToString() + " PerceivedTemperature=" + we.PerceivedTemperature.ToString() + " Percipitation=" + we.Percipitation.ToString() + " RelativeHumidity=" + we.RelativeHumidity.ToString() + " SolarRadiation=" + we.SolarRadiation.ToString() + " Temperature=" + we.Temperature.ToString() + " WindDirection=" + we.WindDirection.ToString() + " WindSpeed=" + we.WindSpeed.ToString());
                }
            }
        }

        /// <summary>
        /// Routes each value state to every shared property named for its UUID in
        /// LoxoneIdSpNameMap; UUIDs without an entry are only traced. The control looked up by UUID
        /// feeds the dimmer and jalousie byte conversions further down.
        /// </summary>
        private void _Loxone_OnValueStates(LoxoneValueStatesReceivedEventArgs Args)
        {
            foreach (ValueState vs in Args.states)
            {
                string uuid = vs.UUID.GetString();
                string id = uuid;
                LoxoneControl control = null;
                if (IdToControlMap.ContainsKey(uuid))
                    control = IdToControlMap[uuid];

                // When the UUID has pure names, they are joined with ';' for the debug line, e.g.
                // ["a","b"] gives "a;b". The joined string is also what the "position" checks
                // below compare, so those match only when the UUID maps to the single name
                // "position" in any letter case.
                if (LoxonePureIdNameMappings.ContainsKey(uuid))
                {
                    id = "";
                    foreach (string pId in LoxonePureIdNameMappings[uuid])
                    {
                        if (id != "")
                        {
                            id += ";";
                        }
                        id += pId;
                    }
                }
                _SPOutDebugValueStates.SendValue(id + " -> " + vs.Value.ToString());

                if (LoxoneIdSpNameMap.ContainsKey(uuid))
                {
                    foreach (string fkt in LoxoneIdSpNameMap[uuid])
                    {
                        // Each mapped internal name is resolved separately, so one state can feed
                        // several shared properties; a name with no property is traced and the
                        // loop continues.
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(fkt);
                        if (sp != null)
                            sp.SendValue(vs.Value);
                        else
                            SimpleTrace.Error("Loxone State Event - can not find SP for item " + uuid);

                        //"position" is the state name when tracking changes on a dimmer - the position state is this dimmers value on a scale of 0 - 100
                        //in packed command mode - this would be an int value on a scale of 0 - 255 because the function can only handle bytes
                        if (id.ToLower().Equals("position") && control != null && control.Type.ToLower().Equals("dimmer"))
                        {
                            // Dimmer position 0 to 100 is scaled to 0 to 255, e.g. 50 gives 127.5,
                            // which Convert.ToByte rounds to even as 128. A result of 255.5 or
                            // more makes Convert.ToByte throw OverflowException.
                            double newVal255 = 255 * vs.Value / 100.0;
                            sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateDimmerDim255"));
                            if (sp != null)
                            {
                                sp.SendValue(Convert.ToByte(newVal255));
                            }
                        }
                        if (id.ToLower().Equals("position") && control != null && control.Type.ToLower().Equals("jalousie"))
                        {
                            // The factor here is 255 alone, so a value of 0.5 gives 127.5, sent as
                            // 128, and 1 gives 255.
                            double newVal255 = 255 * vs.Value;
                            sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateJalousiePosition255"));
                            if (sp != null)
                            {
                                sp.SendValue(Convert.ToByte(newVal255));
                            }
                        }
                    }
                }
                else
                {
                    SimpleTrace.DebugError("Loxone State Event - can not find internal representation of the item with the id " + uuid);
                }
            }
        }

        /// <summary>
        /// Uses the same routing as the value states but sends the state text. Text of the form
        /// hsv(h,s,v) on colorpicker or colorpickerv2 controls is also split into RGB and HSV
        /// properties and cached on the control.
        /// </summary>
        private void _Loxone_OnTextStates(LoxoneTextStatesReceivedEventArgs Args)
        {
            foreach (TextState ts in Args.states)
            {
                string uuid = ts.UUID.GetString();
                string id = uuid;
                if (LoxonePureIdNameMappings.ContainsKey(uuid))
                {
                    id = "";
                    foreach (string pId in LoxonePureIdNameMappings[uuid])
                    {
                        if (id != "")
                        {
                            id += ";";
                        }
                        id += pId;
                    }
                }
                _SPOutDebugTextStates.SendValue(id + " -> " + ts.Text);

                LoxoneControl control = null;
                if (IdToControlMap.ContainsKey(uuid))
                    control = IdToControlMap[uuid];

                if (LoxoneIdSpNameMap.ContainsKey(uuid))
                {
                    foreach (string fkt in LoxoneIdSpNameMap[uuid])
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(fkt);
                        if (sp != null)
                            sp.SendValue(ts.Text);
                        else
                            SimpleTrace.Error("Loxone State Event - can not find SP for item " + uuid);

                        // Only text starting with lowercase "hsv" is parsed; for a missing control
                        // or one of another type the text is just forwarded above.
                        if (ts.Text.StartsWith("hsv"))//"hsv(20,100,100)"
                        {
                            if (control != null)
                            {
                                if (control.Type.ToLower().Equals("colorpicker") || control.Type.ToLower().Equals("colorpickerv2"))
                                {
                                    // Trace for "hsv(20,100,100)": splitting on the parentheses
                                    // gives "hsv", "20,100,100" and an empty string, so parts[1]
                                    // holds the three numbers. Any count other than three or a
                                    // part that is not an integer skips the conversion without a
                                    // message.
                                    string[] parts = ts.Text.Split(new char[] { '(', ')' });
                                    if (parts.Length >= 2 && parts[1].Contains(","))
                                    {
                                        string[] vals = parts[1].Split(new char[] { ',' });
                                        int tmpH, tmpS, tmpV;
                                        if (vals.Length == 3)
                                            if (int.TryParse(vals[0], out tmpH) && int.TryParse(vals[1], out tmpS) && int.TryParse(vals[2], out tmpV))
                                            {//0° - 360°, 0% - 100%, 0% - 100%

                                                // Hue stays in degrees while saturation and value go
                                                // from percent to 0..1, e.g. 100 becomes 1.0. The
                                                // Last* fields cache the color on the control
                                                // object. Convert.ToByte throws OverflowException
                                                // for saturation or value above 255, and
                                                // Convert.ToUInt16 for a negative hue.
                                                System.Windows.Media.Color localColor = Utils.ColorTools.ColorFunctionsMedia.ConvertHsvToRgb(tmpH, (double)tmpS / 100.0, (double)tmpV / 100.0);
                                                control.LastR = localColor.R;
                                                control.LastG = localColor.G;
                                                control.LastB = localColor.B;
                                                control.LastHsvHue = Convert.ToUInt16(tmpH);
                                                control.LastHsvSat = Convert.ToByte(tmpS);
                                                control.LastHsvVal = Convert.ToByte(tmpV);

                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbR"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(localColor.R);
                                                }
                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbG"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(localColor.G);
                                                }
                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvRgbB"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(localColor.B);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvH"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(tmpH);
                                                }
                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvS"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(tmpS);
                                                }
                                                sp = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.Loxone.HelperFunctions.GetControlStatesSpName(control, "SpNameStateColorPickerHsvV"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(tmpV);
                                                }
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    SimpleTrace.DebugError("Loxone State Event - can not find internal representation of the item with the id " + uuid);
                }
            }
        }

        /// <summary>
        /// DirectionSend picks the prefix, so sent and received websocket text share one debug
        /// property.
        /// </summary>
        private void _Loxone_OnLoxoneWebsocketTextMessage(LoxoneWebsocketTextMessageEventArgs Args)
        {
            if (Args.DirectionSend)
            {
                _SPOutDebugTextMessages.SendValue("Message Sent: " + Args.message);
            }
            else
            {
                _SPOutDebugTextMessages.SendValue("Message Received: " + Args.message);
            }
        }

        private void _Loxone_OnDebugMessage(LoxoneDebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, false, false);
        }

        /// <summary>
        /// Debug output only, like the weather infos: a header line with entry count and default
        /// value, then one line per entry.
        /// </summary>
        private void _Loxone_OnDayTimers(LoxoneDayTimersReceivedEventArgs Args)
        {
            foreach (DayTimer dt in Args.dayTimers)
            {
                string id = dt.UUID.GetString();
                if (LoxoneIdNameMappings.ContainsKey(id))
                {
                    id = LoxoneIdNameMappings[id];
                }
                _SPOutDebugDayTimers.SendValue(id + " -> got " + dt.Entries.Count.ToString() + " entries. Default Value is " + dt.DefaultValue.ToString());
                foreach (DayTimerEntry dte in dt.Entries)
                {
                    _SPOutDebugDayTimers.SendValue("From=" + dte.From.ToString() + " To=" + dte.To.ToString() + " Mode=" + dte.Mode.ToString() + " NeedActivate=" + dte.NeedActivate.ToString() + " Value=" + dte.Value.ToString());
                }
            }
        }

        /// <summary>
        /// A drop reported while _Connected is true and the driver is switched on triggers an
        /// immediate LoxoneReInit, which closes this wrapper and builds a new one. Any other report
        /// goes to the second branch and is published only when it differs from _Connected, e.g. a
        /// drop with the driver off and _Connected true publishes false.
        /// </summary>
        private void _Loxone_OnConnectionChanged(LoxoneConnectionChangedEventArgs Args)
        {
            bool con = Args.connected;
            if (!con && _Connected == true && _DriverOn)
            {//not connected
                if (!LoxoneReInit())
                {
                    _SPOutConnectionState.SendValue(false);
                    PrintMessageToDebugSp(string.Format("Connection state change to {0} (Re-Init failed).", con), false, false);
                }
                else
                {
                    PrintMessageToDebugSp("ReInit performed to reestablish connection.", false, false);
                }
            }
            else
            {//connected
                if (con != _Connected)
                {
                    PrintMessageToDebugSp(string.Format("Connection state change to {0}", con), false, false);
                    _SPOutConnectionState.SendValue(con);
                }
            }
        }
        #endregion
        #endregion

        #region Connection Timer - Usually no change needed
        /// <summary>
        /// Replaces any existing timer with a new 30-second one. _StopRequestedConnectionTimer is
        /// cleared again after StopConnectionTimer, which sets it, so the new timer's handler keeps
        /// restarting itself.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
                _StopRequestedConnectionTimer = false;
            }
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 30 * 1000;
            // Delegate equality compares target and method, so removing a freshly created handler
            // works; on a new timer this removes nothing and keeps the subscription single.
            _CyclicCheckAndReconnectTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Elapsed += new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Sets the stop flag so a running handler does not restart the timer, then polls every 500
        /// ms for up to 10 s until the handler clears _ConnectionCheckTimerRunning. After that
        /// wait, or its timeout, the timer is detached, stopped, disposed and set to null.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                int stopwatch = System.Environment.TickCount;
                while (_ConnectionCheckTimerRunning)
                {
                    if (TimeFunctions.IsTimeoutEllapsed(stopwatch, 10000))
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }

                _CyclicCheckAndReconnectTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }
        #endregion

        #region Close Component - Usually no change needed
        /// <summary>
        /// Detaches all seven handlers before Close so no callbacks from the closing wrapper reach
        /// this component, then drops the reference; with no wrapper it does nothing.
        /// </summary>
        private void CloseLoxone()
        {
            if (_Loxone != null)
            {
                _Loxone.OnConnectionChanged -= _Loxone_OnConnectionChanged;
                _Loxone.OnDayTimers -= _Loxone_OnDayTimers;
                _Loxone.OnDebugMessage -= _Loxone_OnDebugMessage;
                _Loxone.OnLoxoneWebsocketTextMessage -= _Loxone_OnLoxoneWebsocketTextMessage;
                _Loxone.OnTextStates -= _Loxone_OnTextStates;
                _Loxone.OnValueStates -= _Loxone_OnValueStates;
                _Loxone.OnWeatherInfos -= _Loxone_OnWeatherInfos;

                _Loxone.Close();
                _Loxone = null;
            }
        }
        #endregion

        #region CheckAndReconnect Timer - Usually no change needed
        /// <summary>
        /// Stops its own timer first because System.Timers.Timer raises Elapsed on pool threads,
        /// and a reconnect that takes longer than 30 s would otherwise overlap the next run. The
        /// running flag is what StopConnectionTimer waits on.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;
            _CyclicCheckAndReconnectTimer.Stop();

            try
            {
                bool connected = _Connected;
                bool wasConnected = connected;
                if (!connected)
                {
                    connected = InitLoxone();
                }
                // Only the false-to-true transition is published here.
                if (!wasConnected && connected)
                {
                    _SPOutConnectionState.SendValue(true);
                }
                // Runs on every tick, connected or not, to pick up a changed structure file
                // version.
                CheckStructureFile(false);
            }
            catch
            {
            }
            // Exceptions above are swallowed so this restart still happens; only a stop request
            // ends the cycle.
            if (!_StopRequestedConnectionTimer)
            {
                _CyclicCheckAndReconnectTimer.Start();
            }
            _ConnectionCheckTimerRunning = false;
        }
        #endregion

        #region Check Structure File
        /// <summary>
        /// Downloads the structure file only when the miniserver reports a non-empty version that
        /// differs from LastStructureFileVersion, or when no version is stored yet. Without
        /// forceSpUpdate, properties are pushed only after a successful download; with it, the
        /// stored Structure is pushed in any case.
        /// </summary>
        private void CheckStructureFile(bool forceSpUpdate)
        {
            bool doUpate = false;
            if (LastStructureFileUpdate < DateTime.Now.AddHours(1) && _Loxone.Request_StructureFileVersion(out string newStructureFileVersion, out string info))
            {
                if (string.IsNullOrEmpty(LastStructureFileVersion) || LastStructureFileVersion.Equals(newStructureFileVersion) == false)
                {//file has changed
                    if (!string.IsNullOrEmpty(newStructureFileVersion))
                    {
                        // Stored before the download, so LastStructureFileVersion holds the
                        // server's version whether or not the following request succeeds.
                        LastStructureFileVersion = newStructureFileVersion;
                        if (_Loxone.Request_StructureFile(out StructureFile newStructure, out string txt, out info))
                        {
                            doUpate = true;
                            Structure = newStructure;
                            LastStructureFileUpdate = DateTime.Now;
                        }
                    }
                }
            }
            if (doUpate || forceSpUpdate)
            {
                UpdateStructureFileInfo(Structure);
            }
        }
        /// <summary>
        /// Pushes names, types and images of rooms, per-room category data and control names.
        /// Category properties are keyed by room UUID plus category UUID, so every room and
        /// category pair is looked up, e.g. 3 rooms and 4 categories give 12 pairs with four
        /// lookups each. Properties that do not exist are skipped.
        /// </summary>
        private void UpdateStructureFileInfo(StructureFile structureFile)
        {
            foreach (Room i in structureFile.Rooms.Values)
            {
                SharedProperty spName = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(i.UuidString, "SpNameSuffixName"));
                if (spName != null)
                {
                    spName.SendValue(i.Name);
                }

                SharedProperty spType = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(i.UuidString, "SpNameSuffixType"));
                if (spType != null)
                {
                    spType.SendValue(i.Type);
                }

                SharedProperty spImage = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(i.UuidString, "SpNameSuffixImage"));
                if (spImage != null)
                {
                    spImage.SendValue(i.Image);
                }

                foreach (Category j in structureFile.Categories.Values)
                {
                    SharedProperty spCategoryName = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCategorySpName(i.UuidString, j.UuidString, "SpNameSuffixName"));
                    if (spCategoryName != null)
                    {
                        spCategoryName.SendValue(j.Name);
                    }

                    SharedProperty spCategoryType = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCategorySpName(i.UuidString, j.UuidString, "SpNameSuffixType"));
                    if (spCategoryType != null)
                    {
                        spCategoryType.SendValue(j.Type);
                    }

                    SharedProperty spCategoryImage = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCategorySpName(i.UuidString, j.UuidString, "SpNameSuffixImage"));
                    if (spCategoryImage != null)
                    {
                        spCategoryImage.SendValue(j.Image);
                    }

                    SharedProperty spCategoryColor = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCategorySpName(i.UuidString, j.UuidString, "SpNameSuffixColor"));
                    if (spCategoryColor != null)
                    {
                        spCategoryColor.SendValue(j.Color);
                    }
                }
            }
            // Controls are walked recursively so subcontrol names are pushed too.
            foreach (Control i in structureFile.Controls.Values)
            {
                UpdateControlAndSubcontrols(i);
            }
        }

        /// <summary>
        /// Walks depth-first over the control and its subcontrols; each visited control scans all
        /// configured controls for a UUID match and sends the structure name to that control's name
        /// property. Structure controls that are not configured produce nothing.
        /// </summary>
        private void UpdateControlAndSubcontrols(Control control)
        {
            foreach (LoxoneControl i in _Property_Controls.Values)
            {
                if (i.UUID.Equals(control.UuidString))
                {
                    SharedProperty spName = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetControlSpName(i, "SpNameSuffixName"));
                    if (spName != null)
                    {
                        spName.SendValue(control.Name);
                    }
                }
            }

            foreach (Control subControl in control.Subcontrols.Values)
            {
                UpdateControlAndSubcontrols(subControl);
            }
        }
        #endregion

        #region Send Task - Usually no change needed
        /// <summary>
        /// The flag blocks a second task while one runs; it is set after StartNew and cleared by
        /// the task itself when it ends.
        /// </summary>
        private void StartCommandTask()
        {
            if (_SendTaskRunning == false)
            {
                Task.Factory.StartNew(SendCommandsTaskFunction);
                _SendTaskRunning = true;
            }
        }

        private void SendCommandsTaskFunction()
        {
            if (_Loxone != null)
            {
                Stopwatch sw = new Stopwatch();
            }
            _SendTaskRunning = false;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Local long time plus milliseconds, which are not zero-padded, e.g. 7 ms gives ":7".
        /// </summary>
        private string GetTimeString()
        {
            return System.DateTime.Now.ToLongTimeString() + ":" + System.DateTime.Now.Millisecond.ToString();
        }
        #endregion

        /// <summary>
        /// Handles a new control list: parses the stored structure JSON and the new one, rebuilds
        /// the UUID-to-property map from the new list and both structures, stores the new
        /// connection and JSON, and rebuilds _AllControls. The old JSON must be parsed before
        /// StructureJson is overwritten. ErrorMessage ends up holding the second parse's message or
        /// the exception message. FillChannelMap runs even after an exception, with newStructure
        /// null if parsing did not get that far.
        /// </summary>
        public bool TriggerDevices
        (
            object Value, ref string ErrorMessage)
        {
            bool ret = false;
            StructureFile tmpStructure, newStructure = null;
            try
            {
                // A Value of another type throws InvalidCastException, caught below, leaving ret
                // false.
                LoxoneControlsList tmpControls = (LoxoneControlsList)Value;
                _Property_Controls.Connection = tmpControls.Connection;
                StructureFile.Parse(_Property_Controls.StructureJson, out ErrorMessage, out tmpStructure);
                StructureFile.Parse(tmpControls.StructureJson, out ErrorMessage, out newStructure);

                ret = SetDynamicSharedProperties(tmpControls, tmpStructure, newStructure);
                _Property_Controls.Connection = tmpControls.Connection;
                _Property_Controls.StructureJson = tmpControls.StructureJson;

                // Flat list of every control and subcontrol in the new structure; it stays empty
                // when the new structure could not be parsed.
                _AllControls.Clear();
                if (newStructure != null)
                {
                    foreach (Control c in newStructure.Controls.Values)
                    {
                        AddControlsWithSubcontrols(c, _AllControls);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillChannelMap(newStructure);

            return ret;
        }

        /// <summary>
        /// Keeps _Property_Connection and the control list's Connection on the same object; the new
        /// settings are used by the next LoxoneReInit. A Value of another type is caught and
        /// returns false.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                _Property_Controls.Connection = _Property_Connection;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        /// <summary>
        /// _DriverOn decides in _Loxone_OnConnectionChanged whether a drop triggers an immediate
        /// reinit. A Value that is not a bool is caught and returns false.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }


        /// <summary>
        /// Clears LoxoneIdSpNameMap, which the state callbacks use to route UUIDs to property
        /// names, then passes it to the trimmer together with the new list, the stored controls and
        /// both structures. On an exception it returns false, and the map may stay empty or partly
        /// filled.
        /// </summary>
        private bool SetDynamicSharedProperties(LoxoneControlsList newList, StructureFile oldStructure, StructureFile newStructure)
        {
            bool ret = true;
            try
            {
                LoxoneIdSpNameMap.Clear();

                LoxoneControlsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_Command, newList, _Property_Controls,
                                                                        oldStructure, newStructure, LoxoneIdSpNameMap,
                                                                        ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }
    }
}
