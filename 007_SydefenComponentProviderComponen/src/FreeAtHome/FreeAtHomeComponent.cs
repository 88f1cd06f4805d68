/*
 * Connects a free@home installation to the component framework: configured channels become shared
 * properties, values written to them are encoded and sent to the matching datapoint, and state
 * snapshots and websocket events are decoded and published back. Setup runs InitStaticProperties,
 * then AfterLoad or the trigger handlers, InitDynamicProperties, and finally
 * SendValuesAfterAllComponentsAreTurnedOn, which starts the connection on a background task.
 * FillChannelMap must run before values flow, because both directions use the ID and hierarchy
 * dictionaries it builds. Turning off, disposing, leaving simulation or switching the driver off
 * runs CleanUp on a background task, and all status text goes through PrintMessageToDebugSp.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.FreeAtHome;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FreeAtHome;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.FreeAtHome.Structure;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;





namespace Sydefen.ComponentProvider.Components.FreeAtHome
{
    /// <summary>
    /// Component that owns one FreeAtHomeWrapper at a time. The persisted channel list and
    /// connection settings live in the framework property store, and the dictionaries below are
    /// rebuilt from them. Work triggered by lifecycle calls runs on thread-pool tasks, so
    /// InitFreeAtHome, CleanUp and the value handlers can overlap in time.
    /// </summary>
    public class FreeAtHomeComponent : SydefenComponent
    {
        private bool? _lastResult;
        /// <summary>
        /// Set to true at the start of CleanUp and reset to false at the start of InitFreeAtHome,
        /// so it reflects whether a teardown or a setup ran last.
        /// </summary>
        private bool StopRequested = false;
        /// <summary>
        /// Gates the messages that PrintMessageToDebugSp marks verbose-only. It starts false and
        /// changes only when the DebugVerbose shared property receives a boolean.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// Runtime on/off switch for the driver. It starts true, is reloaded from the DriverOnOff
        /// property in AfterLoad and TurnOn, and when false, SpHandler_ValueReceived drops every
        /// incoming value before any lookup.
        /// </summary>
        private bool DriverActivated = true;
        private Dictionary<String, List<FreeAtHomeChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, FreeAtHomeChannel> _mapSpIdToChannel;
        private Dictionary<String, String> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Cache of floor names: system id, then floor id, then display name. GenerateFloorRoomMaps
        /// fills it lazily the first time a floor id is missing, and entries are added but not
        /// replaced.
        /// </summary>
        private Dictionary<String, Dictionary<String, String>> FloorIdMap = new Dictionary<String, Dictionary<String, String>>();
        /// <summary>
        /// Cache of room names: system id, then floor id, then room id, then display name. A room
        /// is found only under the floor id it was listed under in the system structure.
        /// </summary>
        private Dictionary<String, Dictionary<String, Dictionary<String, String>>> RoomIdMap = new Dictionary<String, Dictionary<String, Dictionary<String, String>>>();



        // SP outputs
        private FreeAtHomeWrapper _freeAtHome = null;
        /// <summary>
        /// Text output for status and error messages. PrintMessageToDebugSp is the only writer in
        /// this class.
        /// </summary>
        private SharedProperty _spOutDebug;

        // SP inputs
        private SharedProperty _spInVerbose;
        /// <summary>
        /// Input and output at once: it receives on/off requests through SPHandler_DriverOnOff and
        /// reports the current DriverActivated value after startup.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;

        /// <summary>
        /// Lookup from a channel's numeric ID to the channel, used to walk ParentId links upward.
        /// FillChannelMap clears and rebuilds it, and when two channels share an ID the first one
        /// in the list is kept.
        /// </summary>
        private Dictionary<Int64, FreeAtHomeChannel> _channelsByID = new Dictionary<Int64, FreeAtHomeChannel>();
        /// <summary>
        /// Four-level lookup: system FreeAtHomeId, then device, then device channel, then output
        /// datapoint FreeAtHomeId, ending at the OUTPUT channel. UpdateDp resolves incoming values
        /// through it, so values for datapoints missing from this tree are ignored.
        /// </summary>
        private Dictionary<String, Dictionary<String, Dictionary<String, Dictionary<String, FreeAtHomeChannel>>>> _channelsByIDHierarchie = new Dictionary<String, Dictionary<String, Dictionary<String, Dictionary<String, FreeAtHomeChannel>>>>();
        /// <summary>
        /// Reports whether the API connection is up; CleanUp sends null so the state reads as
        /// unknown, neither true nor false.
        /// </summary>
        private SharedProperty _spOutConnectionState = null;
        /// <summary>
        /// Reports whether the websocket event stream is connected; it is cleared to null in
        /// CleanUp like the connection state.
        /// </summary>
        private SharedProperty _spOutWebsocketState = null;



        #region accessors



        /// <summary>
        /// Configured channel tree, stored in the property store under "Channels". The getter
        /// casts, so a stored value of another type throws InvalidCastException here.
        /// </summary>
        public FreeAtHomeChannelList _Property_Channels
        {
            get { return (FreeAtHomeChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
   


        /// <summary>
        /// Connection settings under "Connection". InitFreeAtHome reads them when it builds the
        /// wrapper, so a change takes effect with the next initialization.
        /// </summary>
        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Polling interval under the key "CyclicPollingIntervall". This key must match the
        /// AddProperty call and the TriggerValue dispatch exactly, spelling included. The value is
        /// passed to the wrapper's Init.
        /// </summary>
        public int _Property_PollingInterval
        {
            get { return (int)GetValue("CyclicPollingIntervall"); }
            set { SetValue("CyclicPollingIntervall", value); }
        }

        /// <summary>
        /// Persisted driver switch under "DriverOnOff". It is copied into DriverActivated by
        /// AfterLoad, TurnOn and TriggerDriverOnOff.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion


        #region init
        /// <summary>
        /// Registers the four persisted properties with their defaults (empty channel list, driver
        /// off, interval 60, empty connection) and the five fixed shared properties. The base call
        /// comes first so the base class properties exist before these are added.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            base.AddProperty("Channels", typeof(FreeAtHomeChannelList), 0, new FreeAtHomeChannelList());
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);
            base.AddProperty("CyclicPollingIntervall", typeof(int), 0, 60);
            base.AddProperty("Connection", typeof(ConnectionConfig), 0, new ConnectionConfig());

            // The type array lists what the property accepts (a plain bool or a
            // DataPointBooleanValue). Incoming values go to SPHandler_DriverOnOff, which checks
            // that they are boolean.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String), null, true);
            // Verbosity input. Non-boolean values are ignored by SPHandler_DebugVerbose, so
            // Verbose keeps its previous state.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            // Boolean output with no receive handler; _freeAtHome_OnConnection and CleanUp are its
            // only writers.
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
            _spOutWebsocketState = SharedProperties.AddSharedProperty(GetID, "WebsocketState", typeof(bool), null, true);


            // The channel list holds its own reference to the connection config. The same link is
            // refreshed in AfterLoad, TriggerConnection and TriggerChannelsChanged because either
            // object can be replaced later.
            _Property_Channels._connection = _Property_Connection;
        }

        /// <summary>
        /// Runs once every component is on. Network setup is started on a task so this call returns
        /// before the wrapper's Init finishes, and the driver state is published whether or not
        /// setup was started.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated)
            {
                // InitFreeAtHome catches its own exceptions and reports them to the debug output,
                // so a failed connection does not fault this task.
                Task.Factory.StartNew(() =>
                {
                    InitFreeAtHome();
                });
            }

            // Sent after the task is started, so the published state can arrive before the
            // connection exists. Consumers should not read true here as "connected";
            // ConnectionState carries that.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Replaces technical identifiers in a property's display name with localized text and
        /// copies the result onto the live shared property. Only the first branch whose key is a
        /// substring of spName is applied, so at most one identifier is translated per call. The
        /// search runs on spName while the replacement runs on spinf.DisplayName, so a display name
        /// lacking that token is left unchanged.
        /// </summary>
        public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf)
        {
            // Empty name or missing info object: nothing can be looked up or written, so the call
            // ends without touching any property.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // May be null when no property with this internal name exists. The translation still
            // runs, and only the final copy is skipped.
            var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            // Any exception in the chain, such as a null DisplayName making Replace throw, is
            // swallowed. The display name then stays as it was and the copy below decides whether
            // to use it.
            try
            {

                // Translation of RPC Functions

                if (spName.Contains("AL_ABSOLUTE_FAN_SPEED_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_FAN_SPEED_CONTROL", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_FAN_SPEED_CONTROL"));
                else if (spName.Contains("AL_ABSOLUTE_GROUP_VOLUME_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_GROUP_VOLUME_CONTROL", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_GROUP_VOLUME_CONTROL"));
                else if (spName.Contains("AL_ABSOLUTE_SET_VALUE_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_SET_VALUE_CONTROL", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_SET_VALUE_CONTROL"));
                else if (spName.Contains("AL_ABSOLUTE_SET_VALUE_CONTROL_HUE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_SET_VALUE_CONTROL_HUE", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_SET_VALUE_CONTROL_HUE"));
                else if (spName.Contains("AL_ABSOLUTE_SET_VALUE_CONTROL_WHITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_SET_VALUE_CONTROL_WHITE", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_SET_VALUE_CONTROL_WHITE"));
                else if (spName.Contains("AL_ABSOLUTE_VOLUME_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ABSOLUTE_VOLUME_CONTROL", PDRes.GetString("FreeAtHome.AL_ABSOLUTE_VOLUME_CONTROL"));
                else if (spName.Contains("AL_ACTIVE_ENERGY_V64"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTIVE_ENERGY_V64", PDRes.GetString("FreeAtHome.AL_ACTIVE_ENERGY_V64"));
                else if (spName.Contains("AL_ACTUATING_FAN_STAGE_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_FAN_STAGE_COOLING", PDRes.GetString("FreeAtHome.AL_ACTUATING_FAN_STAGE_COOLING"));
                else if (spName.Contains("AL_ACTUATING_FAN_STAGE_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_FAN_STAGE_HEATING", PDRes.GetString("FreeAtHome.AL_ACTUATING_FAN_STAGE_HEATING"));
                else if (spName.Contains("AL_ACTUATING_VALUE_ADD_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_VALUE_ADD_COOLING", PDRes.GetString("FreeAtHome.AL_ACTUATING_VALUE_ADD_COOLING"));
                else if (spName.Contains("AL_ACTUATING_VALUE_ADD_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_VALUE_ADD_HEATING", PDRes.GetString("FreeAtHome.AL_ACTUATING_VALUE_ADD_HEATING"));
                else if (spName.Contains("AL_ACTUATING_VALUE_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_VALUE_COOLING", PDRes.GetString("FreeAtHome.AL_ACTUATING_VALUE_COOLING"));
                else if (spName.Contains("AL_ACTUATING_VALUE_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ACTUATING_VALUE_HEATING", PDRes.GetString("FreeAtHome.AL_ACTUATING_VALUE_HEATING"));
                else if (spName.Contains("AL_ALLOWED_PLAYBACK_ACTIONS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ALLOWED_PLAYBACK_ACTIONS", PDRes.GetString("FreeAtHome.AL_ALLOWED_PLAYBACK_ACTIONS"));
                else if (spName.Contains("AL_ARMED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ARMED", PDRes.GetString("FreeAtHome.AL_ARMED"));
                else if (spName.Contains("AL_AUX_HEATING_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_AUX_HEATING_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_AUX_HEATING_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_AUX_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_AUX_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_AUX_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_AUX_ON_OFF_RESPONSE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_AUX_ON_OFF_RESPONSE", PDRes.GetString("FreeAtHome.AL_AUX_ON_OFF_RESPONSE"));
                else if (spName.Contains("AL_BATTERY_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BATTERY_POWER", PDRes.GetString("FreeAtHome.AL_BATTERY_POWER"));
                else if (spName.Contains("AL_BATTERY_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BATTERY_STATUS", PDRes.GetString("FreeAtHome.AL_BATTERY_STATUS"));
                else if (spName.Contains("AL_BOOL_VALUE_1"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BOOL_VALUE_1", PDRes.GetString("FreeAtHome.AL_BOOL_VALUE_1"));
                else if (spName.Contains("AL_BOOL_VALUE_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BOOL_VALUE_2", PDRes.GetString("FreeAtHome.AL_BOOL_VALUE_2"));
                else if (spName.Contains("AL_BOOL_VALUE_3"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BOOL_VALUE_3", PDRes.GetString("FreeAtHome.AL_BOOL_VALUE_3"));
                else if (spName.Contains("AL_BOOL_VALUE_4"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BOOL_VALUE_4", PDRes.GetString("FreeAtHome.AL_BOOL_VALUE_4"));
                else if (spName.Contains("AL_BOOST_ENABLE_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BOOST_ENABLE_REQUEST", PDRes.GetString("FreeAtHome.AL_BOOST_ENABLE_REQUEST"));
                else if (spName.Contains("AL_BRIGHTNESS_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BRIGHTNESS_ALARM", PDRes.GetString("FreeAtHome.AL_BRIGHTNESS_ALARM"));
                else if (spName.Contains("AL_BRIGHTNESS_LEVEL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_BRIGHTNESS_LEVEL", PDRes.GetString("FreeAtHome.AL_BRIGHTNESS_LEVEL"));
                else if (spName.Contains("AL_CHANGE_OPERATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CHANGE_OPERATION", PDRes.GetString("FreeAtHome.AL_CHANGE_OPERATION"));
                else if (spName.Contains("AL_CO_ALARM_ACTIVE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CO_ALARM_ACTIVE", PDRes.GetString("FreeAtHome.AL_CO_ALARM_ACTIVE"));
                else if (spName.Contains("AL_COLOR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COLOR", PDRes.GetString("FreeAtHome.AL_COLOR"));
                else if (spName.Contains("AL_COLOR_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COLOR_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_COLOR_TEMPERATURE"));
                else if (spName.Contains("AL_COMFORT_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COMFORT_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_COMFORT_TEMPERATURE"));
                else if (spName.Contains("AL_CONSISTENCY_TAG"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CONSISTENCY_TAG", PDRes.GetString("FreeAtHome.AL_CONSISTENCY_TAG"));
                else if (spName.Contains("AL_CONSUMED_ENERGY_TODAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CONSUMED_ENERGY_TODAY", PDRes.GetString("FreeAtHome.AL_CONSUMED_ENERGY_TODAY"));
                else if (spName.Contains("AL_CONTROLLER_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CONTROLLER_ON_OFF", PDRes.GetString("FreeAtHome.AL_CONTROLLER_ON_OFF"));
                else if (spName.Contains("AL_CONTROLLER_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CONTROLLER_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_CONTROLLER_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_COOLING_ACTIVE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COOLING_ACTIVE", PDRes.GetString("FreeAtHome.AL_COOLING_ACTIVE"));
                else if (spName.Contains("AL_COOLING_DEMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COOLING_DEMAND", PDRes.GetString("FreeAtHome.AL_COOLING_DEMAND"));
                else if (spName.Contains("AL_COOLING_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_COOLING_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_COOLING_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"));
                else if (spName.Contains("AL_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE"));
                else if (spName.Contains("AL_CURRENT_TEMPERATURE_APPLIANCE_1"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CURRENT_TEMPERATURE_APPLIANCE_1", PDRes.GetString("FreeAtHome.AL_CURRENT_TEMPERATURE_APPLIANCE_1"));
                else if (spName.Contains("AL_CURRENT_TEMPERATURE_APPLIANCE_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CURRENT_TEMPERATURE_APPLIANCE_2", PDRes.GetString("FreeAtHome.AL_CURRENT_TEMPERATURE_APPLIANCE_2"));
                else if (spName.Contains("AL_CYCLIC_SLEEP_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_CYCLIC_SLEEP_TIME", PDRes.GetString("FreeAtHome.AL_CYCLIC_SLEEP_TIME"));
                else if (spName.Contains("AL_DATE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DATE", PDRes.GetString("FreeAtHome.AL_DATE"));
                else if (spName.Contains("AL_DEDICATED_STOP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DEDICATED_STOP", PDRes.GetString("FreeAtHome.AL_DEDICATED_STOP"));
                else if (spName.Contains("AL_DELAYED_START_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DELAYED_START_TIME", PDRes.GetString("FreeAtHome.AL_DELAYED_START_TIME"));
                else if (spName.Contains("AL_DETECTOR_PAIRING_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DETECTOR_PAIRING_MODE", PDRes.GetString("FreeAtHome.AL_DETECTOR_PAIRING_MODE"));
                else if (spName.Contains("AL_DISARM_COUNTER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DISARM_COUNTER", PDRes.GetString("FreeAtHome.AL_DISARM_COUNTER"));
                else if (spName.Contains("AL_DISARM_SYSTEM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DISARM_SYSTEM", PDRes.GetString("FreeAtHome.AL_DISARM_SYSTEM"));
                else if (spName.Contains("AL_DOMUS_DISARM_DELAY_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_DISARM_DELAY_TIME", PDRes.GetString("FreeAtHome.AL_DOMUS_DISARM_DELAY_TIME"));
                else if (spName.Contains("AL_DOMUS_IM_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_ALARM", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_ALARM"));
                else if (spName.Contains("AL_DOMUS_IM_ALARM_FEEDBACK"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_ALARM_FEEDBACK", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_ALARM_FEEDBACK"));
                else if (spName.Contains("AL_DOMUS_IM_REMOTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_REMOTE", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_REMOTE"));
                else if (spName.Contains("AL_DOMUS_IM_REMOTE_FEEDBACK"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_REMOTE_FEEDBACK", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_REMOTE_FEEDBACK"));
                else if (spName.Contains("AL_DOMUS_IM_SAFETY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_SAFETY", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_SAFETY"));
                else if (spName.Contains("AL_DOMUS_IM_SAFETY_FEEDBACK"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_SAFETY_FEEDBACK", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_SAFETY_FEEDBACK"));
                else if (spName.Contains("AL_DOMUS_IM_SIREN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_IM_SIREN", PDRes.GetString("FreeAtHome.AL_DOMUS_IM_SIREN"));
                else if (spName.Contains("AL_DOMUS_KEY_INFO"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_KEY_INFO", PDRes.GetString("FreeAtHome.AL_DOMUS_KEY_INFO"));
                else if (spName.Contains("AL_DOMUS_REMOTE_TRIGGER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_REMOTE_TRIGGER", PDRes.GetString("FreeAtHome.AL_DOMUS_REMOTE_TRIGGER"));
                else if (spName.Contains("AL_DOMUS_SIGNAL_STRENGTH"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_SIGNAL_STRENGTH", PDRes.GetString("FreeAtHome.AL_DOMUS_SIGNAL_STRENGTH"));
                else if (spName.Contains("AL_DOMUS_ZONE_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOMUS_ZONE_CONTROL", PDRes.GetString("FreeAtHome.AL_DOMUS_ZONE_CONTROL"));
                else if (spName.Contains("AL_DOOR_OPENER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_DOOR_OPENER", PDRes.GetString("FreeAtHome.AL_DOOR_OPENER"));
                else if (spName.Contains("AL_ECO_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ECO_ON_OFF", PDRes.GetString("FreeAtHome.AL_ECO_ON_OFF"));
                else if (spName.Contains("AL_ECO_ON_OFF_INDICATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ECO_ON_OFF_INDICATION", PDRes.GetString("FreeAtHome.AL_ECO_ON_OFF_INDICATION"));
                else if (spName.Contains("AL_EMERGENCY_HEATING_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_EMERGENCY_HEATING_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_EMERGENCY_HEATING_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_ENABLE_CONFIGURATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ENABLE_CONFIGURATION", PDRes.GetString("FreeAtHome.AL_ENABLE_CONFIGURATION"));
                else if (spName.Contains("AL_EXTENDED_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_EXTENDED_STATUS", PDRes.GetString("FreeAtHome.AL_EXTENDED_STATUS"));
                else if (spName.Contains("AL_EXTENDED_STATUS_US"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_EXTENDED_STATUS_US", PDRes.GetString("FreeAtHome.AL_EXTENDED_STATUS_US"));
                else if (spName.Contains("AL_FAN_COIL_LEVEL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FAN_COIL_LEVEL", PDRes.GetString("FreeAtHome.AL_FAN_COIL_LEVEL"));
                else if (spName.Contains("AL_FAN_MANUAL_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FAN_MANUAL_ON_OFF", PDRes.GetString("FreeAtHome.AL_FAN_MANUAL_ON_OFF"));
                else if (spName.Contains("AL_FAN_MANUAL_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FAN_MANUAL_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_FAN_MANUAL_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_FAN_STAGE_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FAN_STAGE_REQUEST", PDRes.GetString("FreeAtHome.AL_FAN_STAGE_REQUEST"));
                else if (spName.Contains("AL_FIRE_ALARM_ACTIVE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FIRE_ALARM_ACTIVE", PDRes.GetString("FreeAtHome.AL_FIRE_ALARM_ACTIVE"));
                else if (spName.Contains("AL_FORCED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FORCED", PDRes.GetString("FreeAtHome.AL_FORCED"));
                else if (spName.Contains("AL_FORCED_UP_DOWN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FORCED_UP_DOWN", PDRes.GetString("FreeAtHome.AL_FORCED_UP_DOWN"));
                else if (spName.Contains("AL_FROST_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_FROST_ALARM", PDRes.GetString("FreeAtHome.AL_FROST_ALARM"));
                else if (spName.Contains("AL_GROUP_MEMBERSHIP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_GROUP_MEMBERSHIP", PDRes.GetString("FreeAtHome.AL_GROUP_MEMBERSHIP"));
                else if (spName.Contains("AL_HEARTBEAT_DELAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEARTBEAT_DELAY", PDRes.GetString("FreeAtHome.AL_HEARTBEAT_DELAY"));
                else if (spName.Contains("AL_HEATING_ACTIVE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEATING_ACTIVE", PDRes.GetString("FreeAtHome.AL_HEATING_ACTIVE"));
                else if (spName.Contains("AL_HEATING_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEATING_COOLING", PDRes.GetString("FreeAtHome.AL_HEATING_COOLING"));
                else if (spName.Contains("AL_HEATING_COOLING_DOMUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEATING_COOLING_DOMUS", PDRes.GetString("FreeAtHome.AL_HEATING_COOLING_DOMUS"));
                else if (spName.Contains("AL_HEATING_DEMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEATING_DEMAND", PDRes.GetString("FreeAtHome.AL_HEATING_DEMAND"));
                else if (spName.Contains("AL_HEATING_ON_OFF_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HEATING_ON_OFF_REQUEST", PDRes.GetString("FreeAtHome.AL_HEATING_ON_OFF_REQUEST"));
                else if (spName.Contains("AL_HOME_POWER_CONSUMPTION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HOME_POWER_CONSUMPTION", PDRes.GetString("FreeAtHome.AL_HOME_POWER_CONSUMPTION"));
                else if (spName.Contains("AL_HSV"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HSV", PDRes.GetString("FreeAtHome.AL_HSV"));
                else if (spName.Contains("AL_HUMIDITY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_HUMIDITY", PDRes.GetString("FreeAtHome.AL_HUMIDITY"));
                else if (spName.Contains("AL_IGNORE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_IGNORE", PDRes.GetString("FreeAtHome.AL_IGNORE"));
                else if (spName.Contains("AL_INFO_ABSOLUTE_FAN_SPEED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ABSOLUTE_FAN_SPEED", PDRes.GetString("FreeAtHome.AL_INFO_ABSOLUTE_FAN_SPEED"));
                else if (spName.Contains("AL_INFO_ABSOLUTE_GROUP_VOLUME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ABSOLUTE_GROUP_VOLUME", PDRes.GetString("FreeAtHome.AL_INFO_ABSOLUTE_GROUP_VOLUME"));
                else if (spName.Contains("AL_INFO_ABSOLUTE_SET_POINT_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ABSOLUTE_SET_POINT_REQUEST", PDRes.GetString("FreeAtHome.AL_INFO_ABSOLUTE_SET_POINT_REQUEST"));
                else if (spName.Contains("AL_INFO_ACTUAL_DIMMING_VALUE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ACTUAL_DIMMING_VALUE", PDRes.GetString("FreeAtHome.AL_INFO_ACTUAL_DIMMING_VALUE"));
                else if (spName.Contains("AL_INFO_ACTUAL_VOLUME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ACTUAL_VOLUME", PDRes.GetString("FreeAtHome.AL_INFO_ACTUAL_VOLUME"));
                else if (spName.Contains("AL_INFO_ACTUATING_VALUE_ADD_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ACTUATING_VALUE_ADD_COOLING", PDRes.GetString("FreeAtHome.AL_INFO_ACTUATING_VALUE_ADD_COOLING"));
                else if (spName.Contains("AL_INFO_ACTUATING_VALUE_ADD_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ACTUATING_VALUE_ADD_HEATING", PDRes.GetString("FreeAtHome.AL_INFO_ACTUATING_VALUE_ADD_HEATING"));
                else if (spName.Contains("AL_INFO_ALBUM_COVER_URL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ALBUM_COVER_URL", PDRes.GetString("FreeAtHome.AL_INFO_ALBUM_COVER_URL"));
                else if (spName.Contains("AL_INFO_BOOST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_BOOST", PDRes.GetString("FreeAtHome.AL_INFO_BOOST"));
                else if (spName.Contains("AL_INFO_CAR_RANGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CAR_RANGE", PDRes.GetString("FreeAtHome.AL_INFO_CAR_RANGE"));
                else if (spName.Contains("AL_INFO_CHARGING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CHARGING", PDRes.GetString("FreeAtHome.AL_INFO_CHARGING"));
                else if (spName.Contains("AL_INFO_CHARGING_ENABLED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CHARGING_ENABLED", PDRes.GetString("FreeAtHome.AL_INFO_CHARGING_ENABLED"));
                else if (spName.Contains("AL_INFO_CO"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CO", PDRes.GetString("FreeAtHome.AL_INFO_CO"));
                else if (spName.Contains("AL_INFO_CO_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CO_2", PDRes.GetString("FreeAtHome.AL_INFO_CO_2"));
                else if (spName.Contains("AL_INFO_COLOR_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_COLOR_MODE", PDRes.GetString("FreeAtHome.AL_INFO_COLOR_MODE"));
                else if (spName.Contains("AL_INFO_COLOR_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_COLOR_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_INFO_COLOR_TEMPERATURE"));
                else if (spName.Contains("AL_INFO_CONFIGURATION_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CONFIGURATION_STATUS", PDRes.GetString("FreeAtHome.AL_INFO_CONFIGURATION_STATUS"));
                else if (spName.Contains("AL_INFO_COOLING_DEMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_COOLING_DEMAND", PDRes.GetString("FreeAtHome.AL_INFO_COOLING_DEMAND"));
                else if (spName.Contains("AL_INFO_CURRENT_BATTERY_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_BATTERY_POWER", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_BATTERY_POWER"));
                else if (spName.Contains("AL_INFO_CURRENT_HOME_POWER_CONSUMPTION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_HOME_POWER_CONSUMPTION", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_HOME_POWER_CONSUMPTION"));
                else if (spName.Contains("AL_INFO_CURRENT_INVERTER_OUTPUT_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_INVERTER_OUTPUT_POWER", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_INVERTER_OUTPUT_POWER"));
                else if (spName.Contains("AL_INFO_CURRENT_MEDIA_SOURCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_MEDIA_SOURCE", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_MEDIA_SOURCE"));
                else if (spName.Contains("AL_INFO_CURRENT_POWER_TO_GRID"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_POWER_TO_GRID", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_POWER_TO_GRID"));
                else if (spName.Contains("AL_INFO_CURRENT_SOLAR_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_CURRENT_SOLAR_POWER", PDRes.GetString("FreeAtHome.AL_INFO_CURRENT_SOLAR_POWER"));
                else if (spName.Contains("AL_INFO_DELAYED_START_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_DELAYED_START_TIME", PDRes.GetString("FreeAtHome.AL_INFO_DELAYED_START_TIME"));
                else if (spName.Contains("AL_INFO_DETECTOR_PAIRING_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_DETECTOR_PAIRING_MODE", PDRes.GetString("FreeAtHome.AL_INFO_DETECTOR_PAIRING_MODE"));
                else if (spName.Contains("AL_INFO_DOOR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_DOOR", PDRes.GetString("FreeAtHome.AL_INFO_DOOR"));
                else if (spName.Contains("AL_INFO_DOOR_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_DOOR_ALARM", PDRes.GetString("FreeAtHome.AL_INFO_DOOR_ALARM"));
                else if (spName.Contains("AL_INFO_ENERGY_TRANSMITTED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ENERGY_TRANSMITTED", PDRes.GetString("FreeAtHome.AL_INFO_ENERGY_TRANSMITTED"));
                else if (spName.Contains("AL_INFO_ERROR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ERROR", PDRes.GetString("FreeAtHome.AL_INFO_ERROR"));
                else if (spName.Contains("AL_INFO_ERROR_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ERROR_STATUS", PDRes.GetString("FreeAtHome.AL_INFO_ERROR_STATUS"));
                else if (spName.Contains("AL_INFO_FAN_ACTUATING_STAGE_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FAN_ACTUATING_STAGE_COOLING", PDRes.GetString("FreeAtHome.AL_INFO_FAN_ACTUATING_STAGE_COOLING"));
                else if (spName.Contains("AL_INFO_FAN_ACTUATING_STAGE_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FAN_ACTUATING_STAGE_HEATING", PDRes.GetString("FreeAtHome.AL_INFO_FAN_ACTUATING_STAGE_HEATING"));
                else if (spName.Contains("AL_INFO_FAN_MANUAL_ON_OFF_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FAN_MANUAL_ON_OFF_COOLING", PDRes.GetString("FreeAtHome.AL_INFO_FAN_MANUAL_ON_OFF_COOLING"));
                else if (spName.Contains("AL_INFO_FAN_MANUAL_ON_OFF_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FAN_MANUAL_ON_OFF_HEATING", PDRes.GetString("FreeAtHome.AL_INFO_FAN_MANUAL_ON_OFF_HEATING"));
                else if (spName.Contains("AL_INFO_FINISH_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FINISH_TIME", PDRes.GetString("FreeAtHome.AL_INFO_FINISH_TIME"));
                else if (spName.Contains("AL_INFO_FORCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_FORCE", PDRes.GetString("FreeAtHome.AL_INFO_FORCE"));
                else if (spName.Contains("AL_INFO_GROUP_MEMBERSHIP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_GROUP_MEMBERSHIP", PDRes.GetString("FreeAtHome.AL_INFO_GROUP_MEMBERSHIP"));
                else if (spName.Contains("AL_INFO_GROUP_TIMER_CONTROL_8"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_GROUP_TIMER_CONTROL_8", PDRes.GetString("FreeAtHome.AL_INFO_GROUP_TIMER_CONTROL_8"));
                else if (spName.Contains("AL_INFO_HEARTBEAT_DELAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_HEARTBEAT_DELAY", PDRes.GetString("FreeAtHome.AL_INFO_HEARTBEAT_DELAY"));
                else if (spName.Contains("AL_INFO_HEATING_DEMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_HEATING_DEMAND", PDRes.GetString("FreeAtHome.AL_INFO_HEATING_DEMAND"));
                else if (spName.Contains("AL_INFO_HSV"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_HSV", PDRes.GetString("FreeAtHome.AL_INFO_HSV"));
                else if (spName.Contains("AL_INFO_INSTALLED_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_INSTALLED_POWER", PDRes.GetString("FreeAtHome.AL_INFO_INSTALLED_POWER"));
                else if (spName.Contains("AL_INFO_INTRUSION_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_INTRUSION_ALARM", PDRes.GetString("FreeAtHome.AL_INFO_INTRUSION_ALARM"));
                else if (spName.Contains("AL_INFO_LIMIT_FOR_CHARGER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_LIMIT_FOR_CHARGER", PDRes.GetString("FreeAtHome.AL_INFO_LIMIT_FOR_CHARGER"));
                else if (spName.Contains("AL_INFO_LIMIT_FOR_CHARGER_GROUP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_LIMIT_FOR_CHARGER_GROUP", PDRes.GetString("FreeAtHome.AL_INFO_LIMIT_FOR_CHARGER_GROUP"));
                else if (spName.Contains("AL_INFO_LOCAL_TIMER_CONTROL_8"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_LOCAL_TIMER_CONTROL_8", PDRes.GetString("FreeAtHome.AL_INFO_LOCAL_TIMER_CONTROL_8"));
                else if (spName.Contains("AL_INFO_LOCK_UNLOCK_COMMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_LOCK_UNLOCK_COMMAND", PDRes.GetString("FreeAtHome.AL_INFO_LOCK_UNLOCK_COMMAND"));
                else if (spName.Contains("AL_INFO_LOCKED_SENSOR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_LOCKED_SENSOR", PDRes.GetString("FreeAtHome.AL_INFO_LOCKED_SENSOR"));
                else if (spName.Contains("AL_INFO_MEDIA_CURRENT_ITEM_METADATA"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_MEDIA_CURRENT_ITEM_METADATA", PDRes.GetString("FreeAtHome.AL_INFO_MEDIA_CURRENT_ITEM_METADATA"));
                else if (spName.Contains("AL_INFO_MOVE_UP_DOWN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_MOVE_UP_DOWN", PDRes.GetString("FreeAtHome.AL_INFO_MOVE_UP_DOWN"));
                else if (spName.Contains("AL_INFO_MUTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_MUTE", PDRes.GetString("FreeAtHome.AL_INFO_MUTE"));
                else if (spName.Contains("AL_INFO_NO_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_NO_2", PDRes.GetString("FreeAtHome.AL_INFO_NO_2"));
                else if (spName.Contains("AL_INFO_O_3"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_O_3", PDRes.GetString("FreeAtHome.AL_INFO_O_3"));
                else if (spName.Contains("AL_INFO_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_ON_OFF", PDRes.GetString("FreeAtHome.AL_INFO_ON_OFF"));
                else if (spName.Contains("AL_INFO_OPERATION_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_OPERATION_MODE", PDRes.GetString("FreeAtHome.AL_INFO_OPERATION_MODE"));
                else if (spName.Contains("AL_INFO_PLAYING_FAVORITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_PLAYING_FAVORITE", PDRes.GetString("FreeAtHome.AL_INFO_PLAYING_FAVORITE"));
                else if (spName.Contains("AL_INFO_PM_10"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_PM_10", PDRes.GetString("FreeAtHome.AL_INFO_PM_10"));
                else if (spName.Contains("AL_INFO_PM_2_5"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_PM_2_5", PDRes.GetString("FreeAtHome.AL_INFO_PM_2_5"));
                else if (spName.Contains("AL_INFO_PRESSURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_PRESSURE", PDRes.GetString("FreeAtHome.AL_INFO_PRESSURE"));
                else if (spName.Contains("AL_INFO_PROGRAM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_PROGRAM", PDRes.GetString("FreeAtHome.AL_INFO_PROGRAM"));
                else if (spName.Contains("AL_INFO_REMAINING_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_REMAINING_TIME", PDRes.GetString("FreeAtHome.AL_INFO_REMAINING_TIME"));
                else if (spName.Contains("AL_INFO_REMOTE_START_ENABLED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_REMOTE_START_ENABLED", PDRes.GetString("FreeAtHome.AL_INFO_REMOTE_START_ENABLED"));
                else if (spName.Contains("AL_INFO_RGB"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_RGB", PDRes.GetString("FreeAtHome.AL_INFO_RGB"));
                else if (spName.Contains("AL_INFO_SAFETY_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_SAFETY_ALARM", PDRes.GetString("FreeAtHome.AL_INFO_SAFETY_ALARM"));
                else if (spName.Contains("AL_INFO_START_OF_CHARGING_SESSION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_START_OF_CHARGING_SESSION", PDRes.GetString("FreeAtHome.AL_INFO_START_OF_CHARGING_SESSION"));
                else if (spName.Contains("AL_INFO_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_STATUS", PDRes.GetString("FreeAtHome.AL_INFO_STATUS"));
                else if (spName.Contains("AL_INFO_STATUS_CHANGED_TIME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_STATUS_CHANGED_TIME", PDRes.GetString("FreeAtHome.AL_INFO_STATUS_CHANGED_TIME"));
                else if (spName.Contains("AL_INFO_SWING_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_SWING_MODE", PDRes.GetString("FreeAtHome.AL_INFO_SWING_MODE"));
                else if (spName.Contains("AL_INFO_SWITCH_ENTITY_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_SWITCH_ENTITY_ON_OFF", PDRes.GetString("FreeAtHome.AL_INFO_SWITCH_ENTITY_ON_OFF"));
                else if (spName.Contains("AL_INFO_SWITCH_SUPERCOOL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_SWITCH_SUPERCOOL", PDRes.GetString("FreeAtHome.AL_INFO_SWITCH_SUPERCOOL"));
                else if (spName.Contains("AL_INFO_SWITCH_SUPERFREEZE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_SWITCH_SUPERFREEZE", PDRes.GetString("FreeAtHome.AL_INFO_SWITCH_SUPERFREEZE"));
                else if (spName.Contains("AL_INFO_TIMED_MOVEMENT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_TIMED_MOVEMENT", PDRes.GetString("FreeAtHome.AL_INFO_TIMED_MOVEMENT"));
                else if (spName.Contains("AL_INFO_TOTAL_ENERGY_FROM_GRID"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_TOTAL_ENERGY_FROM_GRID", PDRes.GetString("FreeAtHome.AL_INFO_TOTAL_ENERGY_FROM_GRID"));
                else if (spName.Contains("AL_INFO_TOTAL_ENERGY_TO_GRID"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_TOTAL_ENERGY_TO_GRID", PDRes.GetString("FreeAtHome.AL_INFO_TOTAL_ENERGY_TO_GRID"));
                else if (spName.Contains("AL_INFO_VALUE_COOLING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_VALUE_COOLING", PDRes.GetString("FreeAtHome.AL_INFO_VALUE_COOLING"));
                else if (spName.Contains("AL_INFO_VALUE_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_VALUE_HEATING", PDRes.GetString("FreeAtHome.AL_INFO_VALUE_HEATING"));
                else if (spName.Contains("AL_INFO_VALUE_WHITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_VALUE_WHITE", PDRes.GetString("FreeAtHome.AL_INFO_VALUE_WHITE"));
                else if (spName.Contains("AL_INFO_VERBOSE_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_VERBOSE_STATUS", PDRes.GetString("FreeAtHome.AL_INFO_VERBOSE_STATUS"));
                else if (spName.Contains("AL_INFO_WALLBOX_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INFO_WALLBOX_STATUS", PDRes.GetString("FreeAtHome.AL_INFO_WALLBOX_STATUS"));
                else if (spName.Contains("AL_INJECTED_ENERGY_TODAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INJECTED_ENERGY_TODAY", PDRes.GetString("FreeAtHome.AL_INJECTED_ENERGY_TODAY"));
                else if (spName.Contains("AL_INVERTER_OUTPUT_POWER"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_INVERTER_OUTPUT_POWER", PDRes.GetString("FreeAtHome.AL_INVERTER_OUTPUT_POWER"));
                else if (spName.Contains("AL_LOCATOR_BEEP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_LOCATOR_BEEP", PDRes.GetString("FreeAtHome.AL_LOCATOR_BEEP"));
                else if (spName.Contains("AL_LOCK_SENSOR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_LOCK_SENSOR", PDRes.GetString("FreeAtHome.AL_LOCK_SENSOR"));
                else if (spName.Contains("AL_LOCK_UNLOCK_COMMAND"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_LOCK_UNLOCK_COMMAND", PDRes.GetString("FreeAtHome.AL_LOCK_UNLOCK_COMMAND"));
                else if (spName.Contains("AL_MEASURED_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEASURED_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_MEASURED_TEMPERATURE"));
                else if (spName.Contains("AL_MEASURED_TEMPERATURE_1"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEASURED_TEMPERATURE_1", PDRes.GetString("FreeAtHome.AL_MEASURED_TEMPERATURE_1"));
                else if (spName.Contains("AL_MEASURED_TEMPERATURE_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEASURED_TEMPERATURE_2", PDRes.GetString("FreeAtHome.AL_MEASURED_TEMPERATURE_2"));
                else if (spName.Contains("AL_MEASURED_TEMPERATURE_3"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEASURED_TEMPERATURE_3", PDRes.GetString("FreeAtHome.AL_MEASURED_TEMPERATURE_3"));
                else if (spName.Contains("AL_MEASURED_TEMPERATURE_4"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEASURED_TEMPERATURE_4", PDRes.GetString("FreeAtHome.AL_MEASURED_TEMPERATURE_4"));
                else if (spName.Contains("AL_MEDIA_MUTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_MUTE", PDRes.GetString("FreeAtHome.AL_MEDIA_MUTE"));
                else if (spName.Contains("AL_MEDIA_NEXT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_NEXT", PDRes.GetString("FreeAtHome.AL_MEDIA_NEXT"));
                else if (spName.Contains("AL_MEDIA_PAUSE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_PAUSE", PDRes.GetString("FreeAtHome.AL_MEDIA_PAUSE"));
                else if (spName.Contains("AL_MEDIA_PLAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_PLAY", PDRes.GetString("FreeAtHome.AL_MEDIA_PLAY"));
                else if (spName.Contains("AL_MEDIA_PLAY_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_PLAY_MODE", PDRes.GetString("FreeAtHome.AL_MEDIA_PLAY_MODE"));
                else if (spName.Contains("AL_MEDIA_PREVIOUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MEDIA_PREVIOUS", PDRes.GetString("FreeAtHome.AL_MEDIA_PREVIOUS"));
                else if (spName.Contains("AL_MESSAGE_CENTER_NOTIFICATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MESSAGE_CENTER_NOTIFICATION", PDRes.GetString("FreeAtHome.AL_MESSAGE_CENTER_NOTIFICATION"));
                else if (spName.Contains("AL_MOVE_UP_DOWN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MOVE_UP_DOWN", PDRes.GetString("FreeAtHome.AL_MOVE_UP_DOWN"));
                else if (spName.Contains("AL_MOVEMENT_DETECTOR_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_MOVEMENT_DETECTOR_STATUS", PDRes.GetString("FreeAtHome.AL_MOVEMENT_DETECTOR_STATUS"));
                else if (spName.Contains("AL_NIGHT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_NIGHT", PDRes.GetString("FreeAtHome.AL_NIGHT"));
                else if (spName.Contains("AL_NIGHT_ACTUATOR_FOR_SYSAP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_NIGHT_ACTUATOR_FOR_SYSAP", PDRes.GetString("FreeAtHome.AL_NIGHT_ACTUATOR_FOR_SYSAP"));
                else if (spName.Contains("AL_NOTIFICATION_FLAGS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_NOTIFICATION_FLAGS", PDRes.GetString("FreeAtHome.AL_NOTIFICATION_FLAGS"));
                else if (spName.Contains("AL_NOTIFICATION_METER_COMMUNICATION_ERROR_WARNING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_NOTIFICATION_METER_COMMUNICATION_ERROR_WARNING", PDRes.GetString("FreeAtHome.AL_NOTIFICATION_METER_COMMUNICATION_ERROR_WARNING"));
                else if (spName.Contains("AL_NOTIFICATION_RUN_STANDALONE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_NOTIFICATION_RUN_STANDALONE", PDRes.GetString("FreeAtHome.AL_NOTIFICATION_RUN_STANDALONE"));
                else if (spName.Contains("AL_OUTDOOR_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_OUTDOOR_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_OUTDOOR_TEMPERATURE"));
                else if (spName.Contains("AL_PAUSE_RESUME"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PAUSE_RESUME", PDRes.GetString("FreeAtHome.AL_PAUSE_RESUME"));
                else if (spName.Contains("AL_PLAY_FAVORITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PLAY_FAVORITE", PDRes.GetString("FreeAtHome.AL_PLAY_FAVORITE"));
                else if (spName.Contains("AL_PLAY_NEXT_FAVORITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PLAY_NEXT_FAVORITE", PDRes.GetString("FreeAtHome.AL_PLAY_NEXT_FAVORITE"));
                else if (spName.Contains("AL_PLAYBACK_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PLAYBACK_STATUS", PDRes.GetString("FreeAtHome.AL_PLAYBACK_STATUS"));
                else if (spName.Contains("AL_POWER_TO_GRID"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_POWER_TO_GRID", PDRes.GetString("FreeAtHome.AL_POWER_TO_GRID"));
                else if (spName.Contains("AL_PROXY_1_BYTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PROXY_1_BYTE", PDRes.GetString("FreeAtHome.AL_PROXY_1_BYTE"));
                else if (spName.Contains("AL_PROXY_1_TO_6_BIT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PROXY_1_TO_6_BIT", PDRes.GetString("FreeAtHome.AL_PROXY_1_TO_6_BIT"));
                else if (spName.Contains("AL_PROXY_2_BYTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PROXY_2_BYTE", PDRes.GetString("FreeAtHome.AL_PROXY_2_BYTE"));
                else if (spName.Contains("AL_PROXY_4_BYTE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PROXY_4_BYTE", PDRes.GetString("FreeAtHome.AL_PROXY_4_BYTE"));
                else if (spName.Contains("AL_PURCHASED_ENERGY_TODAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_PURCHASED_ENERGY_TODAY", PDRes.GetString("FreeAtHome.AL_PURCHASED_ENERGY_TODAY"));
                else if (spName.Contains("AL_RAIN_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RAIN_ALARM", PDRes.GetString("FreeAtHome.AL_RAIN_ALARM"));
                else if (spName.Contains("AL_RAIN_SENSOR_ACTIVATION_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RAIN_SENSOR_ACTIVATION_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_RAIN_SENSOR_ACTIVATION_PERCENTAGE"));
                else if (spName.Contains("AL_RAIN_SENSOR_FREQUENCY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RAIN_SENSOR_FREQUENCY", PDRes.GetString("FreeAtHome.AL_RAIN_SENSOR_FREQUENCY"));
                else if (spName.Contains("AL_RELATIVE_FAN_SPEED_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RELATIVE_FAN_SPEED_CONTROL", PDRes.GetString("FreeAtHome.AL_RELATIVE_FAN_SPEED_CONTROL"));
                else if (spName.Contains("AL_RELATIVE_SET_POINT_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RELATIVE_SET_POINT_REQUEST", PDRes.GetString("FreeAtHome.AL_RELATIVE_SET_POINT_REQUEST"));
                else if (spName.Contains("AL_RELATIVE_SET_POINT_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RELATIVE_SET_POINT_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_RELATIVE_SET_POINT_TEMPERATURE"));
                else if (spName.Contains("AL_RELATIVE_SET_VALUE_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RELATIVE_SET_VALUE_CONTROL", PDRes.GetString("FreeAtHome.AL_RELATIVE_SET_VALUE_CONTROL"));
                else if (spName.Contains("AL_RELATIVE_VOLUME_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RELATIVE_VOLUME_CONTROL", PDRes.GetString("FreeAtHome.AL_RELATIVE_VOLUME_CONTROL"));
                else if (spName.Contains("AL_REMOTE_LOCATE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_REMOTE_LOCATE", PDRes.GetString("FreeAtHome.AL_REMOTE_LOCATE"));
                else if (spName.Contains("AL_RESET_ERROR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RESET_ERROR", PDRes.GetString("FreeAtHome.AL_RESET_ERROR"));
                else if (spName.Contains("AL_RESET_OVERLOAD"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RESET_OVERLOAD", PDRes.GetString("FreeAtHome.AL_RESET_OVERLOAD"));
                else if (spName.Contains("AL_RGB"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_RGB", PDRes.GetString("FreeAtHome.AL_RGB"));
                else if (spName.Contains("AL_SATURATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SATURATION", PDRes.GetString("FreeAtHome.AL_SATURATION"));
                else if (spName.Contains("AL_SCALING_VALUE_1"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SCALING_VALUE_1", PDRes.GetString("FreeAtHome.AL_SCALING_VALUE_1"));
                else if (spName.Contains("AL_SCALING_VALUE_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SCALING_VALUE_2", PDRes.GetString("FreeAtHome.AL_SCALING_VALUE_2"));
                else if (spName.Contains("AL_SCALING_VALUE_3"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SCALING_VALUE_3", PDRes.GetString("FreeAtHome.AL_SCALING_VALUE_3"));
                else if (spName.Contains("AL_SCALING_VALUE_4"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SCALING_VALUE_4", PDRes.GetString("FreeAtHome.AL_SCALING_VALUE_4"));
                else if (spName.Contains("AL_SCENE_CONTROL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SCENE_CONTROL", PDRes.GetString("FreeAtHome.AL_SCENE_CONTROL"));
                else if (spName.Contains("AL_SELECT_PROGRAM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SELECT_PROGRAM", PDRes.GetString("FreeAtHome.AL_SELECT_PROGRAM"));
                else if (spName.Contains("AL_SELF_CONSUMPTION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SELF_CONSUMPTION", PDRes.GetString("FreeAtHome.AL_SELF_CONSUMPTION"));
                else if (spName.Contains("AL_SELF_SUFFICIENCY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SELF_SUFFICIENCY", PDRes.GetString("FreeAtHome.AL_SELF_SUFFICIENCY"));
                else if (spName.Contains("AL_SENSOR_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SENSOR_STATUS", PDRes.GetString("FreeAtHome.AL_SENSOR_STATUS"));
                else if (spName.Contains("AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"));
                else if (spName.Contains("AL_SET_ABSOLUTE_POSITION_SLATS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SET_ABSOLUTE_POSITION_SLATS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_SET_ABSOLUTE_POSITION_SLATS_PERCENTAGE"));
                else if (spName.Contains("AL_SET_OPERATING_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SET_OPERATING_MODE", PDRes.GetString("FreeAtHome.AL_SET_OPERATING_MODE"));
                else if (spName.Contains("AL_SET_POINT_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SET_POINT_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_SET_POINT_TEMPERATURE"));
                else if (spName.Contains("AL_SETPOINT_TEMPERATURE_APPLIANCE_1"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SETPOINT_TEMPERATURE_APPLIANCE_1", PDRes.GetString("FreeAtHome.AL_SETPOINT_TEMPERATURE_APPLIANCE_1"));
                else if (spName.Contains("AL_SETPOINT_TEMPERATURE_APPLIANCE_2"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SETPOINT_TEMPERATURE_APPLIANCE_2", PDRes.GetString("FreeAtHome.AL_SETPOINT_TEMPERATURE_APPLIANCE_2"));
                else if (spName.Contains("AL_SMS_TRIGGER_EVENT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SMS_TRIGGER_EVENT", PDRes.GetString("FreeAtHome.AL_SMS_TRIGGER_EVENT"));
                else if (spName.Contains("AL_SOC"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SOC", PDRes.GetString("FreeAtHome.AL_SOC"));
                else if (spName.Contains("AL_SOLAR_ENERGY_TODAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SOLAR_ENERGY_TODAY", PDRes.GetString("FreeAtHome.AL_SOLAR_ENERGY_TODAY"));
                else if (spName.Contains("AL_SOLAR_POWER_PRODUCTION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SOLAR_POWER_PRODUCTION", PDRes.GetString("FreeAtHome.AL_SOLAR_POWER_PRODUCTION"));
                else if (spName.Contains("AL_STANDBY_STATISTICS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STANDBY_STATISTICS", PDRes.GetString("FreeAtHome.AL_STANDBY_STATISTICS"));
                else if (spName.Contains("AL_START_STOP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_START_STOP", PDRes.GetString("FreeAtHome.AL_START_STOP"));
                else if (spName.Contains("AL_STATE_INDICATION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STATE_INDICATION", PDRes.GetString("FreeAtHome.AL_STATE_INDICATION"));
                else if (spName.Contains("AL_STAY_AWAKE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STAY_AWAKE", PDRes.GetString("FreeAtHome.AL_STAY_AWAKE"));
                else if (spName.Contains("AL_STOP_CHARGING_SESSIONS_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STOP_CHARGING_SESSIONS_REQUEST", PDRes.GetString("FreeAtHome.AL_STOP_CHARGING_SESSIONS_REQUEST"));
                else if (spName.Contains("AL_STOP_ENABLE_CHARGING_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STOP_ENABLE_CHARGING_REQUEST", PDRes.GetString("FreeAtHome.AL_STOP_ENABLE_CHARGING_REQUEST"));
                else if (spName.Contains("AL_STOP_STEP_UP_DOWN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_STOP_STEP_UP_DOWN", PDRes.GetString("FreeAtHome.AL_STOP_STEP_UP_DOWN"));
                else if (spName.Contains("AL_SUPPORTED_FEATURES"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SUPPORTED_FEATURES", PDRes.GetString("FreeAtHome.AL_SUPPORTED_FEATURES"));
                else if (spName.Contains("AL_SWITCH_ENTITY_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SWITCH_ENTITY_ON_OFF", PDRes.GetString("FreeAtHome.AL_SWITCH_ENTITY_ON_OFF"));
                else if (spName.Contains("AL_SWITCH_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SWITCH_ON_OFF", PDRes.GetString("FreeAtHome.AL_SWITCH_ON_OFF"));
                else if (spName.Contains("AL_SWITCH_SUPERCOOL"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SWITCH_SUPERCOOL", PDRes.GetString("FreeAtHome.AL_SWITCH_SUPERCOOL"));
                else if (spName.Contains("AL_SWITCH_SUPERFREEZE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SWITCH_SUPERFREEZE", PDRes.GetString("FreeAtHome.AL_SWITCH_SUPERFREEZE"));
                else if (spName.Contains("AL_SWITCH_TEST_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SWITCH_TEST_ALARM", PDRes.GetString("FreeAtHome.AL_SWITCH_TEST_ALARM"));
                else if (spName.Contains("AL_SYSAP_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_SYSAP_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE"));
                else if (spName.Contains("AL_SYSAP_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE", PDRes.GetString("FreeAtHome.AL_SYSAP_CURRENT_ABSOLUTE_POSITION_SLATS_PERCENTAGE"));
                else if (spName.Contains("AL_SYSAP_INFO_ABSOLUTE_FAN_SPEED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_ABSOLUTE_FAN_SPEED", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_ABSOLUTE_FAN_SPEED"));
                else if (spName.Contains("AL_SYSAP_INFO_ACTUAL_DIMMING_VALUE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_ACTUAL_DIMMING_VALUE", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_ACTUAL_DIMMING_VALUE"));
                else if (spName.Contains("AL_SYSAP_INFO_COLOR_MODE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_COLOR_MODE", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_COLOR_MODE"));
                else if (spName.Contains("AL_SYSAP_INFO_COLOR_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_COLOR_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_COLOR_TEMPERATURE"));
                else if (spName.Contains("AL_SYSAP_INFO_ERROR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_ERROR", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_ERROR"));
                else if (spName.Contains("AL_SYSAP_INFO_FORCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_FORCE", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_FORCE"));
                else if (spName.Contains("AL_SYSAP_INFO_HSV"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_HSV", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_HSV"));
                else if (spName.Contains("AL_SYSAP_INFO_MOVE_UP_DOWN"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_MOVE_UP_DOWN", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_MOVE_UP_DOWN"));
                else if (spName.Contains("AL_SYSAP_INFO_ON_OFF"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_ON_OFF", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_ON_OFF"));
                else if (spName.Contains("AL_SYSAP_INFO_RGB"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_RGB", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_RGB"));
                else if (spName.Contains("AL_SYSAP_INFO_VALUE_WHITE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_INFO_VALUE_WHITE", PDRes.GetString("FreeAtHome.AL_SYSAP_INFO_VALUE_WHITE"));
                else if (spName.Contains("AL_SYSAP_PRESENCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_PRESENCE", PDRes.GetString("FreeAtHome.AL_SYSAP_PRESENCE"));
                else if (spName.Contains("AL_SYSAP_TEMPERATURE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSAP_TEMPERATURE", PDRes.GetString("FreeAtHome.AL_SYSAP_TEMPERATURE"));
                else if (spName.Contains("AL_SYSTEM_STATE_DOMUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_SYSTEM_STATE_DOMUS", PDRes.GetString("FreeAtHome.AL_SYSTEM_STATE_DOMUS"));
                else if (spName.Contains("AL_TEST_ALARM_ACTIVE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TEST_ALARM_ACTIVE", PDRes.GetString("FreeAtHome.AL_TEST_ALARM_ACTIVE"));
                else if (spName.Contains("AL_TIME_OF_DAY"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TIME_OF_DAY", PDRes.GetString("FreeAtHome.AL_TIME_OF_DAY"));
                else if (spName.Contains("AL_TIMED_MOVEMENT"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TIMED_MOVEMENT", PDRes.GetString("FreeAtHome.AL_TIMED_MOVEMENT"));
                else if (spName.Contains("AL_TIMED_MOVEMENT_REQUEST"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TIMED_MOVEMENT_REQUEST", PDRes.GetString("FreeAtHome.AL_TIMED_MOVEMENT_REQUEST"));
                else if (spName.Contains("AL_TIMED_PRESENCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TIMED_PRESENCE", PDRes.GetString("FreeAtHome.AL_TIMED_PRESENCE"));
                else if (spName.Contains("AL_TIMED_START_STOP"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_TIMED_START_STOP", PDRes.GetString("FreeAtHome.AL_TIMED_START_STOP"));
                else if (spName.Contains("AL_UNLOCK"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_UNLOCK", PDRes.GetString("FreeAtHome.AL_UNLOCK"));
                else if (spName.Contains("AL_VALID_CURRENT_ABSOLUTE_POSITION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_VALID_CURRENT_ABSOLUTE_POSITION", PDRes.GetString("FreeAtHome.AL_VALID_CURRENT_ABSOLUTE_POSITION"));
                else if (spName.Contains("AL_VALUE_ADDITIONAL_HEATING"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_VALUE_ADDITIONAL_HEATING", PDRes.GetString("FreeAtHome.AL_VALUE_ADDITIONAL_HEATING"));
                else if (spName.Contains("AL_WIND_ALARM"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_WIND_ALARM", PDRes.GetString("FreeAtHome.AL_WIND_ALARM"));
                else if (spName.Contains("AL_WIND_FORCE"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_WIND_FORCE", PDRes.GetString("FreeAtHome.AL_WIND_FORCE"));
                else if (spName.Contains("AL_WIND_SPEED"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_WIND_SPEED", PDRes.GetString("FreeAtHome.AL_WIND_SPEED"));
                else if (spName.Contains("AL_WINDOW_DOOR"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_WINDOW_DOOR", PDRes.GetString("FreeAtHome.AL_WINDOW_DOOR"));
                else if (spName.Contains("AL_WINDOW_DOOR_POSITION"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_WINDOW_DOOR_POSITION", PDRes.GetString("FreeAtHome.AL_WINDOW_DOOR_POSITION"));
                else if (spName.Contains("AL_ZONE_STATUS"))
                    spinf.DisplayName = spinf.DisplayName.Replace("AL_ZONE_STATUS", PDRes.GetString("FreeAtHome.AL_ZONE_STATUS"));
                else if (spName.EndsWith("#SpNameSuffixOnline"))
                {
                    String s = PDRes.GetString("FreeAtHome.SpNameSuffixOnline");
                    // Device online properties are named HierarchicalName + "#SpNameSuffixOnline"
                    // in InitDynamicProperties. Replacing the marker turns, for example, "Lamp
                    // (D7)#SpNameSuffixOnline" into "Lamp (D7)" plus the localized suffix text.
                    // This check comes last, so a name that also contains one of the AL_ keys
                    // takes that branch instead.
                    spinf.DisplayName = spinf.DisplayName.Replace("#SpNameSuffixOnline", PDRes.GetString("FreeAtHome.SpNameSuffixOnline"));
                }
            }
            catch (System.Exception)
            { 
            }

            // The translated name is copied only when the property exists and the text is not null
            // or empty, so a failed translation never blanks an existing display name.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Builds a name from everything before the last underscore of spName, then "#", then the
        /// resource text for resKeySuffix. For example, "Lamp_Online" becomes "Lamp#" followed by
        /// that text. A name without an underscore makes LastIndexOf return -1 and Substring throw;
        /// that is traced, and the unchanged spName is returned.
        /// </summary>
        private static String TranslateDynSpName(String spName, String resKeyMidFix, String resKeySuffix)
        {
            String ret;
            try
            {
                Int32 lastUnderscoreIdx = spName.LastIndexOf("_", StringComparison.Ordinal);
                ret = spName.Substring(0, lastUnderscoreIdx) + "#";
                ret += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = spName;
            }

            return ret;
        }

        /// <summary>
        /// CleanUp is started on a task and the base class is told at once, so the base call does
        /// not wait for the connection to close.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            { 
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Tears the connection down: marks a stop, detaches the debug, error and message handlers,
        /// closes and drops the wrapper, then blanks both state outputs. Failures are written to
        /// the trace at Info level and the rest of the method continues. The elapsed time is logged
        /// from the Environment.TickCount difference in milliseconds, for example 12000 at start
        /// and 12045 at end gives 45ms.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + base.Name);
            int tick = Environment.TickCount;
            try
            {
                StopRequested = true;
                if (_freeAtHome != null)
                {
                    // Detaching before Close keeps debug text and websocket messages raised during
                    // shutdown from reaching this component's handlers.
                    _freeAtHome.OnDebug -= _freeAtHome_OnDebug;
                    _freeAtHome.OnWebSocketError -= _freeAtHome_OnWebSocketError;
                    _freeAtHome.OnWebSocketMessage -= _freeAtHome_OnWebSocketMessage;
                    _freeAtHome.Close();
                    // Dropping the reference means a later SpHandler_ValueReceived call fails on
                    // the null wrapper and is reported through its catch block, until
                    // InitFreeAtHome creates a new one.
                    _freeAtHome = null;
                }

                if (_spOutConnectionState != null)
                {
                    // Null, not false, so consumers can tell "driver stopped" apart from
                    // "connection lost".
                    _spOutConnectionState.SendValue(null);
                }
                if (_spOutWebsocketState != null)
                {
                    _spOutWebsocketState.SendValue(null);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", base.Name, Environment.TickCount - tick));
            // Sent even when the teardown threw, because the catch above does not return.
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

          
        /// <summary>
        /// Creates the per-channel shared properties. INPUT and OUTPUT channels flagged
        /// UseAsDatapoint get a property named by HierarchicalName with the channel's own send and
        /// receive types, all routed to SpHandler_ValueReceived. DEVICE channels flagged
        /// UseAsDatapoint get a send-only boolean online property. SYSTEM and DEVICE_CHANNEL
        /// entries, and anything not flagged, get no property.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (var ch in _Property_Channels.Values)
            {
                if ((ch.ChannelType == ChannelType.INPUT || ch.ChannelType == ChannelType.OUTPUT) &&
                    ch.UseAsDatapoint)
                {
                    // The name must stay equal to HierarchicalName, because
                    // SpHandler_ValueReceived finds the channel by comparing it with the property
                    // name and UpdateDp fetches the property by it.
                    base.SharedProperties.AddSharedProperty(GetID,
                                                            ch.HierarchicalName,
                                                            ch.GetTypeSending(),
                                                            ch.GetTypeReceiving(),
                                                            SpHandler_ValueReceived,
                                                            null,
                                                            false,
                                                            false);
                }
                else if (ch.ChannelType == ChannelType.DEVICE && ch.UseAsDatapoint)
                {
                    // _freeAtHome_OnState looks this property up by rebuilding the name as "system
                    // (id)#floor#room#device (id)#SpNameSuffixOnline". Online updates therefore
                    // reach it only when the device's HierarchicalName has that same form.
                    base.SharedProperties.AddSharedProperty(GetID,
                                                            ch.HierarchicalName + "#" + "SpNameSuffixOnline",
                                                            typeof(bool),
                                                            (Type[])null,
                                                            (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null,
                                                            (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null,
                                                            false,
                                                            false);
                }
            }
        }

        /// <summary>
        /// Restores runtime state after the component is loaded. The maps are rebuilt first so the
        /// ID lookups match the loaded channel list, then properties are re-linked, the driver flag
        /// is taken from the persisted switch, and the connection link is restored.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // update mapping table in case we where loaded from file
            FillChannelMap();

            // Each channel whose Name equals an existing property's internal name takes over that
            // property's SPID. Channels with no such property keep the SPID they already had.
            foreach (var proxy in _Property_Channels.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(proxy.Name);
                if (sp != null)
                {
                    proxy.SPID = sp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;

            _Property_Channels._connection = _Property_Connection;

            RuntimeValuesLoad();
        }

        /// <summary>
        /// Same pattern as SimulationOff: CleanUp runs on a task while base disposal proceeds
        /// without waiting for it.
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
        /// Only reloads the flag; the connection itself is started later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// CleanUp is started on a task before the base turn-off, so the component can be reported
        /// off while the connection is still closing.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }
        #endregion

        #region trigger value

        /// <summary>
        /// The base class gets the first chance to handle the property. Only when it returns false
        /// is the name dispatched to one of the four handlers here. An unknown name keeps the base
        /// result false and whatever message the base wrote.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool Ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!Ret)
            { 
                if (sInternalPropertyName == "Channels")
                {
                    Ret = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    Ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    Ret = TriggerConnection(value, ref errorMessage);
                } 
                else if (sInternalPropertyName == "CyclicPollingIntervall")
                {
                    Ret = Trigger_CyclicPollingIntervall(value, ref errorMessage);
                }
            }
            
            return Ret;
        }

        /// <summary>
        /// Unboxes the value as int. A boxed value of another type, such as a long or a string,
        /// throws InvalidCastException, which is traced and returned through ErrorMessage with
        /// false. The interval reaches the wrapper only through Init, so a running connection keeps
        /// its old interval until the next InitFreeAtHome.
        /// </summary>
        private bool Trigger_CyclicPollingIntervall(Object Value, ref String ErrorMessage)
        {
            Boolean Ret = false;

            try
            {
                _Property_PollingInterval = (int)Value;
                Ret = true;

            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return Ret;
        }

        /// <summary>
        /// Stores the new connection config and points the channel list at it. The running wrapper
        /// was built from the config at Init time, so the new settings are used from the next
        /// InitFreeAtHome.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            Boolean Ret = false;

            try
            {
                _Property_Connection = (ConnectionConfig)Value;

                _Property_Channels._connection = _Property_Connection;

                Ret = true;

            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return Ret;
        }


        /// <summary>
        /// Convert.ToBoolean accepts bools, numbers (non-zero is true) and the strings "True" or
        /// "False" in any case. Other strings throw FormatException and return false. Only the flag
        /// changes here; starting or stopping the connection happens at startup and in
        /// SPHandler_DriverOnOff.
        /// </summary>
        private bool TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            Boolean Ret = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                Ret = true;

            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return Ret;
        }

        /// <summary>
        /// Applies a new channel list from the editor. The shared properties are reconciled first,
        /// then the connection link and the hide-empty flag are set on the stored list, and the ID
        /// maps are rebuilt. The maps are rebuilt even when reconciliation returned false, but not
        /// when the cast or a later step throws.
        /// </summary>
        private bool TriggerChannelsChanged(Object Value, ref String ErrorMessage)
        {
            Boolean Ret = false;

            try
            {
                FreeAtHomeChannelList tmp = (FreeAtHomeChannelList)Value;

                Ret = SetDynamicSharedProperties(tmp);

                _Property_Channels._connection = _Property_Connection;
                _Property_Channels._hideEmptyfunctions = tmp._hideEmptyfunctions;

                // update mapping table
                FillChannelMap();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return Ret;
        }

        /// <summary>
        /// Hands the new and current lists to the trimmer together with the property collection and
        /// the value handler, so it can reconcile the shared properties with the new list. The
        /// result is false only when the trimmer throws; the error is traced but no message goes
        /// back to the caller.
        /// </summary>
        private bool SetDynamicSharedProperties(FreeAtHomeChannelList newList)
        {
            Boolean Ret = true;

            try
            {
                FreeAtHomeChannelSharedPropertyCandidateListTrimmer.Trim(GetID,
                                                                         base.SharedProperties,
                                                                         SpHandler_ValueReceived,
                                                                         newList,
                                                                         _Property_Channels,
                                                                         ComponentCommunicationFacade.Singleton);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                Ret = false;
            }

            return Ret;
        }
        #endregion

        #region value handlers

        /// <summary>
        /// Sends a value written to a channel property to the device. The channel is found by a
        /// linear scan comparing HierarchicalName with the property name, and the first match wins.
        /// From it, ParentId links are followed three levels up (device channel, device, system)
        /// through _channelsByID, and the four FreeAtHomeIds form the datapoint address. Values
        /// arriving while the driver is off, or for unknown names, are dropped without a message.
        /// </summary>
        private void SpHandler_ValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            FreeAtHomeChannel Channel = null;
            foreach (FreeAtHomeChannel ch in this._Property_Channels.Values)
            {
                if (ch.HierarchicalName.Equals(sharedProperty.Name))
                {
                    Channel = ch;
                    break;
                }
            }
            if (Channel == null)
            {
                return;
            }

            try
            {
                bool suc = false;
                String astring;
                String errormessages;
                

                
                String self = null;
                HttpStatusCode stc = default(HttpStatusCode);

                FreeAtHomeChannel parentChannel = null;
                FreeAtHomeChannel parentDevice = null;
                FreeAtHomeChannel parentSysApp = null;

                // Each level is looked up only if the one below it was found. The checks after the
                // block report the lowest missing link, so the debug text names exactly where the
                // chain broke.
                if (_channelsByID.ContainsKey(Channel.ParentId))
                {
                    parentChannel = _channelsByID[Channel.ParentId];
                    if (_channelsByID.ContainsKey(parentChannel.ParentId))
                    {
                        parentDevice = _channelsByID[parentChannel.ParentId];
                        if (_channelsByID.ContainsKey(parentDevice.ParentId))
                        {
                            parentSysApp = _channelsByID[parentDevice.ParentId];
                            // An encoding failure is reported only on the verbose debug output,
                            // and the send below still runs with whatever EncodeValue put into
                            // astring.
                            if (!Channel.EncodeValue(value, out astring, out errormessages))
                            {
                                PrintMessageToDebugSp(errormessages, false, true);
                            }

                            // The four ids go from outermost to innermost: system, device, device
                            // channel, datapoint. If no wrapper exists because the driver was
                            // never initialized or was cleaned up, this call throws and the catch
                            // below reports it.
                            suc = _freeAtHome.SetDatapoint(parentSysApp.FreeAtHomeId, 
                                                           parentDevice.FreeAtHomeId, 
                                                           parentChannel.FreeAtHomeId, 
                                                           Channel.FreeAtHomeId, 
                                                           astring,
                                                           out self,
                                                           out errormessages,
                                                           out stc);
                            // Failures are always shown on the debug output. Successes are
                            // verbose-only, for example "Successfully sent value: <1> to
                            // S1/D7.ch1.idp0".
                            if(!suc)
                                PrintMessageToDebugSp("Error sending value: <" + astring + "> to " + parentSysApp.FreeAtHomeId + "/" + parentDevice.FreeAtHomeId + "." + parentChannel.FreeAtHomeId + "." + Channel.FreeAtHomeId + ": " + errormessages, false, false);
                            else
                                PrintMessageToDebugSp("Successfully sent value: <" + astring + "> to " + parentSysApp.FreeAtHomeId + "/" + parentDevice.FreeAtHomeId + "." + parentChannel.FreeAtHomeId + "." + Channel.FreeAtHomeId, false, true);
                        }
                    }
                }
                 
                if(parentChannel == null)
                {
                    PrintMessageToDebugSp("could not find the device channel for the datapoint " + Channel.FreeAtHomeId, false, false);
                }
                else if (parentDevice == null)
                {
                    PrintMessageToDebugSp("could not find the device  for the datapoint " + parentChannel.FreeAtHomeId + "." + Channel.FreeAtHomeId, false, false);
                }
                else if (parentSysApp == null)
                {
                    PrintMessageToDebugSp("could not find the system for the datapoint " + parentDevice.FreeAtHomeId + "." + parentChannel.FreeAtHomeId + "." + Channel.FreeAtHomeId + ".", false, false);
                }
            }
            
            catch (Exception ex)
            {
                // Catches lookup, encoding and send errors alike, so a failing value never
                // propagates into the framework's property delivery.
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
            
        }
          
        /// <summary>
        /// Only boolean values change Verbose; any other value leaves it as it was.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on transitions. Switching on while off starts InitFreeAtHome, and switching
        /// off while on starts CleanUp, both on tasks. Repeating the current state just reassigns
        /// the flag. The persisted DriverOnOff property is not changed here, so AfterLoad and
        /// TurnOn can restore the old setting.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool onoff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (onoff && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitFreeAtHome();
                    });
                }
                else if (!onoff && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                // Set right after the task is started, so SpHandler_ValueReceived stops or starts
                // accepting values immediately, even before the connection work finishes.
                DriverActivated = onoff;
            }
        }

        #endregion

        /// <summary>
        /// Builds and starts a fresh wrapper. The maps are rebuilt first so early state updates
        /// resolve against the current channel list. All six event handlers are attached before
        /// Init, so connection, state and websocket events raised during Init are already handled.
        /// The result and any exception are reported on the debug output, and the elapsed time goes
        /// to the trace.
        /// </summary>
        private void InitFreeAtHome()
        {
            SimpleTrace.Info("Component Init started: " + base.Name);
            int tick = Environment.TickCount;
            StopRequested = false;

            FillChannelMap();

            try
            {

                // initialize our FreeAtHome connector
                _freeAtHome = new FreeAtHomeWrapper(_Property_Connection);

                // define handlers
                _freeAtHome.OnDebug += _freeAtHome_OnDebug;
                // Of the six handlers attached here, CleanUp detaches only OnDebug,
                // OnWebSocketError and OnWebSocketMessage.
                _freeAtHome.OnWebSocketError += _freeAtHome_OnWebSocketError;
                _freeAtHome.OnWebSocketMessage += _freeAtHome_OnWebSocketMessage;
                _freeAtHome.OnState += _freeAtHome_OnState;
                _freeAtHome.OnConnection += _freeAtHome_OnConnection;
                _freeAtHome.OnWebsocketConnection += _freeAtHome_OnWebsocketConnection;

                /* initialize connection reading the initial states and subscribing a websocket to get changes between requests per polling*/
                PrintMessageToDebugSp("Initializing component...", false, false);
                // The first argument is passed as true, and the configured polling interval is
                // handed over, so the interval in effect is the one set when this line runs.
                bool suc = _freeAtHome.Init(true, out String SerSystem, out String SerErrorMessage, _Property_PollingInterval);
                if (suc)
                {
                    PrintMessageToDebugSp("Init done.", false, false);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed: " + SerErrorMessage, false, false);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing FreeAtHome: " + e.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + e.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", base.Name, Environment.TickCount - tick));
        }

        /// <summary>
        /// Handles a full state snapshot. For every device it publishes the online state and pushes
        /// each output datapoint value through UpdateDp. A snapshot without a structure is ignored.
        /// Empty floor or room ids are replaced with "n.a." on the device object itself before the
        /// names are resolved.
        /// </summary>
        private void _freeAtHome_OnState(StateUpdateEventArgs Args)
        {
            if(Args.Structure == null)
            {
                return;
            }
            foreach(Sysapp s in Args.Structure.Systems)
            {
                foreach(Device d in s.Devices)
                {
                    if(String.IsNullOrEmpty(d.FloorId))
                    {
                        d.FloorId = "n.a.";
                    }
                    if(String.IsNullOrEmpty(d.RoomId))
                    {
                        d.RoomId = "n.a.";
                    }
                    String floor = GetFloorName(d.FloorId, s);
                    String room = GetRoomName(d.FloorId, d.RoomId, s);
                    // For example, system "Home"/"S1", floor "Ground", room "Kitchen" and device
                    // "Lamp"/"D7" give "Home (S1)#Ground#Kitchen#Lamp (D7)". Floor and room are
                    // the resolved names, or the raw ids when no name is found.
                    String SPNAMEBASE = s.Name + " (" + s.Id + ")#" + floor + "#" + room + "#" + d.DisplayName + " (" + d.Id + ")";

                    SharedProperty spDeviceOnline = base.SharedProperties.GetSharedPropertyByInternalName(SPNAMEBASE + "#SpNameSuffixOnline");
                    if (spDeviceOnline != null)
                    {
                        // Inverted because the structure reports unresponsiveness while the
                        // property reports online: Unresponsive false is sent as true.
                        spDeviceOnline.SendValue(!d.Unresponsive);
                    }
                    
                    foreach(Channel c in d.Channels)
                    {
                        // Only Outputs are forwarded; device inputs in the snapshot are not
                        // published.
                        foreach(Datapoint dp in c.Outputs)
                        {
                            UpdateDp(s.Id, d.Id, c.Id, dp.Id, dp.Value);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Resolves a floor id to its name within one system. Empty or "n.a." ids return "n.a." at
        /// once. On a cache miss the system's floors are merged into the cache and the lookup is
        /// retried once. If the id is still unknown, the raw id is returned, so the property name
        /// then contains the id instead of a name.
        /// </summary>
        private String GetFloorName(String floorId, Sysapp system)
        {
            if (String.IsNullOrEmpty(floorId))
            {
                return "n.a.";
            }
            if (floorId.Equals("n.a."))
            {
                return "n.a.";
            }
            if (FloorIdMap.ContainsKey(system.Id))
            {
                if (FloorIdMap[system.Id].ContainsKey(floorId))
                {
                    return FloorIdMap[system.Id][floorId];
                }
            }
            GenerateFloorRoomMaps(system);
            if (FloorIdMap.ContainsKey(system.Id))
            {
                if (FloorIdMap[system.Id].ContainsKey(floorId))
                {
                    return FloorIdMap[system.Id][floorId];
                }
            }
            return floorId;
        }

        /// <summary>
        /// Like GetFloorName, but the room is looked up under its floor. The same room id under a
        /// different floor id misses the cache and falls back to the raw room id. Empty or "n.a."
        /// room ids return "n.a." without a lookup.
        /// </summary>
        private String GetRoomName(String floorId, String roomId, Sysapp system)
        {
            if (String.IsNullOrEmpty(roomId))
            {
                return "n.a.";
            }
            if (roomId.Equals("n.a."))
            {
                return "n.a.";
            }
            if (RoomIdMap.ContainsKey(system.Id))
            {
                if (RoomIdMap[system.Id].ContainsKey(floorId))
                {
                    if (RoomIdMap[system.Id][floorId].ContainsKey(roomId))
                    {
                        return RoomIdMap[system.Id][floorId][roomId];
                    }
                }
            }
            GenerateFloorRoomMaps(system);
            if (RoomIdMap.ContainsKey(system.Id))
            {
                if (RoomIdMap[system.Id].ContainsKey(floorId))
                {
                    if (RoomIdMap[system.Id][floorId].ContainsKey(roomId))
                    {
                        return RoomIdMap[system.Id][floorId][roomId];
                    }
                }
            }
            return roomId;
        }

        /// <summary>
        /// Merges one system's floors and rooms into the two caches. Existing keys are skipped
        /// rather than overwritten, so calling it repeatedly is harmless, but a floor or room
        /// renamed after its first caching keeps the cached name. Floors without rooms still get an
        /// empty room dictionary.
        /// </summary>
        private void GenerateFloorRoomMaps(Sysapp system)
        {
            if (!FloorIdMap.ContainsKey(system.Id))
            {
                FloorIdMap.Add(system.Id, new Dictionary<string, string>());
            }
            if (!RoomIdMap.ContainsKey(system.Id))
            {
                RoomIdMap.Add(system.Id, new Dictionary<string, Dictionary<string, string>>());
            }
            foreach (Floor floor in system.Floors)
            {
                if (!FloorIdMap[system.Id].ContainsKey(floor.Id))
                {
                    FloorIdMap[system.Id].Add(floor.Id, floor.Name);
                }
                if (!RoomIdMap[system.Id].ContainsKey(floor.Id))
                {
                    RoomIdMap[system.Id].Add(floor.Id, new Dictionary<string, string>());
                }
                foreach (Room room in floor.Rooms)
                {
                    if (!RoomIdMap[system.Id][floor.Id].ContainsKey(room.Id))
                    {
                        RoomIdMap[system.Id][floor.Id].Add(room.Id, room.Name);
                    }
                }
            }
        }

        private void UpdateDp(String systemId, String deviceId, String channelId, String outputId, String value)
        {
            String Name = systemId + "#" + deviceId + "#" + channelId + "#" + outputId;
            // The four nested checks run from outer to inner, so a missing system, device, channel
            // or datapoint stops the lookup without throwing. Values for datapoints not configured
            // as OUTPUT channels end here.
            if (_channelsByIDHierarchie.ContainsKey(systemId) && _channelsByIDHierarchie[systemId].ContainsKey(deviceId) && _channelsByIDHierarchie[systemId][deviceId].ContainsKey(channelId) && _channelsByIDHierarchie[systemId][deviceId][channelId].ContainsKey(outputId))
            {
                FreeAtHomeChannel actCh = _channelsByIDHierarchie[systemId][deviceId][channelId][outputId];
                // The property is sent only when the channel's ValueChanged returns true for this
                // value. When polling and the websocket deliver the same value, it is not resent.
                if (actCh.ValueChanged("value", value))
                {
                    SharedProperty spActCh = base.SharedProperties.GetSharedPropertyByInternalName(actCh.HierarchicalName);
                    if (spActCh != null)
                    {
                        // The raw string from the device is decoded by the channel into the type
                        // its property sends; a channel without a matching property is skipped.
                        spActCh.SendValue(actCh.DecodeValue(value));
                    }
                }
            }
        }

        /// <summary>
        /// Handles pushed datapoint changes. The raw message goes to the verbose debug output. Each
        /// datapoint id is split on '/' into device, channel and datapoint, for example
        /// "D7/ch1/odp2", and forwarded with the event's system id to UpdateDp. Ids that do not
        /// have exactly three parts are skipped.
        /// </summary>
        private void _freeAtHome_OnWebSocketMessage(WebSocketMessageEventArgs Args)
        {
            PrintMessageToDebugSp("Websocket message: " + Args.message, false, true);
            if (Args.eventData != null)
            {
                foreach (Sydefen.ComponentUtils.FreeAtHome.WebsocketEvent.Sysapp system in Args.eventData.Systems)
                {
                    foreach (Sydefen.ComponentUtils.FreeAtHome.WebsocketEvent.Datapoint dp in system.Datapoints)
                    {
                        String[] channelParts = dp.HierarchicalId.Split('/');
                        if (channelParts.Length == 3)
                        {
                            String deviceId = channelParts[0];
                            String channelId = channelParts[1];
                            String outputId = channelParts[2];
                            UpdateDp(system.Id, deviceId, channelId, outputId, dp.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the event stream state onto WebsocketState. The change is always logged, not
        /// just in verbose mode.
        /// </summary>
        private void _freeAtHome_OnWebsocketConnection(WebsocketConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("Websocket (event stream) connection changed: " + Args.Connected.ToString(), false, false);
            if (_spOutWebsocketState != null)
            {
                _spOutWebsocketState.SendValue(Args.Connected);
            }
        }

        /// <summary>
        /// Mirrors the REST API connection state onto ConnectionState and logs each change.
        /// </summary>
        private void _freeAtHome_OnConnection(ConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("API connection changed: " + Args.Connected.ToString(), false, false);
            if (_spOutConnectionState != null)
            {
                _spOutConnectionState.SendValue(Args.Connected);
            }
        }

        /// <summary>
        /// Websocket errors go to both the debug output and the error trace, never verbose-only.
        /// </summary>
        private void _freeAtHome_OnWebSocketError(WebsocketErrorEventArgs Args)
        {
            PrintMessageToDebugSp("Websocket error: " + Args.error, true, false);
        }

        /// <summary>
        /// The verbose flag decides both routes: non-verbose messages are always shown and also
        /// traced as errors, while verbose ones are shown only when Verbose is on and are never
        /// traced.
        /// </summary>
        private void _freeAtHome_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Hands this component and the lazily built property list to the creator, which builds the
        /// connection description.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return FreeAtHomeConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Central sink for status text. A message is suppressed only when it is verbose-only and
        /// Verbose is off. When shown, it goes to the Debug property and, if traceLog is set, also
        /// to the error trace with a "FreeAtHome: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(String message, Boolean traceLog, Boolean verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                String Message = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(Message);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("FreeAtHome: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Rebuilds both lookups from the current channel list. The ID map must be complete before
        /// the hierarchy is built, because AddChannelToHierarchieDict walks up through ParentId
        /// lookups in it. Duplicate IDs keep the first channel. The out values from the recursive
        /// call are not needed here, since every channel is visited anyway.
        /// </summary>
        private void FillChannelMap()
        {
            _channelsByID.Clear();
            foreach (FreeAtHomeChannel ch in _Property_Channels.Values)
            {
                if (!_channelsByID.ContainsKey(ch.ID))
                {
                    _channelsByID.Add(ch.ID, ch);
                }
            }
            _channelsByIDHierarchie.Clear();
            foreach(FreeAtHomeChannel ch in _Property_Channels.Values)
            {
                String is1;
                String is2;
                String is3;
                
                AddChannelToHierarchieDict(ch, out is1, out is2, out is3);
            }
        }

        /// <summary>
        /// Adds one channel to the hierarchy after first recursing through its parents. The
        /// ancestors fill in the system, device and channel ids, and each node then adds only its
        /// own level. For example, an output "odp2" under "ch1" under "D7" under "S1" first ensures
        /// [S1], [S1][D7] and [S1][D7][ch1], then stores itself at [S1][D7][ch1][odp2]. Ancestors
        /// are revisited for every descendant, and the ContainsKey checks make repeated visits
        /// harmless.
        /// </summary>
        private void AddChannelToHierarchieDict(FreeAtHomeChannel ch, out String sysapp, out String device, out String channel)
        {
            // Empty defaults for the case where the parent chain stops early. A node whose
            // ancestors were not found looks up its keys under "" and is normally not inserted.
            sysapp = device = channel = "";
            FreeAtHomeChannel parent = null;

            if (_channelsByID.ContainsKey(ch.ParentId))
            {
                parent = _channelsByID[ch.ParentId];
                AddChannelToHierarchieDict(parent, out sysapp, out device, out channel);
            }

            if (ch.ChannelType == ChannelType.SYSTEM)
            {
                sysapp = ch.FreeAtHomeId;
                if (!_channelsByIDHierarchie.ContainsKey(ch.FreeAtHomeId))
                {
                    _channelsByIDHierarchie.Add(ch.FreeAtHomeId, new Dictionary<string, Dictionary<string, Dictionary<string, FreeAtHomeChannel>>>());
                }
            }
            else if (ch.ChannelType == ChannelType.DEVICE)
            {
                device = ch.FreeAtHomeId;
                if (_channelsByIDHierarchie.ContainsKey(sysapp))
                {
                    if (!_channelsByIDHierarchie[sysapp].ContainsKey(ch.FreeAtHomeId))
                    {
                        _channelsByIDHierarchie[sysapp].Add(ch.FreeAtHomeId, new Dictionary<string, Dictionary<string, FreeAtHomeChannel>>());
                    }
                }
            }
            else if (ch.ChannelType == ChannelType.DEVICE_CHANNEL)
            {
                channel = ch.FreeAtHomeId;
                if (_channelsByIDHierarchie.ContainsKey(sysapp))
                {
                    if (_channelsByIDHierarchie[sysapp].ContainsKey(device))
                    {
                        if (!_channelsByIDHierarchie[sysapp][device].ContainsKey(ch.FreeAtHomeId))
                        {
                            _channelsByIDHierarchie[sysapp][device].Add(ch.FreeAtHomeId, new Dictionary<string, FreeAtHomeChannel>());
                        }
                    }
                }
            }
            else if (ch.ChannelType == ChannelType.OUTPUT)
            {
                // Only OUTPUT channels become leaves. INPUT channels are never stored, so UpdateDp
                // cannot publish to them.
                if (_channelsByIDHierarchie.ContainsKey(sysapp))
                {
                    if (_channelsByIDHierarchie[sysapp].ContainsKey(device))
                    {
                        if (_channelsByIDHierarchie[sysapp][device].ContainsKey(channel))
                        {
                            if (!_channelsByIDHierarchie[sysapp][device][channel].ContainsKey(ch.FreeAtHomeId))
                            {
                                _channelsByIDHierarchie[sysapp][device][channel].Add(ch.FreeAtHomeId, ch);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks this component as a connection component for the framework, alongside
        /// GetConnectionDatapoints.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }
    }
}
