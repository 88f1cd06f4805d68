/*
 * Polls a remote charging-station service through a WallbeWrapper for a configured list of
 * channels and publishes each station's details and its latest charging process as shared
 * properties. Settings live in four persisted properties; InitDynamicProperties builds one set of
 * shared properties per channel from the channel name plus a suffix, and GetAdditionalInfo gives
 * those same suffixes translated display names. When the driver flag is on, InitWallbe opens the
 * wrapper, runs one Update and registers a cyclic timer that calls Update again; CleanUp
 * unregisters that timer and closes the wrapper. Lifecycle overrides and the Sp_DriverOnOff input
 * start and stop the connection on background tasks and share the _DriverActivated flag, which
 * Update also checks. Debug text goes to the Debug shared property, and the DebugVerbose input
 * decides whether verbose-only messages are sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DroppedNotificationWrapper;
using Sydefen.ComponentUtils.Wallbe;
using Sydefen.ComponentUtils.Wallbe.ChargingProcessesResponse;
using Sydefen.ComponentUtils.Wallbe.ChargingStationsResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPacket;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Publish;
using Sydefen.Definitions.Wallbe;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.MethodHelpers;
using Sydefen.Utils.TimeTools;
using SydefenSELDATRO;
using ChargingStationContent = Sydefen.ComponentUtils.Wallbe.ChargingStationsResponse.Content;
using ChargingProcessContent = Sydefen.ComponentUtils.Wallbe.ChargingProcessesResponse.Content;

namespace Sydefen.ComponentProvider.Components.Wallbe
{
    /// <summary>
    /// Host-driven component: the host calls its lifecycle overrides, and every start or stop of
    /// the connection they cause runs on a task started with Task.Factory.StartNew rather than on
    /// the caller's thread.
    /// </summary>
    public class WallbeComponent : SydefenComponent
    {
        /// <summary>
        /// Runtime switch for polling and input handling; it starts true, but TurnOn and AfterLoad
        /// overwrite it from the DriverOnOff property, and HandleDriverOnOff and TriggerDriverOnOff
        /// change it while running.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Owns the polling timer; InitWallbe registers the update callback on it and CleanUp
        /// unregisters it through _updateTimerGuid.
        /// </summary>
        private readonly CyclicTimerProvider _cyclicTimerProvider = new CyclicTimerProvider();
        private bool? _lastResult = null;
        /// <summary>
        /// Handle of the timer registered in InitWallbe; it stays Guid.Empty until the first
        /// successful Init, and CleanUp passes whatever value it holds when unregistering.
        /// </summary>
        private Guid _updateTimerGuid = Guid.Empty;

        /// <summary>
        /// Set only by the DebugVerbose input; while false, PrintMessageToDebugSp drops every
        /// message marked verbose-only.
        /// </summary>
        bool Verbose = false;

        private Dictionary<string, List<WallbeChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, WallbeChannel> _mapSpIdToChannel;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Created anew by each InitWallbe call and closed by CleanUp; Update does nothing while it
        /// is null.
        /// </summary>
        private WallbeWrapper _Wallbe;

        public  WallbeComponent()
            : base()
        {
        }

        /// <summary>
        /// Channel list stored under the key Channels; each entry carries a name, from which its
        /// shared property names are built, and a WallbeId that Update matches against station and
        /// process data.
        /// </summary>
        public WallbeChannelList _Property_Channels
        {
            get { return (WallbeChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// The key Connetion must be spelled the same here, in InitStaticProperties and in
        /// TriggerValue, or the value is read and written under a different property.
        /// </summary>
        public WallbeConnectionConfig _Property_Connection
        {
            get { return (WallbeConnectionConfig)GetValue("Connetion"); }
            set { SetValue("Connetion", value); }
        }

        /// <summary>
        /// Period handed to the cyclic timer when InitWallbe registers polling, default 10; the
        /// registered timer keeps the value it was given until the next InitWallbe.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        /// <summary>
        /// Persisted driver switch; TurnOn, AfterLoad and TriggerDriverOnOff copy it into
        /// _DriverActivated.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }


        /// <summary>
        /// Output that receives every message PrintMessageToDebugSp lets through.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        /// <summary>
        /// Two-way driver switch: its input goes to HandleDriverOnOff, and
        /// SendValuesAfterAllComponentsAreTurnedOn sends the current flag on it.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;

        /// <summary>
        /// Registers the four persisted settings and the three fixed shared properties, then links
        /// the channel list to the connection config.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults: an empty channel list, a default connection config, driver off and an
            // update interval of 10.
            AddProperty("Channels", typeof(WallbeChannelList), 0, new WallbeChannelList());
            AddProperty("Connetion", typeof(WallbeConnectionConfig), 0, new WallbeConnectionConfig());
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("UpdateInterval", typeof(int), 0, 10);

            // Accepts bool or DataPointBooleanValue input, routed to HandleDriverOnOff, and
            // publishes DataPointBooleanValue.
            this._spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(
                GetID,
                "Sp_DriverOnOff",
                typeof(DataPointBooleanValue),
                new[]
                {
                    typeof(bool),
                    typeof(DataPointBooleanValue),
                },
                HandleDriverOnOff,
                null,
                true);

            // Output-only string property that carries the debug messages.
            _spOutDebug = SharedProperties.AddSharedProperty(
            GetID,
            "Debug",
            typeof(string),
            null,
            true);

            // Accepts bool or DataPointBooleanValue input, routed to HandleDebugVerboseSwitch.
            _spInVerbose = this.SharedProperties.AddSharedProperty(
           GetID,
           "DebugVerbose",
           new[]
            {
                     typeof(bool),
                     typeof(DataPointBooleanValue)
            },
           HandleDebugVerboseSwitch,
           null,
           true
            );

            // The channel list keeps its own reference to the connection config; it has to be
            // renewed whenever either object is replaced, which is why AfterLoad,
            // TriggerConnection and TriggerChannelsChanged repeat this assignment.
            _Property_Channels._connection = this._Property_Connection;
        }

        /// <summary>
        /// Starts the connection on a background task when the flag is set, so network setup does
        /// not hold up the caller, and then publishes the flag on Sp_DriverOnOff so listeners see
        /// the starting state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated) Task.Factory.StartNew(() => { InitWallbe(); });
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverActivated));
        }

        /// <summary>
        /// Supplies a translated display name for a per-channel shared property by matching the end
        /// of its internal name against each suffix used in InitDynamicProperties; a name that
        /// matches no suffix leaves spinf as it was, and a null or empty name or null info returns
        /// at once.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sProp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // Each branch passes its suffix and the resource key Wallbe plus that suffix to
                // TranslateDynSpName; these suffix strings must stay identical to the ones in
                // InitDynamicProperties and Update, or the property keeps its raw name.
                if (spName.EndsWith("SpNameSuffixName"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixName", "Wallbe.SpNameSuffixName");
                }
                else if (spName.EndsWith("SpNameSuffixType"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixType", "Wallbe.SpNameSuffixType");
                }

                else if (spName.EndsWith("SpNameSuffixOperatingStatus"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixOperatingStatus", "Wallbe.SpNameSuffixOperatingStatus");
                }
                else if (spName.EndsWith("SpNameSuffixOperationalSince"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixOperationalSince", "Wallbe.SpNameSuffixOperationalSince");
                }
                else if (spName.EndsWith("SpNameSuffixEnergyCarrier"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixEnergyCarrier", "Wallbe.SpNameSuffixEnergyCarrier");
                }
                else if (spName.EndsWith("SpNameSuffixStreetNumber"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStreetNumber", "Wallbe.SpNameSuffixStreetNumber");
                }
                else if (spName.EndsWith("SpNameSuffixStreet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStreet", "Wallbe.SpNameSuffixStreet");
                }
                else if (spName.EndsWith("SpNameSuffixZip"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixZip", "Wallbe.SpNameSuffixZip");
                }
                else if (spName.EndsWith("SpNameSuffixCity"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixCity", "Wallbe.SpNameSuffixCity");
                }
                else if (spName.EndsWith("SpNameSuffixCountry"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixCountry", "Wallbe.SpNameSuffixCountry");
                }
                else if (spName.EndsWith("SpNameSuffixGpsLon"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixGpsLon", "Wallbe.SpNameSuffixGpsLon");
                }
                else if (spName.EndsWith("SpNameSuffixGpsLat"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixGpsLat", "Wallbe.SpNameSuffixGpsLat");
                }
                else if (spName.EndsWith("SpNameSuffixGeoHash"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixGeoHash", "Wallbe.SpNameSuffixGeoHash");
                }
                else if (spName.EndsWith("SpNameSuffixStatus"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStatus", "Wallbe.SpNameSuffixStatus");
                }
                else if (spName.EndsWith("SpNameSuffixStatusAvailable"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStatusAvailable", "Wallbe.SpNameSuffixStatusAvailable");
                }
                else if (spName.EndsWith("SpNameSuffixStatusOccupiedOrCharging"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStatusOccupiedOrCharging", "Wallbe.SpNameSuffixStatusOccupiedOrCharging");
                }
                else if (spName.EndsWith("SpNameSuffixStatusServiceOrError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixStatusServiceOrError", "Wallbe.SpNameSuffixStatusServiceOrError");
                }
                else if (spName.EndsWith("SpNameSuffixSerial"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixSerial", "Wallbe.SpNameSuffixSerial");
                }
                else if (spName.EndsWith("SpNameSuffixChargingStationClass"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingStationClass", "Wallbe.SpNameSuffixChargingStationClass");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessShortId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessShortId", "Wallbe.SpNameSuffixChargingProcessShortId");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessStarted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessStarted", "Wallbe.SpNameSuffixChargingProcessStarted");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessEnded"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessEnded", "Wallbe.SpNameSuffixChargingProcessEnded");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessStatus"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessStatus", "Wallbe.SpNameSuffixChargingProcessStatus");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessMeterStart"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessMeterStart", "Wallbe.SpNameSuffixChargingProcessMeterStart");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessMeterStop"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessMeterStop", "Wallbe.SpNameSuffixChargingProcessMeterStop");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessTotalEnergy"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessTotalEnergy", "Wallbe.SpNameSuffixChargingProcessTotalEnergy");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessCurrentEnergy"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessCurrentEnergy", "Wallbe.SpNameSuffixChargingProcessCurrentEnergy");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessCurrentPower"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessCurrentPower", "Wallbe.SpNameSuffixChargingProcessCurrentPower");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessCurrentStateOfCharge"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessCurrentStateOfCharge", "Wallbe.SpNameSuffixChargingProcessCurrentStateOfCharge");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessTotalCost"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessTotalCost", "Wallbe.SpNameSuffixChargingProcessTotalCost");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessTotalNetCost"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessTotalNetCost", "Wallbe.SpNameSuffixChargingProcessTotalNetCost");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessPrivatecharging"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessPrivatecharging", "Wallbe.SpNameSuffixChargingProcessPrivatecharging");
                }
                else if (spName.EndsWith("SpNameSuffixChargingProcessInitFailed"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffixChargingProcessInitFailed", "Wallbe.SpNameSuffixChargingProcessInitFailed");
                }

            }
            catch (Exception)
            {
                //ignore
            }

            // Whenever spinf ends up with a non-empty display name, whether set above or already
            // present, it is also copied onto the shared property itself, provided that property
            // exists.
            if (sProp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sProp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the translated text for
        /// resKeySuffix; resKeyMidFix is not used. Example: for a name Station1#X, the index of '#'
        /// is 8, the prefix is Station1#, and the result is Station1# followed by the resource
        /// text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newSpName;

            try
            {
                // With no '#' in the name, LastIndexOf returns -1, Substring throws
                // ArgumentOutOfRangeException, and the catch below returns the name unchanged.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                newSpName = spName.Substring(0, index) + "#";
                string res = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(res))
                {
                    newSpName += res;
                }
                else
                {
                    // An empty or missing translation falls back to the whole original name rather
                    // than a bare prefix ending in '#'.
                    newSpName = spName;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                newSpName = spName;
            }

            return newSpName;
        }

        /// <summary>
        /// Simulation off
        /// </summary>
        public override void SimulationOff()
        {
            //Clean up in a new thread to avoid blocking the main thread
            Task.Factory.StartNew(() => { CleanUp(); });
            // CleanUp is only queued, not awaited, so base.SimulationOff may finish before the
            // timer is unregistered and the wrapper closed.
            base.SimulationOff();
        }

        /// <summary>
        /// Stops polling and releases the connection. The timer is unregistered first, so it stops
        /// calling Update before the wrapper is closed. Any exception is logged at Info level and
        /// swallowed, and the run time is traced either way.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTick = Environment.TickCount;

            try
            {
                _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);

                // _Wallbe is null until InitWallbe first runs; the null-conditional then skips
                // Close.
                _Wallbe?.Close();
            }
            catch (Exception except)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + except.Message);
            }

            int stopTick = Environment.TickCount;
            // Elapsed milliseconds from Environment.TickCount; unchecked int subtraction stays
            // correct across the counter's wrap as long as the run takes less than about 24.9
            // days.
            int runtimeMS = (stopTick - startTick);
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {runtimeMS}ms");

            // Sent with traceLog false, so it reaches only the Debug output and not the error
            // trace.
            PrintMessageToDebugSp("Clean up done.", false);
        }
        /// <summary>
        /// INIT public
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            FillChannelMap();

            // For every configured channel, registers one shared property per suffix, named by
            // HelperFunctions.GetSpNameFromChannelName from the channel name; UpdateSp later looks
            // them up by the same name, so a suffix added here also needs handling in Update and
            // GetAdditionalInfo.
            foreach (WallbeChannel wbCh in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(
           GetID,
           HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixName"),
           typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixType"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixOperatingStatus"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixOperationalSince"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixEnergyCarrier"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStreet"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStreetNumber"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixZip"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixCity"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixCountry"),
                typeof(string));

                // Coordinates are typed double; Update sends the longitude, Latitude and Geohash
                // members of GeographicCoordinates, or null when that block is missing.
                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixGpsLon"),
                typeof(double));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixGpsLat"),
                typeof(double));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixGeoHash"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStatus"),
                typeof(string));

                // The three status flags are not read from the service directly; Update derives
                // them from the Status text.
                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStatusAvailable"),
                typeof(bool));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStatusOccupiedOrCharging"),
                typeof(bool));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixStatusServiceOrError"),
                typeof(bool));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixSerial"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingStationClass"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessShortId"),
                typeof(string));

                // Start and end of the latest charging process; Update sends the DateTime part of
                // StartedAt and EndedAt.
                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessStarted"),
                typeof(DateTime));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessEnded"),
                typeof(DateTime));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessStatus"),
                typeof(string));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessMeterStart"),
                typeof(long));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessMeterStop"),
                typeof(long));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessTotalEnergy"),
                typeof(long));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessCurrentEnergy"),
                typeof(long));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessCurrentPower"),
                typeof(long));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessCurrentStateOfCharge"),
                typeof(float));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessTotalCost"),
                typeof(float));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessTotalNetCost"),
                typeof(float));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessPrivatecharging"),
                typeof(bool));

                SharedProperties.AddSharedProperty(
                GetID,
                HelperFunctions.GetSpNameFromChannelName(wbCh.Name, "SpNameSuffixChargingProcessInitFailed"),
                typeof(bool));
            }
        }

        /// <summary>
        /// After Load
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Links each channel to the shared property whose internal name equals the channel
            // name by copying its SPID; a channel without such a property keeps its current SPID.
            foreach (WallbeChannel wbCh in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(wbCh.Name);
                if (sp != null)
                {
                    wbCh.SPID = sp.SPID;
                }
            }

            // Restores the runtime flag from the persisted switch;
            // SendValuesAfterAllComponentsAreTurnedOn later checks and publishes this flag.
            this._DriverActivated = this._Property_DriverOnOff;
            this._Property_Channels._connection = this._Property_Connection;

            RuntimeValuesLoad();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            //Clean up in a new thread to avoid blocking the main thread
            Task.Factory.StartNew(() => { CleanUp(); });
            // As in SimulationOff, the clean-up is queued, not awaited, before base.Dispose runs.
            base.Dispose();
        }

        /// <summary>
        /// Turn on
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            // Only syncs the flag; the connection itself starts later, from
            // SendValuesAfterAllComponentsAreTurnedOn or the Sp_DriverOnOff input.
            this._DriverActivated = this._Property_DriverOnOff;
        }

        /// <summary>
        /// Turn off
        /// </summary>
        public override void TurnOff()
        {
            //Clean up in a new thread to avoid blocking the main thread
            Task.Factory.StartNew(() => { CleanUp(); });

            // The queued CleanUp and base.TurnOff run concurrently, with no set order between
            // them.
            base.TurnOff();
        }


        #region Properties
        /// <summary>
        /// Trigger
        /// </summary>
        /// <param name="sInternalPropertyName"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance; only names it does not handle reach the switch
            // below, and an unknown name leaves the result false.
            bool isBaseTriggered = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!isBaseTriggered)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        isBaseTriggered = TriggerChannelsChanged(value, ref errorMessage);
                        break;

                    case "DriverOnOff":
                        isBaseTriggered = TriggerDriverOnOff(value, ref errorMessage);
                        break;

                    case "Connetion":
                        isBaseTriggered = TriggerConnection(value, ref errorMessage);
                        break;

                    case "UpdateInterval":
                        isBaseTriggered = TriggerUpdateInterval(value, ref errorMessage);
                        break;
                }
            }

            return isBaseTriggered;
        }

        /// <summary>
        /// Stores the value after Convert.ToInt32, so a string such as "30" is accepted; a value
        /// that cannot be converted leaves the property unchanged, writes the exception message to
        /// ErrorMessage and returns false.
        /// </summary>
        private bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            var isBaseTrigger = false;
            try
            {
                this._Property_UpdateInterval = Convert.ToInt32(Value);
                isBaseTrigger = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return isBaseTrigger;
        }

        /// <summary>
        /// A value that is not a WallbeConnectionConfig fails the cast, and the exception message
        /// goes back through ErrorMessage; on success, the new config is also pushed into the
        /// channel list.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            var isBaseTrigger = false;
            try
            {
                this._Property_Connection = (WallbeConnectionConfig)Value;
                this._Property_Channels._connection = this._Property_Connection;
                isBaseTrigger = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return isBaseTrigger;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, "true"/"false" strings and numbers. The stored switch
        /// and the runtime flag change together, but the connection is neither started nor stopped
        /// here, so while the flag is false, Update and SpHandler_ValueReceived do nothing.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var isBaseTrigger = false;
            try
            {
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                this._DriverActivated = this._Property_DriverOnOff;
                isBaseTrigger = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return isBaseTrigger;
        }

        /// <summary>
        /// Order matters: shared properties are reconciled against the new list first, then the
        /// current channel list is re-linked to the connection. A failed reconciliation returns
        /// false but still re-links, while a failed cast skips both steps.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var isBaseTrigger = false;
            try
            {
                WallbeChannelList newList = (WallbeChannelList)Value;
                isBaseTrigger = SetDynamicSharedProperties(newList);
                this._Property_Channels._connection = this._Property_Connection;
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return isBaseTrigger;
        }

        /// <summary>
        /// Hands the component ID, the shared property set, SpHandler_ValueReceived as value
        /// handler, the new and current channel lists and the communication facade to the trimmer;
        /// any exception it throws is traced and turned into false.
        /// </summary>
        private bool SetDynamicSharedProperties(WallbeChannelList newList)
        {
            var isOk = true;
            try
            {
                WallbeChannelSharedPropertyCandidateListTrimmer
                    .Trim(GetID,
                        SharedProperties,
                        SpHandler_ValueReceived,
                        newList,
                        _Property_Channels,
                        ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// Ignores input while the driver flag is off, then looks for the channel whose name equals
        /// the sending property's name; a property that matches no channel is dropped.
        /// </summary>
        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated)
            {
                return;
            }

            WallbeChannel theSensor = null;
            // Linear search; if channel names repeat, the first match wins.
            foreach (WallbeChannel wbCh in _Property_Channels.Values)
            {
                if (wbCh.Name.Equals(sharedProperty.Name))
                {
                    theSensor = wbCh;
                    break;
                }
            }

            if (theSensor == null)
            {
                return;
            }

            var success = false;
            try
            {
                success = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " +
                                      ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }


        #endregion

        #region Commands

        /// <summary>
        /// Values that are not boolean are ignored and leave Verbose as it was.
        /// </summary>
        private void HandleDebugVerboseSwitch(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
               Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on a change of state: off to on queues InitWallbe, on to off queues CleanUp,
        /// and a repeated value changes nothing. The persisted DriverOnOff property is not touched,
        /// so a reload restores the stored setting.
        /// </summary>
        private void HandleDriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (turnOn && !_DriverActivated)
                    Task.Factory.StartNew(() => { InitWallbe(); });
                else if (!turnOn && _DriverActivated)
                    Task.Factory.StartNew(() => { CleanUp(); });

                // The flag is set after the task is queued, so the task may run before or after
                // this line; InitWallbe does not read the flag, but Update does.
                this._DriverActivated = turnOn;
            }
        }

        #endregion

        #region WallboxHandling

        /// <summary>
        /// Builds a fresh wrapper from the current connection config, subscribes to its debug
        /// events and calls Init with autoLock true. Only after a successful Init does it run one
        /// Update at once and register the timer, so the first values do not wait a full interval.
        /// A failed Init or an exception registers no timer and only reports the error, and the run
        /// time is traced either way.
        /// </summary>
        private void InitWallbe()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;

            try
            {
                _Wallbe = new WallbeWrapper(_Property_Connection);
                // Wrapper messages flow through _Wallbe_OnDebug into the Debug output.
                _Wallbe.OnDebug += _Wallbe_OnDebug;

                string errMsg;
                string exceptionMessage;
                const bool autoLock = true;
                if (_Wallbe.Init(autoLock, out errMsg, out exceptionMessage))
                {
                    PrintMessageToDebugSp("Init done - Component initialized.", false);

                    Update();

                    // The returned handle is kept for CleanUp; each successful call overwrites it.
                    _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(_Property_UpdateInterval, _updateTimerCallback);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed: " + errMsg + " -> " + exceptionMessage, true);
                }
            }
            catch (Exception except)
            {
                PrintMessageToDebugSp("Error initializing Wallbe: " + except.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + except.Message);
            }

            int stopTick = Environment.TickCount;
            int runtimeMS = (stopTick - startTick);
            SimpleTrace.Info($"Component Init done: {Name} -> {runtimeMS}ms");
        }

        /// <summary>
        /// Timer callback; its string argument is not used.
        /// </summary>
        private void _updateTimerCallback(string obj)
        {
            Update();
        }


        /// <summary>
        /// One poll: fetches all stations and sends changed station values per channel, then
        /// fetches charging processes and sends the latest process per channel. Nothing happens
        /// unless the wrapper exists and the driver flag is on, and the process request runs even
        /// when the station request failed.
        /// </summary>
        void Update()
        {
            string exceptionMessage;
            ChargingStationsResponse response;
            HttpStatusCode httpStatusCode;

            if (_Wallbe != null && this._DriverActivated)
            {
                if (_Wallbe.GetStations(out exceptionMessage, out response, out httpStatusCode))
                {
                    PrintMessageToDebugSp("Sucessfully requested station info.", false, true);

                    //Build dictionary of charging stations
                    Dictionary<string, ChargingStationContent> chargingStationsDict = new Dictionary<string, ChargingStationContent>();
                    // Keyed by the station Id as text so it can be compared with each channel's
                    // WallbeId string; if the response lists an Id twice, only the first entry is
                    // kept.
                    foreach (ChargingStationContent cs in response.Content)
                    {
                        if (!chargingStationsDict.ContainsKey(cs.Id.ToString()))
                        {
                            chargingStationsDict.Add(cs.Id.ToString(), cs);
                        }
                    }

                    //Update channels
                    foreach (WallbeChannel wbCh in _Property_Channels.Values)
                    {
                        // A channel whose WallbeId is not in the response keeps its previous
                        // values and only produces a traced message.
                        if (chargingStationsDict.ContainsKey(wbCh.WallbeId))
                        {
                            ChargingStationContent values = chargingStationsDict[wbCh.WallbeId];

                            UpdateSp(wbCh, "SpNameSuffixName", values.Name);
                            UpdateSp(wbCh, "SpNameSuffixType", values.ConstructionType);
                            UpdateSp(wbCh, "SpNameSuffixOperatingStatus", values.OperatingStatus);

                            // OperationalSince is nullable: its DateTime part is sent when
                            // present, otherwise null.
                            if (values.OperationalSince.HasValue)
                            {
                                UpdateSp(wbCh, "SpNameSuffixOperationalSince", values.OperationalSince.Value.DateTime);
                            }
                            else
                            {
                                UpdateSp(wbCh, "SpNameSuffixOperationalSince", null);
                            }

                            UpdateSp(wbCh, "SpNameSuffixEnergyCarrier", values.EnergyCarrier);
                            UpdateSp(wbCh, "SpNameSuffixSerial", values.SerialNumber);
                            UpdateSp(wbCh, "SpNameSuffixChargingStationClass", values.ChargingStationClass);

                            // A missing address or coordinate block sends null for each of its
                            // fields, so old values are replaced rather than kept.
                            if (values.Address != null)
                            {
                                UpdateSp(wbCh, "SpNameSuffixStreet", values.Address.Street);
                                UpdateSp(wbCh, "SpNameSuffixStreetNumber", values.Address.StreetNumber);
                                UpdateSp(wbCh, "SpNameSuffixZip", values.Address.Zip);
                                UpdateSp(wbCh, "SpNameSuffixCity", values.Address.City);
                                UpdateSp(wbCh, "SpNameSuffixCountry", values.Address.Country);
                            }
                            else
                            {
                                UpdateSp(wbCh, "SpNameSuffixStreet", null);
                                UpdateSp(wbCh, "SpNameSuffixStreetNumber", null);
                                UpdateSp(wbCh, "SpNameSuffixZip", null);
                                UpdateSp(wbCh, "SpNameSuffixCity", null);
                                UpdateSp(wbCh, "SpNameSuffixCountry", null);
                            }

                            if (values.GeographicCoordinates != null)
                            {
                                UpdateSp(wbCh, "SpNameSuffixGpsLon", values.GeographicCoordinates.longitude);
                                UpdateSp(wbCh, "SpNameSuffixGpsLat", values.GeographicCoordinates.Latitude);
                                UpdateSp(wbCh, "SpNameSuffixGeoHash", values.GeographicCoordinates.Geohash);
                            }
                            else
                            {
                                UpdateSp(wbCh, "SpNameSuffixGpsLon", null);
                                UpdateSp(wbCh, "SpNameSuffixGpsLat", null);
                                UpdateSp(wbCh, "SpNameSuffixGeoHash", null);
                            }

                            UpdateSp(wbCh, "SpNameSuffixStatus", values.Status);
                            // The flags come from exact, case-sensitive matches on Status:
                            // AVAILABLE sets the first, OCCUPIED or CHARGING the second, and ERROR
                            // or SERVICE the third. Any other text, for example UNKNOWN, sends
                            // false for all three.
                            UpdateSp(wbCh, "SpNameSuffixStatusAvailable", values.Status.Equals("AVAILABLE"));
                            UpdateSp(wbCh, "SpNameSuffixStatusOccupiedOrCharging", (values.Status.Equals("OCCUPIED") || values.Status.Equals("CHARGING")));
                            UpdateSp(wbCh, "SpNameSuffixStatusServiceOrError", (values.Status.Equals("ERROR") || values.Status.Equals("SERVICE")));
                        }
                        else
                        {
                            PrintMessageToDebugSp("No data received for station: " + wbCh.Name + " (" + wbCh.WallbeId + ")" , true);
                        }
                    }
                }
                else
                {
                    PrintMessageToDebugSp($"Error updating stations: {httpStatusCode} -> {exceptionMessage}", true);
                }

                //Charging status
                ChargingProcessesResponse chargingProcess = null;
                const string filter = "<CHARGING_PROCESS_FILTER_ID>";

                // The request is made once per poll, since only the filter, not the channel, is
                // passed and the result is the same for every channel.
                bool processesRequested = _Wallbe.GetChargingProcesses(ref exceptionMessage, ref chargingProcess, ref httpStatusCode, filter);
                foreach (WallbeChannel wbCh in _Property_Channels.Values)
                {
                    if (processesRequested)
                    {
                        // Printed once per channel, and only while Verbose is on.
                        PrintMessageToDebugSp("Sucessfully requested charging processes for station " + wbCh.Name + ".", false, true);

                        //search the most recently started charging process
                        ChargingProcessContent oldestChargingProgress = null;
                        // Keeps the process with the latest StartedAt among this station's
                        // entries; on equal start times, the one listed first stays. Example:
                        // processes started at 08:00 and 10:00 yield the 10:00 one.
                        foreach (ChargingProcessContent cont in chargingProcess.Content)
                        {
                            // Only the processes of this channel's station count.
                            if (cont.ChargingStationId.ToString() != wbCh.WallbeId)
                            {
                                continue;
                            }
                            if (oldestChargingProgress == null)
                            {
                                oldestChargingProgress = cont;
                            }
                            else if (cont.StartedAt > oldestChargingProgress.StartedAt)
                            {
                                oldestChargingProgress = cont;
                            }
                        }

                        // With no process for this station, none of its process properties are
                        // sent and their last values remain.
                        if (oldestChargingProgress != null)
                        {
                            UpdateSp(wbCh, "SpNameSuffixChargingProcessStarted", oldestChargingProgress.StartedAt.DateTime);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessEnded", oldestChargingProgress.EndedAt.DateTime);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessCurrentEnergy", oldestChargingProgress.CurrentEnergy);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessCurrentPower", oldestChargingProgress.CurrentPower);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessCurrentStateOfCharge", oldestChargingProgress.CurrentStateOfCharge);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessMeterStart", oldestChargingProgress.MeterStart);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessMeterStop", oldestChargingProgress.MeterStop);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessPrivatecharging", oldestChargingProgress.PrivateCharging);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessShortId", oldestChargingProgress.ShortId);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessStatus", oldestChargingProgress.Status);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessTotalCost", oldestChargingProgress.TotalCost);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessTotalEnergy", oldestChargingProgress.TotalEnergy);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessTotalNetCost", oldestChargingProgress.TotalNetCost);

                            UpdateSp(wbCh, "SpNameSuffixChargingProcessInitFailed", oldestChargingProgress.InitiationFailed);
                        }
                    }
                    else
                    {
                        // A failed request traces this message once for every channel.
                        PrintMessageToDebugSp("Error requesting charging processes for station " + wbCh.Name + ".", true);
                    }
                }
            }
        }

        /// <summary>
        /// Sends only when channel.ValueChanged returns true for this suffix and value; the
        /// property is found under the same name InitDynamicProperties built, and a missing one is
        /// skipped silently.
        /// </summary>
        private void UpdateSp(WallbeChannel channel, string spNameSuffix, object value)
        {
            if (channel.ValueChanged(spNameSuffix, value))
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, spNameSuffix));

                if (sp != null)
                {
                    sp.SendValue(value);
                }
            }
        }

        private void _Wallbe_OnDebug(DebugEventArgs Args)
        {
            // Verbose wrapper messages reach the Debug output only while Verbose is on and are
            // never traced; other messages are always sent and traced as errors.
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }
        #endregion WallboxHandling

        #region Helpers

        public override Boolean ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// A message is dropped only when it is verbose-only and Verbose is off. Otherwise it goes
        /// to the Debug output, if that exists, and traceLog also writes it to the error trace with
        /// a Wallbe prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly = false)
        {
            if ((verboseOnly && Verbose) || verboseOnly == false)
            {
                string textToSend = message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(textToSend);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("Wallbe: " + message);
                }
            }
        }
        #endregion

        #region RuntimeValues

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        private void FillChannelMap()
        {
        }


        #endregion RuntimeValues

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 150;
        }
    }
}
