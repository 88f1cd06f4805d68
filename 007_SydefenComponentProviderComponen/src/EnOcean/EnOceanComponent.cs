/*
 * Connects a component to EnOcean devices through a DigitalConceptsWrapper and mirrors each device
 * function as shared properties. When the driver is DigitalConcepts, the configured devices become
 * per-function shared properties. After load, two dictionaries are built that resolve a received
 * telegram's device id, or the channel taken from a shared-property name, back to a configured
 * device. Received telegrams go through ProcessFunction into function properties and the device's
 * key store, while values written to function properties go through SPHandler_Function into that
 * key store and out via SendValuesToKeys. A background init opens the connection once all
 * components are on, and a timer then reports connection-state changes until CleanUp stops it.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using System.Xml.XPath;
using System.Linq;
using System.Globalization;

using Sydefen.ComponentUtils.EnOcean;
using Sydefen.ComponentUtils.EnOcean.DigitalConcepts;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams;
using Sydefen.Component.Definitions.Communication;
using Newtonsoft.Json;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Info;
#endregion

namespace Sydefen.ComponentProvider.Components.EnOcean
{
    using Driver = Sydefen.Definitions.EnOcean.Driver; // the enum, not the namespace Sydefen.Driver this assembly also holds
    /// <summary>
    /// The connection wrapper and the check timer are replaced by InitEnOcean and CleanUp on worker
    /// tasks. Telegram events, the timer tick and the shared-property handlers read that same state
    /// from other threads.
    /// </summary>
    public class EnOceanComponent : SydefenComponent
    {
        //start standard
        private static int _ConfigCheckIntervalMS = 60000;
        /// <summary>
        /// Interval of the connection-check timer. Each tick stops the timer while it runs, so
        /// ticks are at least this far apart plus the time IsConnected takes.
        /// </summary>
        private static int _ConnectionCheckIntervalMS = 10000;
        private static int _DimmInterval = 500;
        private static int _CommandDelayMS = 50;

        /// <summary>
        /// Created anew by every InitEnOcean and set to null by CloseEnOcean, so null means no
        /// connection object exists.
        /// </summary>
        private DigitalConceptsWrapper _EnOceanDigitalConcepts = null;

        private System.Timers.Timer _CyclicCheckAndReconnectTimer = null;
        private System.Timers.Timer _ConfigCheckTimer = null;

        /// <summary>
        /// Set by the timer handler for the length of one tick; StopConnectionTimer spins on it so
        /// the timer is not disposed in the middle of a tick.
        /// </summary>
        private volatile bool _ConnectionCheckTimerRunning = false;
        /// <summary>
        /// Checked at the end of each tick; while true, the tick does not restart the timer.
        /// </summary>
        private volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// Last known connection state, written by InitEnOcean and by each timer tick; the tick
        /// compares against it so the state property is sent only on changes.
        /// </summary>
        private volatile bool _Connected = false;

        // END START STANDARD

        private bool FirstStartLightInfos = true;
        private bool FirstStartGroupInfos = true;
        /// <summary>
        /// Runtime copy of the driver switch; SPHandler_DriverOnOff compares new values against it
        /// to act only on transitions.
        /// </summary>
        private bool _DriverOn = true;
        private int MinStatusUpdateDelayAfterSendCommand = 1000;

        //statics sharedproperties
        private SharedProperty _SPOutDebug = null;
        /// <summary>
        /// Gets false while connecting, the Init result afterwards, then only the changes seen by
        /// the timer.
        /// </summary>
        private SharedProperty _SPOutConnectionState = null;
        private SharedProperty _SPOutSendResponses = null;
        private SharedProperty _SPOutEventsReceived = null;
        /// <summary>
        /// The only static shared property with an input handler; after startup it is echoed with
        /// the current runtime driver state.
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff = null;

        /// <summary>
        /// Maps a device Name to the string of its ID. The first device with a given name wins, and
        /// later duplicates are skipped.
        /// </summary>
        private Dictionary<string, string> _DeviceChannelMap = new Dictionary<string, string>();
        /// <summary>
        /// Maps an EnOceanDeviceId to the device Name, again keeping the first device for a
        /// repeated id. Followed by the map above, it turns a telegram's device id into the ID
        /// string used to look up _Property_Devices.
        /// </summary>
        private Dictionary<string, string> _DeviceIdToChannelIdMap = new Dictionary<string, string>();

        #region Statics

        /// <summary>
        /// Persistent setting; the runtime flag _DriverOn is copied from it on load, on turn-on and
        /// when the property is triggered.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return ((bool)base.GetValue("PropertyDriverOnOff"));
            }
            set
            {
                base.SetValue("PropertyDriverOnOff", value);
            }
        }

        /// <summary>
        /// Connection settings; every path here that replaces them also assigns them to
        /// _Property_Devices.Connection, so the device list uses the same config.
        /// </summary>
        public ConnectionConfig _Property_Connection
        {
            get
            {
                return ((ConnectionConfig)base.GetValue("Connection"));
            }
            set
            {
                base.SetValue("Connection", value);
            }
        }

        /// <summary>
        /// Configured devices, looked up in this file by the string form of a device's ID.
        /// </summary>
        public EnOceanDeviceList _Property_Devices
        {
            get=>((EnOceanDeviceList)GetValue("Devices"));
            set=>SetValue("Devices", value);
        }
        #endregion

        #region Events

        #endregion

        #region Methods
        #region Components-Methods
        /// <summary>
        /// Registers the three persisted properties with their defaults, then the static shared
        /// properties: four outputs for debug text, connection state, send results and
        /// received-telegram JSON, plus the driver on/off property.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            base.AddProperty("Devices",            typeof(EnOceanDeviceList),   8,        new EnOceanDeviceList());
            base.AddProperty("Connection",         typeof(ConnectionConfig),    0,        new ConnectionConfig());
            base.AddProperty("PropertyDriverOnOff",typeof(bool),                0,        false);

            this._SPOutDebug= base.SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string), null, true);
            this._SPOutConnectionState = base.SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool), null, true);
            this._SPOutSendResponses = base.SharedProperties.AddSharedProperty(GetID, "SpSendResults", typeof(string), null, true);
            this._SPOutEventsReceived = base.SharedProperties.AddSharedProperty(GetID, "SpEventsReceived", typeof(string), null, true);

            // Accepts both bool and DataPointBooleanValue input; SPHandler_DriverOnOff handles
            // either through SydefenValueChecker.
            this._SPInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);

            // Links the default device list to the default connection config; AfterLoad and the
            // triggers repeat this after the values are replaced.
            _Property_Devices.Connection = _Property_Connection;
        }

        /// <summary>
        /// Lets the base class handle the value first. Only if it returns false are this
        /// component's three property names dispatched, and any other name keeps the base result of
        /// false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!retVal)
            {
                switch (sInternalPropertyName)
                {
                    case "PropertyDriverOnOff":
                        retVal = this.TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "Devices":
                        retVal = this.TriggerDevices(value, ref errorMessage);
                        break;
                    case "Connection":
                        retVal = this.TriggerConnection(value, ref errorMessage);
                        break;
                }
            }
            return (retVal);
        }

        /// <summary>
        /// Runs after persisted values are loaded and copies each matching shared property's SPID
        /// onto the device with the same name. It also syncs the runtime driver flag and relinks
        /// the loaded device list to the loaded connection. Finally it rebuilds the lookup maps
        /// that the telegram and shared-property handlers need to find devices.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (EnOceanDevice dev in _Property_Devices.Values)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(dev.Name);
                if (sp != null)
                {
                    dev.SPID = sp.SPID;
                }
            }

            _DriverOn = _Property_DriverOnOff;

            _Property_Devices.Connection = _Property_Connection;

            FillChannelMap();
        }

        /// <summary>
        /// Starts the connection on a worker task so this call does not wait for Init; with the
        /// driver off it only reports disconnected. It then echoes the driver state and publishes,
        /// for each function, a text describing its allowed values.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
                Task.Factory.StartNew(() =>
                {
                    this.InitEnOcean();
                });
            }
            else
            {
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

            //send the value descriptions of all device functions
            foreach (EnOceanDevice dev in _Property_Devices.Values)
            {
                // Groups are numbered from 1 and counted the same way as in InitDynamicProperties,
                // so the generated property names match.
                int groupcount = 0;
                foreach (var p in dev.FunctionGroups)
                {
                    groupcount++;
                    foreach (var g in p.functions)
                    {
                        SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDeviceFunctionValueMeaningSpName(dev, groupcount, g.key));
                        if (sp != null)
                        {
                            string result = "";
                            foreach (var k in g.values)
                            {
                                if (result != "")
                                {
                                    result += System.Environment.NewLine;
                                }
                                // Each value becomes one line of the form "valueKey: value
                                // (meaning)", and the lines are joined with newlines. For example,
                                // key 0, value 1 and meaning On give "0: 1 (On)", while a null
                                // value gives "0:  (On)".
                                result += k.valueKey + ": " + k.value?.ToString() + " (" + k.meaning + ")";
                            }
                            sp.SendValue(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the per-function shared properties, but only when the configured driver is
        /// DigitalConcepts. Groups are numbered from 1 in list order, so reordering the groups
        /// changes the generated names.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            if (_Property_Connection.Driver == Sydefen.Definitions.EnOcean.Driver.DigitalConcepts)
            {
                foreach (EnOceanDevice dev in _Property_Devices.Values)
                {
                    int groupcount = 0;
                    foreach (var p in dev.FunctionGroups)
                    {
                        groupcount++;
                        foreach (var g in p.functions)
                        {
                            // RPS devices get two extra event properties per function, which
                            // ProcessFunction sets to true on a pressed or released value.
                            if (dev.IsEepOfType(Sydefen.Definitions.EnOcean.EepMainTypes.RPS))
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(dev, groupcount, g.key, "SpSuffixSwitchSpecificPressed"), typeof(DataPointBooleanValue), null, null, null, false, false);
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(dev, groupcount, g.key, "SpSuffixSwitchSpecificReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                            }
                            // direction decides the data flow: "both" gives an output with an
                            // input handler, "to" an input only and "from" an output only. Any
                            // other value creates no function property, although the
                            // value-description property below is still added.
                            if (p.direction == "both")
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionSpName(dev, groupcount, g.key), typeof(object), new Type[] { typeof(object) }, SPHandler_Function, null, false, false);

                            }
                            else if (p.direction == "to")
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionSpName(dev, groupcount, g.key), null, new Type[] { typeof(object) }, SPHandler_Function, null, false, false);
                            }
                            else if (p.direction == "from")
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionSpName(dev, groupcount, g.key), typeof(object), null, null, null, false, false);
                            }
                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDeviceFunctionValueMeaningSpName(dev, groupcount, g.key), typeof(string), null, null, null, false, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only refreshes the runtime driver flag; the connection itself is opened later by
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // CleanUp runs on a worker task and the base call does not wait for it, since
            // StopConnectionTimer may sleep until a running tick ends.
            Task previous = Task.Factory.StartNew(delegate
            {
                CleanUp();
            });
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            // Same background CleanUp as in TurnOff, started before the base leaves simulation.
            Task previous = Task.Factory.StartNew(delegate
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        public override void Dispose()
        {
            // Same background CleanUp as in TurnOff; the task is not awaited, so it may still be
            // running after base.Dispose returns.
            Task previous = Task.Factory.StartNew(delegate
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Stops the timer before closing the wrapper, so no tick queries a connection that is
        /// being closed. Any exception is logged at info level, and the elapsed milliseconds are
        /// traced either way.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tickCount = Environment.TickCount;
            try
            {
                this.StopConnectionTimer();
                this.CloseEnOcean();
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tickCount}ms");
        }

        /// <summary>
        /// Sets display names only for the generated pressed, released and value-description
        /// properties, matched by name suffix. Other names leave spinf unchanged, and the shared
        /// property's own DisplayName is updated only when spinf has one.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || (object)spinf == null)
            {
                return;
            }

            Sydefen.Component.Definitions.Communication.SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.EndsWith("SpSuffixSwitchSpecificPressed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "EnOcean.SpSuffixSwitchSpecificPressed");
            }
            else if (spName.EndsWith("SpSuffixSwitchSpecificReleased"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "EnOcean.SpSuffixSwitchSpecificReleased");
            }
            else if (spName.EndsWith("ValueDescription"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "EnOcean.SpSuffixValueDescription");
            }
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps the text before the last underscore and appends the localized suffix, so
        /// "Lamp_SpSuffixSwitchSpecificPressed" becomes "Lamp " plus the resource text. Without an
        /// underscore, LastIndexOf returns -1, Substring throws, and the raw name is returned after
        /// the error is traced.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string dsp;
            try
            {
                int fidx = spName.LastIndexOf("_", StringComparison.Ordinal);
                dsp = spName.Substring(0, fidx) + " ";
                dsp += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                dsp = spName;
            }
            return dsp;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return EnOceanConnectionComponentInfoCreator.Create(this, lst);
        }

        #endregion

        #region Eib-Methods
        /// <summary>
        /// Tears down any previous wrapper and builds a new one from the current connection config.
        /// Both telegram events are subscribed before Init, and the stream is opened only when Init
        /// reports success. The outcome goes to the connection-state property and is returned.
        /// </summary>
        private bool InitEnOcean()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tickCount = Environment.TickCount;
            string sMsg;
            System.Net.HttpStatusCode sCode = default;
            try
            {
                this.FirstStartLightInfos = true;
                this.FirstStartGroupInfos = true;
                sMsg = "";
                if (this._EnOceanDigitalConcepts != null)
                {
                    this.CloseEnOcean();
                }
                PrintMessageToDebugSp("Connecting...)", false);
                _SPOutConnectionState.SendValue(false);

                _EnOceanDigitalConcepts = new DigitalConceptsWrapper(_Property_Connection);
                if (_EnOceanDigitalConcepts != null)
                {
                    _EnOceanDigitalConcepts.OnEnOceanTelegramReceived += _EnOceanDigitalConcepts_OnEnOceanTelegramReceived;
                    _EnOceanDigitalConcepts.OnEnOceanStatesTelegramReceived += _EnOceanDigitalConcepts_OnEnOceanStatesTelegramReceived;
                    this._Connected = _EnOceanDigitalConcepts.Init(out sMsg, out sCode);

                    if (this._Connected)
                    {
                        _EnOceanDigitalConcepts.OpenStream();
                        PrintMessageToDebugSp("Connection established", false);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Connection failed: " + sMsg, false);
                    }

                    _SPOutConnectionState.SendValue(this._Connected);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("EnOcean Init Exception: " + e.Message, true);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }
            // The check timer starts whether Init succeeded, failed or threw, so a later change
            // reported by IsConnected is still published.
            this.StartConnectionTimer();

            // Sent again after the try block so the property matches _Connected even when an
            // exception skipped the send inside it.
            _SPOutConnectionState.SendValue(this._Connected);

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tickCount}ms");
            return (this._Connected);
        }

        /// <summary>
        /// A states telegram can carry several devices. Each one is resolved from its device id to
        /// a name, then to an ID string, then to the configured device; unknown devices are
        /// skipped, and every function of a known device goes through ProcessFunction. The raw
        /// states JSON is published first, even if nothing matches.
        /// </summary>
        private void _EnOceanDigitalConcepts_OnEnOceanStatesTelegramReceived(EnOceanStatesTelegramReceivedEventArgs Args)
        {
            if (Args.telegram == null || Args.telegram.states == null)
            {
                return;
            }
            _SPOutEventsReceived.SendValue(JsonConvert.SerializeObject(Args.telegram.states));
            try
            {
                foreach (var item in Args.telegram.states)
                {
                    string deviceId = item.deviceId;
                    if (_DeviceIdToChannelIdMap.ContainsKey(deviceId))
                    {
                        string channelId = _DeviceIdToChannelIdMap[deviceId];
                        if (_DeviceChannelMap.ContainsKey(channelId))
                        {
                            string channelName = _DeviceChannelMap[channelId];
                            if (_Property_Devices.Contains(channelName))
                            {
                                EnOceanDevice dev = _Property_Devices[channelName];
                                foreach (DigitalConceptsJsonFunction item2 in item.functions)
                                {
                                    ProcessFunction(item2, dev);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("Exception in _EnOceanDigitalConcepts_OnEnOceanStatesTelegramReceived: " + e.Message, true);
            }
        }
        /// <summary>
        /// Single-device counterpart of the states handler, with the same lookup chain, the same
        /// raw-JSON publish and the same error reporting to the debug property.
        /// </summary>
        private void _EnOceanDigitalConcepts_OnEnOceanTelegramReceived(EnOceanTelegramReceivedEventArgs Args)
        {
            if (Args.telegram == null || Args.telegram.telegram == null)
            {
                return;
            }
            _SPOutEventsReceived.SendValue(JsonConvert.SerializeObject(Args.telegram.telegram));
            try
            {
                string deviceId = Args.telegram.telegram.deviceId;
                if (_DeviceIdToChannelIdMap.ContainsKey(deviceId))
                {
                    string channelId = _DeviceIdToChannelIdMap[deviceId];
                    if (_DeviceChannelMap.ContainsKey(channelId))
                    {
                        string channelName = _DeviceChannelMap[channelId];
                        if (_Property_Devices.Contains(channelName))
                        {
                            EnOceanDevice dev = _Property_Devices[channelName];
                            foreach (DigitalConceptsJsonFunction item in Args.telegram.telegram.functions)
                            {
                                ProcessFunction(item, dev);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("Exception in _EnOceanDigitalConcepts_OnEnOceanTelegramReceived: " + e.Message, true);
            }
        }

        /// <summary>
        /// Matches the received key against every function of every group. The break leaves only
        /// the current group, so the same key in a later group is handled again under that group's
        /// number.
        /// </summary>
        private void ProcessFunction(DigitalConceptsJsonFunction receivedFunction, EnOceanDevice device)
        {
            int groupcount = 0;
            foreach (var p in device.FunctionGroups)
            {
                groupcount++;
                foreach (var g in p.functions)
                {
                    if (g.key == receivedFunction.key)
                    {
                        
                        string spName = HelperFunctions.GetDeviceFunctionSpName(device, groupcount, g.key);
                        SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                        {
                            // Null values are not forwarded. A string "pressed" or "released", in
                            // any letter case, becomes true or false, and other values pass
                            // through unchanged.
                            object tmpValue = receivedFunction.value;
                            if (receivedFunction.value != null)
                            {
                                if (receivedFunction.value.GetType() == typeof(string))
                                {
                                    string sValue = Convert.ToString(receivedFunction.value);
                                    if (sValue.ToLower() == "pressed")
                                    {
                                        tmpValue = true;
                                    }
                                    if (sValue.ToLower() == "released")
                                    {
                                        tmpValue = false;
                                    }
                                }
                                sp.SendValue(tmpValue);
                            }
                        }

                        // check for pressed/released value and send event on switch-specific SPs
                        if (device.IsEepOfType(Sydefen.Definitions.EnOcean.EepMainTypes.RPS))
                        {
                            // An empty name after these checks means the value was neither pressed
                            // nor released, so no switch event is sent.
                            spName = "";
                            if (receivedFunction.value != null && receivedFunction.value.GetType() == typeof(string))
                            {
                                string sValue = Convert.ToString(receivedFunction.value);
                                if (receivedFunction.value != null && sValue.ToLower() == "pressed")
                                {
                                    spName = HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(device, groupcount, g.key, "SpSuffixSwitchSpecificPressed");
                                }
                                else if (receivedFunction.value != null && sValue.ToLower() == "released")
                                {
                                    spName = HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(device, groupcount, g.key, "SpSuffixSwitchSpecificReleased");
                                }
                            }
                            if (spName != "")
                            {
                                // send only event to switch-specific SPs
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
                                // The switch-specific properties only ever receive true here;
                                // which of the two fires tells pressed from released.
                                sp?.SendValue(true);
                            }
                        }

                        // Mirrors the value into the device's key store under "FunctionGroup n".
                        // Doubles use en-US formatting, so 21.5 is stored as "21.5" regardless of
                        // the system culture.
                        if (receivedFunction.value != null && receivedFunction.value.GetType() == typeof(double))
                        {
                            Double doubleVal = Convert.ToDouble(receivedFunction.value);
                            device.AddOrUpdateKey("FunctionGroup " + groupcount.ToString(), receivedFunction.key, doubleVal.ToString(CultureInfo.CreateSpecificCulture("en-US")));
                        }
                        else if (receivedFunction.value != null)
                        {
                            device.AddOrUpdateKey("FunctionGroup " + groupcount.ToString(), receivedFunction.key, receivedFunction.value.ToString());
                        }
                        break;
                    }
                }
            }
        }

        private void StartConnectionTimer()
        {
            // Clears the stop flag after stopping any old timer, so a stop from an earlier CleanUp
            // or from that stop does not keep the new timer from restarting after its first tick.
            if (this._CyclicCheckAndReconnectTimer != null)
            {
                this.StopConnectionTimer();
            }
            _StopRequestedConnectionTimer = false;
            this._CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            this._CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervalMS;
            // Removing before adding keeps a single subscription even if this runs for a timer
            // that already has the handler.
            this._CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            this._CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            this._CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Sets the stop flag first so a running tick will not restart the timer. It then waits in
        /// 10 ms steps until that tick has finished before unsubscribing, stopping and disposing
        /// the timer.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (this._CyclicCheckAndReconnectTimer != null)
            {
                while (this._ConnectionCheckTimerRunning)
                {
                    System.Threading.Thread.Sleep(10);
                }
                this._CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                this._CyclicCheckAndReconnectTimer.Stop();
                this._CyclicCheckAndReconnectTimer.Dispose();
                this._CyclicCheckAndReconnectTimer = null;
            }
        }

        /// <summary>
        /// With no wrapper it does nothing beyond leaving the field null, so repeated calls are
        /// harmless.
        /// </summary>
        private void CloseEnOcean()
        {
            _EnOceanDigitalConcepts?.Close();
            _EnOceanDigitalConcepts = null;
        }

        /// <summary>
        /// A missing wrapper and any exception thrown by its check both count as disconnected.
        /// </summary>
        private bool IsConnected()
        {
            bool conState = false;
            if (_EnOceanDigitalConcepts != null)
            {
                try
                {
                    conState = this._EnOceanDigitalConcepts.IsConnected();
                }
                catch { }
            }
            return (conState);
        }

        /// <summary>
        /// Stops the timer for the duration of the tick so ticks never overlap. It publishes the
        /// state only when it changes, and restarts the timer unless a stop was requested
        /// meanwhile.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;
            this._CyclicCheckAndReconnectTimer.Stop();

            bool newConState = this.IsConnected();
            // Only transitions are sent: a change from false to true sends true, one from true to
            // false sends false, and an unchanged state sends nothing.
            if (!_Connected & newConState)
            {
                _SPOutConnectionState.SendValue(true);
            }
            else if (_Connected && !newConState)
            {
                _SPOutConnectionState.SendValue(false);
            }

            _Connected = newConState;

            if (!(_StopRequestedConnectionTimer))
            {
                this._CyclicCheckAndReconnectTimer.Start();
            }

            _ConnectionCheckTimerRunning = false;
        }
        #endregion
        #endregion

        #region Trigger

        /// <summary>
        /// Casts the new list, copies its connection onto the current list, and hands both lists to
        /// the trimmer, which adjusts the dynamic shared properties. A failed cast or a trimmer
        /// error returns false with the message set.
        /// </summary>
        public bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                EnOceanDeviceList newDevices = (EnOceanDeviceList)Value;
                 _Property_Devices.Connection = newDevices.Connection;

                 result = SetDynamicSharedProperties(newDevices);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            // Runs even after a failure, so the lookup maps are rebuilt from the current device
            // list on every trigger.
            FillChannelMap();
            return result;
        }

        /// <summary>
        /// Replaces the connection config and relinks the device list to it. The running connection
        /// is not rebuilt here, so the new config takes effect at the next InitEnOcean.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                Driver oldDriver = _Property_Connection.Driver;
                _Property_Connection = (ConnectionConfig)Value;
                Driver newDriver = _Property_Connection.Driver;
              
                _Property_Devices.Connection = _Property_Connection;
                result= true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Stores the persistent setting and the runtime flag only; unlike SPHandler_DriverOnOff,
        /// it neither starts nor stops the connection.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_DriverOnOff = (bool)Value;
                this._DriverOn = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return result;
        }
        #endregion

        #region SharedProperties

        /// <summary>
        /// Returns false instead of throwing when the trimmer fails, after tracing the error.
        /// </summary>
        private bool SetDynamicSharedProperties(EnOceanDeviceList newList)
        {
            bool success = true;
            try
            {
                EnOceanDevicesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, _Property_Connection.Driver, SPHandler_Function, newList, _Property_Devices, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                success = false;
            }
            return (success);
        }

        /// <summary>
        /// Turns a write on a function property into an outgoing command. The property name yields
        /// the channel, the function key after the last '#' and the group id from the segment just
        /// before it.
        /// </summary>
        private void SPHandler_Function(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            //get the channelname
            string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "", null);

            //get the functionname
            string functionName;
            int fidx = sharedProperty.Name.LastIndexOf("#");
            // For a name like "X#G#Key", functionName is "Key"; with no '#', fidx is -1 and the
            // whole name is used.
            functionName = sharedProperty.Name.Substring(fidx + 1, sharedProperty.Name.Length - fidx - 1);

            //get functiongroupid
            string[] parts = sharedProperty.Name.Split('#');
            string functionGroupId = "";
            // With only one '#' there is no group segment, so functionGroupId stays empty.
            if (parts.Length > 2)
            {
                functionGroupId = parts[parts.Length - 2];
            }
            if (_DeviceChannelMap.ContainsKey(channelName) && _Property_Devices.Contains(_DeviceChannelMap[channelName]))
            {
                EnOceanDevice dev = _Property_Devices[_DeviceChannelMap[channelName]];

                string tmpValue = "";
                // Values are encoded as strings: booleans as "1" or "0", integers through UInt32,
                // and other numbers as Single in en-US format, so 2.5 becomes "2.5". Strings pass
                // as they are, and anything else becomes an empty string.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool valueBool = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    if (valueBool)
                    {
                        tmpValue = "1";
                    }
                    else
                    {
                        tmpValue = "0";
                    }
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    CultureInfo ci = CultureInfo.CreateSpecificCulture("en-US");
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        tmpValue = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)).ToString();
                    }
                    else
                    {
                        tmpValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)).ToString(ci);
                    }
                }
                else if (SydefenValueChecker.IsString(value))
                {
                    tmpValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                }
                else
                {
                    tmpValue = "";
                }
                dev.AddOrUpdateKey(functionGroupId, functionName, tmpValue);
                // Sends every stored key of the group, not just the changed one, and publishes the
                // wrapper's error text on the send-results property.
                _EnOceanDigitalConcepts.SendValuesToKeys(dev.EnOceanDeviceId, dev.GetValues(functionGroupId), out string errorMessage);
                this._SPOutSendResponses.SendValue(errorMessage);
            }
        }

        /// <summary>
        /// Acts only on transitions of the runtime flag. Off to on starts InitEnOcean, while on to
        /// off reports disconnected and runs CleanUp, both on worker tasks; repeated equal values
        /// and non-boolean input change nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool driveronoff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (driveronoff && !(_DriverOn))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            this.InitEnOcean();
                        });
                    }
                    else if (!driveronoff && _DriverOn)
                    {
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() =>
                        {
                            this.CleanUp();
                        });
                    }
                    _DriverOn = driveronoff;
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("EnOcean SPHandler_DriverOnOff() Exception: " + e.Message, true);
            }
        }
        #endregion

        #region Functionality

        /// <summary>
        /// Always updates the debug property; when traceLog is set, the message is also written to
        /// the error trace with an "EnOcean: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            _SPOutDebug.SendValue(message);
            if (traceLog)
            {
                SimpleTrace.Error("EnOcean: " + message);
            }
        }

        /// <summary>
        /// Rebuilds both lookup maps from scratch from the current device list, as AfterLoad and
        /// TriggerDevices do after the list changes.
        /// </summary>
        private void FillChannelMap()
        {
            _DeviceChannelMap.Clear();
            _DeviceIdToChannelIdMap.Clear();
            foreach (EnOceanDevice dev in _Property_Devices.Values)
            {
                if (!_DeviceChannelMap.ContainsKey(dev.Name))
                {
                    _DeviceChannelMap.Add(dev.Name, dev.ID.ToString());
                }
                if (!_DeviceIdToChannelIdMap.ContainsKey(dev.EnOceanDeviceId))
                {
                    _DeviceIdToChannelIdMap.Add(dev.EnOceanDeviceId, dev.Name);
                }
            }
        }

        public override bool IsConnection()
        {
            return true;
        }

        #endregion
    }
}
