/*
 * Connects the component to a bus through FrogBlueWrapper and maps its configured messages and
 * devices onto shared properties. InitDynamicProperties creates the shared properties, and
 * FillChannelMap builds two lookups: room and name to message, and network address to device.
 * Writes to message shared properties become SendMessage or SendShutterMessage calls. Status
 * messages raised by the wrapper flow back into device shared properties. A 60-second timer either
 * probes the link or rebuilds it, and it shares _reconnectLock with CleanUp so teardown and
 * reconnect never interleave; _DriverOn gates every outgoing command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

using Sydefen;
using Sydefen.Definitions;
using Sydefen.Definitions.Communication.Configuration;
using Sydefen.Definitions.DataPacket;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPacket.Response;
using Sydefen.Definitions.DataPacket.Request;
using Sydefen.Definitions.Trace;
using Sydefen.Component.Definitions.Communication.ComponentInfo;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Communication.ComponentInfo.Visu;
using Sydefen.Utils;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint.CommandCollection;
using Sydefen.ComponentUtils.FrogBlue;
using Sydefen.Definitions.FrogBlue;
using System.Threading.Tasks;
using Sydefen.Definitions.Info.Shutter;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.FrogBlue
{
    public class FrogBlueComponent : SydefenComponent
    {

        #region PRIVATE MEMBERS

        /// <summary>
        /// Replaced by each InitFrogBlue call and set to null by CloseFrogBlue; the command
        /// handlers test it for null before sending.
        /// </summary>
        private Sydefen.ComponentUtils.FrogBlue.FrogBlueWrapper _frogBlue = null;
        /// <summary>
        /// Written by InitFrogBlue and the timer handler; the timer reads it to choose between a
        /// CheckStick probe and a full reconnect.
        /// </summary>
        private volatile bool _Connected = false; // die Verbindung ist aufgebaut (wird vom Driver gesetzt)
        /// <summary>
        /// Set through SpVerbose; when false, PrintMessageToDebugSp drops messages flagged as
        /// verbose-only.
        /// </summary>
        private bool _Verbose = false;

        private System.Timers.Timer _CyclicCheckAndReconnectTimer = null;
        /// <summary>
        /// Set by StopConnectionTimer and cleared by StartConnectionTimer; the Elapsed handler
        /// reads it under the lock on entry and again before restarting the timer.
        /// </summary>
        private volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// True while the Elapsed handler is running its check; StopConnectionTimer polls it so it
        /// does not dispose the timer in the middle of a check.
        /// </summary>
        private volatile bool _ConnectionCheckTimerRunning = false;
        /// <summary>
        /// Shared by CleanUp and the Elapsed handler. Monitor is reentrant, so the handler can call
        /// CleanUp while already holding it.
        /// </summary>
        private readonly object _reconnectLock = new object();

        /// <summary>
        /// Runtime copy of the driver switch; every SP handler that sends commands returns early
        /// while it is false.
        /// </summary>
        private bool _DriverOn = true;

        private object lockCommands = new object();

        /// <summary>
        /// Output shared property that receives the debug text from PrintMessageToDebugSp.
        /// </summary>
        private SharedProperty _SPOutDebug = null;
        private SharedProperty _SPInVerbose = null;
        /// <summary>
        /// Published as null while a connect is in progress, then true or false; the timer only
        /// publishes it when the state changes.
        /// </summary>
        private SharedProperty _SPOutConnectionState = null;

        private SharedProperty _SPInOutDriverOnOff = null;
        private SharedProperty _SPInUpdateAll = null;

        private DateTime LastStructureFileUpdate = DateTime.MinValue;

        #endregion // PRIVATE MEMBERS

        #region PROPERTIES

        /// <summary>
        /// The key "PropertyDriverOnOff" must match the AddProperty name in InitStaticProperties
        /// and the name checked in TriggerValue.
        /// </summary>
        [PropertyConfigurationAttribute(ConfigurationAllowing.SetInMenu, ConfigurationMappingType.Manual)]
        public Boolean _Property_DriverOnOff
        {
            get { return (Boolean)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }

        /// <summary>
        /// Handed to the FrogBlueWrapper constructor and also copied into the message list's
        /// Connection.
        /// </summary>
        [PropertyConfigurationAttribute(ConfigurationAllowing.Nothing, ConfigurationMappingType.Manual)]
        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Persisted message list; it drives the dynamic shared properties and
        /// FrogBlueNameToChannelMapping.
        /// </summary>
        [PropertyConfigurationAttribute(ConfigurationAllowing.Nothing, ConfigurationMappingType.Manual)]
        public FrogBlueMessageList _Property_Messages
        {
            get { return (FrogBlueMessageList)GetValue("Messages"); }
            set { SetValue("Messages", value); }
        }

        /// <summary>
        /// Persisted device list; it drives the output shared properties and _devicesByAddress.
        /// </summary>
        [PropertyConfigurationAttribute(ConfigurationAllowing.Nothing, ConfigurationMappingType.Manual)]
        public FrogBlueDeviceList _Property_Devices
        {
            get { return (FrogBlueDeviceList)GetValue("Devices"); }
            set { SetValue("Devices", value); }
        }

        /// <summary>
        /// Keyed by device.NetworkAddress. Status lookups always use a "0x"-prefixed source, so
        /// only entries stored in that form can match.
        /// </summary>
        private Dictionary<string, FrogBlueDevice> _devicesByAddress = new Dictionary<string, FrogBlueDevice>();

        /// <summary>
        /// Outer key is the room, or "global" when a message has no room; inner key is the message
        /// name. The SP handlers resolve incoming writes through this map.
        /// </summary>
        public Dictionary<string, Dictionary<string, FrogBlueMessage>> FrogBlueNameToChannelMapping = new Dictionary<string, Dictionary<string, FrogBlueMessage>>();


        /// <summary>
        /// Tick count of the last received message or the last init; the timer skips its check
        /// while this is younger than one interval.
        /// </summary>
        private int _lastMessage = Environment.TickCount;

        #endregion // PROPERTIES

        #region INIT

        /// <summary>
        /// Registers the persisted properties under the string keys the property accessors use,
        /// then the fixed shared properties. The base call comes first.
        /// </summary>
        public override void InitStaticProperties()
        {

            base.InitStaticProperties();

            base.AddProperty("Messages",
                            typeof(FrogBlueMessageList),
                            (byte)(PropertyFlags.Save | PropertyFlags.NotBrowsable),
                            new FrogBlueMessageList());

            base.AddProperty("Devices",
                            typeof(FrogBlueDeviceList),
                            (byte)(PropertyFlags.Save | PropertyFlags.NotBrowsable),
                            new FrogBlueDeviceList());

            base.AddProperty("Connection",
                            typeof(ConnectionConfig),
                            (byte)(PropertyFlags.None),
                            new ConnectionConfig());

            base.AddProperty("PropertyDriverOnOff",
                            typeof(bool),
                            (byte)(PropertyFlags.None),
                            false);

            // Output-only string property that carries the debug and log text.
            _SPOutDebug = base.SharedProperties.AddSharedProperty(base.GetID,
                                "SpDebug",
                                typeof(string),
                                null,
                                true);

            _SPOutConnectionState = base.SharedProperties.AddSharedProperty(base.GetID,
                                "SpConnectionState",
                                typeof(bool),
                                null,
                                true);

            // Accepts both plain Boolean and DataPointBooleanValue writes, which are routed to
            // SPHandler_DriverOnOff.
            _SPInOutDriverOnOff = base.SharedProperties.AddSharedProperty(base.GetID,
                                "SpDriverOnOff",
                                typeof(DataPointBooleanValue),
                                new Type[] {
                                    typeof( Boolean ),
                                    typeof( DataPointBooleanValue )
                                },
                                this.SPHandler_DriverOnOff,
                                null,
                                true,
                                false);

            _SPInVerbose = base.SharedProperties.AddSharedProperty(base.GetID,
                                "SpVerbose",
                                new Type[] { 
                                    typeof( Boolean ),
                                    typeof( DataPointBooleanValue )
                                },
                                this.SPHandler_Verbose,
                                null,
                                true,
                                false);
            // Points the message list at the same ConnectionConfig object, so both hold one
            // configuration.
            _Property_Messages.Connection = _Property_Connection;

        }


        public override bool IsConnection()
        {
            return true;
        }


        /// <summary>
        /// Base handling wins; only when the base returns false is the name dispatched here. An
        /// unknown name keeps the base's false result.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {

            bool rv = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (rv == false)
            {

                if (sInternalPropertyName == "PropertyDriverOnOff")
                {
                    rv = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Devices")
                {
                    rv = this.TriggerDevices(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Messages")
                {
                    rv = this.TriggerMessages(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    rv = this.TriggerConnection(value, ref errorMessage);
                }

            }
            return rv;
        }



        /// <summary>
        /// Re-links each message to its shared property by matching the internal name to
        /// message.Name and copying the SPID. It then restores _DriverOn from the saved property
        /// and rebuilds both lookups, since the handlers depend on them.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (FrogBlueMessage message in this._Property_Messages.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(message.Name);
                if (sp != null)
                    message.SPID = sp.SPID;
            }

            _DriverOn = _Property_DriverOnOff;
            _Property_Messages.Connection = _Property_Connection;

            this.FillChannelMap();

        }

        /// <summary>
        /// With the driver on, the connect runs on a background task so the startup sequence is not
        /// held up by Init. With it off, only a false connection state is published. In both cases
        /// the driver switch value is echoed.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    string error = "";
                    this.InitFrogBlue(false, out error);
                });
            }
            else
            {
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

        }

        /// <summary>
        /// Builds the per-message and per-device shared properties from the saved lists. Names come
        /// from HelperFunctions.GetSpName plus a suffix token. The SP handlers and
        /// GetAdditionalInfo later parse or replace these tokens, so the suffix strings must stay
        /// identical in all three places.
        /// </summary>
        public override void InitDynamicProperties()
        {

            base.InitDynamicProperties();

            foreach (FrogBlueMessage message in _Property_Messages.Values)
            {

                // we need always the SpMessageTrigger
                base.SharedProperties.AddSharedProperty(base.GetID,
                                    HelperFunctions.GetSpName(message, "SpSuffixTrigger"),
                                    null,
                                    new Type[] { typeof(object) },
                                    this.SPHandler_Trigger,
                                    null,
                                    false,
                                    false);

                // A shutter message gets a position and a slats input; any other message gets an
                // on/off and a numeric value input. Both kinds route through
                // SPHandler_TriggerValue or SPHandler_TriggerOnOff.
                if (message.IsShutter)
                {
                    //SpPos - Position
                    base.SharedProperties.AddSharedProperty(base.GetID,
                                        HelperFunctions.GetSpName(message, "SpSuffixShutterPos"),
                                        null,
                                        new Type[] { typeof(bool) },
                                        this.SPHandler_TriggerValue,
                                        null,
                                        false,
                                        false);

                    //SpNeg - Slat
                    base.SharedProperties.AddSharedProperty(base.GetID,
                                        HelperFunctions.GetSpName(message, "SpSuffixShutterSlats"),
                                        null,
                                        new Type[] { typeof(int) },
                                        this.SPHandler_TriggerValue,
                                        null,
                                        false,
                                        false);
                }
                else
                {
                    //SpOn - On/Off
                    base.SharedProperties.AddSharedProperty(base.GetID,
                                        HelperFunctions.GetSpName(message, "SpSuffixOnOff"),
                                        null,
                                        new Type[] { typeof(bool) },
                                        this.SPHandler_TriggerOnOff,
                                        null,
                                        false,
                                        false);

                    base.SharedProperties.AddSharedProperty(base.GetID,
                                        HelperFunctions.GetSpName(message, "SpSuffixValue"),
                                        null,
                                        new Type[] { typeof(int) },
                                        this.SPHandler_TriggerValue,
                                        null,
                                        false,
                                        false);


                }
            }

            // Device shared properties have no handler: they are outputs filled by
            // _frogBlue_OnMessageReceived. Devices of type "frogLink" get none.
            foreach (FrogBlueDevice device in _Property_Devices.Values)
            {
                //IGNORE DEIVCES
                if (device.Type != "frogLink")
                {
                    base.SharedProperties.AddSharedProperty(base.GetID,
                                        HelperFunctions.GetSpName(device, "SpSuffixOnOff"),
                                        typeof(Boolean),
                                        null,
                                        null,
                                        null,
                                        false,
                                        false);

                    // Shutter devices get position and slats outputs instead of a value output, so
                    // status Value fields for them find no shared property and are dropped.
                    if (device.IsShutter)
                    {

                        base.SharedProperties.AddSharedProperty(base.GetID,
                                           HelperFunctions.GetSpName(device, "SpSuffixShutterPos"),
                                           typeof(int),
                                           null,
                                           null,
                                           null,
                                           false,
                                           false);

                        base.SharedProperties.AddSharedProperty(base.GetID,
                                           HelperFunctions.GetSpName(device, "SpSuffixShutterSlats"),
                                           typeof(int),
                                           null,
                                           null,
                                           null,
                                           false,
                                           false);
                    }
                    else
                    {
                        base.SharedProperties.AddSharedProperty(base.GetID,
                                           HelperFunctions.GetSpName(device, "SpSuffixValue"),
                                           typeof(int),
                                           null,
                                           null,
                                           null,
                                           false,
                                           false);
                    }
                }
            }

        }

        /// <summary>
        /// Only refreshes the switch; the connection itself is opened later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp runs on a background task because StopConnectionTimer can wait up to 10 seconds
        /// for a running check. base.TurnOff does not wait for it.
        /// </summary>
        public override void TurnOff()
        {
            Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp(true);
            });

            base.TurnOff();

        }

        /// <summary>
        /// Same background teardown as TurnOff, for leaving simulation.
        /// </summary>
        public override void SimulationOff()
        {
            Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp(true);
            });

            base.SimulationOff();
        }

        /// <summary>
        /// Same background teardown, started before the base dispose runs.
        /// </summary>
        public override void Dispose()
        {
            Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp(true);
            });

            base.Dispose();

        }

        /// <summary>
        /// Holding _reconnectLock keeps this from running between the steps of a reconnect in the
        /// Elapsed handler. The timer is stopped before the wrapper is closed.
        /// </summary>
        private void CleanUp(bool dontSetSps)
        {

            lock (_reconnectLock)
            {
                this.StopConnectionTimer();
                this.CloseFrogBlue(dontSetSps);
            }

        }

        /// <summary>
        /// Turns internal names into display names. The first matching suffix token is replaced by
        /// localized text from PDRes under the "FrogBlue." key, then every folder token is replaced
        /// the same way. For example, a name ending in "SpSuffixValue" gets that ending replaced by
        /// the text for "FrogBlue.SpSuffixValue".
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                if (spName.EndsWith("SpSuffixTrigger"))
                {
                    spinf.DisplayName = spName.Replace("SpSuffixTrigger", PDRes.GetString("FrogBlue.SpSuffixTrigger"));
                }
                else if (spName.EndsWith("SpSuffixOnOff"))
                {
                    spinf.DisplayName = spName.Replace("SpSuffixOnOff", PDRes.GetString("FrogBlue.SpSuffixOnOff"));
                }
                else if (spName.EndsWith("SpSuffixValue"))
                {
                    spinf.DisplayName = spName.Replace("SpSuffixValue", PDRes.GetString("FrogBlue.SpSuffixValue"));
                }
                else if (spName.EndsWith("SpSuffixShutterPos"))
                {
                    spinf.DisplayName = spName.Replace("SpSuffixShutterPos", PDRes.GetString("FrogBlue.SpSuffixShutterPos"));
                }
                else if (spName.EndsWith("SpSuffixShutterSlats"))
                {
                    spinf.DisplayName = spName.Replace("SpSuffixShutterSlats", PDRes.GetString("FrogBlue.SpSuffixShutterSlats"));
                }

                // Folder tokens are replaced independently, so a name holding both "SpFolderRooms"
                // and "SpFolderMessages" has both translated.
                if (spinf.DisplayName.Contains("SpFolderDevices"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpFolderDevices", PDRes.GetString("FrogBlue.SpFolderDevices"));
                }

                if (spinf.DisplayName.Contains("SpFolderMessages"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpFolderMessages", PDRes.GetString("FrogBlue.SpFolderMessages"));
                }

                if (spinf.DisplayName.Contains("SpFolderTypes"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpFolderTypes", PDRes.GetString("FrogBlue.SpFolderTypes"));
                }

                if (spinf.DisplayName.Contains("SpFolderRooms"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpFolderRooms", PDRes.GetString("FrogBlue.SpFolderRooms"));
                }

                if (spinf.DisplayName.Contains("SpFolderGlobal"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpFolderGlobal", PDRes.GetString("FrogBlue.SpFolderGlobal"));
                }

            }
            catch (Exception ex)
            {

            }

            // The result is written back to the shared property only when it exists and the
            // display name is non-empty.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }


        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }



        /// <summary>
        /// Delegates the connection datapoint description to
        /// FrogBlueConnectionComponentInfoCreator.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return FrogBlueConnectionComponentInfoCreator.Create(this, lst);
        }


        #endregion // INIT


        #region FROG-DRIVER

        /// <summary>
        /// Opens a fresh connection and reports whether Init succeeded. With dontSetSps false it
        /// publishes null (unknown) first and the final state last. The timer reconnect path passes
        /// true and publishes the state change itself.
        /// </summary>
        private bool InitFrogBlue(bool dontSetSps, out string error)
        {

            error = "";

            _SendTaskRunning = false;

            _Connected = false;
            string error2 = "";


            // Any previous wrapper is closed before a new one is built, so two wrappers never talk
            // to the link at once.
            if (_frogBlue != null)
                _frogBlue.Close();
            if (!dontSetSps)
                this._SPOutConnectionState.SendValue(null);

            try
            {
                this._frogBlue = new ComponentUtils.FrogBlue.FrogBlueWrapper(this._Property_Connection);

                if (_frogBlue != null)
                {
                    // The handler is attached before Init, so it is in place as soon as the link
                    // opens.
                    this._frogBlue.OnMessageReceived += new FrogBlueMessageReceivedDelegate(_frogBlue_OnMessageReceived);

                    this._Connected = _frogBlue.Init(true, out error);
                    // Resetting the timestamp makes the timer wait a full interval before its
                    // first check.
                    _lastMessage = Environment.TickCount;

                    if (this._Connected)
                    {
                        this.PrintMessageToDebugSp("Connection established.", false, false);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Connection failed: " + error, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from construction or Init are logged to trace. _Connected stays
                // false, so the timer's next tick attempts a reconnect.
                this.PrintMessageToDebugSp("FrogBlue Init Exception: " + ex.Message, true, false);
            }

            // The timer starts whether or not the connect succeeded; a failed connect is retried
            // on each tick.
            this.StartConnectionTimer();

            if (!dontSetSps)
                this._SPOutConnectionState.SendValue(_Connected);

            return _Connected;
        }

        /// <summary>
        /// Every received message refreshes _lastMessage, so steady traffic keeps the timer from
        /// probing. Only objects of type "sStatus" update device outputs.
        /// </summary>
        void _frogBlue_OnMessageReceived(FrogBlueMessageReceivedEventArgs Args)
        {
            this.PrintMessageToDebugSp(Args.Message, false, true);
            _lastMessage = Environment.TickCount;

            if (Args.statusMessageObject != null && Args.statusMessageObject.Type == "sStatus")
            {
                string devAddressByStatusMessageObject = Args.statusMessageObject.Source;

                if (!string.IsNullOrEmpty(devAddressByStatusMessageObject))
                {
                    // Normalizes the source address. For example, "1A2B" becomes "0x1A2B" before
                    // the _devicesByAddress lookup; "0x1A2B" is kept as is.
                    if (!devAddressByStatusMessageObject.StartsWith("0x"))
                    {
                        devAddressByStatusMessageObject = "0x" + devAddressByStatusMessageObject;
                    }


                    if (_devicesByAddress.ContainsKey(devAddressByStatusMessageObject))
                    {
                        FrogBlueDevice fbd = _devicesByAddress[devAddressByStatusMessageObject];

                        SharedProperty sp = null;

                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(fbd, "SpSuffixOnOff"));

                        if (sp != null)
                        {
                            // On is forwarded only when present, so a status message without it
                            // leaves the on/off output unchanged.
                            if (Args.statusMessageObject.On != null)
                            {
                                sp.SendValue(Args.statusMessageObject.On);
                            }
                        }

                        int? spValueNr;

                        // Value, Position and Slats each go out only when they parse and the
                        // device has that shared property. A device therefore ignores the fields
                        // it has no output for.
                        spValueNr = GetPercentageValue(Args.statusMessageObject.Value);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(fbd, "SpSuffixValue"));
                        if (sp != null && spValueNr.HasValue)
                        {
                            sp.SendValue(spValueNr);
                        }

                        spValueNr = GetPercentageValue(Args.statusMessageObject.Position);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(fbd, "SpSuffixShutterPos"));
                        if (sp != null && spValueNr.HasValue)
                        {
                            sp.SendValue(spValueNr);
                        }

                        spValueNr = GetPercentageValue(Args.statusMessageObject.Slats);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(fbd, "SpSuffixShutterSlats"));
                        if (sp != null && spValueNr.HasValue)
                        {
                            sp.SendValue(spValueNr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strips a trailing percent sign and parses the rest as an integer. "45%" gives 45, "45"
        /// gives 45, "abc" gives null, and null gives null.
        /// </summary>
        private int? GetPercentageValue(string sVal)
        {
            if (sVal != null)
            {
                if (sVal.EndsWith("%"))
                {
                    // Replace removes every '%', not only the last one, but it runs only when the
                    // string ends with '%'.
                    sVal = sVal.Replace("%", "");
                }

                int iVal = -1;
                if (int.TryParse(sVal, out iVal))
                {
                    return iVal;
                }
            }
            return null;
        }

        #endregion

        #region CONNECTION-TIMER

        /// <summary>
        /// Any existing timer is fully stopped first, so only one timer ever fires the handler.
        /// System.Timers.Timer repeats by default, so with a 60000 ms interval it ticks once per
        /// minute.
        /// </summary>
        private void StartConnectionTimer()
        {
            if (this._CyclicCheckAndReconnectTimer != null)
                this.StopConnectionTimer();

            // The flag is cleared after the old timer is stopped, so a new timer started from a
            // reconnect is not blocked by a stop request from before.
            this._StopRequestedConnectionTimer = false;

            this._CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            this._CyclicCheckAndReconnectTimer.Interval = 60000;
            this._CyclicCheckAndReconnectTimer.Elapsed += new ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            this._CyclicCheckAndReconnectTimer.Start();
        }

        /// <summary>
        /// Der Timer wird gestoppt.
        /// </summary>
        private void StopConnectionTimer()
        {
            // The flag is set before waiting, so a tick that reaches its check under the lock
            // after this point returns at once.
            this._StopRequestedConnectionTimer = true;

            if (this._CyclicCheckAndReconnectTimer != null)
            {
                // Polls every 10 ms for up to 10 seconds for a running check to finish, then
                // disposes the timer anyway.
                int timeout = Environment.TickCount;
                // Bevor der Timer vernichtet wird, noch prüfen, das er nicht gerade läuft!
                while (this._ConnectionCheckTimerRunning == true)
                {
                    // wartet maximal 10 Sekunden
                    if (TimeFunctions.IsTimeoutEllapsed(timeout, 10000))
                        break;
                    Thread.Sleep(10);
                }

                // The handler is detached before Stop and Dispose; the field is set to null so
                // StartConnectionTimer knows no timer is active.
                this._CyclicCheckAndReconnectTimer.Elapsed -= new ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
                this._CyclicCheckAndReconnectTimer.Stop();
                this._CyclicCheckAndReconnectTimer.Dispose();
                this._CyclicCheckAndReconnectTimer = null;
            }

        }

        /// <summary>
        /// Detaches the handler and drops the wrapper, so the SP handlers, which test for null,
        /// stop sending. False is published only when allowed and the output exists.
        /// </summary>
        private void CloseFrogBlue(bool dontSetSps)
        {
            if (this._frogBlue != null)
            {
                this._frogBlue.OnMessageReceived -= new FrogBlueMessageReceivedDelegate(_frogBlue_OnMessageReceived);
                this._frogBlue.Close();
                this._frogBlue = null;
                if (!dontSetSps && this._SPOutConnectionState != null)
                    this._SPOutConnectionState.SendValue(false);
            }
        }

        /// <summary>
        /// Der Timer ist abgelaufen, checkt ob die Verbindung noch Ok ist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {

            // Cheap early exit taken without the lock. If a message arrived within the last
            // interval, for example 30 s ago with a 60000 ms interval, the link counts as alive
            // and nothing is checked.
            if (!TimeFunctions.IsTimeoutEllapsed(_lastMessage, (int)_CyclicCheckAndReconnectTimer.Interval))
                return;

            // The stop request is read under the lock, so a tick that loses the race to CleanUp
            // returns without touching the wrapper.
            Monitor.Enter(_reconnectLock);
            if (this._StopRequestedConnectionTimer)
            {
                Monitor.Exit(_reconnectLock);
                return;
            }
            _ConnectionCheckTimerRunning = true;

            // The timer is paused while the check runs, so a slow probe or reconnect does not
            // overlap the next tick.
            this._CyclicCheckAndReconnectTimer.Stop();

            try
            {

                bool bConnetionOk = false;
                bool oldState = this._Connected;

                string reason = "";
                // When connected, CheckStick probes the existing link; otherwise the whole
                // connection is torn down and rebuilt.
                if (oldState == true)
                {
                    bConnetionOk = this._frogBlue.CheckStick(out reason);
                }
                else
                {
                    // The running flag is cleared before CleanUp because CleanUp calls
                    // StopConnectionTimer, which would otherwise wait the full 10 seconds on this
                    // very flag. CleanUp disposes this timer and InitFrogBlue starts a new one and
                    // clears the stop flag, so the Start in finally acts on the new timer.
                    _ConnectionCheckTimerRunning = false;

                    this.CleanUp(true);

                    bConnetionOk = this.InitFrogBlue(true, out reason);

                }

                if (!bConnetionOk)
                {
                    PrintMessageToDebugSp("Conenction check failed: " + reason, false, true);
                }

                // Connection state is published only on a change: false to true after a successful
                // reconnect, or true to false after a failed probe.
                if (!oldState && bConnetionOk)
                {
                    this._SPOutConnectionState.SendValue(true);
                }
                else if (oldState && !bConnetionOk)
                {
                    this._SPOutConnectionState.SendValue(false);
                }


                this._Connected = bConnetionOk;

            }
            catch (Exception)
            {

            }
            finally
            {
                // The timer is restarted unless a stop was requested while the check ran. The
                // running flag and the lock are released last.
                if (this._StopRequestedConnectionTimer == false)
                {
                    this._CyclicCheckAndReconnectTimer.Start();
                }

                this._ConnectionCheckTimerRunning = false;
                Monitor.Exit(_reconnectLock);
            }
        }

        #endregion

        #region SEND TASK COMMANDS

        volatile bool _SendTaskRunning = false;


        private void StartCommandTask()
        {
            if (!this._SendTaskRunning)
            {

                Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    this.SendCommandsTaskFunction();
                });

                this._SendTaskRunning = true;
            }
        }

        private void SendCommandsTaskFunction()
        {

            System.Diagnostics.Stopwatch swPeriod = new System.Diagnostics.Stopwatch();

            this._SendTaskRunning = false;
            return;
        }

        private string GetTimeString()
        {
            return DateTime.Now.ToLongTimeString() + ":" + DateTime.Now.Millisecond;
        }

        #endregion // SEND TASK COMMANDS 


        #region TRIGGERS



        /// <summary>
        /// Casts the new list and lets the trimmer reconcile the device shared properties against
        /// the current list. The lookups are rebuilt from the current property even when the
        /// trimmer fails; a failure sets ErrorMessage and returns false.
        /// </summary>
        public bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                FrogBlueDeviceList newList = (FrogBlueDeviceList)Value;

                rv = this.SetDynamicSharedPropertiesDevices(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            this.FillChannelMap();

            return rv;
        }

        /// <summary>
        /// Takes the connection from the incoming list before trimming, then rebuilds the lookups
        /// in every case.
        /// </summary>
        public bool TriggerMessages(object Value, ref string ErrorMessage)
        {
            bool rv = false;

            try
            {
                FrogBlueMessageList newList = (FrogBlueMessageList)Value;
                this._Property_Messages.Connection = newList.Connection; // necessary , if we just load a preset

                rv = this.SetDynamicSharedProperties(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            this.FillChannelMap();

            return rv;
        }

        /// <summary>
        /// Stores the new configuration and shares it with the message list. The running wrapper is
        /// not rebuilt here.
        /// </summary>
        public bool TriggerConnection(object Value, ref string ErrorMessage)
        {

            bool rv = false;

            try
            {
                this._Property_Connection = (ConnectionConfig)Value;
                this._Property_Messages.Connection = this._Property_Connection; // necessary , if we just load a preset
                rv = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return rv;
        }

        /// <summary>
        /// Updates the saved switch and _DriverOn only. Opening or closing the connection is done
        /// in SPHandler_DriverOnOff, not here.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {

            bool rv = false;

            try
            {
                this._Property_DriverOnOff = (Boolean)Value;

                this._DriverOn = this._Property_DriverOnOff;

                rv = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return rv;

        }

        #endregion // TRIGGER

        #region SET DYNAMIC SHARED PROPERTIES

        /// <summary>
        /// Returns false when the trimmer throws; the exception is written to trace.
        /// </summary>
        private bool SetDynamicSharedPropertiesDevices(FrogBlueDeviceList newList)
        {
            bool rv = true;
            try
            {
                FrogBlueDevicesSharedPropertyCandidateListTrimmer.Trim(
                this.GetID,
                this.SharedProperties,
                newList,
                this._Property_Devices,
                ComponentCommunicationFacade.Singleton
                );

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rv = false;
            }

            return rv;
        }

        /// <summary>
        /// Passes the three SP handlers to the trimmer so any new message shared properties are
        /// wired the same way as in InitDynamicProperties.
        /// </summary>
        private bool SetDynamicSharedProperties(FrogBlueMessageList newList)
        {
            bool rv = true;

            try
            {

                FrogBlueMessagesSharedPropertyCandidateListTrimmer.Trim(
                this.GetID,
                this.SharedProperties,
                this.SPHandler_Trigger,
                this.SPHandler_TriggerOnOff,
                this.SPHandler_TriggerValue,
                newList,
                this._Property_Messages,
                ComponentCommunicationFacade.Singleton
                );

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rv = false;
            }

            return rv;
        }

        #endregion // SET DYNAMIC SHARED PROPERTIES

        #region SP HANDLER

        /// <summary>
        /// Recovers the message from the shared property name and sends it with no on/off and no
        /// value. The next-to-last '#' segment, minus the suffix token, is the message name. For a
        /// name shaped like "X#SpFolderRooms#Kitchen#LampSpSuffixTrigger#Y", that segment is
        /// "LampSpSuffixTrigger", giving "Lamp". The text after "SpFolderRooms" splits into "",
        /// "Kitchen", ..., which gives room "Kitchen".
        /// </summary>
        private void SPHandler_Trigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            if (this._DriverOn == false || this._frogBlue == null)
                return;

            string[] spParts = sharedProperty.Name.Split(new char[] { '#' });

            string suffixTrigger = spParts[spParts.Length - 2];
            suffixTrigger = suffixTrigger.Replace("SpSuffixTrigger", "");

            // Names without a room folder fall back to "global", the same key FillChannelMap uses
            // for messages with no room.
            string roomName = "global";

            if (sharedProperty.Name.Contains("SpFolderRooms"))
            {
                int ndx = sharedProperty.Name.IndexOf("SpFolderRooms") + "SpFolderRooms".Length;
                string room_and_Name = sharedProperty.Name.Substring(ndx, sharedProperty.Name.Length - ndx);
                string[] room_and_Name_parts = room_and_Name.Split(new char[] { '#' });

                if (room_and_Name_parts.Length > 2)
                {
                    roomName = room_and_Name_parts[1];
                }
            }

            // A name that maps to no known room or message is ignored without any output.
            if (this.FrogBlueNameToChannelMapping.ContainsKey(roomName) && this.FrogBlueNameToChannelMapping[roomName].ContainsKey(suffixTrigger))
            {

                FrogBlueMessage msg = FrogBlueNameToChannelMapping[roomName][suffixTrigger];

                string sentCmd;
                string sentValues;

                if (this._frogBlue.SendMessage(msg.Name, msg.Room, null, null, out sentCmd, out sentValues))
                {
                    PrintMessageToDebugSp("Sent message/type command:" + sentCmd, false, true);
                }
                else
                {
                    PrintMessageToDebugSp("Error sending message/type command: " + sentCmd + " -> " + sentValues, true, false);
                }
            }
        }

        /// <summary>
        /// Resolves the message the same way as SPHandler_Trigger and sends the converted boolean
        /// as the on/off argument. Values that are not boolean are ignored.
        /// </summary>
        private void SPHandler_TriggerOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (this._DriverOn == false || this._frogBlue == null)
                return;

            string[] spParts = sharedProperty.Name.Split(new char[] { '#' });

            string suffixTrigger = spParts[spParts.Length - 2];
            suffixTrigger = suffixTrigger.Replace("SpSuffixOnOff", "");

            string roomName = "global";

            if (sharedProperty.Name.Contains("SpFolderRooms"))
            {
                int ndx = sharedProperty.Name.IndexOf("SpFolderRooms") + "SpFolderRooms".Length;
                string room_and_Name = sharedProperty.Name.Substring(ndx, sharedProperty.Name.Length - ndx);
                string[] room_and_Name_parts = room_and_Name.Split(new char[] { '#' });

                if (room_and_Name_parts.Length > 2)
                {
                    roomName = room_and_Name_parts[1];
                }
            }

            if (this.FrogBlueNameToChannelMapping.ContainsKey(roomName) && this.FrogBlueNameToChannelMapping[roomName].ContainsKey(suffixTrigger))
            {
                FrogBlueMessage fbm = FrogBlueNameToChannelMapping[roomName][suffixTrigger];

                Boolean onOff = true;
                if (SydefenValueChecker.IsBoolean(value))
                {
                    onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    string sentCmd;
                    string sentValues;

                    if (this._frogBlue.SendMessage(fbm.Name, fbm.Room, onOff, null, out sentCmd, out sentValues))
                    {
                        PrintMessageToDebugSp("Sent message/type on/off command: " + sentCmd, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending message/type on/off command: " + sentCmd + " -> " + sentValues, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Strips whichever suffix token the name ends with, then resolves room and message as the
        /// other handlers do. Non-numeric values are ignored; a numeric value that fails conversion
        /// is reported to debug and trace.
        /// </summary>
        private void SPHandler_TriggerValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (this._DriverOn == false || this._frogBlue == null)
                return;

            string[] spParts = sharedProperty.Name.Split(new char[] { '#' });

            string suffixTrigger = spParts[spParts.Length - 2];

            if (sharedProperty.Name.EndsWith("SpSuffixValue"))
            {
                suffixTrigger = suffixTrigger.Replace("SpSuffixValue", "");
            }
            else if (sharedProperty.Name.EndsWith("SpSuffixShutterPos"))
            {
                suffixTrigger = suffixTrigger.Replace("SpSuffixShutterPos", "");
            }
            else if (sharedProperty.Name.EndsWith("SpSuffixShutterSlats"))
            {
                suffixTrigger = suffixTrigger.Replace("SpSuffixShutterSlats", "");
            }

            string roomName = "global";

            if (sharedProperty.Name.Contains("SpFolderRooms"))
            {
                int ndx = sharedProperty.Name.IndexOf("SpFolderRooms") + "SpFolderRooms".Length;
                string room_and_Name = sharedProperty.Name.Substring(ndx, sharedProperty.Name.Length - ndx);
                string[] room_and_Name_parts = room_and_Name.Split(new char[] { '#' });

                if (room_and_Name_parts.Length > 2)
                {
                    roomName = room_and_Name_parts[1];
                }
            }

            if (this.FrogBlueNameToChannelMapping.ContainsKey(roomName) &&
                this.FrogBlueNameToChannelMapping[roomName].ContainsKey(suffixTrigger))
            {
                FrogBlueMessage fbm = FrogBlueNameToChannelMapping[roomName][suffixTrigger];

                int? valueNr = 0;
                if (SydefenValueChecker.IsNumeric(value))
                {
                    valueNr = SydefenValueConverter.ConvertToInt32(value);
                    if (valueNr != null)
                    {
                        // For shutters only the written axis is filled; the other stays null. A
                        // position write sends (value, null) and a slats write sends (null,
                        // value).
                        if (fbm.IsShutter)
                        {
                            int? positionValue = null;
                            int? slatValue = null;
                            if (sharedProperty.Name.EndsWith("SpSuffixShutterPos"))
                            {
                                positionValue = valueNr;
                            }
                            else if (sharedProperty.Name.EndsWith("SpSuffixShutterSlats"))
                            {
                                slatValue = valueNr;
                            }

                            string sentCmd;
                            string sentValues;

                            if (this._frogBlue.SendShutterMessage(fbm.Name, fbm.Room, positionValue, slatValue, out sentCmd, out sentValues))
                            {
                                PrintMessageToDebugSp("Sent shutter message command: " + sentCmd, false, true);
                            }
                            else
                            {
                                PrintMessageToDebugSp("Error sending shutter message command: " + sentCmd + " -> " + sentValues, true, false);
                            }
                        }
                        else
                        {
                            string sentCmd;
                            string sentValues;

                            if (this._frogBlue.SendMessage(fbm.Name, fbm.Room, null, valueNr, out sentCmd, out sentValues))
                            {
                                PrintMessageToDebugSp("Sent message/type value command: " + sentCmd, false, true);
                            }
                            else
                            {
                                PrintMessageToDebugSp("Error sending message/type value command: " + sentCmd + " -> " + sentValues, true, false);
                            }
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp(String.Format("Can not convert {0}.", value), true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on an actual change. Off to on starts InitFrogBlue on a background task. On to
        /// off publishes a false connection state at once, then tears down in the background.
        /// _DriverOn is updated in every case, while the saved property is left as it is.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    Boolean onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (onOff && !this._DriverOn)
                    {
                        Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            string error = "";
                            this.InitFrogBlue(false, out error);
                        });
                    }
                    else if (!onOff && this._DriverOn)
                    {
                        this._SPOutConnectionState.SendValue(new DataPointBooleanValue(false));

                        Task rv = System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            CleanUp(true);
                        });
                    }
                    _DriverOn = onOff;

                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("FrogBlue SPHandler_DriverOnOff() Exception: " + ex.Message, true, false);
            }
        }

        /// <summary>
        /// Only boolean writes change the verbose flag; other values leave it as it was.
        /// </summary>
        private void SPHandler_Verbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this._Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_UpdateAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
        }

        #endregion // SP HANDLER

        #region HELPER 

        /// <summary>
        /// The debug output gets the message unless it is verbose-only and verbose is off. Trace
        /// logging depends only on traceLog. For example, (msg, true, true) with verbose off
        /// reaches the trace but not the debug property.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (verboseOnly == false || (verboseOnly == true && _Verbose == true))
            {
                string frame = message;
                if (this._SPOutDebug != null)
                    this._SPOutDebug.SendValue(frame);
            }

            if (traceLog == true)
                SimpleTrace.Error("FrogBlue: " + message);
        }
        #endregion

        #region STRUCT-FILE-REQUEST

        /// <summary>
        /// Rebuilds both lookups from the saved lists. It must run after any change to Messages or
        /// Devices, which happens in AfterLoad, TriggerDevices and TriggerMessages. For a duplicate
        /// room and name, or a duplicate address, the first entry wins and later ones are skipped.
        /// </summary>
        private void FillChannelMap()
        {
            FrogBlueNameToChannelMapping.Clear();

            foreach (FrogBlueMessage msg in this._Property_Messages.Values)
            {
                string roomName = "global";

                // An empty or null room maps to "global", matching the fallback the SP handlers
                // use when a name has no room folder.
                if (!String.IsNullOrEmpty(msg.Room))
                {
                    roomName = msg.Room;
                }

                if (!FrogBlueNameToChannelMapping.ContainsKey(roomName))
                {
                    FrogBlueNameToChannelMapping.Add(roomName, new Dictionary<string, FrogBlueMessage>());
                }

                if (!FrogBlueNameToChannelMapping[roomName].ContainsKey(msg.Name))
                {
                    FrogBlueNameToChannelMapping[roomName].Add(msg.Name, msg);
                }
            }

            _devicesByAddress.Clear();

            foreach (FrogBlueDevice device in this._Property_Devices.Values)
            {
                if (!_devicesByAddress.ContainsKey(device.NetworkAddress))
                {
                    _devicesByAddress.Add(device.NetworkAddress, device);
                }
            }
        }

        #endregion




    }
}
