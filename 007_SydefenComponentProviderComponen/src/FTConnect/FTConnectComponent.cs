/*
 * Bridges an FTConnect door-controller connection into the component framework. Configuration
 * lives in four stored properties (Connection, Channels, DriverOnOff, UpdatePause), and
 * InitDynamicProperties gives each channel a fixed set of per-device shared properties. When the
 * driver is active, InitFTConnect runs on a background task: it builds an FTConnectWrapper from
 * the connection settings and the channels' device ids, then pushes the initial snapshot. Later
 * state-change events go through the same UpdateDeviceSps path, which finds the channel by device
 * id and splits integer codes and bit masks into boolean outputs. Writes on the lock, unlock,
 * temporary-unlock and reset-alert properties are routed to the matching wrapper call. The channel
 * map must be rebuilt whenever the channel list changes, and the list must be re-linked to the
 * connection object whenever either is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FTConnect;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.ComponentUtils.FTConnect;
using Sydefen.Component.Definitions.Helper;
using Sydefen.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.FTConnect
{
    /// <summary>
    /// Framework component that owns one FTConnectWrapper at a time in _ftConnect. It publishes
    /// device states through shared properties and forwards door commands back to the wrapper.
    /// </summary>
    public class FTConnectComponent : SydefenComponent
    {
        /// <summary>
        /// All setup happens in the framework overrides below, not in the constructor, so a new
        /// instance has no properties until InitStaticProperties runs.
        /// </summary>
        public FTConnectComponent() { }

        /// <summary>
        /// Reads and writes the framework's value store under the key "Channels". The key must
        /// match the AddProperty call and the string tested in TriggerValue. The getter casts, so
        /// it throws if the stored value is not a ChannelList.
        /// </summary>
        public ChannelList _Property_Channels
        {
            // A direct cast: before InitStaticProperties has registered the key, this depends on
            // what GetValue returns for an unknown name.
            get { return (ChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Persisted on/off setting for the driver. AfterLoad, TurnOn and TriggerDriverOnOff copy
        /// it into the runtime flag DriverActivated, which is what the code actually checks.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            // Unboxing cast to bool. The stored value must be a boxed bool; a null or other type
            // throws here.
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Pause value passed unchanged to FTConnectWrapper.Init when the connection starts.
        /// Changing it later does not affect a running wrapper until InitFTConnect runs again.
        /// </summary>
        public int _Property_UpdatePause
        {
            // Unboxing cast to int. TriggerUpdatePause stores an int converted from Int16, so
            // values written through it stay within the Int16 range.
            get { return (int)GetValue("UpdatePause"); }
            set { SetValue("UpdatePause", value); }
        }

        /// <summary>
        /// Connection settings (server, ports, user, password, SSH host key) read once by
        /// InitFTConnect to build the wrapper. They are also shared with the channel list through
        /// its Connection member.
        /// </summary>
        public FtConnection _Property_Connection
        {
            // A direct cast, so a null stored value yields null here and InitFTConnect would then
            // fail when reading its fields.
            get { return (FtConnection)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        bool? _lastResult = null;

        /// <summary>
        /// Set from the DebugVerbose input. PrintMessageToDebugSp only consults it for messages
        /// flagged verboseOnly, so ordinary debug messages are sent whatever its value.
        /// </summary>
        bool Verbose = false;

        #region initialization
        /// <summary>
        /// Registers the stored properties with their defaults and the component-wide shared
        /// properties. It runs before AfterLoad, so the defaults here apply until a saved
        /// configuration overwrites them.
        /// </summary>
        public override void InitStaticProperties()
        {
            // Static Properties
            base.InitStaticProperties();
            // Stored properties are registered with a fresh default object each, so a new
            // component starts with an empty connection and an empty channel list.
            AddProperty("Connection", typeof(FtConnection), 0, new FtConnection());
            AddProperty("Channels", typeof (ChannelList), 0, new ChannelList());
            AddProperty("DriverOnOff", typeof (bool), 0, false);
            // Default pause of 5 for the wrapper's Init call when nothing else is configured.
            AddProperty("UpdatePause", typeof (int), 0, 5);

            // Static Shared Properties
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            // Debug output: carries PrintMessageToDebugSp messages and tunnel data, both prefixed
            // with component name and id.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof (string), null, true);
            // Output for wrapper message events, in the same "name (id) Kind$%&text" format as the
            // debug output but with the tag Messages.
            _spOutMessages = SharedProperties.AddSharedProperty(GetID, "Messages", typeof (string), null, true);
            // Connection state output: OnConnection sends the wrapper's connectionOk flag, and
            // CleanUp sends false.
            _spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool), null, true);
            // Input that toggles Verbose. It accepts a bool or a DataPointBooleanValue, and
            // SPHandler_DebugVerbose ignores anything else.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);

            // init Values of DataType's wich need special treatment
            _Property_Channels.Connection = _Property_Connection;
        }

        /// <summary>
        /// Runs once every component is on. It caches the id and name used as the message prefix,
        /// starts the connection if the driver is active, and reports the current driver state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // The base call runs first so framework values are sent before this component adds its
            // own.
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Cached as strings because every debug and message output is built from them. Until
            // this runs they are empty, so earlier messages carry an empty prefix.
            compId = ID.ToString();
            compName = Name.ToString();

            // InitFTConnect blocks on the network, so it runs on a thread-pool task and this
            // method returns without waiting for the connection.
            if( DriverActivated )
                Task.Factory.StartNew(() => InitFTConnect());

            // Echoes the effective driver state on Sp_DriverOnOff, so the input/output shows the
            // value loaded in AfterLoad or set in TurnOn.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        #endregion

        #region dynamic properties
        /// <summary>
        /// Supplies a localized display name for the per-channel shared properties. It matches the
        /// suffix token at the end of the internal name and replaces it with the resource text of
        /// the same key under the "FtConnect." prefix. The result is copied to the live shared
        /// property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing to translate or fill without a name and an info object, so the method
            // returns without touching either.
            if(string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            // Looked up before translating. It may be null for names that are not registered; then
            // only spinf is updated.
            var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            // Failures in the resource lookup are swallowed, leaving spinf.DisplayName as it was
            // and then copying it if non-empty.
            try
            {
                #region translate dynamic sps
                // The first EndsWith test that matches wins. Each token is tested in full, so
                // "…SpNameSuffixStateOffline" does not match the "SpNameSuffixState" branch,
                // because it ends with "Offline".
                if (spName.EndsWith("SpNameSuffixVersion"))
                {
                    // string.Replace swaps every occurrence of the token, not only the trailing
                    // one, for the localized text.
                    spinf.DisplayName = spName.Replace("SpNameSuffixVersion", PDRes.GetString("FtConnect.SpNameSuffixVersion"));
                }
                else if (spName.EndsWith("SpNameSuffixName"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixName", PDRes.GetString("FtConnect.SpNameSuffixName"));
                }
                else if (spName.EndsWith("SpNameSuffixState"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixState", PDRes.GetString("FtConnect.SpNameSuffixState"));
                }
                else if (spName.EndsWith("SpNameSuffixStateOffline"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateOffline", PDRes.GetString("FtConnect.SpNameSuffixStateOffline"));
                }
                else if (spName.EndsWith("SpNameSuffixStateOnline"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateOnline", PDRes.GetString("FtConnect.SpNameSuffixStateOnline"));
                }
                else if (spName.EndsWith("SpNameSuffixStateFaulty"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixStateFaulty", PDRes.GetString("FtConnect.SpNameSuffixStateFaulty"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorBlockState"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorBlockState", PDRes.GetString("FtConnect.SpNameSuffixDoorBlockState"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorBlockStateBlocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorBlockStateBlocked", PDRes.GetString("FtConnect.SpNameSuffixDoorBlockStateBlocked"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorBlockStateNotBlocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorBlockStateNotBlocked", PDRes.GetString("FtConnect.SpNameSuffixDoorBlockStateNotBlocked"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorState"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorState", PDRes.GetString("FtConnect.SpNameSuffixDoorState"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorStateOpen"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorStateOpen", PDRes.GetString("FtConnect.SpNameSuffixDoorStateOpen"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorStateClosed"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorStateClosed", PDRes.GetString("FtConnect.SpNameSuffixDoorStateClosed"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorLock"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorLock", PDRes.GetString("FtConnect.SpNameSuffixDoorLock"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorUnlock"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorUnlock", PDRes.GetString("FtConnect.SpNameSuffixDoorUnlock"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorTemporaryUnlock"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorTemporaryUnlock", PDRes.GetString("FtConnect.SpNameSuffixDoorTemporaryUnlock"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorLockState"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorLockState", PDRes.GetString("FtConnect.SpNameSuffixDoorLockState"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorLockStateLocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorLockStateLocked", PDRes.GetString("FtConnect.SpNameSuffixDoorLockStateLocked"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorLockStateUnlocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorLockStateUnlocked", PDRes.GetString("FtConnect.SpNameSuffixDoorLockStateUnlocked"));
                }
                else if (spName.EndsWith("SpNameSuffixDoorLockStateTemporaryUnlocked"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDoorLockStateTemporaryUnlocked", PDRes.GetString("FtConnect.SpNameSuffixDoorLockStateTemporaryUnlocked"));
                }
                else if (spName.EndsWith("SpNameSuffixResetAlert"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixResetAlert", PDRes.GetString("FtConnect.SpNameSuffixResetAlert"));
                }
                else if (spName.EndsWith("SpNameSuffixAlert"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlert", PDRes.GetString("FtConnect.SpNameSuffixAlert"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertSabotage"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertSabotage", PDRes.GetString("FtConnect.SpNameSuffixAlertSabotage"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertNotaufTerminal"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertNotaufTerminal", PDRes.GetString("FtConnect.SpNameSuffixAlertNotaufTerminal"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertLockFeedbackMissing"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertLockFeedbackMissing", PDRes.GetString("FtConnect.SpNameSuffixAlertLockFeedbackMissing"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertExternalFireSystem"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertExternalFireSystem", PDRes.GetString("FtConnect.SpNameSuffixAlertExternalFireSystem"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertNotaufCentral"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertNotaufCentral", PDRes.GetString("FtConnect.SpNameSuffixAlertNotaufCentral"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertMelderschleife"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertMelderschleife", PDRes.GetString("FtConnect.SpNameSuffixAlertMelderschleife"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertCentralRelease"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertCentralRelease", PDRes.GetString("FtConnect.SpNameSuffixAlertCentralRelease"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertBrockenUp"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertBrockenUp", PDRes.GetString("FtConnect.SpNameSuffixAlertBrockenUp"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertMasterFireSystem"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertMasterFireSystem", PDRes.GetString("FtConnect.SpNameSuffixAlertMasterFireSystem"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertExtraAlarm"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertExtraAlarm", PDRes.GetString("FtConnect.SpNameSuffixAlertExtraAlarm"));
                }
                else if (spName.EndsWith("SpNameSuffixAlertDoorOpenTimeout"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixAlertDoorOpenTimeout", PDRes.GetString("FtConnect.SpNameSuffixAlertDoorOpenTimeout"));
                }
                else if (spName.EndsWith("SpNameSuffixControllerInput1"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixControllerInput1", PDRes.GetString("FtConnect.SpNameSuffixControllerInput1"));
                }
                else if (spName.EndsWith("SpNameSuffixControllerInput2"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixControllerInput2", PDRes.GetString("FtConnect.SpNameSuffixControllerInput2"));
                }
                else if (spName.EndsWith("SpNameSuffixControllerInput3"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixControllerInput3", PDRes.GetString("FtConnect.SpNameSuffixControllerInput3"));
                }
                else if (spName.EndsWith("SpNameSuffixControllerInput4"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixControllerInput4", PDRes.GetString("FtConnect.SpNameSuffixControllerInput4"));
                }
                else if (spName.EndsWith("SpNameSuffixControllerInput5"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixControllerInput5", PDRes.GetString("FtConnect.SpNameSuffixControllerInput5"));
                }
                #endregion translate dynamic sps
            }
            catch (Exception)
            {
            }
            // Only a non-empty name is copied, so an unmatched suffix or a failed lookup leaves
            // the shared property's existing display name intact unless the caller had already
            // filled spinf.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Builds "prefix#translated-suffix" from an internal name. It cuts at the last underscore
        /// and appends the resource text for resKeySuffix. For "Door1_Alert" with resource text
        /// "Alarm", the result is "Door1#Alarm". resKeyMidFix is not read.
        /// </summary>
        static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string spNameWithoutLastPart;
            try
            {
                // Ordinal search, so only a literal '_' counts; culture rules play no part.
                var lastUnderline = spName.LastIndexOf("_", StringComparison.Ordinal);
                // With no underscore, LastIndexOf returns -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException. The catch then returns the name unchanged.
                spNameWithoutLastPart = spName.Substring(0, lastUnderline) + "#";
                var spNameSuffix = PDRes.GetString(resKeySuffix);
                // An empty or missing translation falls back to the untouched input name rather
                // than a bare "prefix#".
                if (!string.IsNullOrEmpty(spNameSuffix))
                {
                    spNameWithoutLastPart += spNameSuffix;
                }
                else
                {
                    spNameWithoutLastPart = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Any failure yields the original name, so callers always get a usable string.
                spNameWithoutLastPart = spName;
            }
            return spNameWithoutLastPart;
        }
        #endregion dynamic properties

        #region indepent from actual running mode
        /// <summary>
        /// Leaving simulation tears down the live connection in the background, then lets the base
        /// class finish. The base call does not wait for CleanUp to complete.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Detaches the state and connection handlers, closes the wrapper and reports the link as
        /// down. It runs on a background task from SimulationOff, Dispose, TurnOff and the
        /// driver-off input.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is used only to log how long cleanup took.
            int start = Environment.TickCount;

            try
            {
                // _ftConnect stays null until the first InitFTConnect, so cleanup before any
                // connection only resets the state output.
                if (_ftConnect != null)
                {
                    // Unsubscribing before Close means state and connection events raised during
                    // shutdown no longer reach this component's outputs through these two
                    // handlers.
                    _ftConnect.OnStateChanges -= OnStateChanges;
                    _ftConnect.OnConnection -= OnConnection;

                    // After Close, _ftConnect still holds the closed wrapper; the next
                    // InitFTConnect replaces it with a new one.
                    _ftConnect.Close();
                }
                // False is sent on the State output so downstream logic sees the connection as
                // down, whether or not a wrapper existed.
                if (_spOutState != null)
                    _spOutState.SendValue(false);

            }
            catch (Exception ex)
            {
                // Errors are logged at Info level and cleanup still reports completion below.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - start)));
            // Also written to the trace, since traceLog is false here only for the debug output;
            // the line above already traced it.
            PrintMessageToDebugSp("Clean up done.", false);
        }
        #endregion indepent from actual running mode

        #region updates

        /// <summary>
        /// Creates the per-channel shared properties after FillChannelMap has indexed the channels
        /// by device id. Every channel gets the same set of names built from its channel name and a
        /// suffix token. These names are what GetAdditionalInfo, UpdateDeviceSps and
        /// SpHandler_ValueReceived later look up.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // The map is filled first so UpdateDeviceSps can resolve device ids as soon as events
            // arrive.
            FillChannelMap();

            // One block of about three dozen properties per channel. With N channels this
            // registers N times that many names, all through GetSpNameFromChannelName so lookups
            // elsewhere produce the same strings.
            foreach (Channel device in _Property_Channels.Values)
            {
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixVersion"), typeof(string), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixName"), typeof(string), null, null, null, false, false);
                // Raw integer state code. The three boolean outputs below are derived from it in
                // UpdateDeviceSps (0 offline, 1 online, 2 faulty).
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixState"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixStateOffline"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixStateOnline"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixStateFaulty"), typeof(bool), null, null, null, false, false);
                // Raw door-block code; UpdateDeviceSps maps 0 to NotBlocked and 1 to Blocked.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorBlockState"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorBlockStateBlocked"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorBlockStateNotBlocked"), typeof(bool), null, null, null, false, false);
                // Raw door-open code; UpdateDeviceSps maps 0 to Closed and 1 to Open.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorState"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorStateOpen"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorStateClosed"), typeof(bool), null, null, null, false, false);
                // Command inputs accept any object and share one handler. The value itself is
                // ignored and any write triggers the action for the channel whose generated name
                // matches.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorLock"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorUnlock"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorTemporaryUnlock"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false, false);
                // Raw lock code; UpdateDeviceSps maps 1 to Unlocked, 2 to TemporaryUnlocked and 3
                // to Locked.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorLockState"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorLockStateLocked"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorLockStateUnlocked"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixDoorLockStateTemporaryUnlocked"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixResetAlert"), null, new Type[] { typeof(object) }, SpHandler_ValueReceived, null, false, false);
                // Raw alert bit mask. The boolean alert outputs below are single bits of it, bits
                // 0 to 8, 14 and 15.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlert"), typeof(int), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertSabotage"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertNotaufTerminal"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertLockFeedbackMissing"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertExternalFireSystem"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertNotaufCentral"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertMelderschleife"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertCentralRelease"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertBrockenUp"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertMasterFireSystem"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertExtraAlarm"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixAlertDoorOpenTimeout"), typeof(bool), null, null, null, false, false);
                // Controller inputs 1 to 5 are bits 0 to 4 of the device's controller-input value.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixControllerInput1"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixControllerInput2"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixControllerInput3"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixControllerInput4"), typeof(bool), null, null, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(device.Name, "SpNameSuffixControllerInput5"), typeof(bool), null, null, null, false, false);
            }

        }

        /// <summary>
        /// After a saved configuration is restored, this re-links channels to their shared property
        /// ids and copies the persisted driver flag into the runtime flag. It also re-attaches the
        /// connection object to the channel list.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // restore shared properties from channel configuration
            foreach (Channel device in _Property_Channels.Values)
            {
                // A shared property registered under the channel's own name supplies that
                // channel's SPID; channels without one keep their current SPID.
                SharedProperty spString = SharedProperties.GetSharedPropertyByInternalName(device.Name);
                if (spString != null)
                    device.SPID = spString.SPID;
            }

            // DriverActivated defaults to true; this replaces it with the saved setting before
            // SendValuesAfterAllComponentsAreTurnedOn decides whether to connect.
            DriverActivated = _Property_DriverOnOff;

            // The loaded channel list is a separate object from the loaded connection, so the link
            // set in InitStaticProperties has to be made again here.
            _Property_Channels.Connection = _Property_Connection;

            RuntimeValuesLoad();
        }


        /// <summary>
        /// Disposal queues CleanUp on a background task and disposes the base class immediately, so
        /// cleanup may still be running after this returns.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Turning on only refreshes the runtime driver flag. The connection itself starts later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Same background cleanup as SimulationOff and Dispose, followed by the base shutdown
        /// without waiting.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        #endregion updates

        #region external modifications
        /// <summary>
        /// Applies an external change to a stored property. The base class gets the first chance,
        /// and only names it does not handle reach the four handlers below. Unknown names return
        /// false with errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base result decides whether this class looks at the value at all.
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // only if the ancestor didn't process the value
            if (!result)
            {
                // Exact, case-sensitive comparison with the AddProperty keys.
                if (sInternalPropertyName == "Channels")
                    result = TriggerChannelsChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "Connection")
                    result = TriggerConnection(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    result = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "UpdatePause")
                    result = TriggerUpdatePause(value, ref errorMessage);
                
            }
            // True means the value was applied. Each handler returns false and fills errorMessage
            // on failure.
            return result;
        }

        /// <summary>
        /// Stores a new pause for the next InitFTConnect. Convert.ToInt16 accepts numbers and
        /// numeric strings in the Int16 range: "10" becomes 10, while 40000 throws
        /// OverflowException and "abc" throws FormatException. Both are caught and reported through
        /// ErrorMessage.
        /// </summary>
        private bool TriggerUpdatePause(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // Narrowing through Int16 caps the usable range at -32768 to 32767 even though the
                // property is an int.
                _Property_UpdatePause = (int)Convert.ToInt16(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Stores the persisted flag and the runtime flag together. It does not start or stop the
        /// connection, unlike SPHandler_DriverOnOff.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings
                // "True"/"False". Anything else throws and is reported.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Replaces the connection settings and re-links the channel list to them. A value of
        /// another type throws InvalidCastException, which is reported; a running wrapper keeps its
        /// old settings until the next InitFTConnect.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                // A null value passes the cast and is stored as null.
                _Property_Connection = (FtConnection)Value;
                _Property_Channels.Connection = _Property_Connection;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Applies an edited channel list: the trimmer reconciles the shared properties with the
        /// new list, then the connection link and the device-id map are rebuilt from
        /// _Property_Channels. The result reflects only the trimmer's success.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                var newList = (ChannelList)Value;
                // Runs before FillChannelMap so the map is built from the channel list as it
                // stands after trimming.
                result = SetDynamicSharedProperties(newList);
                _Property_Channels.Connection = _Property_Connection;
                // Rebuilt on every channel change; without it UpdateDeviceSps and its device-id
                // lookups would still use the previous channels.
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Hands the new and current channel lists, the command handler and the communication
        /// facade to ChannelSharedPropertyCandidateListTrimmer. Any exception from it is traced and
        /// turned into false.
        /// </summary>
        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            var resutlt = true;
            try
            {
                // SpHandler_ValueReceived is passed so command properties created for new channels
                // get the same handler as those made in InitDynamicProperties.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, newList, _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                resutlt = false;
            }
            return resutlt;
        }

        /// <summary>
        /// Handles writes on the four command properties of every channel. It compares the written
        /// property's name with each channel's generated command names, calls the matching wrapper
        /// method with that channel's device id, and reports success or failure on the debug
        /// output.
        /// </summary>
        void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // With the driver off, commands are dropped silently and nothing reaches the wrapper.
            if(!DriverActivated)
            {
                return;
            }
            // Wrapper calls that throw, including when no wrapper has been created yet, end in the
            // catch and are reported on the debug output, not to the caller.
            try
            {
                foreach (Channel fTConnectDevice in _Property_Channels.Values)
                {
                    string message;
                    string retString;
                    // Names are rebuilt with the same helper used at registration, so a match
                    // identifies both the channel and the command.
                    if (HelperFunctions.GetSpNameFromChannelName(fTConnectDevice.Name, "SpNameSuffixDoorLock").Equals(sharedProperty.Name))
                    {
                        // The wrapper reports success as its return value and a text in message;
                        // retString is not used here.
                        if (_ftConnect.SetDoorLock(fTConnectDevice.DeviceId, out retString, out message))
                            PrintMessageToDebugSp(string.Format("Suceeded locking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        else
                            PrintMessageToDebugSp(string.Format("Error locking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        // Stops at the first matching channel. With two channels of the same name,
                        // only the earlier one in the list receives the command.
                        break;
                    }
                    else if (HelperFunctions.GetSpNameFromChannelName(fTConnectDevice.Name, "SpNameSuffixDoorUnlock").Equals(sharedProperty.Name))
                    {
                        if (_ftConnect.SetDoorUnlock(fTConnectDevice.DeviceId, out retString, out message))
                            PrintMessageToDebugSp(string.Format("Suceeded unlocking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        else
                            PrintMessageToDebugSp(string.Format("Error unlocking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        break;
                    }
                    else if (HelperFunctions.GetSpNameFromChannelName(fTConnectDevice.Name, "SpNameSuffixDoorTemporaryUnlock").Equals(sharedProperty.Name))
                    {
                        if (_ftConnect.SetDoorTempUnlock(fTConnectDevice.DeviceId, out retString, out message))
                            PrintMessageToDebugSp(string.Format("Suceeded temporarry unlocking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        else
                            PrintMessageToDebugSp(string.Format("Error temporarry unlocking door for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        break;
                    }
                    else if (HelperFunctions.GetSpNameFromChannelName(fTConnectDevice.Name, "SpNameSuffixResetAlert").Equals(sharedProperty.Name))
                    {
                        if (_ftConnect.ResetAlert(fTConnectDevice.DeviceId, out retString, out message))
                            PrintMessageToDebugSp(string.Format("Suceeded reseting alerts for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        else
                            PrintMessageToDebugSp(string.Format("Error reseting alerts for device {0} ({1}): {2}", fTConnectDevice.Name, fTConnectDevice.DeviceId, message), false);
                        break;
                    }
                }
            }
            catch (Exception ex1)
            {
                // All inner exception messages are joined by ExceptionHelper so nested causes
                // appear on the debug output.
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex1), false);
            }
        }
        #endregion external modifications

        #region internal logic
        /// <summary>
        /// Updates Verbose only for values that SydefenValueChecker accepts as boolean; other
        /// values leave it unchanged.
        /// </summary>
        void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        /// <summary>
        /// Switches the driver at runtime and acts only on a change of state. Off to on starts
        /// InitFTConnect, on to off starts CleanUp, and both run on background tasks. Repeating the
        /// current value does nothing beyond re-setting the flag.
        /// </summary>
        void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var newOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // The comparison uses the flag before it is updated on the next lines, so the
                // transition is detected correctly.
                if(newOnOff && !DriverActivated )
                    Task.Factory.StartNew(() => InitFTConnect());
                else if( !newOnOff && DriverActivated)
                    Task.Factory.StartNew(() => CleanUp());
                // The flag is updated right away, while init or cleanup may still be running, so
                // commands are accepted or blocked from this point on.
                DriverActivated = newOnOff;
            }
        }
        #endregion internal logic

        #region ftconnect


        /// <summary>
        /// Builds a new wrapper from the current settings and channels, subscribes to its events,
        /// then calls Init. Init returns initial snapshots of all device values, which go straight
        /// into the shared properties. Failures are reported on the debug output and in the trace.
        /// </summary>
        void InitFTConnect()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            try
            {
                // Every channel contributes its DeviceId in list order, duplicates included, so
                // the wrapper watches exactly the configured devices.
                List<int> deviceIds = new List<int>();
                foreach (var ftDevice in _Property_Channels.Values)
                {
                    deviceIds.Add(ftDevice.DeviceId);
                }
                // Each call replaces _ftConnect. The settings are read from _Property_Connection
                // at this moment, so later changes need a new init.
                _ftConnect = new FTConnectWrapper(_Property_Connection.Server, _Property_Connection.RemotePort, _Property_Connection.LocalPort, _Property_Connection.User, _Property_Connection.Password, _Property_Connection.SshHostKey, deviceIds);
                // Handlers are attached before Init so events raised during initialization are
                // already delivered.
                _ftConnect.OnStateChanges += OnStateChanges;
                _ftConnect.OnConnection += OnConnection;
                _ftConnect.OnDebug += OnDebug;
                _ftConnect.OnMessage += OnMessage;
                _ftConnect.OnTunnelMessage += OnTunnelMessage;
                Dictionary<int, int> controlerInputs;
                Dictionary<int, int> deviceStates;
                Dictionary<int, int> alerts;
                Dictionary<int, int> doorBlockStates;
                Dictionary<int, int> doorLockStates;
                Dictionary<int, int> doorOpenStates;
                Dictionary<int, string> versions;
                string reason;
                // Init fills seven dictionaries keyed by device id. Only versions is unique to
                // this path: state-change events later pass null for it, so versions are published
                // only here.
                if (_ftConnect.Init(_Property_UpdatePause, out controlerInputs, out deviceStates, out alerts, out doorBlockStates, out doorLockStates, out doorOpenStates, out versions, out reason))
                {
                    PrintMessageToDebugSp("Init succeded.", true);
                    // The initial snapshot goes through the same mapping as later events, so
                    // outputs look the same whether a value came from init or a change.
                    UpdateDeviceSps(controlerInputs, deviceStates, alerts, doorBlockStates, doorLockStates, doorOpenStates, versions);
                }
                else
                {
                    // reason comes from the wrapper and is also traced because traceLog is true.
                    PrintMessageToDebugSp("Init failed: " + reason, true);
                }
            

            }
            catch (Exception ex)
            {
                // Only the top-level message is reported, unlike SpHandler_ValueReceived, which
                // collects nested messages.
                PrintMessageToDebugSp("Error initializing FTConnect: " + ex.Message, true);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - start)));
        }

        /// <summary>
        /// Wrapper debug text is forwarded with defaults: it is sent to the Debug output without
        /// tracing and whatever Verbose is set to.
        /// </summary>
        private void OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message);
        }

        /// <summary>
        /// Tunnel data goes to the Debug output as "name (id) TunnelData$%&amp;text", so it shares
        /// that channel with ordinary debug messages and differs only in the tag.
        /// </summary>
        private void OnTunnelMessage(TunnelEventArgs Args)
        {
            string debugMessage = compName + " (" + compId + ") TunnelData$%&" + Args.message;
            // The null-conditional send skips the output if InitStaticProperties has not created
            // it.
            _spOutDebug?.SendValue(debugMessage);
        }

        /// <summary>
        /// Wrapper messages get their own output with the tag Messages in the same prefix format.
        /// </summary>
        private void OnMessage(MessagesEventArgs Args)
        {
            string debugMessage = compName + " (" + compId + ") Messages$%&" + Args.message;
            _spOutMessages?.SendValue(debugMessage);
        }

        /// <summary>
        /// Mirrors the wrapper's connectionOk flag on the State output; a null argument is ignored.
        /// </summary>
        private void OnConnection(ConnectionEventArgs Args)
        {
            if(Args != null)
            {
                _spOutState?.SendValue(Args.connectionOk);
            }
        }

        /// <summary>
        /// Change events carry no version data, so versions is passed as null and UpdateDeviceSps
        /// skips that part.
        /// </summary>
        private void OnStateChanges(StateChangedEventArgs Args)
        {
            UpdateDeviceSps(Args.controlerInputs, Args.deviceStates, Args.alerts, Args.doorBlockStates, Args.doorLockStates, Args.doorOpenStates, null);
        }
        /// <summary>
        /// Fans the wrapper's per-device values out to the shared properties. Each non-null
        /// dictionary is walked by device id, the channel is found in _channelMapDevIdToChannel,
        /// and the raw value is published as is plus split into booleans by code or bit. Device ids
        /// with no channel and names with no shared property are skipped.
        /// </summary>
        private void UpdateDeviceSps(Dictionary<int, int> controlerInputs, Dictionary<int, int> deviceStates, Dictionary<int, int> alerts, Dictionary<int, int> doorBlockStates, Dictionary<int, int> doorLockStates, Dictionary<int, int> doorOpenStates, Dictionary<int, string> versions)
        {
            // Null means this source carries no versions, as with every state-change event.
            if(versions != null)
            {
                foreach (int deviceId in versions.Keys)
                {
                    // Ids the wrapper reports for devices not in the map are ignored, so removed
                    // or unknown devices do not raise errors.
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixVersion"));
                        if (sp != null)
                            sp.SendValue(versions[deviceId]);
                    }
                }
            }
            if (controlerInputs != null)
            {
                // Each controller-input value is a bit mask. For 5 (binary 101), Input1 and Input3
                // are true while Input2, Input4 and Input5 are false.
                foreach (int deviceId in controlerInputs.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixControllerInput1"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(controlerInputs[deviceId], 0));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixControllerInput2"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(controlerInputs[deviceId], 1));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixControllerInput3"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(controlerInputs[deviceId], 2));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixControllerInput4"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(controlerInputs[deviceId], 3));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixControllerInput5"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(controlerInputs[deviceId], 4));
                    }
                }
            }
            // Device state codes: the raw number is published, then 0 sets Offline, 1 sets Online
            // and 2 sets Faulty. Any other code sends false to all three.
            if (deviceStates != null)
            {
                foreach (int deviceId in deviceStates.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixState"));
                        if (sp != null)
                            sp.SendValue(deviceStates[deviceId]);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixStateOffline"));
                        if (sp != null)
                            sp.SendValue(deviceStates[deviceId] == 0);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixStateOnline"));
                        if (sp != null)
                            sp.SendValue(deviceStates[deviceId] == 1);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixStateFaulty"));
                        if (sp != null)
                            sp.SendValue(deviceStates[deviceId] == 2);
                    }
                }
            }
            // The alert value is a bit mask published raw and then bit by bit. For 16385 (bits 0
            // and 14), Sabotage and ExtraAlarm are true and every other alert output is false.
            if (alerts != null)
            {
                foreach (int deviceId in alerts.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlert"));
                        if (sp != null)
                            sp.SendValue(alerts[deviceId]);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertSabotage"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 0));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertNotaufTerminal"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 1));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertLockFeedbackMissing"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 2));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertExternalFireSystem"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 3));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertNotaufCentral"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 4));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertMelderschleife"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 5));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertCentralRelease"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 6));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertBrockenUp"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 7));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertMasterFireSystem"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 8));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertExtraAlarm"));
                        // ExtraAlarm and DoorOpenTimeout read bits 14 and 15; bits 9 to 13 have no
                        // boolean output and show only in the raw value.
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 14));
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixAlertDoorOpenTimeout"));
                        if (sp != null)
                            sp.SendValue(IsBitSet(alerts[deviceId], 15));
                    }
                }
            }
            // Block codes: 0 sets NotBlocked, 1 sets Blocked, and any other value sends false to
            // both.
            if (doorBlockStates != null)
            {
                foreach (int deviceId in doorBlockStates.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorBlockState"));
                        if (sp != null)
                            sp.SendValue(doorBlockStates[deviceId]);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorBlockStateNotBlocked"));
                        if (sp != null)
                            sp.SendValue(doorBlockStates[deviceId] == 0);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorBlockStateBlocked"));
                        if (sp != null)
                            sp.SendValue(doorBlockStates[deviceId] == 1);
                    }
                }
            }
            // Lock codes: 1 Unlocked, 2 TemporaryUnlocked, 3 Locked. A code of 0 or any other
            // value sends false to all three.
            if (doorLockStates != null)
            {
                foreach (int deviceId in doorLockStates.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorLockState"));
                        if (sp != null)
                            sp.SendValue(doorLockStates[deviceId]);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorLockStateUnlocked"));
                        if (sp != null)
                            sp.SendValue(doorLockStates[deviceId] == 1);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorLockStateTemporaryUnlocked"));
                        if (sp != null)
                            sp.SendValue(doorLockStates[deviceId] == 2);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorLockStateLocked"));
                        if (sp != null)
                            sp.SendValue(doorLockStates[deviceId] == 3);
                    }
                }
            }
            // Door codes: 0 sets Closed, 1 sets Open, and any other value sends false to both.
            if (doorOpenStates != null)
            {
                foreach (int deviceId in doorOpenStates.Keys)
                {
                    Channel ftConnectDevice = _channelMapDevIdToChannel.ContainsKey(deviceId) ? _channelMapDevIdToChannel[deviceId] : null;
                    if (ftConnectDevice != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorState"));
                        if (sp != null)
                            sp.SendValue(doorOpenStates[deviceId]);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorStateClosed"));
                        if (sp != null)
                            sp.SendValue(doorOpenStates[deviceId] == 0);
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ftConnectDevice.Name, "SpNameSuffixDoorStateOpen"));
                        if (sp != null)
                            sp.SendValue(doorOpenStates[deviceId] == 1);
                    }
                }
            }
        }

        /// <summary>
        /// Tests one bit by masking with 1 shifted left. For value 6 and bitPosition 1, 6 &amp; 2 =
        /// 2, so the result is true. C# masks the shift count to five bits for int, so 32 behaves
        /// like 0.
        /// </summary>
        private bool IsBitSet(int value, int bitPosition)
        {
            return (value & (1 << bitPosition)) != 0;
        }


        #endregion ftconnect

        #region short handling
        /// <summary>
        /// Answers false to the framework's query for the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }
        #endregion short handling

        #region utils
        /// <summary>
        /// Sends a message to the Debug output as "name (id) Debug$%&amp;message" and, if traceLog
        /// is set, also to the trace at error level. Messages flagged verboseOnly are dropped
        /// unless Verbose is on.
        /// </summary>
        void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // With verboseOnly false, which is the default, the message passes whatever Verbose is
            // set to.
            if (!verboseOnly || Verbose)
            {
                // compName and compId stay empty until SendValuesAfterAllComponentsAreTurnedOn, so
                // earlier messages start with " ()".
                string debugMessage = compName + " (" + compId + ") Debug$%&" + message;

                if (_spOutDebug != null)
                    _spOutDebug.SendValue(debugMessage);
                // Traced at error level even for success texts such as "Init succeded.", since the
                // level is fixed.
                if (traceLog)
                    SimpleTrace.Error("FTConnect: " + message);
            }
        }
        #endregion utils

        #region runtime
        void RuntimeValuesStore()
        {
        }

        void RuntimeValuesLoad()
        {
        }
        #endregion runtime

        //when channels property changed this "_channelMapDevIdToChannel" map must be filled
        private void FillChannelMap()
        {
            // Cleared first so channels removed from the list no longer resolve.
            _channelMapDevIdToChannel.Clear();
            foreach (Channel ftConnectDevice in _Property_Channels.Values)
            {
                // With duplicate device ids, the first channel in list order keeps the entry.
                // Later channels with that id get no updates from UpdateDeviceSps, although their
                // shared properties exist.
                if (!_channelMapDevIdToChannel.ContainsKey(ftConnectDevice.DeviceId))
                {
                    _channelMapDevIdToChannel.Add(ftConnectDevice.DeviceId, ftConnectDevice);
                }
            }
        }

        #region variables

        /// <summary>
        /// Device id to channel index, read by UpdateDeviceSps on every event and rebuilt only by
        /// FillChannelMap.
        /// </summary>
        Dictionary<int, Channel> _channelMapDevIdToChannel = new Dictionary<int, Channel>();
        /// <summary>
        /// Null until the first InitFTConnect; replaced on each init and closed by CleanUp.
        /// </summary>
        FTConnectWrapper _ftConnect = null;

        /// <summary>
        /// Shared property handles are assigned in InitStaticProperties; the senders guard against
        /// null in case events arrive before that.
        /// </summary>
        SharedProperty _spOutDebug;
        SharedProperty _spOutMessages;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spOutState;

        /// <summary>
        /// Starts true and is overwritten from the DriverOnOff property in AfterLoad and TurnOn. It
        /// gates commands in SpHandler_ValueReceived and drives the on/off edges in
        /// SPHandler_DriverOnOff.
        /// </summary>
        bool DriverActivated = true;

        /// <summary>
        /// Message prefix parts, filled once in SendValuesAfterAllComponentsAreTurnedOn and used by
        /// every output message.
        /// </summary>
        string compId = "";
        string compName = "";

        #endregion variables
    }
}
