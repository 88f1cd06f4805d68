/*
 * Drives a PowerShade gateway over the network as a Sydefen component. Configured channels and
 * groups become shared properties whose handlers send jog, position, end-stop, pairing and
 * identify commands through a PowerShadeWrapper. Status-reply packets from the gateway flow back
 * into each channel's position, battery and temperature properties. The lifecycle overrides
 * register the stored properties, create per-channel and per-group shared properties, and keep
 * name-to-ID maps current through FillChannelMap, which the handlers rely on via GetChannel and
 * GetGroup. The wrapper is built in InitPowerShade and closed in CleanUp, both always started as
 * background tasks, while TriggerValue applies configuration edits and pushes them into the
 * channel list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.PowerShade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Utils.PowerShade;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Sydefen.ComponentProvider.Components.PowerShade
{
    /// <summary>
    /// The base SydefenComponent supplies GetValue/SetValue, AddProperty, SharedProperties and the
    /// lifecycle hooks overridden below. Every _Property_ accessor reads or writes a stored
    /// property by its key string, so each key must match the spelling used in InitStaticProperties
    /// and in the TriggerValue switch.
    /// </summary>
    public class PowerShadeComponent : SydefenComponent
    {
        /// <summary>
        /// Maps a channel's name to its ID as a string. It is rebuilt from scratch by
        /// FillChannelMap and read by GetChannel to find which channel a shared property belongs
        /// to. When two channels share a name, only the first one keeps an entry.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Same name-to-ID lookup for groups, rebuilt together with the channel map and read by
        /// GetGroup.
        /// </summary>
        private Dictionary<string, string> _groupMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Mirrors the DriverOnOff property at run time. It starts true, but AfterLoad and TurnOn
        /// overwrite it from the stored property, and SPHandler_DriverOnOff compares against it to
        /// detect on/off transitions.
        /// </summary>
        private bool DriverActivated = true;

        private bool StopRequested = false;
        /// <summary>
        /// Set through the DebugVerbose shared property. When true, every received packet is dumped
        /// as hex to the Debug output and verbose-only debug messages are let through.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// Gateway connection, null until InitPowerShade builds it. Every command handler calls it
        /// through ?., so commands arriving before initialization, or after construction failed, do
        /// nothing.
        /// </summary>
        PowerShadeWrapper _powershade;


        /// <summary>
        /// Output carrying the text messages written by PrintMessageToDebugSp.
        /// </summary>
        private Component.Definitions.Communication.SharedProperty _spOutDebug;

        private Component.Definitions.Communication.SharedProperty _spInVerbose;

        /// <summary>
        /// Output reporting gateway connection state: false at startup, then the Connect result in
        /// InitPowerShade, then changes reported by _powershade_OnConnection.
        /// </summary>
        private Component.Definitions.Communication.SharedProperty _spOutState;

        /// <summary>
        /// Output carrying the gateway serial returned by Connect, or null when connecting fails.
        /// </summary>
        private Component.Definitions.Communication.SharedProperty _spOutSerial;

        /// <summary>
        /// Receives on/off requests, which SPHandler_DriverOnOff handles, and is also sent the
        /// current DriverActivated value after all components are on.
        /// </summary>
        private Component.Definitions.Communication.SharedProperty _spInOutDriverOnOff;

        public PowerShadeChannelList _Property_Channels
        {
            get { return (PowerShadeChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public GroupList _Property_Groups
        {
            get { return (GroupList)GetValue("Groups"); }
            set { SetValue("Groups", value); }
        }

        public string _Property_LocalIP
        {
            get { return (string)GetValue("LocalIpAddress"); }
            set { SetValue("LocalIpAddress", value); }
        }

        public int _Property_LocalPort
        {
            get { return (int)GetValue("LocalPort"); }
            set { SetValue("LocalPort", value); }
        }

        public string _Property_RemoteIP
        {
            get { return (string)GetValue("RemoteIpAddress"); }
            set { SetValue("RemoteIpAddress", value); }
        }

        public int _Property_RemotePort
        {
            get { return (int)GetValue("RemotePort"); }
            set { SetValue("RemotePort", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }        
        
        /// <summary>
        /// Passed to the PowerShadeWrapper constructor only. A change takes effect the next time
        /// InitPowerShade builds the wrapper.
        /// </summary>
        public int _Property_CyclicStatusUpdateIntervall
        {
            get { return (int)GetValue("CyclicStatusRequestInterval"); }
            set { SetValue("CyclicStatusRequestInterval", value); }
        }

        /// <summary>
        /// Stored under the key spelled CommandDealy. InitStaticProperties and the TriggerValue
        /// switch use the same string, so all three must change together.
        /// </summary>
        public int _Property_CommandDelay
        {
            get { return (int)GetValue("CommandDealy"); }
            set { SetValue("CommandDealy", value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // **************************************************************************
            // Properties
            // **************************************************************************
            AddProperty("Channels", typeof (PowerShadeChannelList), 0, new PowerShadeChannelList());
            AddProperty("Groups", typeof (GroupList), 0, new GroupList());
            AddProperty("LocalIpAddress", typeof (string), 0, "0.0.0.0");
            AddProperty("RemoteIpAddress", typeof (string), 0, "0.0.0.0");
            AddProperty("RemotePort", typeof (int), 0, 42);            
            AddProperty("CommandDealy", typeof (int), 0, 200);
            AddProperty("CyclicStatusRequestInterval", typeof (int), 0, 10);
            AddProperty("DriverOnOff", typeof (bool), 0, false);
            
            // Registered with an output type, accepted input types and a handler, so the same
            // property both takes on/off requests and publishes the current state.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(
                GetID,
                "SpDriverOnOff",
                typeof (DataPointBooleanValue),
                new[]
                    {
                        typeof (bool), typeof (DataPointBooleanValue)
                    },
                SPHandler_DriverOnOff,
                null,
                true
                );


            // **************************************************************************
            // Shared Properties
            // **************************************************************************            
            _spInVerbose = SharedProperties.AddSharedProperty(
                GetID,
                "DebugVerbose",
                new[]
                    {
                        typeof (bool), typeof (DataPointBooleanValue)
                    },
                SPHandler_DebugVerbose
                );

            // Debug, DriverState and GatewaySerial are registered without a handler and are only
            // ever written by this component.
            _spOutDebug = SharedProperties.AddSharedProperty(
                GetID,
                "Debug",
                typeof (string),
                null,
                true
                );

            _spOutState = SharedProperties.AddSharedProperty(
                GetID,
                "DriverState",
                typeof (bool),
                null,
                true
                );

            _spOutSerial = SharedProperties.AddSharedProperty(
                GetID,
                "GatewaySerial",
                typeof (string),
                null,
                true
                );


            // Init Child objects
            _Property_Channels.Groups = _Property_Groups;
            // The channel list keeps its own copies of the groups and network settings. They are
            // pushed here and again in AfterLoad, TurnOn and the trigger methods, wherever the
            // source values may have changed.
            _Property_Channels.LocalIp = _Property_LocalIP;
            _Property_Channels.RemoteIp = _Property_RemoteIP;
            _Property_Channels.RemotePort = _Property_RemotePort;
        }

        /// <summary>
        /// Runs once every component is on. It first publishes a disconnected state and the current
        /// driver flag, then starts the connection on a background task only if the driver is
        /// enabled, so the framework does not wait on Connect.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _spOutState.SendValue(false);
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
            if (DriverActivated)
            {
                Task.Factory.StartNew(InitPowerShade);
            }
        }

        /// <summary>
        /// Supplies translated display names for dynamic shared properties. The suffix of the
        /// internal name picks the resource keys passed to TranslateDynSpName, and a leading
        /// "groups" is then replaced by its translated prefix. The result is also copied to the
        /// live shared property when both exist. A name matching no suffix keeps the DisplayName
        /// already in spinf.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if ((string.IsNullOrEmpty(spName)) || (spinf == null))
            {
                return;
            }

            // May be null when the name is not registered; it is only used at the end, to copy the
            // display name.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Similar suffixes do not collide in these EndsWith tests. A name ending in
            // SpNameSuffix_JogUpDown does not end in SpNameSuffix_JogUp, and one ending in
            // SpNameSuffix_SetPosition255 does not end in SpNameSuffix_SetPosition, so branch
            // order does not matter for these pairs.
            if (spName.EndsWith("SpNameSuffix_MoveToEndStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MoveToEndStop", "PowerShade.SpNameSuffix_MoveToEndStop");
            }
            else if (spName.EndsWith("SpNameSuffix_Identify"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Identify", "PowerShade.SpNameSuffix_Identify");
            }
            else if (spName.EndsWith("SpNameSuffix_JogDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogDown", "PowerShade.SpNameSuffix_JogDown");
            }
            else if (spName.EndsWith("SpNameSuffix_JogStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogStop", "PowerShade.SpNameSuffix_JogStop");
            }
            else if (spName.EndsWith("SpNameSuffix_JogUp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogUp", "PowerShade.SpNameSuffix_JogUp");
            }
            else if (spName.EndsWith("SpNameSuffix_JogUpDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogUpDown", "PowerShade.SpNameSuffix_JogUpDown");
            }
            else if (spName.EndsWith("SpNameSuffix_SetEndStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetEndStop", "PowerShade.SpNameSuffix_SetEndStop");
            } 
            else if (spName.EndsWith("SpNameSuffix_SetPosition"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetPosition", "PowerShade.SpNameSuffix_SetPosition");
            }
            else if (spName.EndsWith("SpNameSuffix_SetPosition255"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetPosition255", "PowerShade.SpNameSuffix_SetPosition255");
            }
            else if (spName.EndsWith("SpNameSuffix_Temperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Temperature", "PowerShade.SpNameSuffix_Temperature");
            }
            else if (spName.EndsWith("SpNameSuffix_Battery"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Battery", "PowerShade.SpNameSuffix_Battery");
            }
            else if (spName.EndsWith("SpNameSuffix_Pairing_Pair"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogDown", "PowerShade.SpNameSuffix_Pairing_Pair");
            }
            else if (spName.EndsWith("SpNameSuffix_Pairing_Feedback"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogDown", "PowerShade.SpNameSuffix_Pairing_Feedback");
            }
            else if (spName.EndsWith("SpNameSuffix_Pairing_Unpair"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JogDown", "PowerShade.SpNameSuffix_Pairing_Unpair");
            }

            // Runs after the suffix branch, so string.Replace swaps every occurrence of "groups"
            // in the already translated display name.
            if (spName.StartsWith("groups"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("groups", PDRes.GetString("PowerShade.SpNamePrefix_Groups"));
            }

            // Empty display names are not pushed, so an unmatched name leaves the shared
            // property's own DisplayName untouched.
            if ((sp!=null) && (!string.IsNullOrEmpty(spinf.DisplayName)))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#', then appends the translated midfix, a
        /// '#' and the translated suffix. For example, "a#b#X" with both keys given becomes "a#b#"
        /// + midfix text + "#" + suffix text. A name with no '#' makes LastIndexOf return -1, so
        /// Substring throws and the catch returns the internal name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string spDispName;
            try
            {
                // chop of everything after the last # and insert resource string
                int lastHash = spName.LastIndexOf("#", StringComparison.Ordinal);
                spDispName = spName.Substring(0, lastHash) + "#";

                // A null or empty midfix key skips the middle segment and its separator.
                if (!string.IsNullOrEmpty(resKeyMidFix))
                {
                    spDispName += PDRes.GetString(resKeyMidFix) + "#";
                }

                spDispName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                spDispName = spName;
            }
            return spDispName;
        }

        /// <summary>
        /// CleanUp is queued and this method returns at once, so the base shutdown can run before
        /// the connection is closed.
        /// </summary>
        public override void SimulationOff()
        {
            // Executing in a background task will allow the framework to shutdown quickly.
            Task.Factory.StartNew(CleanUp);
            base.SimulationOff();
        }

        /// <summary>
        /// Closes the gateway connection and reports on the Debug output. Close failures are logged
        /// at info level and swallowed, so the completion messages are still written. It is started
        /// from SimulationOff, Dispose, TurnOff and the driver-off handler, so it can run more than
        /// once. The ?. covers the case where no wrapper was ever created.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tickcount = Environment.TickCount;

            // Set before closing; InitPowerShade resets it to false when the driver starts again.
            StopRequested = true;
            try
            {
                _powershade?.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tickcount}ms");

            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Creates one set of shared properties per configured channel and per group. Each is named
        /// by HelperFunctions from the channel or group name plus a suffix constant.
        /// GetAdditionalInfo later translates those names, and the handlers map them back through
        /// GetChannel and GetGroup. Channels get jog, position, temperature, battery and pairing
        /// properties; groups get jog and position properties only.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // **************************************************************************
            // Shared Properties (dynamic)
            // **************************************************************************
            foreach (PowerShadeChannel channel in _Property_Channels.Values)
            {                
                // Takes a boolean: false jogs up and true jogs down, see SpHandler_JogUpDown.
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_JogUpDown"),
                    null,
                    new[] { typeof(bool) },
                    SpHandler_JogUpDown,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_JogUp"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogUp,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_JogDown"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogDown,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_JogStop"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogStop,
                    null,
                    false);
                // Position in percent. _powershade_OnPacket also writes status-reply positions
                // back to this property.
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetPosition"),
                    typeof(DataPoint8BitUnsignedValue),
                    new[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                    SpHandler_SetPosition,
                    null,
                    false);
                // The same position on a 0–255 scale, converted to percent by its handler.
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetPosition255"),
                    typeof(DataPoint8BitUnsignedValue),
                    new[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                    SpHandler_SetPosition255,
                    null,
                    false);
                // Output-only values filled from status replies: temperature here, battery voltage
                // below.
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Temperature"),
                    typeof(byte),
                    null,
                    null,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Battery"),
                    typeof(float),
                    null,
                    null,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Pairing_Pair"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_PairingPair,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Pairing_Feedback"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_PairingFeedback,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Pairing_Unpair"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_PairingUnpair,
                    null,
                    false);
            }

            // Group properties route to the _Group handlers, which address channel 0 with the
            // group's bit mask rather than a single channel number.
            foreach (Group group in _Property_Groups.Values)
            {
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_JogUpDown"),
                    null,
                    new[] { typeof(bool) },
                    SpHandler_JogUpDown_Group,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_JogUp"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogUp_Group,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_JogDown"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogDown_Group,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_JogStop"),
                    null,
                    new[] { typeof(object) },
                    SpHandler_JogStop_Group,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_SetPosition"),
                    null,
                    new[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                    SpHandler_SetPosition_Group,
                    null,
                    false);
                SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromGroupName(group.Name, "SpNameSuffix_SetPosition255"),
                    null,
                    new[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                    SpHandler_SetPosition255_Group,
                    null,
                    false);
            }
        }

        /// <summary>
        /// Runs after the configuration is loaded. It copies each channel's matching shared
        /// property ID into the channel, restores DriverActivated from the stored flag, rebuilds
        /// the name-to-ID maps, and re-syncs the channel list's copies of groups and network
        /// settings.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Hook up SharedProperties
            foreach (PowerShadeChannel channel in _Property_Channels.Values)
            {
                // Only a channel whose name is itself the internal name of a registered shared
                // property gets an SPID; the others keep their current value.
                SharedProperty spUnique = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (spUnique != null)
                {
                    channel.SPID = spUnique.SPID;
                }
            }

            // Replaces the initial true, so the stored DriverOnOff (default false) decides whether
            // SendValuesAfterAllComponentsAreTurnedOn starts the driver.
            DriverActivated = _Property_DriverOnOff;

            FillChannelMap();
            RuntimeValuesLoad();

            _Property_Channels.Groups = _Property_Groups;
            _Property_Channels.LocalIp = _Property_LocalIP;
            _Property_Channels.RemoteIp = _Property_RemoteIP;
            _Property_Channels.RemotePort = _Property_RemotePort;
        }

        public override void Dispose()
        {
            // Executing in a background task will allow the framework to shutdown quickly.
            Task.Factory.StartNew(CleanUp);
            base.Dispose();
        }

        /// <summary>
        /// Re-reads the stored flag only. A connection is started by
        /// SendValuesAfterAllComponentsAreTurnedOn or the driver on/off handler, not here.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            // Re-sync object configuration if changed while inactive.
            DriverActivated = _Property_DriverOnOff;
            _Property_Channels.Groups = _Property_Groups;
            _Property_Channels.LocalIp = _Property_LocalIP;
            _Property_Channels.RemoteIp = _Property_RemoteIP;
            _Property_Channels.RemotePort = _Property_RemotePort;
        }

        public override void TurnOff()
        {
            // Executing in a background task will allow the framework to shutdown quickly.
            Task.Factory.StartNew(CleanUp);
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance to handle a property change; the names are matched
        /// here only if it returns false. Each Trigger method stores the converted value, updates
        /// dependent state and returns true. On an exception it logs it, sets errorMessage and
        /// returns false. An unknown name also returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (retVal == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        retVal = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "CyclicStatusRequestInterval":
                        retVal = TriggerUpdateIntervall(value, ref errorMessage);
                        break;
                    case "Groups":
                        retVal = TriggerGroupsChanged(value, ref errorMessage);
                        break;
                    case "LocalIpAddress":
                        retVal = TriggerLocalIp(value, ref errorMessage);
                        break;
                    case "LocalPort":
                        retVal = TriggerLocalPort(value, ref errorMessage);
                        break;                        
                    case "RemoteIpAddress":
                        retVal = TriggerIp(value, ref errorMessage);
                        break;
                    case "RemotePort":
                        retVal = TriggerPort(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        retVal = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "CommandDealy":
                        retVal = TriggerCommandDelay(value, ref errorMessage);
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Stores the local address and pushes it into the channel list. Like the other network
        /// settings, it reaches the gateway only when InitPowerShade next creates the wrapper.
        /// </summary>
        private bool TriggerLocalIp(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_LocalIP = Convert.ToString(Value);
                _Property_Channels.LocalIp = _Property_LocalIP;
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
        /// Convert.ToInt32 throws on non-numeric or out-of-range input before the setter runs. In
        /// that case the value is not stored and the exception text becomes the error message.
        /// </summary>
        private bool TriggerLocalPort(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_LocalPort = Convert.ToInt32(Value);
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
        /// Stores the remote address and mirrors it to the channel list, which keeps its own copy.
        /// </summary>
        private bool TriggerIp(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_RemoteIP = Convert.ToString(Value);
                _Property_Channels.RemoteIp = _Property_RemoteIP;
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
        /// Stored only; the running wrapper keeps the interval it was built with.
        /// </summary>
        private bool TriggerUpdateIntervall(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_CyclicStatusUpdateIntervall = Convert.ToInt32(Value);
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
        /// Stored only; it becomes the wrapper's command delay at the next InitPowerShade.
        /// </summary>
        private bool TriggerCommandDelay(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_CommandDelay = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                _Property_RemotePort = Convert.ToInt32(Value);
                _Property_Channels.RemotePort = _Property_RemotePort;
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
        /// Updates the stored flag and DriverActivated without starting or stopping the connection.
        /// Only SPHandler_DriverOnOff does that, by comparing against DriverActivated, so after
        /// this runs a matching on/off request is treated as no change.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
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
        /// Handles a new channel collection. It trims the dynamic shared properties against the new
        /// list, rebuilds the name-to-ID maps, and re-pushes groups and network settings to
        /// _Property_Channels. The result is the trim outcome; a failed cast or a later exception
        /// yields false with the message set.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                PowerShadeChannelList channelListNew = (PowerShadeChannelList)Value;

                // Add new SharedProperties.
                result = SetDynamicSharedProperties(channelListNew);

                // Must follow the trim so that GetChannel resolves the current channel names. The
                // group masks recomputed there also depend on which channels are present.
                FillChannelMap();

                // Reflect new values from the collection as necessary -- these are new objects and need to be set.
                _Property_Channels.Groups = _Property_Groups;
                _Property_Channels.LocalIp = _Property_LocalIP;
                _Property_Channels.RemoteIp = _Property_RemoteIP;
                _Property_Channels.RemotePort = _Property_RemotePort;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Group counterpart of TriggerChannelsChanged. A failing trim is logged and makes the
        /// result false, but the maps and group masks are still rebuilt afterwards.
        /// </summary>
        private bool TriggerGroupsChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;

            try
            {
                result = true;
                GroupList groupListNew = (GroupList)Value;

                try
                {
                    // Add new SharedProperties, and remove those no longer needed.
                    // Note: The "new" shared properties always reference the current collection (no need to nullify).
                    GroupsSharedPropertyCandidateListTrimmer.Trim(
                       this.GetID,
                       this.SharedProperties,
                       this.SpHandler_JogUpDown_Group,
                       this.SpHandler_JogUp_Group,
                       this.SpHandler_JogDown_Group,
                       this.SpHandler_JogStop_Group,
                       this.SpHandler_SetPosition_Group,
                       this.SpHandler_SetPosition255_Group,
                       groupListNew,
                       _Property_Groups,
                       ComponentCommunicationFacade.Singleton);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    result = false;
                }

                // Reflect new values from the collection as necessary -- these are new objects and need to be set.
                _Property_Channels.Groups = _Property_Groups;
                // Rebuilds the group name map and recomputes every group's channel mask from the
                // current channels.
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
        /// Hands every per-channel handler, the new list and the current list to the trimmer; any
        /// exception is logged and reported as false.
        /// </summary>
        private bool SetDynamicSharedProperties(PowerShadeChannelList newList)
        {
            bool result = true;

            try
            {
                // Add new SharedProperties, and remove those no longer needed.
                // Note: The "new" shared properties always reference the current collection (no need to nullify).
                PowerShadeChannelSharedPropertyCandidateListTrimmer.Trim(
                    this.GetID,
                    this.SharedProperties,
                    this.SpHandler_SetEndStop,
                    this.SpHandler_MoveToEndStop,
                    this.SpHandler_JogUpDown,
                    this.SpHandler_JogUp,
                    this.SpHandler_JogDown,
                    this.SpHandler_JogStop,
                    this.SpHandler_Identify,
                    this.SpHandler_SetPosition,
                    this.SpHandler_SetPosition255,
                    this.SpHandler_PairingPair,
                    this.SpHandler_PairingFeedback,
                    this.SpHandler_PairingUnpair,
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = false;
            }

            return result;
        }

        #region Shared Property handler
        /// <summary>
        /// Each per-channel handler resolves its channel from the shared property's name. An
        /// unknown name yields null and the command is dropped. The channel number is cast to a
        /// byte for the wrapper.
        /// </summary>
        private void SpHandler_SetEndStop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.SetEndStop((byte)channel.Channel);
            }
        }

        private void SpHandler_MoveToEndStop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.MoveToEndStop((byte)channel.Channel);
            }
        }

        /// <summary>
        /// Non-boolean values are ignored. The value is read as a direction: false sends JogUp and
        /// true sends JogDown.
        /// </summary>
        private void SpHandler_JogUpDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool boolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                
                if (channel != null)
                {
                    if (boolVal == false)
                    {
                        _powershade?.JogUp((byte)channel.Channel);
                    }
                    else if (boolVal == true)
                    {
                        _powershade?.JogDown((byte)channel.Channel);
                    }
                }
                
            }
        }

        /// <summary>
        /// The pairing, link feedback and unpair handlers ignore the incoming value, so any write
        /// to the property sends the command to that one channel.
        /// </summary>
        private void SpHandler_PairingPair(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.Pair((byte)channel.Channel);
            }
        }

        private void SpHandler_PairingFeedback(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.LinkFeedback((byte)channel.Channel);
            }
        }

        private void SpHandler_PairingUnpair(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.UnPair((byte)channel.Channel);
            }
        }

        /// <summary>
        /// Jog up, jog down, jog stop and identify also ignore the value; any write sends the
        /// command.
        /// </summary>
        private void SpHandler_JogUp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.JogUp((byte)channel.Channel);
            }
        }

        private void SpHandler_JogDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.JogDown((byte)channel.Channel);
            }
        }

        private void SpHandler_JogStop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.JogStop((byte)channel.Channel);
            }
        }

        private void SpHandler_Identify(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = this.GetChannel(sharedProperty);
            if (channel != null)
            {
                _powershade?.Identify((byte)channel.Channel);
            }
        }

        /// <summary>
        /// Sends the value as a percent position to one channel, with 0 as the group mask.
        /// Non-numeric values are ignored, and a value outside 0–255 makes Convert.ToByte throw.
        /// </summary>
        private void SpHandler_SetPosition(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                byte position = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                PowerShadeChannel channel = this.GetChannel(sharedProperty);
                if (channel != null)
                {
                    _powershade?.SetPosition((byte)channel.Channel, position, 0);
                }
            }
        }

        /// <summary>
        /// Scales a 0–255 input to percent before sending. For example, 255 gives 100; 128 gives
        /// 50.196, which Convert.ToByte rounds to 50; and 0 gives 0.
        /// </summary>
        private void SpHandler_SetPosition255(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                byte position = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                float relative = position;
                position = Convert.ToByte((relative / 255f) * 100f);
                PowerShadeChannel channel = this.GetChannel(sharedProperty);
                if (channel != null)
                {
                    _powershade?.SetPosition((byte)channel.Channel, position, 0);
                }
            }
        }


        /// <summary>
        /// Group form of jog up/down. False moves the masked channels to position 100 and true to
        /// position 0, using channel 0 and the mask computed in FillChannelMap. Non-boolean values
        /// are ignored.
        /// </summary>
        private void SpHandler_JogUpDown_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Group group = this.GetGroup(sharedProperty);
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool boolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (group != null)
                {
                    if (boolVal == false)
                    {
                        _powershade?.SetPosition((byte)0, (byte)100, group.GroupMask);
                    }
                    else if (boolVal == true)
                    {
                        _powershade?.SetPosition((byte)0, (byte)0, group.GroupMask);
                    }
                }
            }
        }

        private void SpHandler_JogUp_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Group group = this.GetGroup(sharedProperty);
            if (group != null)
            {
                _powershade?.SetPosition((byte)0, (byte)100, group.GroupMask);
            }
        }

        private void SpHandler_JogDown_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Group group = this.GetGroup(sharedProperty);
            if (group != null)
            {
                _powershade?.SetPosition((byte)0, (byte)0, group.GroupMask);
            }
        }

        /// <summary>
        /// Group stop is sent as a SetPosition call with 255 as the position, not as a JogStop
        /// command.
        /// </summary>
        private void SpHandler_JogStop_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Group group = this.GetGroup(sharedProperty);
            if (group != null)
            {
                _powershade?.SetPosition((byte)0, (byte)255, group.GroupMask);
            }
        }

        /// <summary>
        /// Sends the percent value with channel 0 and the group's mask.
        /// </summary>
        private void SpHandler_SetPosition_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                byte position = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                Group group = this.GetGroup(sharedProperty);
                if (group != null)
                {
                    _powershade?.SetPosition((byte)0, position, group.GroupMask);
                }
            }
        }

        /// <summary>
        /// Uses the same 0–255 to percent scaling as SpHandler_SetPosition255, then sends the
        /// result with the group's mask.
        /// </summary>
        private void SpHandler_SetPosition255_Group(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                byte position = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                float relative = position;
                position = Convert.ToByte((relative / 255f) * 100f);
                Group group = this.GetGroup(sharedProperty);
                if (group != null)
                {
                    _powershade?.SetPosition((byte)0, position, group.GroupMask);
                }
            }
        }

        /// <summary>
        /// Resolves a group in three steps: the name from HelperFunctions, the ID from
        /// _groupMapNameToId, then the object from _Property_Groups. Returns null if the map lacks
        /// the name or the collection lacks the ID, for example when FillChannelMap has not run
        /// since the groups changed.
        /// </summary>
        private Group GetGroup(SharedProperty sharedProperty)
        {
            string groupName = HelperFunctions.GetGroupNameFromSpName(sharedProperty.Name);
            Group group = null;
            if (_groupMapNameToId.ContainsKey(groupName) == true)
            {
                string groupId = _groupMapNameToId[groupName];
                if (_Property_Groups.Contains(groupId))
                {
                    group = _Property_Groups[groupId];
                }
            }
            return group;
        }

        /// <summary>
        /// Channel version of GetGroup, using the same three-step lookup through
        /// _channelMapNameToId and _Property_Channels.
        /// </summary>
        private PowerShadeChannel GetChannel(SharedProperty sharedProperty)
        {
            PowerShadeChannel channel = null;
            string channelname = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name);
            if (_channelMapNameToId.ContainsKey(channelname) == true)
            {
                string channelId = _channelMapNameToId[channelname];
                if (_Property_Channels.Contains(channelId))
                {
                    channel = _Property_Channels[channelId];
                }
            }
            return channel;
        }

        /// <summary>
        /// Non-boolean values leave Verbose unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// On an off-to-on transition it starts InitPowerShade on a background task; on on-to-off
        /// it starts CleanUp. A repeat of the current state does nothing. DriverActivated is
        /// updated right after queuing, so the next request compares against the new state. The
        /// stored DriverOnOff property is not changed here.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool boolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if ((boolVal == true) && (DriverActivated == false))
                {
                    Task.Factory.StartNew(InitPowerShade);
                }
                else if ((boolVal == false) && (DriverActivated == true))
                {
                    Task.Factory.StartNew(CleanUp);
                }

                DriverActivated = boolVal;
            }
        }
        #endregion

        /// <summary>
        /// Builds and connects the gateway wrapper from the current settings. It gathers the
        /// distinct channel numbers, creates PowerShadeWrapper with the local and remote address,
        /// remote port, status interval and command delay, subscribes to its events, and calls
        /// Connect. The outcome goes to the Debug, GatewaySerial and DriverState outputs. An
        /// exception is reported on Debug and traced but leaves DriverState unchanged.
        /// </summary>
        private void InitPowerShade()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int tickcount = Environment.TickCount;

            StopRequested = false;
            try
            {
                // Each channel number is listed once even when several channels share it; for
                // example, channels 1, 2 and 2 give [1, 2].
                List<byte> channels = new List<byte>();
                foreach (PowerShadeChannel channel in _Property_Channels.Values)
                {
                    if (!channels.Contains((byte)channel.Channel))
                    {
                        channels.Add((byte)channel.Channel);
                    }
                }


                // Instantiate PowerShade API object and subscribe to the events we're interested in.
                _powershade = new PowerShadeWrapper(_Property_LocalIP, _Property_RemoteIP, _Property_RemotePort, _Property_CyclicStatusUpdateIntervall, _Property_CommandDelay, channels);
                // The handlers are attached before Connect, so any events raised while Connect
                // runs reach them.
                _powershade.OnConnection += _powershade_OnConnection;
                _powershade.OnDebugMessage += _powershade_OnDebugMessage;
                _powershade.OnPacket += _powershade_OnPacket;
                
                // Connect to the gateway
                string gwSerial, resultmsg;
                bool okResult = _powershade.Connect(out gwSerial, out resultmsg, false);
                if (okResult == true)
                {
                    PrintMessageToDebugSp("Init done. Connected to Gateway " + gwSerial, false, false);
                    _spOutSerial.SendValue(gwSerial);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed: " + resultmsg, false, false);
                    // A null serial clears a value left over from an earlier successful
                    // connection.
                    _spOutSerial.SendValue(null);
                }

                // Sent in both outcomes, so DriverState matches the Connect result even if no
                // connection event has fired.
                _spOutState.SendValue(okResult);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing PowerShade: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tickcount}ms");
        }

        /// <summary>
        /// Handles every packet from the gateway. With Verbose on, the raw frame is serialized and
        /// printed in hex. Only status replies update values: the first channel whose number equals
        /// the packet's DeviceIndex gets its battery, temperature and both position properties
        /// refreshed. Replies for device indexes that match no channel are dropped.
        /// </summary>
        private void _powershade_OnPacket(PowerShadeWrapper.PacketReceivedEventArgs Args)
        {
            if (Verbose)
            {
                byte[] WBMdataBytes = PowerShadeFrame.RawSerializeWBM(Args.message);
                PrintMessageToDebugSp(ByteArrayToHexString(WBMdataBytes), true, false);
            }
            if (Args.message.Op == (byte)OpCode.udpGetStatusReply)
            {
                short currentPercent = Args.message.udpGetStatusReply.CurrentPercent;

                double temp = Args.message.udpGetStatusReply.Temperature/10;
                // Divided by 1000.0, so a reading of 3700 becomes 3.7.
                double voltage = Args.message.udpGetStatusReply.BatteryVoltage / 1000.0;

                PowerShadeChannel channel = null;
                foreach (PowerShadeChannel ch in _Property_Channels.Values)
                {
                    if (ch.Channel == Args.message.DeviceIndex)
                    {
                        channel = ch;
                        break;
                    }
                }

                if (channel != null)
                {
                    // Each property is looked up by its generated name and skipped if not
                    // registered.
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Battery"));
                    if (sp != null)
                    {
                        sp.SendValue(voltage);
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Temperature"));
                    if (sp != null)
                    {
                        sp.SendValue(temp);
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetPosition"));
                    if (sp != null)
                    {
                        // The percent is sent unchanged; Convert.ToByte throws if the reply holds
                        // a value outside 0–255.
                        sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(currentPercent)));
                    }
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetPosition255"));
                    if (sp != null)
                    {
                        // Scales percent to 0–255 and truncates with the byte cast. For example,
                        // 50 gives 127.5, stored as 127, and 100 gives 255, so a 128 written on
                        // the 255 scale comes back as 127.
                        sp.SendValue(new DataPoint8BitUnsignedValue((byte)(currentPercent / 100f * 255f)));
                    }
                }
            }
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte with no separator; for example, {0x0A, 0xFF}
        /// gives "0aff".
        /// </summary>
        string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Wrapper debug text goes to the Debug output and is also written to the trace log.
        /// </summary>
        private void _powershade_OnDebugMessage(PowerShadeWrapper.DebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, true, false);
        }

        /// <summary>
        /// Last reported gateway state. It starts false, matching the false sent on DriverState at
        /// startup.
        /// </summary>
        bool _gatewayWasConnected = false;
        private void _powershade_OnConnection(PowerShadeWrapper.ConnectionStateReceivedEventArgs Args)
        {
            // Only changes are forwarded, so repeated events with the same state do not resend
            // DriverState.
            if (_gatewayWasConnected != Args.gatewayConnected)
            {
                _spOutState.SendValue(Args.gatewayConnected);
            }
            _gatewayWasConnected = Args.gatewayConnected;
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Prints a message to the Debug Shared Property, optionally to a SimpleTrace log and for verbose-only printing.
        /// </summary>
        /// <param name="message">Message to send on Shared Property</param>
        /// <param name="traceLog">If the message is also to be written to the trace log</param>
        /// <param name="verboseOnly">If the message is to print only when verbose</param>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // Messages marked verboseOnly are dropped unless Verbose is on; all other messages are
            // always sent.
            if ((!verboseOnly) || (Verbose))
            {
                string msg = message;
                _spOutDebug?.SendValue(msg);

                if (traceLog)
                {
                    // The trace copy is written at error level whatever the message content.
                    SimpleTrace.Error("PowerShade: " + message);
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
        /// Rebuilds both name-to-ID maps from the current collections and recomputes each group's
        /// channel mask. The maps are cleared first, so names of removed channels or groups stop
        /// resolving in GetChannel and GetGroup.
        /// </summary>
        private void FillChannelMap()
        {
            _channelMapNameToId.Clear();
            foreach (PowerShadeChannel channel in _Property_Channels.Values)
            {
                if (!_channelMapNameToId.ContainsKey(channel.Name))
                {
                    _channelMapNameToId.Add(channel.Name, channel.ID.ToString());
                }
            }
            _groupMapNameToId.Clear();
            foreach (Group group in _Property_Groups.Values)
            {
                if (!_groupMapNameToId.ContainsKey(group.Name))
                {
                    _groupMapNameToId.Add(group.Name, group.ID.ToString());
                }

                // Also, calculate the group mask here for convenience.
                group.GroupMask = 0;
                // Each channel that lists this group's ID sets bit (channel − 1), so channel
                // numbers count from 1. For example, channel 1 sets bit 0 (value 1) and channel 3
                // sets bit 2 (value 4), giving a mask of 5 together.
                foreach (PowerShadeChannel channel in _Property_Channels.Values)
                {
                    if (channel.Groups.Contains(group.ID))
                    {
                        group.GroupMask |= (uint)(1 << (channel.Channel - 1));
                    }
                }
            }
        }
    }
}
