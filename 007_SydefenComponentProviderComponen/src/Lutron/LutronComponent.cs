/*
 * Runs a connection to a bridge through LutronWrapper and mirrors each configured BUTTON or LED
 * device as a set of three boolean shared properties. Writes to those properties become WRITE
 * commands, found through _DeviceChannelMap, which maps a device Name to its entry in
 * _Property_Devices. "~DEVICE" lines the bridge sends are parsed back onto the same properties,
 * and the other two of each set are cleared to null. The base lifecycle overrides build the
 * property set and open the connection on a pool thread while the driver flag is on. TurnOff,
 * SimulationOff and the driver-off shared property tear it down through CleanUp. A 10 s timer
 * republishes the connection state in between.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lutron;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Lutron;
using static Sydefen.Utils.Lutron.LutronWrapper;

namespace Sydefen.ComponentProvider.Components.Lutron
{
    public class LutronComponent : SydefenComponent
    {
        #region member properties
        // static properties
        public bool _Property_UpdateStatesOnInit
        {
            // Read by InitLutron. When true, a fresh connection runs UpdateAllComponentStates
            // before monitoring is switched on. The getter casts whatever GetValue returns, so the
            // stored value under this key must be a bool.
            get { return (bool)GetValue("UpdateStatesOnInit"); }
            set { SetValue("UpdateStatesOnInit", value); }
        }
        /// <summary>
        /// Read by InitLutron to decide whether button and LED monitoring is enabled right after
        /// connecting, and published once at start on SpActivateMonitoring.
        /// SPHandler_ActivateMonitoring changes only the live connection, not this stored value.
        /// </summary>
        public bool _Property_ActivateMonitoring
        {
            get { return (bool)GetValue("ActivateMonitoring"); }
            set { SetValue("ActivateMonitoring", value); }
        }

      
        // Dynamic properties
        public bool _Property_DriverOnOff
        {
            // Stored under the key PropertyDriverOnOff, not the property's own name, and
            // TriggerValue dispatches on that key. TurnOn and AfterLoad copy it into _DriverOn,
            // which is the flag the running code checks.
            get { return (bool)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }
        public int _Property_UpdateInterval
        {
            // Set through TriggerUpdateInterval, which accepts only a boxed int.
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }
        public Sydefen.Definitions.Lutron.ConnectionConfig _Property_Connection
        {
            // Settings handed to the LutronWrapper constructor in InitLutron. TriggerConnection,
            // the only place here that replaces them, also assigns them to
            // _Property_Devices.Connection so the device list carries the same settings.
            get { return (Sydefen.Definitions.Lutron.ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }
        public LutronDeviceComponentList _Property_Devices
        {
            // Device entries indexed by the component ID string held in _DeviceChannelMap. Each
            // entry's Name, DeviceId, ComponentNumber and ComponentType name its shared
            // properties, match incoming events and address outgoing commands.
            get { return (LutronDeviceComponentList)GetValue("Devices"); }
            set { SetValue("Devices", value); }
        }
        #endregion //member properties

        #region member variables
        /// <summary>
        /// Live wrapper, null while no connection is open. Created in InitLutron and released by
        /// CloseLutron, which also detaches the three event handlers so events from a closed
        /// wrapper no longer reach this component.
        /// </summary>
        private LutronWrapper _Lutron;
        private System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Period of the connection-state check: 10000 ms, one check every 10 s. The handler stops
        /// the timer while it runs, so the 10 s count from the end of one check to the start of the
        /// next.
        /// </summary>
        private static int _ConnectionCheckIntervalMS = 10000;
        /// <summary>
        /// True for the whole run of the Elapsed handler. StopConnectionTimer waits on it so the
        /// timer is not disposed in the middle of a check. It is volatile because a pool thread
        /// writes it and another thread reads it.
        /// </summary>
        private volatile bool _ConnectionCheckTimerRunning = false;
        /// <summary>
        /// Tells an Elapsed handler that is running not to restart the timer when it finishes.
        /// </summary>
        private volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// Gates all six device shared-property handlers: while false, their writes are dropped
        /// without a command. Written by InitLutron and by every timer tick.
        /// </summary>
        private volatile bool _Connected = false;

        /// <summary>
        /// Runtime driver switch, separate from the stored _Property_DriverOnOff.
        /// SPHandler_DriverOnOff changes only this flag, so TurnOn and AfterLoad bring it back to
        /// the stored value.
        /// </summary>
        private bool _DriverOn = true;

        /// <summary>
        /// Maps a component Name to its component ID string and is rebuilt by FillChannelMap. The
        /// handlers strip a suffix from a shared-property name to get the Name, then use the ID to
        /// index _Property_Devices.
        /// </summary>
        private Dictionary<string, string> _DeviceChannelMap = new Dictionary<string, string>();
        private Dictionary<int, string> _DeviceIdToChannelIdMap = new Dictionary<int, string>();
        #endregion //member variables
        #region Shared Properties
        /// <summary>
        /// Output points: free-text debug lines, each message text the wrapper reports as sent, and
        /// the connection flag.
        /// </summary>
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutDebugSentMessages;
        private SharedProperty _SPOutConnectionState;

        /// <summary>
        /// In/out and input points. Writes from elsewhere reach the SPHandler_* methods, and this
        /// component also publishes its current driver and monitoring state on the in/out ones.
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPInUpdateAll;
        private SharedProperty _SPInOutActivateMonitoring;
        #endregion //Shared Properties

        #region Init
        /// <summary>
        /// Registers the stored properties with their defaults and creates the fixed shared
        /// properties. The _SPOut* and _SPIn* fields stay null until this has run, and
        /// PrintMessageToDebugSp checks for that.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // static properties
            AddProperty("Devices", typeof(LutronDeviceComponentList), (ushort)8, new LutronDeviceComponentList());
            // Defaults: an empty device list, default connection settings, driver off, and both
            // state update on init and monitoring on.
            AddProperty("Connection", typeof(ConnectionConfig), (ushort)0, new ConnectionConfig());
            AddProperty("PropertyDriverOnOff", typeof(bool), (ushort)0, false);
            AddProperty("UpdateStatesOnInit", typeof(bool), (ushort)0, true);
            AddProperty("ActivateMonitoring", typeof(bool), (ushort)0, true);

            #region Shared Properties
             // shared properties
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string));
            _SPOutDebugSentMessages = SharedProperties.AddSharedProperty(GetID, "SpSentMessage", typeof(string));
            _SPOutConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool));

            // Writes arrive at SPHandler_DriverOnOff, which accepts any value
            // SydefenValueChecker.IsBoolean accepts, so a plain bool and a DataPointBooleanValue
            // both work.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            // Any write starts a full state update; the written value is not inspected.
            _SPInUpdateAll = SharedProperties.AddSharedProperty(GetID, "UpdateAll", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_UpdateAll);

            _SPInOutActivateMonitoring = SharedProperties.AddSharedProperty(GetID, "SpActivateMonitoring", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_ActivateMonitoring);
            #endregion //Shared Properties

            // Links the device list to the current connection settings. AfterLoad and
            // TriggerConnection repeat the assignment wherever either value may change.
            _Property_Devices.Connection = _Property_Connection;
        }

        /// <summary>
        /// The base handles a property first. Only when it returns false is the name dispatched to
        /// the cases here, and a name unknown to both leaves the result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            try
            {
                if (result == false)
                {
                    switch (sInternalPropertyName)
                    {
                        case "PropertyDriverOnOff":
                            result = TriggerDriverOnOff(value, ref errorMessage);
                            break;
                        case "Devices":
                            result = TriggerDevices(value, ref errorMessage);
                            break;
                        case "Connection":
                            result = TriggerConnection(value, ref errorMessage);
                            break;
                        case "UpdateInterval":
                            result = TriggerUpdateInterval(value, ref errorMessage);
                            break;

                        case "UpdateStatesOnInit":
                            // Convert.ToBoolean accepts a bool, a number (non-zero is true) or the
                            // strings "True"/"False" in any case. A string such as "1" throws
                            // FormatException, which the catch turns into errorMessage with result
                            // left false.
                            _Property_UpdateStatesOnInit = Convert.ToBoolean(value);
                            result = true;
                            break;

                        case "ActivateMonitoring":
                            _Property_ActivateMonitoring = Convert.ToBoolean(value);
                            result = true;
                            break;
                        default:
                            // do nothing
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return result;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Sicherstellen, dass in den Properties-CAs SPIDs ausgefüllt werden
            foreach (LutronDeviceComponent component in _Property_Devices.Values)
            {
                // Each device Name is looked up as a shared-property internal name. When one
                // exists, its SPID is copied into the device entry; otherwise the entry keeps the
                // SPID it had.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(component.Name);
                if (sp != null)
                {
                    component.SPID = sp.SPID;
                }
            }

            // The runtime flag starts from the stored switch. The channel map is rebuilt so the
            // handlers can resolve the loaded device names.
            _DriverOn = _Property_DriverOnOff;
            _Property_Devices.Connection = _Property_Connection;

            FillChannelMap();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // With the driver on, InitLutron runs on a pool thread so this call does not wait for
            // Open, and InitLutron publishes the connection state itself. With the driver off,
            // false is published at once.
            if (_DriverOn)
            {
                Task.Factory.StartNew(() => InitLutron());
            }
            else
            {
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
            // Published in both cases, so readers of these points see the current driver and
            // monitoring settings after start.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));          
            _SPInOutActivateMonitoring.SendValue(new DataPointBooleanValue(_Property_ActivateMonitoring));
        }

        /// <summary>
        /// Creates three boolean shared properties per BUTTON and per LED device, named by
        /// HelperFunctions.GetSpNameFromChannelName from the device and a suffix key; other device
        /// types get none. These suffix keys must match the ones GetAdditionalInfo,
        /// _Lutron_OnEventReceived and the SPHandler_* methods use, since those recover the channel
        /// name by stripping the suffix.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (LutronDeviceComponent component in _Property_Devices.Values)
            {
                if (component.ComponentType == ComponentTypes.BUTTON)
                {
                    // Button points: press/release, hold/hold-release and multi-tap. Other
                    // components write them through the SPHandler_* methods, and incoming events
                    // set them.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixButtonPressRelease"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_ButtonPress_Release, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixButtonHoldRelease"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_ButtonHold_HoldRelease, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixButtonMultiTap"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_ButtonMultitap, null, false);
                }
                else if (component.ComponentType == ComponentTypes.LED)
                {
                    // LED points: steady on/off, flash and rapid flash. After an incoming state
                    // event, at most one of the three holds a value and the other two are null.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixLedOnOff"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_LedOn_Off, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixLedFlash"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_LedFlash, null, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(component, "SpSuffixLedFlashRapid"), typeof(DataPointBooleanValue), new Type[] { typeof(DataPointBooleanValue) }, SPHandler_LedFlashRapid, null, false);
                }
            }
        }
        #endregion //Init

        #region Start/ Stop/ Dispose
        /// <summary>
        /// CleanUp runs before base.TurnOn returns: queued on a pool thread it closed the
        /// connection that SendValuesAfterAllComponentsAreTurnedOn had just opened.
        /// </summary>
        public override void TurnOn()
        {
            CleanUp();

            base.TurnOn();
            // Refreshed after base.TurnOn, so a driver switch made through SpDriverOnOff during
            // the previous run is replaced by the stored setting.
            _DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            /* UI thread should be free! */
            Task.Factory.StartNew(() => CleanUp());

            base.TurnOff();
        }

        public override void SimulationOff()
        {
            // Same pattern as TurnOff: the teardown runs on a pool thread and the base call does
            // not wait for it.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        public override void Dispose()
        {
            // Adds nothing to the base. Connection teardown happens in TurnOff, SimulationOff and
            // SPHandler_DriverOnOff.
            base.Dispose();
        }

        /// <summary>
        /// Stops the timer first, then closes the wrapper. An exception from either is logged at
        /// info level and swallowed, so lifecycle callers never see it. If stopping the timer
        /// throws, CloseLutron is skipped for that call.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
            try
            {
                StopConnectionTimer();
                CloseLutron();

            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            // Duration comes from Environment.TickCount in milliseconds. For example, a start of
            // 1000 and an end of 1250 logs 250ms.
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }
        #endregion //Start/ Stop/ Dispose

        /// <summary>
        /// Builds a readable name for the per-device points: the part of spName before the last
        /// occurrence of its suffix, followed by the localized text for that suffix. For spName
        /// "Panel1SpSuffixLedFlash", the display name is "Panel1" plus the resource text of
        /// Lutron.SpSuffixLedFlash. A name without any of the six suffixes leaves spinf.DisplayName
        /// as it was.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            string resourceString = "";

            if (spName.EndsWith("SpSuffixButtonPressRelease"))
            {
                resourceString = PDRes.GetString("Lutron.SpSuffixButtonPressRelease");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixButtonPressRelease")) + resourceString;
            }
            else if (spName.EndsWith("SpSuffixButtonHoldRelease"))
            {
                resourceString = PDRes.GetString("Lutron.SpSuffixButtonHoldRelease");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixButtonHoldRelease")) + resourceString;
            }
            else if (spName.EndsWith("SpSuffixButtonMultiTap"))
            {
                resourceString = PDRes.GetString("Lutron.SpSuffixButtonMultiTap");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixButtonMultiTap")) + resourceString;
            }
            else if (spName.EndsWith("SpSuffixLedOnOff"))
            {
                resourceString = PDRes.GetString("Lutron.SpSuffixLedOnOff");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixLedOnOff")) + resourceString;
            }
            else if (spName.EndsWith("SpSuffixLedFlash"))
            {
                // EndsWith compares only the tail, so a name ending in SpSuffixLedFlashRapid never
                // matches here and reaches the next branch, whatever the order of these two
                // checks.
                resourceString = PDRes.GetString("Lutron.SpSuffixLedFlash");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixLedFlash")) + resourceString;
            }
            else if (spName.EndsWith("SpSuffixLedFlashRapid"))
            {
                resourceString = PDRes.GetString("Lutron.SpSuffixLedFlashRapid");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixLedFlashRapid")) + resourceString;
            }

            // The display name is also copied onto the live shared property when that property
            // exists and the name is non-empty. This happens even for an unmatched name if spinf
            // already carried a display name.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }
        
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }


        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            return LutronConnectionComponentInfoCreator.Create(this, lst);
        }


        #region LutronWrapper
        /// <summary>
        /// Opens a fresh connection, replacing any open one, and returns whether it ended
        /// connected; its callers run it on pool threads and ignore that result. Every path through
        /// the try, success, failure or caught exception, ends by starting the check timer and
        /// publishing the connection flag.
        /// </summary>
        private bool InitLutron()
        {
            #region Connect
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;
            string message = "";
            if (_Lutron != null)
            {
                CloseLutron();
            }

            // Cleared before the attempt, so the SPHandler_* methods drop writes while the new
            // wrapper is being set up.
            _Connected = false;

            try
            {
                _Lutron = new LutronWrapper(_Property_Connection);
                if (_Lutron != null)
                {
                    if (_Lutron.Open(ref message))
                    {
                        // The handlers are attached only after Open succeeds. CloseLutron detaches
                        // the same three.
                        _Lutron.OnEventReceived += _Lutron_OnEventReceived;
                        _Lutron.OnDebugInfo += _Lutron_OnDebugInfo;
                        _Lutron.OnMessageSent += _Lutron_OnMessageSent;

                        // The flag comes from the wrapper after Open. If Open returns true but
                        // IsConnected is false, the connection still counts as down, and the state
                        // update and monitoring are skipped.
                        _Connected = _Lutron.IsConnected;

                        PrintMessageToDebugSp("Lutron Open done. Connected = " + _Connected.ToString(), false);

                        if (_Connected)
                        {
                            // do initial update
                            if (_Property_UpdateStatesOnInit)
                            {
                                // Runs before monitoring is enabled. Its commands go out on the
                                // same wrapper just opened.
                                UpdateAllComponentStates();
                            }

                            // enable button monitoring
                            if (_Property_ActivateMonitoring)
                            {
                                // Buttons first, then LEDs. A failure of either is only reported
                                // on the debug point and does not mark the connection as down.
                                if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.BUTTONS, true, out string command, out string result))
                                {
                                    PrintMessageToDebugSp("Error enable button monitoring " + result, false);
                                }

                                if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.LEDS, true, out command, out result))
                                {
                                    PrintMessageToDebugSp("Error enable led monitoring " + result, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Lutron Open failed: " + message, false);
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Lutron Init Exception: " + e.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            if (_Connected)
            {
                PrintMessageToDebugSp("Lutron Init done.", false);
            }
            else
            {
                PrintMessageToDebugSp("Lutron Init failed.", false);
            }
            #endregion //Connect

            StartConnectionTimer();
            _SPOutConnectionState.SendValue(_Connected);

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
            return _Connected;
        }

        private void _Lutron_OnMessageSent(LutronSentMessagesEventArgs Args)
        {
            // Forwards each message text the wrapper reports as sent to SpSentMessage, one value
            // per message.
            _SPOutDebugSentMessages.SendValue(Args.sentMessage);
        }

        private void _Lutron_OnDebugInfo(LutronDebugEventArgs Args)
        {
            PrintMessageToDebugSp("LutronWrapperDebugEvent: " + Args.info, false);
        }

        /// <summary>
        /// Events that are triggered by the lutron bridge are handled here. See also _Property_ActivateMonitoring for activation/deactivation ob monitoring.
        /// State of ComponentActionMonitoring must be equal on this adapter and the lutron logic processor.
        /// </summary>
        /// <param name="Args"></param>
        private void _Lutron_OnEventReceived(LutronEventReceivedEventArgs Args)
        {
            // Only lines starting with '~' are parsed; any other line is logged to the debug point
            // and dropped.
            if (Args.ReceivedString.StartsWith("~") == false)
            {
                // Packet received that needs no handling here
                PrintMessageToDebugSp("_Lutron_OnEventReceived: unknown message received " + Args.ReceivedString, false);
                return;
            }

            PrintMessageToDebugSp("_Lutron_OnEventReceived: message received " + Args.ReceivedString, false);

            #region parse message

            // Expected form: ~DEVICE,<device id>,<component number>,<action number>, then any
            // parameters. A line with device id 12, component number 4, an action number and one
            // parameter "2" splits into five fields, so actionParameter holds just "2".
            string[] splitted = Args.ReceivedString.Split(',');
            if (splitted.Length >= 4)
            {
                if (splitted[0].Equals("~DEVICE"))
                {
                    // parse items
                    int parameterDeviceId = -1;
                    int parameterComponentNumber = -1;
                    int parameterActionNumber = -1;
                    string[] actionParameter = new string[splitted.Length - 4];

                    // All three header fields must parse as integers, or the line is dropped after
                    // a debug message. int.TryParse allows surrounding white space, so a trailing
                    // line break on the last header field does not fail it.
                    if (int.TryParse(splitted[1], out parameterDeviceId) && int.TryParse(splitted[2], out parameterComponentNumber) && int.TryParse(splitted[3], out parameterActionNumber))
                    {
                        // get action parameter
                        for (int i = 4; i < splitted.Length; i++)
                        {
                            actionParameter[i - 4] = splitted[i];
                        }

                        #region get registered lutron device component
                        // Only the first device entry that matches both the device id and the
                        // component number is updated; the break after the match ends the search.
                        // An event with no matching entry is dropped without a message.
                        foreach (var comp in _Property_Devices.Values)
                        {
                            if (comp.DeviceId == parameterDeviceId && comp.ComponentNumber == parameterComponentNumber)
                            {
                                #region process received action
                                switch (comp.ComponentType)
                                {
                                    case ComponentTypes.LED:
                                        // LED events are acted on only for the LED state action.
                                        // The parameter codes are the ones SPHandler_LedOn_Off,
                                        // SPHandler_LedFlash and SPHandler_LedFlashRapid send: 0
                                        // off, 1 on, 2 flash, 3 rapid flash.
                                        if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStateLed)
                                        {
                                            // Codes 0 and 1 set the on/off point to false or true.
                                            // Both flash points are set to null, so only the
                                            // steady mode shows a value.
                                            if (actionParameter[0].Trim() == "0" || actionParameter[0].Trim() == "1")
                                            {
                                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedOnOff"));
                                                bool value = true;

                                                if (actionParameter[0].Trim() == "0")
                                                {
                                                    value = false;
                                                }

                                                if (sp != null)
                                                {
                                                    sp.SendValue(new DataPointBooleanValue(value));
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlash"));
                                                if (sp != null)
                                                {
                                                    // null clears the point rather than stating false,
                                                    // so only the one point that matches the reported
                                                    // mode carries a value.
                                                    sp.SendValue(null);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlashRapid"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }
                                            }
                                            else if (actionParameter[0].Trim() == "2")
                                            {
                                                // flash
                                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlash"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(new DataPointBooleanValue(true));
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedOnOff"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlashRapid"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }
                                            }
                                            else if (actionParameter[0].Trim() == "3")
                                            {
                                                // rapid flash
                                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlashRapid"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(new DataPointBooleanValue(true));
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedOnOff"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlash"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }
                                            }
                                            else
                                            {
                                                // An unrecognized code clears all three LED points.
                                                PrintMessageToDebugSp("unknown LED state: <" + actionParameter[0] + ">", false);
                                                // invalid state
                                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlashRapid"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedOnOff"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }

                                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixLedFlash"));
                                                if (sp != null)
                                                {
                                                    sp.SendValue(null);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            PrintMessageToDebugSp("unknown LED action: " + parameterActionNumber, false);
                                        }

                                        break;

                                    case ComponentTypes.BUTTON:
                                        // Press and release set the press/release point to true or
                                        // false. Hold and hold-release set the hold point to true
                                        // or false, and multi-tap sets the multi-tap point to
                                        // true. Each case nulls the other two points, and an
                                        // unknown action clears all three.
                                        if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStatePress)
                                        {
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(new DataPointBooleanValue(true));
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                        }
                                        else if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStateRelease)
                                        {
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(new DataPointBooleanValue(false));
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }
                                        }
                                        else if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStateHold)
                                        {
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(new DataPointBooleanValue(true));
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }
                                        }
                                        else if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStateHoldRelease)
                                        {
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(new DataPointBooleanValue(false));
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }
                                        }
                                        else if (parameterActionNumber == (int)ComponentActionMonitoring.EDeviceStateMultitap)
                                        {
                                            // DoubleTap
                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(new DataPointBooleanValue(true));
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }
                                        }
                                        else
                                        {
                                            // unknown state
                                            PrintMessageToDebugSp("unknown BUTTON action: " + parameterActionNumber, false);

                                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonPressRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonHoldRelease"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }

                                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(comp, "SpSuffixButtonMultiTap"));
                                            if (sp != null)
                                            {
                                                sp.SendValue(null);
                                            }
                                        }

                                        break;
                                }
                                #endregion //process received action
                                // Ends the search after the first match whatever the component
                                // type. Types other than LED and BUTTON fall through the switch,
                                // and nothing is sent.
                                break;
                            }
                        }
                        #endregion //get registered lutron device component
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error parsing parameter.", false);
                        return;
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Ignoring message starting with " + splitted[0], false);
                    return;
                }
            }
            else
            {
                // Reached when a '~' line has fewer than four comma-separated fields;
                // "~DEVICE,12,4", for example, has three.
                PrintMessageToDebugSp("Can not parse message (not enought arguments).", false);
            }
            #endregion //parse message
        }

        /// <summary>
        /// Replaces any existing timer with a new one at _ConnectionCheckIntervalMS. Removing the
        /// handler before adding it keeps exactly one subscription on the timer.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();

            _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervalMS;
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Raises the stop flag so a tick in progress will not restart the timer, then waits in 10
        /// ms steps until that tick finishes before detaching, stopping and disposing. With no
        /// timer, only the flag is set. Calling this from inside the Elapsed handler would wait
        /// forever, because the running flag stays set during that call.
        /// </summary>
        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                while (_ConnectionCheckTimerRunning)
                {
                    Thread.Sleep(10);
                }
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        /// <summary>
        /// Detaches the three event handlers before Close, so events raised while closing do not
        /// reach this component. It then drops the reference, so UpdateAllComponentStates and a
        /// later InitLutron see no wrapper.
        /// </summary>
        private void CloseLutron()
        {
            if (_Lutron != null)
            {
                _Lutron.OnEventReceived -= _Lutron_OnEventReceived;
                _Lutron.OnDebugInfo -= _Lutron_OnDebugInfo;
                _Lutron.OnMessageSent -= _Lutron_OnMessageSent;
                _Lutron.Close();
                _Lutron = null;
            }
        }

        private bool IsConnected()
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped for the length of the check so ticks
        /// cannot overlap, and started again at the end unless a stop was requested. Each tick
        /// refreshes _Connected through IsConnected and republishes it on SpConnectionState.
        /// </summary>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;
            _CyclicCheckAndReconnectTimer.Stop();
            _Connected = IsConnected();
            _SPOutConnectionState.SendValue(_Connected);

            if (_StopRequestedConnectionTimer == false)
            {
                _CyclicCheckAndReconnectTimer.Start();
            }

            _ConnectionCheckTimerRunning = false;
        }

        #endregion //LutronWrapper

        #region Triggers
        /// <summary>
        /// Takes a new device list: its connection settings are copied onto the current list, then
        /// SetDynamicSharedProperties reconciles the shared properties between the new list and the
        /// current one. FillChannelMap runs after the try/catch even when the cast or the
        /// reconciliation fails, so the map matches whatever _Property_Devices holds afterwards.
        /// </summary>
        public bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // A value that is not a LutronDeviceComponentList throws InvalidCastException
                // here. The catch reports it and result stays false.
                LutronDeviceComponentList NewList = (LutronDeviceComponentList)Value;
                _Property_Devices.Connection = NewList.Connection;
                result = SetDynamicSharedProperties(NewList);
            }
            catch (Exception LocExc)
            {
                SimpleTrace.Error(LocExc.ToString());
                ErrorMessage = LocExc.Message;
            }
           
            FillChannelMap();

            return result;
        }

        /// <summary>
        /// Stores the settings and pushes them to the device list. An open connection keeps its old
        /// settings until InitLutron runs again, because the wrapper receives them only when it is
        /// created.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Connection = (Sydefen.Definitions.Lutron.ConnectionConfig)Value;
                _Property_Devices.Connection = _Property_Connection;

                result = true;
            }
            catch (Exception LocExc)
            {
                SimpleTrace.Error(LocExc.ToString());
                ErrorMessage = LocExc.Message;
            }
            return result;
        }

        public bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // (int)Value unboxes, so only a boxed int is accepted. A boxed long or a string
                // such as "500" throws, and the method returns false with the exception message.
                _Property_UpdateInterval = (int)Value;
                result = true;
            }
            catch (Exception LocExc)
            {
                SimpleTrace.Error(LocExc.ToString());
                ErrorMessage = LocExc.Message;
            }
            return result;
        }

        /// <summary>
        /// Updates the stored switch and the runtime flag but does not open or close the
        /// connection. That happens at the next start or through SPHandler_DriverOnOff.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception LocExc)
            {
                SimpleTrace.Error(LocExc.ToString());
                ErrorMessage = LocExc.Message;
            }
            return result;
        }

        /// <summary>
        /// Hands the add/remove work to LutronSharedPropertyCandidateListTrimmer, passing the same
        /// six handlers InitDynamicProperties registers together with the new and current lists.
        /// Any exception becomes a false result.
        /// </summary>
        private bool SetDynamicSharedProperties(LutronDeviceComponentList newList)
        {
            bool result = true;
            try
            {
                LutronSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_ButtonPress_Release, SPHandler_ButtonHold_HoldRelease, SPHandler_ButtonMultitap,
                    SPHandler_LedOn_Off, SPHandler_LedFlash, SPHandler_LedFlashRapid,
                    newList, _Property_Devices,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception LocExc)
            {
                SimpleTrace.Error(LocExc.ToString());
                result = false;
            }
            return result;
        }


        /// <summary>
        /// SharedPropertyHandler for lutron led on/off shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_LedOn_Off(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes are dropped while not connected. The target is found in three steps: strip
            // SpSuffixLedOnOff from the property name to get the channel name, map it to an ID
            // through _DeviceChannelMap, and index _Property_Devices with that ID. A miss at any
            // step, a non-LED entry or a non-boolean value sends nothing.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixLedOnOff");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.LED)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                // true sends code 1 and false sends code 0 with the LED state
                                // action. These are the same codes _Lutron_OnEventReceived reads
                                // back.
                                string[] actionParams = new string[] { "1" };
                                if (incomingValue == false)
                                {
                                    actionParams[0] = "0";
                                }
                                _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, (int)ComponentActionMonitoring.EDeviceStateLed, actionParams, out request, out result);
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_LedOn_Off() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// SharedPropertyHandler for lutron led flash shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_LedFlash(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same lookup as SPHandler_LedOn_Off, with the SpSuffixLedFlash suffix. true sends
            // code 2 and false sends code 0, so clearing flash turns the LED off rather than back
            // to steady on.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixLedFlash");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.LED)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                string[] actionParams = new string[] { "2" };
                                if (incomingValue == false)
                                {
                                    actionParams[0] = "0";
                                }
                                _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, (int)ComponentActionMonitoring.EDeviceStateLed, actionParams, out request, out result);
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_LedFlash() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// SharedPropertyHandler for lutron led flash rapid shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_LedFlashRapid(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same lookup with the SpSuffixLedFlashRapid suffix. true sends code 3 and false sends
            // code 0, which also turns the LED off.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixLedFlashRapid");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.LED)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                string[] actionParams = new string[] { "3" };
                                if (incomingValue == false)
                                {
                                    actionParams[0] = "0";
                                }
                                _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, (int)ComponentActionMonitoring.EDeviceStateLed, actionParams, out request, out result);
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_LedFlashRapid() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// SharedPropertyHandler for lutron button press/ release shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ButtonPress_Release(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same lookup, for BUTTON entries only. true sends the press action and false sends
            // the release action, both without parameters.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixButtonPressRelease");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.BUTTON)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                int action = (int)ComponentActionMonitoring.EDeviceStatePress;
                                if (incomingValue == false)
                                {
                                    action = (int)ComponentActionMonitoring.EDeviceStateRelease;
                                }
                                _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, action, null, out request, out result);
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_ButtonPress() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// SharedPropertyHandler for lutron button hold/ hold release shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ButtonHold_HoldRelease(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same lookup for BUTTON entries. true sends the hold action and false sends the
            // hold-release action, without parameters.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixButtonHoldRelease");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.BUTTON)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                int action = (int)ComponentActionMonitoring.EDeviceStateHold;
                                if (incomingValue == false)
                                {
                                    action = (int)ComponentActionMonitoring.EDeviceStateHoldRelease;
                                }
                                _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, action, null, out request, out result);
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_ButtonHold_HoldRelease() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// SharedPropertyHandler for lutron button double & multi tap shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ButtonMultitap(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same lookup for BUTTON entries. Only true sends the multi-tap action; false is
            // accepted and sends nothing.
            if (_Connected == false)
                return;

            try
            {
                string request;
                string result;
                string channelName = HelperFunctions.GetchannelNameFromeSpName(sharedProperty.Name, "SpSuffixButtonMultiTap");
                if (_DeviceChannelMap.ContainsKey(channelName))
                {
                    if (_Property_Devices.Contains(_DeviceChannelMap[channelName]))
                    {
                        LutronDeviceComponent comp = _Property_Devices[_DeviceChannelMap[channelName]];
                        if (comp.ComponentType == ComponentTypes.BUTTON)
                        {
                            if (SydefenValueChecker.IsBoolean(value))
                            {
                                bool incomingValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                                if (incomingValue == true)
                                {
                                    _Lutron.SendExecutionCommand(OperationChar.WRITE, CommandTypes.DEVICE, comp.DeviceId, comp.ComponentNumber, (int)ComponentActionMonitoring.EDeviceStateMultitap, null, out request, out result);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception LocExc)
            {
                PrintMessageToDebugSp("Lutron SPHandler_ButtonMultitap() Exception: " + LocExc.Message, true);
            }
        }

        /// <summary>
        /// Switches monitoring for buttons and then LEDs on the live wrapper, on a pool thread.
        /// _Property_ActivateMonitoring is not changed, so the next InitLutron applies the stored
        /// setting again. The surrounding catch covers only the value check and conversion, because
        /// the task body runs after this method returns.
        /// </summary>
        private void SPHandler_ActivateMonitoring(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool activate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    Task.Factory.StartNew(() =>
                    {
                        if (activate)
                        {
                            if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.BUTTONS, true, out string command, out string result))
                            {
                                PrintMessageToDebugSp("Error enable button monitoring " + result, false);
                            }

                            if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.LEDS, true, out command, out result))
                            {
                                PrintMessageToDebugSp("Error enable led monitoring " + result, false);
                            }
                        }
                        else
                        {
                            if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.BUTTONS, false, out string command, out string result))
                            {
                                PrintMessageToDebugSp("Error disable button monitoring " + result, false);
                            }

                            if (!_Lutron.EnableMonitoring((byte)MonitoringTypes.LEDS, false, out command, out result))
                            {
                                PrintMessageToDebugSp("Error disable led monitoring " + result, false);
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Lutron SPHandler_DriverOnOff() Exception: " + e.Message, true);
            }
        }



        /// <summary>
        /// SharedPropertyHandler for lutron driver on/ off shared property
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Acts only when the runtime flag changes. Off to on starts InitLutron on a pool
            // thread; on to off publishes a disconnected state at once and runs CleanUp on a pool
            // thread. Writing the value the flag already holds changes nothing, and the stored
            // _Property_DriverOnOff is left as it is.
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newDrivenOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (newDrivenOn == true && _DriverOn == false)
                    {
                        // Switch driver on
                        Task.Factory.StartNew(() => InitLutron());
                    }
                    else if (newDrivenOn == false && _DriverOn == true)
                    {
                        // Switch driver off
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() => CleanUp());
                    }
                    _DriverOn = newDrivenOn;
                }
            }
            catch (Exception ec)
            {
                PrintMessageToDebugSp("Lutron SPHandler_DriverOnOff() Exception: " + ec.Message, true);
            }
        }

        private void _ConfigCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

        }

        private void SPHandler_UpdateAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The written value is ignored; any write starts a full update on a pool thread.
            Task.Factory.StartNew(() => UpdateAllComponentStates());
        }

        /// <summary>
        /// Needs a wrapper, the driver on and the connection up; otherwise only a debug line is
        /// written. Only LED entries get a command: EXECUTE with the LED state action and no
        /// parameters. Button and other entries are logged as unsupported, and each outcome is
        /// reported on the debug point with its request and result texts.
        /// </summary>
        private void UpdateAllComponentStates()
        {
            if (_Lutron != null && _DriverOn && _Connected)
            {
                foreach (var kvp in _Property_Devices.Values)
                {
                    PrintMessageToDebugSp("Lutron SPHandler_UpdateAll(): processing component " + kvp.Name, false);

                    string request;
                    string result;

                    switch (kvp.ComponentType)
                    {
                        case ComponentTypes.LED:
                            PrintMessageToDebugSp("Lutron SPHandler_UpdateAll(): state request for PANEL LED.", false);
                            if (_Lutron.SendExecutionCommand(OperationChar.EXECUTE, CommandTypes.DEVICE, kvp.DeviceId, kvp.ComponentNumber, (int)ComponentActionMonitoring.EDeviceStateLed, null, out request, out result))
                                PrintMessageToDebugSp("Message send <" + request + ">.", false);
                            else
                                PrintMessageToDebugSp("Message <" + request + "> failed: " + result, false);
                            break;

                        default:
                            PrintMessageToDebugSp("Lutron SPHandler_UpdateAll(): component not supported for state request.", false);
                            break;
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp("Lutron SPHandler_UpdateAll(): driver deactivated or not connected.", false);
            }
        }
        #endregion //Triggers

        #region Helper
        /// <summary>
        /// Sends to SpDebug once that point exists, which is from InitStaticProperties on. With
        /// traceLog true, the message is also written to the error trace with the prefix "Lutron:
        /// ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string extendedMessage = message;
            if (_SPOutDebug != null)
            {
                _SPOutDebug.SendValue(extendedMessage);
            }

            if (traceLog == true)
            {
                SimpleTrace.Error("Lutron: " + message);
            }
        }

        /// <summary>
        /// Rebuilds the Name-to-ID lookup from the current device list. When two entries share a
        /// Name, the first in enumeration order wins and the other cannot be reached through the
        /// SPHandler_* methods.
        /// </summary>
        private void FillChannelMap()
        {
            _DeviceChannelMap.Clear();
            _DeviceIdToChannelIdMap.Clear();

            foreach (LutronDeviceComponent comp in this._Property_Devices.Values)
            {
                if (!_DeviceChannelMap.ContainsKey(comp.Name))
                {
                    _DeviceChannelMap.Add(comp.Name, comp.ID.ToString());
                }
            }
        }

        #endregion //Helper

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 200;
        }


    }
}
