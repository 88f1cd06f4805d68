/*
 * Connects configured C-Bus channels to the platform's shared properties. Each channel gets a set
 * of shared properties that depends on its group type. Values written to those properties become
 * lighting, trigger or enable commands sent through a CBusWrapper, and messages and status reports
 * from the wrapper are mapped back onto the same properties. InitCBus opens the link on a
 * background task and then starts two timers: one checks and reopens the connection every second,
 * the other requests the level of every channel at the UpdateIntervall period. Handlers find their
 * channel by cutting the '#' suffix off the property name, hashing what remains and looking that
 * hash up in _ChannelMap, so FillChannelMap must run whenever the channel list changes. CleanUp
 * stops both timers before closing the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Definitions.CBus;
using Sydefen.ComponentUtils.CBus;
using System.Threading.Tasks;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System.IO;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.DataType;
using Sydefen.Definitions.External;


namespace Sydefen.ComponentProvider.Components.CBus
{
    /// <summary>
    /// Component whose persisted properties hold the channel list, the connection settings and the
    /// shutter step widths. Its runtime state is the wrapper, two timers, the hash-to-ID channel
    /// map and the last known shutter levels. Work arrives on three kinds of threads: platform
    /// lifecycle calls, shared-property handlers, and wrapper or timer events.
    /// </summary>
    public class CBusComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        /// <summary>
        /// Current wrapper, or null while closed. OpenConnection replaces it and CloseConnection
        /// detaches both event handlers before closing and nulling it, so a closed instance no
        /// longer feeds this component.
        /// </summary>
        private ComponentUtils.CBus.CBusWrapper _CBus = null;

        /// <summary>
        /// Runs _CyclicCheckAndReconnectTimer_Elapsed once per second while the driver is active.
        /// It is created in StartConnectionTimer and disposed and nulled in StopConnectionTimer.
        /// </summary>
        private System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Periodic level poll whose interval comes from UpdateIntervall. It stays null when that
        /// property is zero or negative.
        /// </summary>
        private System.Timers.Timer _UpdateIntervallTimer;

        /// <summary>
        /// Last connection state published on ConnectionState. The reconnect handler compares
        /// against it so that a new value is sent only on a change of state.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// Set by StopConnectionTimer so that an elapsed handler already running does not restart
        /// the timer when it finishes. It is volatile because it is written and read on different
        /// threads.
        /// </summary>
        private volatile bool _StopConnectionTimerRequested;
        /// <summary>
        /// True while the reconnect handler is executing. StopConnectionTimer polls it so that it
        /// disposes the timer only after the handler returns or 5000 ms pass.
        /// </summary>
        private volatile bool _ConnectionCheckTimerRunning;
        /// <summary>
        /// Counterpart of _StopConnectionTimerRequested for the update timer: once set, the elapsed
        /// handler does not call Start again.
        /// </summary>
        private volatile bool _StopUpdateTimerRequested;
        /// <summary>
        /// True while a level poll is executing. StopUpdateTimer waits on it for up to 5000 ms.
        /// </summary>
        private volatile bool _UpdateTimerRunning;

        /// <summary>
        /// Last shutter level seen per channel name, written by the message handler. The STOP/ANGLE
        /// handler sets an entry to -1 as a pending marker and waits for a real level to replace
        /// it.
        /// </summary>
        private Dictionary<string, int> _ShutterValues = new Dictionary<string, int>();
        /// <summary>
        /// Maps the Crypto.GetMD5 hash of a channel name to that channel's ID string. The ID is
        /// then used to index _Property_Channels. FillChannelMap rebuilds it from scratch.
        /// </summary>
        private Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();

        /// <summary>
        /// Output that carries the connection state, sent as true or false on every transition and
        /// as false when the driver is off.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _SPOutConnectionState;
        /// <summary>
        /// Output that receives each incoming message, prefixed with the local time, except level
        /// replies.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _SPOutDebugReceived;
        /// <summary>
        /// Output that receives the raw text of each status report, prefixed with the local time.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _SPOutDebugStatus;
        /// <summary>
        /// Output that receives level replies (command 0x00 containing "level"), kept apart from
        /// the other traffic.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _SPOutDebugLevel;
        /// <summary>
        /// Both input and output. SPHandler_DriverOnOff reacts to incoming values, and the current
        /// runtime state is echoed back after start-up.
        /// </summary>
        private Sydefen.Component.Definitions.Communication.SharedProperty _SPInOutDriverOnOff;

        /// <summary>
        /// Typed accessors over the component's property store. Each key string must match the one
        /// registered in InitStaticProperties and the case label in TriggerValue, and the casts
        /// throw if the store holds another type.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Holds the interface choice, the C-Gate host and ports, and the serial port and baud
        /// rate. OpenConnection and GetBaudRate read these on each open.
        /// </summary>
        public CBusConnectionSettings _Property_ConnectionSettings
        {
            get
            {
                return (CBusConnectionSettings)GetValue("ConnectionSettings");
            }
            set
            {
                SetValue("ConnectionSettings", value);
            }
        }

        /// <summary>
        /// C-Gate project name passed to OpenCGate. TriggerChannels copies it from the incoming
        /// channel list.
        /// </summary>
        public string _Property_ProjectName
        {
            get
            {
                return (string)GetValue("ProjectName");
            }
            set
            {
                SetValue("ProjectName", value);
            }
        }

        /// <summary>
        /// Level-poll period in milliseconds. A value of zero or less disables the update timer
        /// entirely.
        /// </summary>
        public int _Property_UpdateIntervall
        {
            get
            {
                return (int)GetValue("UpdateIntervall");
            }
            set
            {
                SetValue("UpdateIntervall", value);
            }
        }

        /// <summary>
        /// Step added to or subtracted from the current shutter level by the STOP/ANGLE handler. It
        /// is stored under the key "SingleStepWidtch", which must match in every place that uses
        /// it.
        /// </summary>
        public int _Property_SingleStepWidth
        {
            get
            {
                return (int)GetValue("SingleStepWidtch");
            }
            set
            {
                SetValue("SingleStepWidtch", value);
            }
        }
        
        /// <summary>
        /// Level reached at a full angle of 255 in the ANGLE handler, stored under the key
        /// "AngleFullOpenCloseSteps".
        /// </summary>
        public int _Property_FullOpenCloseStepWidth
        {
            get
            {
                return (int)GetValue("AngleFullOpenCloseSteps");
            }
            set
            {
                SetValue("AngleFullOpenCloseSteps", value);
            }
        }

        /// <summary>
        /// Channel list that drives which dynamic shared properties exist and which channel each
        /// incoming message updates.
        /// </summary>
        public CBusChannelList _Property_Channels
        {
            get
            {
                return (CBusChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        /// <summary>
        /// Registers every persisted property with its type and default, then creates the fixed
        /// shared properties. The later Trigger* methods and accessors depend on these exact key
        /// strings.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Channels", typeof(CBusChannelList), 8, new CBusChannelList());
            AddProperty("ConnectionSettings", typeof(CBusConnectionSettings), 0, new CBusConnectionSettings());
            AddProperty("ComType", typeof(ComTypes), 0, ComTypes.Cgate);
            AddProperty("ComPort", typeof(string), 0, "");
            AddProperty("BaudRate", typeof(BaudRates), 0, BaudRates.Baud_9600);
            AddProperty("CGateServer", typeof(string), 0, "127.0.0.1");
            AddProperty("CGateCommandPort", typeof(int), 0, 20023);
            AddProperty("CGateEventPort", typeof(int), 0, 20025);
            AddProperty("ProjectName", typeof(string), 0, "");
            // Defaults: 1000 ms between level polls, 15 as the single shutter step and 60 as the
            // full-angle level.
            AddProperty("UpdateIntervall", typeof(int), 0, 1000);
            AddProperty("SingleStepWidtch", typeof(int), 0, 15);
            AddProperty("AngleFullOpenCloseSteps", typeof(int), 0, 60);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Fixed outputs whose values are sent by this component. Each is created with a
            // delegate to GetID so the platform can attribute it to this instance.
            _SPOutConnectionState = SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), "ConnectionState", typeof(bool), null, true);
            _SPOutDebugReceived = SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), "DebugEvents", typeof(string), null, true);
            _SPOutDebugStatus = SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), "DebugStatus", typeof(string), null, true);
            _SPOutDebugLevel = SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), "DebugLevelEvents", typeof(string), null, true);
            // Driver switch that accepts either a plain bool or a DataPointBooleanValue and routes
            // incoming values to SPHandler_DriverOnOff.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DriverOnOff, null, true, false);
        }

        /// <summary>
        /// Gives the base class the first chance to handle the property. Only when the base returns
        /// false is the key dispatched to the matching Trigger* method, so any key not listed here
        /// keeps the base's false result and error message.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                switch (sInternalPropertyName)
                {
                    case "DriverOnOff":
                        success = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "Channels":
                        success = TriggerChannels(value, ref errorMessage);
                        break;
                    case "ConnectionSettings":
                        success = TriggerConnectionSettings(value, ref errorMessage);
                        break;
                    case "UpdateIntervall":
                        success = TriggerUpdateIntervall(value, ref errorMessage);
                        break;
                    case "SingleStepWidtch":
                        success = TriggerSingleStepWidtch(value, ref errorMessage);
                        break;
                    case "AngleFullOpenCloseSteps":
                        success = TriggerFullOpenCloseStepWidtch(value, ref errorMessage);
                        break;
                }
            }
            return success;
        }

        public override void AfterLoad()
        {
            // Runs after the persisted state has been restored. The runtime flag, the project name
            // and the hash map must all be derived from the loaded properties before any handler
            // can find a channel.
            base.AfterLoad();

            foreach (CBusChannel lChannel in _Property_Channels.Values)
            {
                // The lookup uses the bare channel name, so a channel picks up an SPID only if a
                // shared property with exactly that internal name exists. Otherwise its SPID is
                // left as it was.
                Component.Definitions.Communication.SharedProperty lSP = SharedProperties.GetSharedPropertyByInternalName(lChannel.Name);
                if (lSP != null)
                {
                    lChannel.SPID = lSP.SPID;
                }
            }

            // Copies the persisted switch into the runtime flag that gates all channel and wrapper
            // handlers.
            _DriverOn = _Property_DriverOnOff;
            _Property_Channels.ProjectName = _Property_ProjectName;

            // Without this call _ChannelMap would be empty after load and every channel handler
            // would log "channel not found".
            FillChannelMap();
        }

        /// <summary>
        /// Once all components are running, starts the connection on a background task so the
        /// platform thread is not held while the link opens. With the driver off it reports
        /// disconnected instead. In both cases it echoes the driver state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => { InitCBus(); });
            }
            else
            {
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        /// <summary>
        /// Creates the per-channel shared properties according to group type. The suffixes used
        /// here are what GetAdditionalInfo and every handler cut off with LastIndexOf, so a renamed
        /// suffix must be changed in all three places.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (CBusChannel lChannel in _Property_Channels.Values)
            {
                if (lChannel.GroupType == GroupTypes.Switching)
                {
                    // Switching channels get a single ON/OFF property. It shares its handler with
                    // Lighting, and that handler updates DIMM and RAMP only for Lighting channels.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#ON/OFF", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LightingOnOffChannelReceived, null, false, false);
                }
                else if (lChannel.GroupType == GroupTypes.Shutter)
                {
                    // A shutter position is a byte level. The handler clamps it to 5..250 before
                    // sending.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#POSITION", typeof(byte), new Type[] { typeof(byte) }, SPHandler_LightingShutterPositionChannelReceived, null, false, false);
                    // ANGLE, UP/DOWN and STOP/ANGLE are registered with a null value type and only
                    // accepted input types, so they act as commands.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#ANGLE", null, new Type[] { typeof(byte) }, SPHandler_LightingShutterAngleChannelReceived, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#UP/DOWN", null, new Type[] { typeof(bool) }, SPHandler_LightingShutterUpDownChannelReceived, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#STOP/ANGLE", null, new Type[] { typeof(bool) }, SPHandler_LightingShutterStopAngleChannelReceived, null, false, false);
                }
                else if (lChannel.GroupType == GroupTypes.Lighting)
                {
                    // The four lighting properties work as a group: the message handler keeps
                    // ON/OFF, DIMM, RAMP and RAMP_STOP consistent with each other on every level
                    // change.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#ON/OFF", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LightingOnOffChannelReceived, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#RAMP", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LightingRampChannelReceived, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#RAMP_STOP", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LightingStopRampChannelReceived, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.Name + "#DIMM", typeof(bool), new Type[] { typeof(bool) }, SPHandler_LightingDimmChannelReceived, null, false, false);
                }
                else if (lChannel.GroupType == GroupTypes.NetworkVariable)
                {
                    // Network-variable and trigger properties are named from GetName() rather than
                    // Name, while handlers and report mapping build names from Name. The two must
                    // produce the same string for these channels to resolve.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.GetName() + "#SetNetworkVariable", typeof(byte), new Type[] { typeof(byte) }, SPHandler_SetNetworkVariableReciveHandler, null, false, false);

                    foreach (byte tag in lChannel.Tags.Keys)
                    {
                        // One command property per tag. Writing any value to it triggers that
                        // tag's number on the group.
                        SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), HelperFunctions.GetTagSpName(lChannel.GetName(), tag, lChannel.Tags[tag], false), null, new Type[] { typeof(object) }, SPHandler_TriggerTagReciveHandler, null, false, false);
                    }
                }
                else if (lChannel.GroupType == GroupTypes.Trigger)
                {
                    // Action, Min, Max and IndicatorKill all share one handler, which tells them
                    // apart by the suffix at the end of the property name.
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.GetName() + "#TriggerGroupAction", typeof(byte), new Type[] { typeof(byte) }, SPHandler_TriggerGroupReciveHandler, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.GetName() + "#TriggerGroupMin", typeof(bool), new Type[] { typeof(object) }, SPHandler_TriggerGroupReciveHandler, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.GetName() + "#TriggerGroupMax", typeof(bool), new Type[] { typeof(object) }, SPHandler_TriggerGroupReciveHandler, null, false, false);
                    SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), lChannel.GetName() + "#TriggerGroupIndicatorKill", null, new Type[] { typeof(object) }, SPHandler_TriggerGroupReciveHandler, null, false, false);

                    foreach (byte tag in lChannel.Tags.Keys)
                    {
                        // For each tag, GetTagSpName is called with false for the command property
                        // and true for a status property. The status property has no handler and
                        // is driven only by SetSceneActionSp.
                        SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), HelperFunctions.GetTagSpName(lChannel.GetName(), tag, lChannel.Tags[tag], false), null, new Type[] { typeof(object) }, SPHandler_TriggerTagReciveHandler, null, false, false);
                        SharedProperties.AddSharedProperty(new Component.Definitions.Communication.GetComponentIDDelegate(GetID), HelperFunctions.GetTagSpName(lChannel.GetName(), tag, lChannel.Tags[tag], true), typeof(bool), null, null, null, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Only refreshes the runtime flag. The connection itself is started later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp runs on a background task because each Stop*Timer call can block for up to 5000
        /// ms while it waits for a running handler.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// Stops the reconnect timer before closing the link, so the reconnect check has no chance
        /// to reopen the connection that is about to be closed. Any exception is logged and
        /// swallowed, and the elapsed milliseconds are traced from TickCount.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tick = Environment.TickCount;
            try
            {
                StopConnectionTimer();
                StopUpdateTimer();
                CloseConnection();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - tick));
        }

        /// <summary>
        /// Leaving simulation tears down the connection the same way as TurnOff.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Dispose schedules the same background teardown before handing over to the base.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// The connection datapoint description is built entirely by
        /// CBusConnectionComponentInfoCreator from this component and the supplied list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return CBusConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Builds a readable name by replacing a known '#' suffix with its localized text. For
        /// example, "Hall#DIMM" becomes "Hall" followed by the CBus.SPSuffix_Dimm resource. The
        /// result is also copied onto the shared property itself.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if(string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            string suffix = "";

            // Branch order does not clash: "#RAMP" does not match names ending in "#RAMP_STOP",
            // and "#ANGLE" does not match "#STOP/ANGLE", because the character before ANGLE there
            // is '/'.
            if (spName.EndsWith("#ON/OFF"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_OnOff");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#ON/OFF")+0) + suffix;
            }
            else if (spName.EndsWith("#DIMM"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_Dimm");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#DIMM") + 0) + suffix;
            }
            else if (spName.EndsWith("#RAMP"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_Ramp");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#RAMP") + 0) + suffix;
            }
            else if (spName.EndsWith("#RAMP_STOP"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_StopRamp");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#RAMP_STOP") + 0) + suffix;
            }
            else if (spName.EndsWith("#ANGLE"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_ShutterAngle");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#ANGLE") + 0) + suffix;
            }
            else if (spName.EndsWith("#POSITION"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_ShutterPosition");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#POSITION") + 0) + suffix;
            }
            else if (spName.EndsWith("#STOP/ANGLE"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_ShutterStopAngle");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#STOP/ANGLE") + 0) + suffix;
            }
            else if (spName.EndsWith("#UP/DOWN"))
            {
                suffix = PDRes.GetString("CBus.SPSuffix_ShutterUpDown");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#UP/DOWN") + 0) + suffix;
            }
            else if (spName.EndsWith("#SetNetworkVariable"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_SET_NETWORK_VARIABLE");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#SetNetworkVariable") + 0) + suffix;
            }
            else if (spName.EndsWith("#TriggerGroupAction"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_TRIGGER_GROUP_ACTION");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#TriggerGroupAction") + 0) + suffix;
            }
            else if (spName.EndsWith("#TriggerGroupIndicatorKill"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_TRIGGER_GROUP_INDICATOR_KILL");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#TriggerGroupIndicatorKill") + 0) + suffix;
            }
            else if (spName.EndsWith("#TriggerGroupMax"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_TRIGGER_GROUP_MAX");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#TriggerGroupMax") + 0) + suffix;
            }
            else if (spName.EndsWith("#TriggerGroupMin"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_TRIGGER_GROUP_MIN");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("#TriggerGroupMin") + 0) + suffix;
            }
            else if(spName.EndsWith(" SuffixStatus"))
            {
                suffix = PDRes.GetString("CBus.SP_SUFFIX_STATUS");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf(" SuffixStatus") + 0) + suffix;
            }

            // When no suffix matches, spinf.DisplayName is left as it came in, and it is still
            // copied onto the shared property if it is non-empty.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Full connection start-up. It publishes false, drops any old wrapper, opens a new one,
        /// starts both timers and publishes the outcome. The timers start even when the open fails,
        /// so the once-per-second check keeps trying to reconnect. Exceptions are logged and the
        /// current _Connected is returned.
        /// </summary>
        private bool InitCBus()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tick = Environment.TickCount;
            try
            {
                // Sent before the old connection is closed, so listeners see the link as down for
                // the whole reopen.
                _SPOutConnectionState.SendValue(false);
                CloseConnection();
                _Connected = OpenConnection();
                StartConnectionTimer();
                StartUpdateTimer();

                _SPOutConnectionState.SendValue(_Connected);

                if (_Connected)
                {
                    // Seeds every channel's properties with its current level, but only when there
                    // is a link to ask.
                    UpdateAllGroupValues();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - tick));
            return _Connected;
        }

        /// <summary>
        /// Clears the stop request and replaces any existing reconnect timer with a new one that
        /// fires after 1000 ms. The elapsed handler stops and restarts the timer itself.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopConnectionTimerRequested = false;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 1000;
            _CyclicCheckAndReconnectTimer.Elapsed += new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Start();
        }

        private void StopConnectionTimer()
        {
            // Set first, so a handler already running sees it and does not restart the timer once
            // it finishes.
            _StopConnectionTimerRequested = true;

            if (_CyclicCheckAndReconnectTimer != null)
            {
                int tick = Environment.TickCount;
                // Busy-waits in 10 ms sleeps until the running handler clears its flag, giving up
                // after 5000 ms so that teardown cannot hang indefinitely.
                while(_ConnectionCheckTimerRunning && !TimeFunctions.IsTimeoutEllapsed(tick, 5000))
                {
                    System.Threading.Thread.Sleep(10);
                }
                // Removing a newly created delegate works because delegate equality compares
                // target and method, so this detaches the handler added in StartConnectionTimer.
                _CyclicCheckAndReconnectTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        /// <summary>
        /// Same pattern as StartConnectionTimer, but the interval comes from UpdateIntervall. With
        /// 0 or a negative value no timer is created, and StopUpdateTimer then has nothing to wait
        /// for.
        /// </summary>
        private void StartUpdateTimer()
        {
            _StopUpdateTimerRequested = false;
            if (_UpdateIntervallTimer != null)
            {
                StopUpdateTimer();
            }
            if (_Property_UpdateIntervall > 0)
            {
                _UpdateIntervallTimer = new System.Timers.Timer();
                _UpdateIntervallTimer.Interval = _Property_UpdateIntervall;
                _UpdateIntervallTimer.Elapsed += new System.Timers.ElapsedEventHandler(_UpdateIntervallTimer_Elapsed);
                _UpdateIntervallTimer.Start();
            }
        }

        /// <summary>
        /// Mirrors StopConnectionTimer: it requests a stop, waits up to 5000 ms for a running poll,
        /// then detaches, stops, disposes and nulls the timer.
        /// </summary>
        private void StopUpdateTimer()
        {
            _StopUpdateTimerRequested = true;

            if (_UpdateIntervallTimer != null)
            {
                int tick = Environment.TickCount;
                while (_UpdateTimerRunning && !TimeFunctions.IsTimeoutEllapsed(tick, 5000))
                {
                    System.Threading.Thread.Sleep(10);
                }

                _UpdateIntervallTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_UpdateIntervallTimer_Elapsed);
                _UpdateIntervallTimer.Stop();
                _UpdateIntervallTimer.Dispose();
                _UpdateIntervallTimer = null;
            }
        }

        /// <summary>
        /// One poll cycle. The timer is stopped while UpdateAllGroupValues runs, so a slow request
        /// round cannot overlap the next tick. It restarts only when no stop has been requested.
        /// </summary>
        private void _UpdateIntervallTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _UpdateTimerRunning = true;

            _UpdateIntervallTimer.Stop();

            UpdateAllGroupValues();

            if (!_StopUpdateTimerRequested)
            {
                _UpdateIntervallTimer.Start();
            }

            _UpdateTimerRunning = false;
        }

        /// <summary>
        /// Builds a fresh wrapper and opens it through C-Gate or through a serial port, depending
        /// on the connection settings. Any previous wrapper is closed first. The result is the
        /// wrapper's own IsConnected after the open, and false if anything throws.
        /// </summary>
        private bool OpenConnection()
        {
            bool bRet = false;
            if (_CBus != null)
            {
                CloseConnection();
            }
            try
            {
                _CBus = new CBusWrapper();
                if (_CBus != null)
                {
                    // Handlers are attached before the open, so messages that arrive during Init
                    // are already dispatched to this component.
                    _CBus.OnMessageReceived += _CBus_OnMessageReceived;
                    _CBus.OnStatusReportReceived += _CBus_OnStatusReportReceived;
                    if (_Property_ConnectionSettings.Interface == ComTypes.Cgate)
                    {
                        // The C-Gate path needs the server, the command and event ports and the
                        // project name. Init is called only when the open succeeds.
                        if (_CBus.OpenCGate(_Property_ConnectionSettings.CGateServer, _Property_ConnectionSettings.CGateCommandPort, _Property_ConnectionSettings.CGateEventPort, _Property_ProjectName))
                        {
                            _CBus.Init(false, 1000, 5000);
                        }
                    }
                    else if (_Property_ConnectionSettings.Interface == ComTypes.Com)
                    {
                        // The serial path converts the BaudRates setting to an integer rate
                        // through GetBaudRate.
                        if (_CBus.OpenCom(_Property_ConnectionSettings.ComPort, GetBaudRate()))
                        {
                            _CBus.Init(false, 1000, 1000);
                        }
                    }
                    
                    // If Interface matches neither branch, nothing is opened and the fresh
                    // wrapper's IsConnected decides the result.
                    bRet = _CBus.IsConnected;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("CBus Open Error: " + ex.Message);
            }
            return bRet;
        }

        /// <summary>
        /// Detaches the two event handlers, closes the wrapper and forgets it. It does nothing when
        /// no wrapper exists.
        /// </summary>
        private void CloseConnection()
        {
            if (_CBus != null)
            {
                _CBus.OnMessageReceived -= _CBus_OnMessageReceived;
                _CBus.OnStatusReportReceived -= _CBus_OnStatusReportReceived;
                _CBus.Close();
                _CBus = null;
            }
        }

        /// <summary>
        /// Maps a status report onto the channel properties. For each group in the report, every
        /// channel with the same application and group address is updated according to the command.
        /// Unlike the message handler, it does not touch LastValue. Example: a report for
        /// application 1 with groupValues {10: 128} and command 0x02 sends DIMM 128 and ON/OFF true
        /// to a Lighting channel at 1/10.
        /// </summary>
        void _CBus_OnStatusReportReceived(CBusStatusReportEventArgs Args)
        {
            if (!_DriverOn)
            {
                return;
            }
            // The raw report is published even when no channel matches it.
            _SPOutDebugStatus.SendValue(DateTime.Now.ToLongTimeString() + " - " + Args.receivedString);

            Component.Definitions.Communication.SharedProperty sp = null;
            foreach (byte groupValue in Args.groupValues.Keys)
            {
                foreach (CBusChannel channel in _Property_Channels.Values)
                {
                    if (channel.ApplicationAddress == Args.application && channel.GroupAddress == groupValue)
                    {
                        // Only the four listed commands update properties. Any other command just
                        // goes to the debug status output.
                        switch (Args.command)
                        {
                            case 0x01:   //off command answer
                            case 0x02:   //dim command answer
                            case 0x09:   //ramp command answer
                            case 0x79:   //on command answer
                                if (channel.GroupType == GroupTypes.Lighting)
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                    if (sp != null)
                                    {
                                        sp.SendValue(Args.groupValues[groupValue]);
                                    }
                                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (sp != null)
                                    {
                                        sp.SendValue(Args.groupValues[groupValue] > 0);
                                    }
                                }
                                else if (channel.GroupType == GroupTypes.Switching)
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (sp != null)
                                    {
                                        sp.SendValue(Args.groupValues[groupValue] > 0);
                                    }
                                }
                                else if (channel.GroupType == GroupTypes.Shutter)
                                {
                                    // A shutter's position is taken only from dim and ramp
                                    // answers, because on and off answers carry no position.
                                    if (Args.command == 0x09 || Args.command == 0x02)
                                    {
                                        sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#POSITION");
                                        if (sp != null)
                                        {
                                            sp.SendValue(Args.groupValues[groupValue]);
                                        }
                                    }
                                }
                                else if (channel.GroupType == GroupTypes.NetworkVariable)
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#SetNetworkVariable");
                                    if (sp != null)
                                    {
                                        sp.SendValue(Args.groupValues[groupValue]);
                                    }
                                }
                                else if (channel.GroupType == GroupTypes.Trigger)
                                {
                                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupAction");
                                    if (sp != null)
                                    {
                                        sp.SendValue(Args.groupValues[groupValue]);
                                    }
                                }
                                break;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a single group message onto the channel properties. Each channel keeps LastValue as
        /// its last published level, and most branches send updates only when the level actually
        /// changes, so repeated identical messages do not re-fire the properties.
        /// </summary>
        void _CBus_OnMessageReceived(CBusReceivedEventArgs Args)
        {
            if (!_DriverOn)
            {
                return;
            }
            // Level replies go to their own debug output, so polling traffic does not flood
            // DebugEvents.
            if ((Args.command == 0x00) && (Args.receivedString.Contains("level")))
            {
                _SPOutDebugLevel.SendValue(DateTime.Now.ToLongTimeString() + " - " + Args.receivedString);
            }
            else
            {
                _SPOutDebugReceived.SendValue(DateTime.Now.ToLongTimeString() + " - " + Args.receivedString);
            }

            foreach(CBusChannel channel in _Property_Channels.Values)
            {
                Component.Definitions.Communication.SharedProperty currentSP = null;
                // A message matches a channel by application and group address. If several
                // channels share both addresses, each of them is updated.
                if (channel.ApplicationAddress == Args.application && channel.GroupAddress == Args.group)
                {
                    if (channel.GroupType == GroupTypes.Switching)
                    {
                        switch(Args.command)
                        {
                            case 0x01:
                                // 0x01 forces the level to 0, and false is sent only if the
                                // channel was not already at 0.
                                if (channel.LastValue != 0)
                                {
                                    channel.LastValue = 0;
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(false);
                                    }
                                }
                                break;
                            case 0x00:
                                // Command 0x00 counts as a level only when its text contains
                                // "level". Any level above 0 counts as on, for example 1 gives
                                // true and 0 gives false.
                                if (Args.receivedString.Contains("level") == true)
                                {
                                    bool value = false;
                                    if (Args.value > 0)
                                    {
                                        value = true;
                                    }
                                    if (channel.LastValue != Args.value)
                                    {
                                        channel.LastValue = Args.value;
                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(value);
                                        }
                                    }
                                }
                                break;
                            case 0x79:
                                // 0x79 forces the level to 255, the value written by
                                // SPHandler_LightingOnOffChannelReceived for true.
                                if (channel.LastValue != 255)
                                {
                                    channel.LastValue = 255;
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }
                                }
                                break;
                        }
                    }
                    else if(channel.GroupType == GroupTypes.Shutter)
                    {
                        // A shutter reports its position under any command, and that value is
                        // published as POSITION when it changes.
                        if (channel.LastValue != Args.value)
                        {
                            channel.LastValue = Args.value;
                            currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#POSITION");
                            if (currentSP != null)
                            {
                                currentSP.SendValue(Args.value);
                            }
                        }
                        // This store happens on every shutter message, even one with an unchanged
                        // value. That is what ends the wait loop in the STOP/ANGLE handler, whose
                        // key is the same channel name.
                        if (_ShutterValues.ContainsKey(channel.Name) == false)
                        {
                            _ShutterValues.Add(channel.Name, Args.value);
                        }
                        else
                        {
                            _ShutterValues[channel.Name] = Args.value;
                        }
                    }
                    else if (channel.GroupType == GroupTypes.Lighting)
                    {
                        switch (Args.command)
                        {
                            // Off resets all four lighting properties together: ON/OFF false, DIMM
                            // 0, RAMP 0 and RAMP_STOP true.
                            case 0x01:
                                if (channel.LastValue != 0)
                                {
                                    channel.LastValue = 0;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(false);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(0);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(0);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP_STOP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }
                                }
                                break;
                            // A dim message carries an explicit level. It is mirrored to ON/OFF
                            // (nonzero), DIMM and RAMP, and RAMP_STOP is set to false.
                            case 0x02:
                                if (channel.LastValue != Args.value)
                                {
                                    channel.LastValue = Args.value;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value != 0);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP_STOP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(false);
                                    }
                                }
                                break;
                            case 0x09:
                                //Rampenreport
                                currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                if (currentSP != null)
                                {
                                    currentSP.SendValue(channel.RampTarget != 0);
                                }

                                currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                if (currentSP != null)
                                {
                                    currentSP.SendValue(channel.RampTarget);
                                }

                                currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                                if (currentSP != null)
                                {
                                    currentSP.SendValue(channel.RampTarget);
                                }

                                currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP_STOP");
                                if (currentSP != null)
                                {
                                    currentSP.SendValue(true);
                                }

                                break;
                            case 0x00:
                                if (Args.receivedString.Contains("level") == true)
                                {
                                    bool value = false;
                                    if (Args.value > 0)
                                    {
                                        value = true;
                                    }
                                    if (channel.LastValue != Args.value)
                                    {
                                        channel.LastValue = Args.value;

                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(value);
                                        }

                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(Args.value);
                                        }
                                    }
                                }
                                break;
                            case 0x79:
                                // Full on publishes 255 on DIMM and RAMP and marks the ramp as
                                // stopped.
                                if (channel.LastValue != 255)
                                {
                                    channel.LastValue = 255;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(255);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(255);
                                    }

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP_STOP");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }
                                }
                                break;
                            default:
                                // Any other command records its value as the ramp target. Example:
                                // a ramp command with value 200 sets RampTarget 200, and the later
                                // 0x09 report then publishes ON/OFF true, DIMM 200, RAMP 200 and
                                // RAMP_STOP true.
                                channel.RampTarget = Args.value;
                                break;

                        }
                    }
                    else if (channel.GroupType == GroupTypes.Trigger)
                    {
                        switch (Args.command)
                        {
                            // Trigger groups express their level through Min (level 0), Max (level
                            // 255) and Action (the level itself).
                            case 0x01:
                                if (channel.LastValue != 0)
                                {
                                    channel.LastValue = 0;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMax");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(false);
                                    }
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMin");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupAction");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(0);
                                    }
                                }
                                break;
                            case 0x02:
                                // Example: value 3 sends Max false, Min false and Action 3. The
                                // tag status update after the switch then marks tag 3 true and
                                // every other tag false.
                                if (channel.LastValue != Args.value)
                                {
                                    channel.LastValue = Args.value;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMax");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value == 255);
                                    }
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMin");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value == 0);
                                    }                                    
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupAction");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value);
                                    }
                                }
                                break;
                            case 0x09:
                                //Rampenreport
                                channel.RampTarget = Args.value;
                                break;
                            case 0x00:
                                if (Args.receivedString.Contains("level") == true)
                                {
                                    bool value = false;
                                    if (Args.value > 0)
                                    {
                                        value = true;
                                    }
                                    if (channel.LastValue != Args.value)
                                    {
                                        channel.LastValue = Args.value;

                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMax");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(Args.value == 255);
                                        }
                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMin");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(Args.value == 0);
                                        }
                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupAction");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(Args.value);
                                        }
                                    }
                                }
                                break;
                            case 0x79:
                                if (channel.LastValue != 255)
                                {
                                    channel.LastValue = 255;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMax");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(true);
                                    }
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupMin");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(false);
                                    }
                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#TriggerGroupAction");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(255);
                                    }
                                }
                                break;
                            default:
                                channel.RampTarget = Args.value;
                                break;
                        }

                        // Runs after every message that matches a trigger channel, with LastValue
                        // as it stands after the switch, so the tag status outputs follow the
                        // current action level.
                        SetSceneActionSp(channel, channel.LastValue);
                    }
                    else if (channel.GroupType == GroupTypes.NetworkVariable)
                    {
                        // Network variables publish their value only for 0x02 and for 0x00 level
                        // replies. Any other command just stores the value as RampTarget.
                        switch (Args.command)
                        {
                            case 0x02:
                                if (channel.LastValue != Args.value)
                                {
                                    channel.LastValue = Args.value;

                                    currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#SetNetworkVariable");
                                    if (currentSP != null)
                                    {
                                        currentSP.SendValue(Args.value);
                                    }
                                }
                                break;
                            case 0x00:
                                if (Args.receivedString.Contains("level") == true)
                                {
                                    bool value = false;
                                    if (Args.value > 0)
                                    {
                                        value = true;
                                    }
                                    if (channel.LastValue != Args.value)
                                    {
                                        channel.LastValue = Args.value;

                                        currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#SetNetworkVariable");
                                        if (currentSP != null)
                                        {
                                            currentSP.SendValue(Args.value);
                                        }
                                    }
                                }
                                break;
                            default:
                                channel.RampTarget = Args.value;
                                break;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each tag's status output (GetTagSpName with true) to whether that tag number equals
        /// the given action byte, so at most one tag reads true. Tags whose status property does
        /// not exist are skipped.
        /// </summary>
        void SetSceneActionSp(CBusChannel channel, byte sceneAction)
        { 
            foreach(byte scene in channel.Tags.Keys)
            {
                Component.Definitions.Communication.SharedProperty sceneSP = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetTagSpName(channel.GetName(), scene, channel.Tags[scene], true));
                if (sceneSP != null)
                {
                    sceneSP.SendValue(sceneAction.Equals(scene));
                }
            }
        }

        /// <summary>
        /// Asks the wrapper whether it is still connected, treating an exception as not connected.
        /// A wrapper that reports false is closed and nulled. With no wrapper at all the result is
        /// true, so a null wrapper is never reopened by the reconnect timer.
        /// </summary>
        private bool IsConnected()
        {
            bool bRet = true;
            if (_CBus != null)
            {
                try
                {
                    bRet = _CBus.IsConnected;
                } catch
                {
                    bRet = false;
                }
                if (!bRet)
                {
                    CloseConnection();
                }
            }

            return bRet;
        }

        /// <summary>
        /// Reconnect cycle that runs once per second with its timer stopped. After closing and
        /// reopening where needed, it publishes ConnectionState only on a transition. Cases: old
        /// false and link now open gives true. Old true, check failed and reopen failed gives
        /// false. Old true, check failed and reopen succeeded gives no message.
        /// </summary>
        void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _ConnectionCheckTimerRunning = true;
            _CyclicCheckAndReconnectTimer.Stop();

            bool old = _Connected;
            bool cur = IsConnected();

            bool conOpen = cur;
            if (!cur)
            {
                conOpen = OpenConnection();
            }

            // Covers both a successful reopen and a wrapper that reports connected again after
            // _Connected went false.
            if (!old && conOpen)
            {
                _Connected = true;
                _SPOutConnectionState.SendValue(_Connected);
            }
            else if (old && !cur && !conOpen)
            {
                _Connected = false;
                _SPOutConnectionState.SendValue(_Connected);
            }

            if (!_StopConnectionTimerRequested)
            {
                _CyclicCheckAndReconnectTimer.Start();
            }

            _ConnectionCheckTimerRunning = false;
        }

        /// <summary>
        /// Handles a boolean sent to ON/OFF. True sends command 0x79 and false sends 0x01, each
        /// with value 0, and LastValue is set to 255 or 0 first. When the bus echoes the change,
        /// the message handler finds the level unchanged and does not republish ON/OFF. Non-boolean
        /// values are ignored without logging.
        /// </summary>
        private void SPHandler_LightingOnOffChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            // Recovers the channel name, for example "Hall" from "Hall#ON/OFF". It is then hashed
            // to find the channel ID in _ChannelMap, and the Contains check guards the indexer
            // against a stale map entry.
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#ON/OFF"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return; 
                }
                int command = -1;
                if (SydefenValueChecker.IsBoolean(value))
                {
                    try
                    {
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            command = 0x79;
                            channel.LastValue = 255;
                        }
                        else
                        {
                            command = 0x01;
                            channel.LastValue = 0;
                        }

                        SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)command, 0x00);

                        // Only Lighting channels have DIMM and RAMP. They are set to 255 or 0
                        // right away so the UI matches before any bus echo arrives.
                        if (channel.GroupType == GroupTypes.Lighting)
                        {
                            byte setValue = 0;
                            if (command == 0x79)
                            {
                                setValue = 255;
                            }

                            Component.Definitions.Communication.SharedProperty currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#DIMM");
                            if (currentSP != null)
                            {
                                currentSP.SendValue(setValue);
                            }
                            currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                            if (currentSP != null)
                            {
                                currentSP.SendValue(setValue);
                            }
                        }
                    } catch (Exception ex)
                    {
                        SimpleTrace.Error("CBus - SPHandler_LightingOnOffChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingOnOffChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// Runs for any value written to a tag command property, whatever that value is. The base
        /// name is the text before the last "Tags" minus one more character, and the tag number is
        /// the text between the last "(" and the last ")". If that text parses as a byte, the
        /// channel's group is sent command 0x02 with that number.
        /// </summary>
        private void SPHandler_TriggerTagReciveHandler(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = "";
            // The check is > 0, so a name that starts with "Tags", or that does not contain it at
            // all, is ignored.
            if (sharedProperty.Name.LastIndexOf("Tags") > 0)
            {
                nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("Tags") - 1);
                string hash = Crypto.GetMD5(nextValueName);
                if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
                {
                    CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                    if (channel == null)
                    {
                        return;
                    }
                    int posStart = sharedProperty.Name.LastIndexOf("(") + 1;
                    int posEnd = sharedProperty.Name.LastIndexOf(")");
                    string tagToTrigger = sharedProperty.Name.Substring(posStart, posEnd - posStart);
                    byte newScene = 0;
                    // A non-numeric or out-of-range tag text fails TryParse, and nothing is sent.
                    if (byte.TryParse(tagToTrigger, out newScene))
                    {
                        SendTriggerCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x02, newScene);
                    }
                }
            }
        }

        /// <summary>
        /// Tells the four trigger properties apart by suffix, and each branch returns after
        /// handling its channel. Action sends 0x02 with a byte level, Min sends 0x01, Max sends
        /// 0x79 and IndicatorKill sends 0x09, the last three with value 0 and the incoming value
        /// ignored. The &gt; 0 tests require a non-empty base name before the suffix.
        /// </summary>
        private void SPHandler_TriggerGroupReciveHandler(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            string nextValueName = "";
            if (sharedProperty.Name.LastIndexOf("#TriggerGroupAction") > 0)
            {
                nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#TriggerGroupAction"));
                string hash = Crypto.GetMD5(nextValueName);
                if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
                {
                    CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                    if (channel == null)
                    {
                        return;
                    }
                    // 255 is the fallback level. It is sent when the value is not numeric or does
                    // not fit in a byte; for example, 300 makes Convert.ToByte throw, and 255 is
                    // sent instead.
                    byte newValue = 255;
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        try
                        {
                            newValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        } catch
                        {
                            SimpleTrace.Error("CBus - SPHandler_SetNetworkVariableReciveHandler - Error converting received value: " + value.ToString());
                        }
                    }
                    // LastValue is set before sending, so the bus echo of the same level does not
                    // republish Min, Max and Action.
                    channel.LastValue = newValue;
                    SendTriggerCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x02, newValue);
                    return;
                }
            }
            if (sharedProperty.Name.LastIndexOf("#TriggerGroupMin") > 0)
            {
                nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#TriggerGroupMin"));
                string hash = Crypto.GetMD5(nextValueName);
                if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
                {
                    CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                    if (channel == null)
                    {
                        return;
                    }
                    SendTriggerCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x01, 0x00);
                    return;
                }
            }
            if (sharedProperty.Name.LastIndexOf("#TriggerGroupMax") > 0)
            {
                nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#TriggerGroupMax"));
                string hash = Crypto.GetMD5(nextValueName);
                if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
                {
                    CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                    if (channel == null)
                    {
                        return;
                    }
                    SendTriggerCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x79, 0x00);
                    return;
                }
            }
            if (sharedProperty.Name.LastIndexOf("#TriggerGroupIndicatorKill") > 0)
            {
                nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#TriggerGroupIndicatorKill"));
               string hash = Crypto.GetMD5(nextValueName);
                if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
                {
                    CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                    if (channel == null)
                    {
                        return;
                    }
                    SendTriggerCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x09, 0x00);                    
                    return;
                }
            }
        }

        /// <summary>
        /// Converts the written number to a byte, stores it as LastValue and sends command 0x02 as
        /// an enable command for the channel's group. A value outside 0..255 throws inside the try
        /// block, so it is logged and nothing is sent.
        /// </summary>
        private void SPHandler_SetNetworkVariableReciveHandler(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#SetNetworkVariable"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                if (SydefenValueChecker.IsNumeric(value))
                {
                    try
                    {
                            int activeScene = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            channel.LastValue = (byte)activeScene;
                            SendEnableCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)0x02, (byte)activeScene);
                    }
                    catch
                    {
                        SimpleTrace.Error("CBus - SPHandler_SetNetworkVariableReciveHandler - Error converting received value: "+ value.ToString());
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_SetNetworkVariableReciveHandler - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// A DIMM value is sent as command 0x02 with the byte level. ON/OFF (level above 0) and
        /// RAMP are then updated directly. For example, 0 sends level 0, ON/OFF false and RAMP 0,
        /// while 256 throws in Convert.ToByte and is only logged.
        /// </summary>
        private void SPHandler_LightingDimmChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#DIMM"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                if (SydefenValueChecker.IsNumeric(value))
                {
                    try
                    {
                        int dimmValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        channel.LastValue = (byte)dimmValue;
                            SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)0x02, (byte)dimmValue);

                            Component.Definitions.Communication.SharedProperty currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#ON/OFF");
                            if (currentSP != null)
                            {
                                currentSP.SendValue(dimmValue > 0);
                            }
                            currentSP = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "#RAMP");
                            if (currentSP != null)
                            {
                                currentSP.SendValue(dimmValue);
                            }
                    }
                    catch
                    {
                        SimpleTrace.Error("CBus - SPHandler_LightingDimmChannelReceived - Error converting received value: " + value.ToString());
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingDimmChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// A RAMP value is sent with the channel's DimmRamp byte as the command and the converted
        /// byte as the target level. LastValue and the other lighting properties are left for the
        /// bus messages to update.
        /// </summary>
        private void SPHandler_LightingRampChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#RAMP"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                if (SydefenValueChecker.IsNumeric(value))
                {
                    try
                    {
                        int rampValue = -1;
                            rampValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, (byte)rampValue);
                    }
                    catch
                    {
                        SimpleTrace.Error("CBus - SPHandler_LightingRampChannelReceived - Error converting received value: " + value.ToString());
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingRampChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// Only true acts: it sends 0x09 with value 0 and then asks for the group's level, so the
        /// level reply refreshes ON/OFF and DIMM through the message handler. False is accepted and
        /// ignored.
        /// </summary>
        private void SPHandler_LightingStopRampChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#RAMP_STOP"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                if (SydefenValueChecker.IsBoolean(value))
                {
                    try
                    {
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, 0x09, 0x00);
                            UpdateCurrentValues(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("CBus - SPHandler_LightingStopRampChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingStopRampChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// A shutter position is clamped to 5..250 before it is sent with the channel's DimmRamp
        /// command. For example, 255 becomes 250 and 0 becomes 5, so the byte cast cannot wrap.
        /// Afterwards a level request is made starting at group 0 of the channel's application.
        /// </summary>
        private void SPHandler_LightingShutterPositionChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#POSITION"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int pos = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                        
                        if (pos > 250)
                        {
                            pos = 250;
                        } else if (pos < 5)
                        {
                            pos = 5;
                        }

                        SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, (byte)pos);
                        UpdateCurrentValues(channel.NetworkRoute, channel.ApplicationAddress, (byte)0x00);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("CBus - SPHandler_LightingShutterPositionChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingShutterPositionChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// An angle is scaled to a level with integer math: angle * AngleFullOpenCloseSteps / 255.
        /// With the default of 60, angle 128 gives 7680 / 255 = 30 and angle 255 gives 60. That
        /// level is sent with the channel's DimmRamp command.
        /// </summary>
        private void SPHandler_LightingShutterAngleChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#ANGLE"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int angle = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                        int pos = angle * _Property_FullOpenCloseStepWidth / 255;
                        
                        if (angle > 250)
                        {
                            angle = 250;
                        }
                        else if (angle < 5)
                        {
                            angle = 5;
                        }

                        SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, (byte)pos);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("CBus - SPHandler_LightingShutterAngleChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingShutterAngleChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// Moves a shutter one step relative to its current level. The handler marks the stored
        /// level as pending (-1), requests a fresh level, and then spins until the message handler
        /// writes the reply. If no reply arrives within 1000 ms, it returns without sending
        /// anything.
        /// </summary>
        private void SPHandler_LightingShutterStopAngleChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#STOP/ANGLE"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                try
                {
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        if (_ShutterValues.ContainsKey(nextValueName))
                        {
                            _ShutterValues[nextValueName] = -1;
                        }
                        else
                        {
                            _ShutterValues.Add(nextValueName, -1);
                        }

                        UpdateCurrentValues(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress);
                        int tick = Environment.TickCount;

                        // This loop runs on the handler's own thread without sleeping. The value
                        // is written on the wrapper's event thread by _CBus_OnMessageReceived.
                        while(_ShutterValues[nextValueName] == -1)
                        {
                            if(TimeFunctions.IsTimeoutEllapsed(tick, 1000))
                            {
                                return;
                            }
                        }

                        int pos = -1;
                        // True steps down and false steps up by SingleStepWidtch, and the result
                        // is kept within 5..250. With a width of 15: level 100 gives 85 or 115,
                        // and level 12 stepping down gives -3, which becomes 5.
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            pos = _ShutterValues[nextValueName] - _Property_SingleStepWidth;
                            if (pos < 5)
                            {
                                pos = 5;
                            }
                        }
                        else
                        {
                            pos = _ShutterValues[nextValueName] + _Property_SingleStepWidth;
                            if (pos > 250)
                            {
                                pos = 250;
                            }
                        }
                        SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, (byte)pos);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("CBus - SPHandler_LightingShutterStopAngleChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingShutterStopAngleChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// Reacts only to a change between the new value and the runtime flag. Off to on starts
        /// InitCBus in the background. On to off publishes disconnected and runs CleanUp in the
        /// background. An unchanged value just rewrites the flag. Only the runtime flag changes
        /// here; the persisted DriverOnOff is written by TriggerDriverOnOff.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
             try
             {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (newValue && !_DriverOn)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() => { InitCBus(); });
                    }
                    else if(!newValue && _DriverOn)
                    {
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
                    }
                    _DriverOn = newValue;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("CBus SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// True drives the shutter to 250 and false to 5, using the channel's DimmRamp command.
        /// These are the same limits the position handler clamps to.
        /// </summary>
        private void SPHandler_LightingShutterUpDownChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }
            string nextValueName = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#UP/DOWN"));
            string hash = Crypto.GetMD5(nextValueName);

            if (_ChannelMap.ContainsKey(hash) && _Property_Channels.Contains(_ChannelMap[hash]))
            {
                CBusChannel channel = _Property_Channels[_ChannelMap[hash]];
                if (channel == null)
                {
                    return;
                }
                if (SydefenValueChecker.IsBoolean(value))
                {
                    try
                    {
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, 250);                            
                        }
                        else
                        {
                            SendLightingCommand(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress, (byte)channel.DimmRamp, 5);                            
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("CBus - SPHandler_LightingShutterUpDownChannelReceived - Error converting/sending received value." + Environment.NewLine + ex.Message);
                    }
                }
            }
            else
            {
                SimpleTrace.Error("CBus - SPHandler_LightingShutterUpDownChannelReceived - channel not found for SP: " + sharedProperty.Name);
            }
        }

        /// <summary>
        /// Sends one level request per configured channel. The replies arrive later through
        /// _CBus_OnMessageReceived, which updates the properties.
        /// </summary>
        private void UpdateAllGroupValues()
        {
            foreach(CBusChannel channel in _Property_Channels.Values)
            {
                UpdateCurrentValues(channel.NetworkRoute, channel.ApplicationAddress, channel.GroupAddress);
            }
        }

        /// <summary>
        /// Requests levels starting at startGroup, but only when a wrapper exists and reports
        /// connected. Otherwise the request is logged and dropped.
        /// </summary>
        private void UpdateCurrentValues(byte[] networkRoute, byte application, byte startGroup)
        {
            if(_CBus != null && _CBus.IsConnected)
            {
                _CBus.RequestLevel(networkRoute, application, startGroup);
            }
            else
            {
                SimpleTrace.Error("CBus - Cannot send command - CBus Object not open");
            }
        }

        /// <summary>
        /// The wrapper call takes the command before the group, while this method takes the group
        /// first. Keep that order in mind when changing either signature.
        /// </summary>
        private void SendLightingCommand(byte[] networkRoute, byte application, byte group, byte command, byte rampToValue)
        {
            if (_CBus != null && _CBus.IsConnected)
            {
                _CBus.SendLightingComamnd(networkRoute, application, command, group, rampToValue);
            }
            else
            {
                SimpleTrace.Error("CBus - Cannot send lighting command - CBus Object not open");
            }
        }

        /// <summary>
        /// Same guard and parameter reordering as SendLightingCommand, using the wrapper's
        /// trigger-command call.
        /// </summary>
        private void SendTriggerCommand(byte[] networkRoute, byte application, byte group, byte command, byte rampToValue)
        {
            if (_CBus != null && _CBus.IsConnected)
            {
                _CBus.SendTriggerCommand(networkRoute, application, command, group, rampToValue);
            }
            else
            {
                SimpleTrace.Error("CBus - Cannot send trigger command - CBus Object not open");
            }
        }

        /// <summary>
        /// Same guard and parameter reordering, using the wrapper's enable-command call, which the
        /// network-variable handler relies on.
        /// </summary>
        private void SendEnableCommand(byte[] networkRoute, byte application, byte group, byte command, byte rampToValue)
        {
            if (_CBus != null && _CBus.IsConnected)
            {
                _CBus.SendEnableCommand(networkRoute, application, command, group, rampToValue);
            }
            else
            {
                SimpleTrace.Error("CBus - Cannot send enable command - CBus Object not open");
            }
        }

        /// <summary>
        /// Applies a new channel list. It takes the project name from the incoming list, lets
        /// SetDynamicSharedProperties reconcile the shared properties, and stamps the project name
        /// on the stored list. FillChannelMap runs after the try block even when the update throws,
        /// so the hash map always reflects what _Property_Channels holds afterwards.
        /// </summary>
        public bool TriggerChannels(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                CBusChannelList channels = (CBusChannelList)Value;
                _Property_ProjectName = channels.ProjectName;
                success = SetDynamicSharedProperties(channels);
                _Property_Channels.ProjectName = _Property_ProjectName;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillChannelMap();

            return success;
        }

        /// <summary>
        /// Only stores the settings. The next OpenConnection reads them, either from InitCBus or
        /// from the reconnect timer after the current link drops.
        /// </summary>
        public bool TriggerConnectionSettings(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ConnectionSettings = (CBusConnectionSettings)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// (int)Value unboxes, so only a boxed int is accepted. Any other type throws
        /// InvalidCastException, which is logged and returned as the error message.
        /// </summary>
        public bool TriggerFullOpenCloseStepWidtch(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_FullOpenCloseStepWidth = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Persists the switch and updates the runtime flag together, but does not open or close
        /// the connection itself.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Same strict int unboxing. The new width applies from the next STOP/ANGLE command.
        /// </summary>
        public bool TriggerSingleStepWidtch(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_SingleStepWidth = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }


        /// <summary>
        /// Stores the new period only. A running update timer keeps its interval until
        /// StartUpdateTimer runs again in InitCBus.
        /// </summary>
        public bool TriggerUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UpdateIntervall = (int)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Serializes channel-list updates that arrive at the same time, so two trims of the shared
        /// properties never interleave.
        /// </summary>
        private object lockOutputList = new object();

        /// <summary>
        /// Hands the reconciliation of shared properties to
        /// CBusChannelSharedPropertyCandidateListTrimmer. It receives the same handlers that
        /// InitDynamicProperties wires up, together with the new and current channel lists and the
        /// communication facade. Any exception is logged and reported as false.
        /// </summary>
        private bool SetDynamicSharedProperties(CBusChannelList newList)
        {
            bool bRet = true;
            try
            {
                lock (lockOutputList)
                {
                    CBusChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, 
                        SPHandler_LightingOnOffChannelReceived, 
                        SPHandler_LightingRampChannelReceived, 
                        SPHandler_LightingStopRampChannelReceived, 
                        SPHandler_LightingDimmChannelReceived, 
                        SPHandler_LightingShutterPositionChannelReceived, 
                        SPHandler_LightingShutterAngleChannelReceived, 
                        SPHandler_LightingShutterUpDownChannelReceived, 
                        SPHandler_LightingShutterStopAngleChannelReceived, 
                        SPHandler_SetNetworkVariableReciveHandler, 
                        SPHandler_TriggerGroupReciveHandler, 
                        SPHandler_TriggerTagReciveHandler, 
                        newList, 
                        _Property_Channels, 
                        Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Rebuilds the map from channel-name hash to ID string. If two channels share a name, the
        /// first one in Values order wins and later ones cannot be reached from the shared-property
        /// handlers.
        /// </summary>
        private void FillChannelMap()
        {
            _ChannelMap.Clear();

            foreach (CBusChannel lChannel in _Property_Channels.Values)
            {
                if (!_ChannelMap.ContainsKey(Crypto.GetMD5(lChannel.Name)))
                {
                    string md5 = Crypto.GetMD5(lChannel.Name);
                    _ChannelMap.Add(md5, lChannel.ID.ToString());
                }
            }
        }

        /// <summary>
        /// Converts the BaudRates setting to an integer rate. Any value not listed falls back to
        /// 19200.
        /// </summary>
        private int GetBaudRate()
        {
            int baudrate = 19200;
            switch (_Property_ConnectionSettings.BaudRate)
            {
                case BaudRates.Baud_2400:
                    baudrate = 2400;
                    break;
                case BaudRates.Baud_4800:
                    baudrate = 4800;
                    break;
                case BaudRates.Baud_9600:
                    baudrate = 9600;
                    break;
                case BaudRates.Baud_19200:
                    baudrate = 19200;
                    break;
                case BaudRates.Baud_38400:
                    baudrate = 38400;
                    break;
                case BaudRates.Baud_57600:
                    baudrate = 57600;
                    break;
                case BaudRates.Baud_115200:
                    baudrate = 115200;
                    break;
                default:
                    baudrate = 19200;
                    break;
            }

            return baudrate;
        }

        /// <summary>
        /// Marks this component as a connection component for the platform.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Runtime copy of DriverOnOff, checked at the start of each channel handler and each
        /// wrapper event handler. It starts as true until AfterLoad or TurnOn copies in the
        /// persisted value.
        /// </summary>
        private bool _DriverOn = true;
    }
}
