/*
 * Drives an Audac amplifier through an AudacAmpWrapper that connects to the configured IP address
 * on port 5001, and exposes its controls and status as shared properties. InitStaticProperties
 * registers the configuration values and the fixed inputs and outputs, and InitDynamicProperties
 * adds one set of control and status properties per configured channel. Writes to these properties
 * reach the SPHandler_/SpHandler_ methods, which find the channel from the property name and call
 * the matching wrapper command; any failure text goes to the Debug output. Wrapper events flow
 * back the other way: status reports are routed to a channel's status property by output number,
 * and connection changes go to DriverState. The _DriverActivated flag gates every command;
 * InitAudacAmp runs after all components are turned on or when the driver is switched on, and
 * CleanUp runs on TurnOff, Dispose, SimulationOff or switch-off.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Sydefen.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.AudacAmp;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.AudacAmp;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.AudacAmp
{
    /// <summary>
    /// Audac Driver for Amplifiers and Switches.
    /// </summary>
    public class AudacAmpComponent : SydefenComponent
    {
        #region Field

        /// <summary>
        /// Created in InitAudacAmp and set to null in CleanUp; every command handler returns early
        /// while it is null, so commands that arrive before the connection is set up or after
        /// cleanup are dropped.
        /// </summary>
        private AudacAmpWrapper _audac;
        /// <summary>
        /// Set to false when InitAudacAmp starts a connection and to true at the start of cleanup.
        /// </summary>
        private bool _StopRequested;
        /// <summary>
        /// Created by StartConnectionTimer with a 5000 ms interval and disposed by
        /// StopConnectionTimer, which CleanUp calls before it closes the wrapper.
        /// </summary>
        private System.Timers.Timer _CyclicCheckAndReconnectTimer;
        /// <summary>
        /// Declared volatile so that a write made by Start/StopConnectionTimer is seen by the
        /// Elapsed callback, which System.Timers.Timer raises on a thread-pool thread.
        /// </summary>
        private volatile bool _StopRequestedConnectionTimer;
        private volatile bool _Connected;
        /// <summary>
        /// Receives every text passed to PrintMessageToDebugSp, including wrapper errors, raw
        /// packets and connection changes.
        /// </summary>
        private SharedProperty _spOutDebug;
        /// <summary>
        /// Published from the wrapper's connection event with its Connected flag.
        /// </summary>
        private SharedProperty _spOutDriverState;
        /// <summary>
        /// Both an input and an output: writes go to SPHandler_DriverOnOff, and
        /// SendValuesAfterAllComponentsAreTurnedOn publishes the current activation state through
        /// it.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInSave;
        private SharedProperty _spInLoadDefaults;
        private SharedProperty _spInVolumeWli;
        private SharedProperty _spInVolumeWmi;
        private SharedProperty _spInVolumeAll;
        private SharedProperty _spInMuteAll;
        private SharedProperty _spInSelectInputAll;
        private SharedProperty _spInSelectLine;
        private SharedProperty _spInCustomCommand;
        /// <summary>
        /// Receives the device reply only when SendCustomCommand succeeds; failures go to the Debug
        /// output instead.
        /// </summary>
        private SharedProperty _spOutCustomCommandResponse;
        /// <summary>
        /// Filled only from the combined MaxValue status string, with the parsed number negated.
        /// </summary>
        private SharedProperty _spOutVolumeWli;
        private SharedProperty _spOutVolumeWmi;
        /// <summary>
        /// Gate checked by every command handler; the initial true is overwritten by the
        /// DriverOnOff property in AfterLoad and TurnOn.
        /// </summary>
        private bool _DriverActivated = true;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        private Dictionary<uint, string> _MapMessageIdToChannelId = new Dictionary<uint, string>();

        #endregion Field

        #region Property

        /// <summary>
        /// Channels
        /// </summary>
        public AudacAmpChannelList _Property_Channels
        {
            // The key must match the name registered in InitStaticProperties, and the cast throws
            // InvalidCastException if the stored value is of another type.
            get { return ((AudacAmpChannelList)GetValue("Channels")); }
            set { SetValue("Channels", value); }
        }

        /// <summary>
        /// Enable/Disable driver
        /// </summary>
        public bool _Property_DriverOnOff
        {
            // Casts to bool, so the stored value must be a boolean registered under "DriverOnOff".
            get { return ((bool)GetValue("DriverOnOff")); }
            set { SetValue("DriverOnOff", value); }
        }
        /// <summary>
        /// Ip Address
        /// </summary>
        public string _Property_IP
        {
            get { return (string)GetValue("IpAddress"); }
            set { SetValue("IpAddress", value); }
        }

        /// <summary>
        /// Device Address
        /// </summary>
        public string _Property_DeviceAddress
        {
            get { return (string)GetValue("DeviceAddress"); }
            set { SetValue("DeviceAddress", value); }
        }

        /// <summary>
        /// Address
        /// </summary>
        public string _Property_Address
        {
            get { return (string)GetValue("Address"); }
            set { SetValue("Address", value); }
        }

        #endregion Property

        #region Override-Methods

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The channel list defaults to an empty list, so no per-channel properties exist until
            // channels are configured.
            AddProperty("Channels", typeof(AudacAmpChannelList), 8, new AudacAmpChannelList());

            AddProperty("IpAddress", typeof(string), 0, "");
            // These two defaults are passed to the wrapper constructor in InitAudacAmp unless the
            // configuration changes them.
            AddProperty("DeviceAddress", typeof(string), 0, "R001");
            AddProperty("Address", typeof(string), 0, "F001");
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts both a plain bool and a DataPointBooleanValue; writes are handled by
            // SPHandler_DriverOnOff.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), [typeof(bool), typeof(DataPointBooleanValue)], SPHandler_DriverOnOff, null, true);
            // Output-only properties have no handler; they are filled from wrapper events or
            // PrintMessageToDebugSp.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue), null, true);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

            // Save and LoadDefaults accept any object; the value is ignored and only the write
            // itself triggers the command.
            _spInSave = SharedProperties.AddSharedProperty(GetID, "SpSave", null, [typeof(object)], SPHandler_Save, null, true);
            _spInLoadDefaults = SharedProperties.AddSharedProperty(GetID, "SpLoadDefaults", null, [typeof(object)], SPHandler_LoadDefaults, null, true);
            // The volume inputs take a positive int that their handlers negate before sending it
            // to the wrapper.
            _spInVolumeWli = SharedProperties.AddSharedProperty(GetID, "SetWliInputVolume", null, [typeof(int)], SPHandler_VolumeWLI, null, true);
            _spInVolumeWmi = SharedProperties.AddSharedProperty(GetID, "SetWmiInputVolume", null, [typeof(int)], SPHandler_VolumeWMI, null, true);
            _spInVolumeAll = SharedProperties.AddSharedProperty(GetID, "SetVolumeAllZones", null, [typeof(int)], SPHandler_VolumeAll, null, true);
            _spInMuteAll = SharedProperties.AddSharedProperty(GetID, "SetMuteAllZones", null, [typeof(bool)], SPHandler_MuteAll, null, true);
            // Declared as byte, but the handlers read the value with ConvertToInt32 and pass it on
            // as an int.
            _spInSelectInputAll = SharedProperties.AddSharedProperty(GetID, "SetRoutingAllZones", null, [typeof(byte)], SPHandler_SelectInputAll, null, true);
            _spInSelectLine = SharedProperties.AddSharedProperty(GetID, "SetInput9Line", null, [typeof(byte)], SPHandler_SelectLine, null, true);
            _spInCustomCommand = SharedProperties.AddSharedProperty(GetID, "SendCustomCommand", null, [typeof(string)], SPHandler_SendCustomCommand, null, true);
            _spOutCustomCommandResponse = SharedProperties.AddSharedProperty(GetID, "SendCustomCommandResponse", typeof(string), null, true);

            // Both input volume outputs are filled only by the MaxValue branch of _audac_OnStatus.
            _spOutVolumeWli = SharedProperties.AddSharedProperty(GetID, "WliInputVolumeStatus", typeof(int), null, true);
            _spOutVolumeWmi = SharedProperties.AddSharedProperty(GetID, "WmiInputVolumeStatus", typeof(int), null, true);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The connection is opened here rather than in TurnOn, so the wrapper is only created
            // once every component has been turned on.
            if (_DriverActivated)
            {
                InitAudacAmp();
            }

            // Published whether or not InitAudacAmp ran, so subscribers always see the current
            // activation state at startup.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name or a missing info object leaves everything unchanged.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Fetched first so the translated name can be copied onto the live property at the
            // end.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Control suffixes are tested in this chain and status suffixes in the next; status
            // names end in a space, so no name matches both chains.
            if (spName.EndsWith("SpNameSuffix_Bass"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Bass");
            }
            else if (spName.EndsWith("SpNameSuffix_DecreaseVolume"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_DecreaseVolume");
            }
            else if (spName.EndsWith("SpNameSuffix_IncreaseVolume"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_IncreaseVolume");
            }
            else if (spName.EndsWith("SpNameSuffix_Mute"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Mute");
            }
            else if (spName.EndsWith("SpNameSuffix_SetRouting"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_SetRouting");
            }
            else if (spName.EndsWith("SpNameSuffix_SetRoutingDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_SetRoutingDown");
            }
            else if (spName.EndsWith("SpNameSuffix_SetRoutingUp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_SetRoutingUp");
            }
            else if (spName.EndsWith("SpNameSuffix_Trebble"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Trebble");
            }
            else if (spName.EndsWith("SpNameSuffix_Volume"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Volume");
            }

            // The trailing space in these suffixes matches the names created in
            // InitDynamicProperties and _audac_OnStatus; changing it in one place alone breaks the
            // match.
            if (spName.EndsWith("SpNameSuffix_Bass_Status "))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Bass_Status");
            }
            else if (spName.EndsWith("SpNameSuffix_Mute_Status "))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Mute_Status");
            }
            else if (spName.EndsWith("SpNameSuffix_SetRouting_Status "))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_SetRouting_Status");
            }
            else if (spName.EndsWith("SpNameSuffix_Trebble_Status "))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Trebble_Status");
            }
            else if (spName.EndsWith("SpNameSuffix_Volume_Status "))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "AudacAmp.SpNameSuffix_Volume_Status");
            }

            // Copies whatever DisplayName spinf holds, which is its value on entry when no suffix
            // matched.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the localized text for
        /// resKey, e.g. "Lobby#SpNameSuffix_Mute" becomes "Lobby#" followed by the text stored for
        /// "AudacAmp.SpNameSuffix_Mute". With no '#', LastIndexOf returns -1, Substring throws, and
        /// the catch logs the error and returns spName unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string res;
            try
            {
                var pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                res = spName.Substring(0, pos) + "#";
                res += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                res = spName;
            }

            return res;
        }

        public override void SimulationOff()
        {
            // Connection and timer are torn down before the base class leaves simulation mode.
            CleanUp();
            base.SimulationOff();
        }

        /// <summary>
        /// Called by the methods: TurnOff, Dispose and SimulationOff
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            var tickCountHelperTimer = Environment.TickCount;

            // The timer is stopped and disposed before the wrapper is touched, so no tick runs
            // during teardown.
            StopConnectionTimer();
            try
            {
                _StopRequested = true;

                // The null check lets CleanUp run more than once, as when TurnOff is followed by
                // Dispose; later calls only stop the timer and log.
                if (_audac != null)
                {
                    // Handlers are detached before Close so events raised while the connection
                    // shuts down no longer reach this component.
                    _audac.OnConnection -= _audac_OnConnection;
                    _audac.OnDebugMessage -= _audac_OnDebugMessage;
                    _audac.OnPacket -= _audac_OnPacket;
                    _audac.OnStatus -= _audac_OnStatus;
                    _audac.Close();
                    // With the field null, every command handler returns early until InitAudacAmp
                    // creates a new wrapper.
                    _audac = null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Info level and swallowed, so the timing trace and the
                // debug message below still follow.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tickCountHelperTimer}ms");

            // The message is sent with traceLog false, so it reaches only the Debug output.
            PrintMessageToDebugSp("Clean up done.", false);
        }

        /// <summary>
        /// Creates the dynamic shared properties for each channel
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Adds nine control inputs and five status outputs per channel; GetChannel and
            // _audac_OnStatus later find the channel again from these names.
            foreach (AudacAmpChannel channel in _Property_Channels.Values)
            {
                // The same handler serves every channel; it receives the shared property and finds
                // the channel from its name.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Volume"), null, [typeof(byte)], SpHandler_volume);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_DecreaseVolume"), null, [typeof(object)], SpHandler_volumeDown);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_IncreaseVolume"), null, [typeof(object)], SpHandler_volumeUp);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Bass"), null, [typeof(byte)], SpHandler_Bass);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Trebble"), null, [typeof(byte)], SpHandler_Trebble);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Mute"), null, [typeof(bool)], SpHandler_Mute);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetRouting"), null, [typeof(byte)], SpHandler_Routing);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetRoutingUp"), null, [typeof(object)], SpHandler_RoutingUp);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetRoutingDown"), null, [typeof(object)], SpHandler_RoutingDown);

                // Status names end in a space and must match the suffixes used in _audac_OnStatus
                // and GetAdditionalInfo exactly.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Volume_Status "), typeof(byte));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Bass_Status "), typeof(byte));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Trebble_Status "), typeof(byte));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Mute_Status "), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_SetRouting_Status "), typeof(byte));
            }
        }

        /// <summary>
        /// Called after all components are loaded
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (AudacAmpChannel channel in _Property_Channels.Values)
            {
                // Looks up a shared property whose internal name is the bare channel name; a
                // channel without one keeps its previous SPID.
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // Replaces the default true with the persisted setting before the connection is
            // started.
            _DriverActivated = _Property_DriverOnOff;
            // Rebuilds the channel map after the loaded channel list is in place.
            FillChannelMap();
        }

        public override void Dispose()
        {
            // Closes the connection and timer before the base class disposes.
            CleanUp();

            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Only refreshes the flag; the connection itself is opened later in
            // SendValuesAfterAllComponentsAreTurnedOn.
            _DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Closes the connection and timer before the base class turns the component off.
            CleanUp();
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance; names are only handled here when it returns
            // false, and an unknown name keeps that false result.
            bool res = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!res)
            {
                if (sInternalPropertyName == "Channels")
                {
                    res = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "IpAddress")
                {
                    res = TriggerIP(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceAddress")
                {
                    res = TriggerDeviceAddress(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Address")
                {
                    res = TriggerAddress(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    res = TriggerDriverOnOff(value, ref errorMessage);
                }
            }

            return res;
        }

        #endregion

        #region Trigger

        /// <summary>
        /// A null Value casts to a null string; any non-string throws InvalidCastException, which
        /// is caught and returned as false with the exception message.
        /// </summary>
        private bool TriggerDeviceAddress(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Only stored; the wrapper reads this value when InitAudacAmp next creates it.
                _Property_DeviceAddress = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        private bool TriggerAddress(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Only stored; the wrapper reads this value when InitAudacAmp next creates it.
                _Property_Address = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        private bool TriggerIP(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                // Only stored; InitAudacAmp reads the IP when it next creates the wrapper.
                _Property_IP = (string)Value;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings
        /// "True"/"False" in any case; null gives false, and other strings throw FormatException,
        /// which is caught and reported.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // Unlike SPHandler_DriverOnOff, this updates only the flag and neither connects
                // nor cleans up.
                _DriverActivated = _Property_DriverOnOff;
                bResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }


        /// <summary>
        /// Returns the result of SetDynamicSharedProperties and does not store newList in the
        /// Channels property itself; a failed cast leaves the result false and sets ErrorMessage.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;

            try
            {
                AudacAmpChannelList newList = (AudacAmpChannelList)Value;
                bResult = SetDynamicSharedProperties(newList);
                // Runs whatever the Trim result was, as long as the cast succeeded.
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bResult;
        }

        private bool SetDynamicSharedProperties(AudacAmpChannelList newList)
        {
            bool bResult = true;

            try
            {
                // Receives the same handlers used in InitDynamicProperties, so properties for new
                // channels are wired the same way, together with both the new list and the current
                // Channels value.
                AudacAmpChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID, SharedProperties, SpHandler_volume, SpHandler_volumeDown, SpHandler_volumeUp, SpHandler_Bass, SpHandler_Trebble, SpHandler_Mute, SpHandler_Routing, SpHandler_RoutingUp, SpHandler_RoutingDown, newList,
                    _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // A failure returns false without a message, so the caller's ErrorMessage stays as
                // it was.
                bResult = false;
            }

            return (bResult);
        }

        #endregion

        #region private Methods / Helpers


        private void FillChannelMap()
        {
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored and leave the flag unchanged.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Only a real change acts: with the driver off, writing true runs InitAudacAmp and
                // then sets the flag; writing the current value again does nothing.
                if (newVal && !_DriverActivated)
                {
                    InitAudacAmp();
                }
                else if (!newVal && _DriverActivated)
                {
                    CleanUp();
                }

                // Only the runtime flag changes; the persisted DriverOnOff property keeps its
                // value, so AfterLoad and TurnOn restore it.
                _DriverActivated = newVal;
            }
        }


        private void SPHandler_Save(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any written value triggers the save; errors reach the Debug output only.
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            string errorMessageBackup;
            if (!_audac.Save(out errorMessageBackup))
            {
                PrintMessageToDebugSp(errorMessageBackup, false);
            }
        }


        private void SPHandler_LoadDefaults(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // Any written value triggers the reset to defaults; errors reach the Debug output
            // only.
            string errorMessageBackup;
            if (!_audac.Default(out errorMessageBackup))
            {
                PrintMessageToDebugSp(errorMessageBackup, false);
            }
        }

        private void SPHandler_VolumeWLI(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // Non-numeric values are ignored without any message.
            if (SydefenValueChecker.IsNumeric(value))
            {
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                // Callers give a positive number that is sent negated, e.g. 30 becomes -30 and -10
                // becomes 10.
                volumeValue *= -1;
                string errorMessage;
                if (!_audac.SetVolumeForInputWLI(volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }

        }

        private void SPHandler_VolumeWMI(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsNumeric(value))
            {
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                volumeValue *= -1;
                string errorMessage;
                if (!_audac.SetVolumeForInputWMI(volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SPHandler_VolumeAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsNumeric(value))
            {
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                // Same sign flip as the input volumes: writing 25 sends -25 to every zone.
                volumeValue *= -1;
                string errorMessage;
                if (!_audac.SetVolumeForAll(volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SPHandler_MuteAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                bool muteValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                string errorMessage;
                if (!_audac.SetMuteForAll(muteValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SPHandler_SelectInputAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsNumeric(value))
            {
                // The routing value is passed on unchanged.
                int routingValue = SydefenValueConverter.ConvertToInt32(value).Value;
                string errorMessage;
                if (!_audac.SetInputAll(routingValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SPHandler_SelectLine(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsNumeric(value))
            {
                // Passed on unchanged as the line selection.
                int routingValue = SydefenValueConverter.ConvertToInt32(value).Value;
                string errorMessage;
                if (!_audac.SetLine(routingValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SPHandler_SendCustomCommand(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            if (SydefenValueChecker.IsString(value))
            {
                // The response output is only updated when the wrapper reports success.
                string cmd = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                string receivedValue;
                string errorMessage;
                if (!_audac.SendCustomCommand(cmd, out receivedValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
                else
                {
                    _spOutCustomCommandResponse.SendValue(receivedValue);
                }
            }
        }

        private AudacAmpChannel GetChannel(string spName)
        {
            AudacAmpChannel returnChannel = null;

            // The channel name is the text before the first '#': "Bar#SpNameSuffix_Mute" gives
            // "Bar", and a name without '#' is compared whole. The first channel in Values order
            // with that name wins, and null is returned if none matches.
            string[] strNamesplit = spName.Split('#');
            foreach (AudacAmpChannel amChannel in _Property_Channels.Values)
            {
                if (strNamesplit[0] == amChannel.Name)
                {
                    returnChannel = amChannel;
                    break;
                }
            }

            return returnChannel;
        }

        private void SpHandler_volume(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Per-output volume uses the same sign flip, e.g. 12 becomes -12 for the channel's
                // OutputNumber.
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                volumeValue *= -1;
                string errorMessage;
                if (!_audac.SetVolumeForOutput(channel.OutputNumber, volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SpHandler_volumeDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // The written value is ignored; any write steps the volume of the channel's output
            // down once.
            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            string errorMessage;
            if (!_audac.SetVolumeDownForOutput(channel.OutputNumber, out errorMessage))
            {
                PrintMessageToDebugSp(errorMessage, false);
            }
        }

        private void SpHandler_volumeUp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // The written value is ignored; any write steps the volume of the channel's output up
            // once.
            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            string errorMessage;
            if (!_audac.SetVolumeUpForOutput(channel.OutputNumber, out errorMessage))
            {
                PrintMessageToDebugSp(errorMessage, false);
            }
        }

        private void SpHandler_Bass(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Bass is passed on without negation, unlike volume.
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                string errorMessage;
                if (!_audac.SetBassForOutput(channel.OutputNumber, volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SpHandler_Trebble(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Treble is passed on without negation, unlike volume.
                int volumeValue = SydefenValueConverter.ConvertToInt32(value).Value;
                string errorMessage;
                if (!_audac.SetTrebbleForOutput(channel.OutputNumber, volumeValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SpHandler_Mute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool muteValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                string errorMessage;
                if (!_audac.SetMuteForOutput(channel.OutputNumber, muteValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SpHandler_Routing(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            if (SydefenValueChecker.IsNumeric(value))
            {
                // The input number is passed on unchanged to the channel's output.
                int routingValue = SydefenValueConverter.ConvertToInt32(value).Value;
                string errorMessage;
                if (!_audac.SelectInputForOutput(channel.OutputNumber, routingValue, out errorMessage))
                {
                    PrintMessageToDebugSp(errorMessage, false);
                }
            }
        }

        private void SpHandler_RoutingUp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // The written value is ignored; any write moves the channel's output to the next
            // input.
            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            string errorMessage;
            if (!_audac.NextInputForOutput(channel.OutputNumber, out errorMessage))
            {
                PrintMessageToDebugSp(errorMessage, false);
            }
        }

        private void SpHandler_RoutingDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _audac == null)
            {
                return;
            }

            // The written value is ignored; any write moves the channel's output to the previous
            // input.
            AudacAmpChannel channel = GetChannel(sharedProperty.Name);
            string errorMessage;
            if (!_audac.PreviousInputForOutput(channel.OutputNumber, out errorMessage))
            {
                PrintMessageToDebugSp(errorMessage, false);
            }
        }

        private void InitAudacAmp()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            var tickCountHelperTimer = Environment.TickCount;

            _StopRequested = false;
            // An existing wrapper is closed before it is replaced, so running InitAudacAmp again
            // does not leave the old connection open.
            if (_audac != null)
            {
                _audac.Close();
            }
            // The IP and both addresses are read now, so later changes to them only take effect on
            // the next InitAudacAmp.
            _audac = new AudacAmpWrapper(_Property_IP, 5001, _Property_DeviceAddress, _Property_Address, 10);
            // Handlers are attached before Connect so that events raised while connecting already
            // reach this component.
            _audac.OnConnection += _audac_OnConnection;
            _audac.OnDebugMessage += _audac_OnDebugMessage;
            _audac.OnPacket += _audac_OnPacket;
            _audac.OnStatus += _audac_OnStatus;

            try
            {
                String message;
                bool status = _audac.Connect(out message, out string errorMsg, false);

                if (status == true)
                {
                    PrintMessageToDebugSp("Init done.", false);
                }
                else
                {
                    // A failed connect is also written to the error trace, the only call that
                    // passes traceLog true; an exception instead goes to the Debug output and a
                    // separate trace line.
                    PrintMessageToDebugSp("Error initializing the device: " + errorMsg, true);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception initializing the device: " + ex.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tickCountHelperTimer}ms");
        }

        void _audac_OnStatus(AudacAmpWrapper.StatusReceivedEventArgs Args)
        {
            // A non-zero output number is a per-channel report; with output 0 only the MaxValue
            // type is handled.
            if (Args.outputNumber != 0)
            {
                AudacAmpChannel amChannel = GetChannelFromOutputNr(Args.outputNumber);
                // Reports for output numbers with no configured channel are dropped.
                if (amChannel != null)
                {
                    string suffix = "";
                    switch (Args.stautsType)
                    {
                        // Per-channel values are forwarded unchanged, with no sign flip, unlike
                        // the volumes in the combined string below.
                        case StatusValues.volumeOutput: suffix = "SpNameSuffix_Volume_Status "; break;
                        case StatusValues.bassOutput: suffix = "SpNameSuffix_Bass_Status "; break;
                        case StatusValues.trebbleOutput: suffix = "SpNameSuffix_Trebble_Status "; break;
                        case StatusValues.muteOutput: suffix = "SpNameSuffix_Mute_Status "; break;
                        case StatusValues.Routing: suffix = "SpNameSuffix_SetRouting_Status "; break;
                    }
                    if (suffix != null)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(amChannel.Name, suffix));
                        if (sp != null)
                        {
                            sp.SendValue(Args.value);
                        }
                    }
                }
            }
            else if (Args.stautsType == StatusValues.MaxValue)
            {
                SharedProperty sp;
                // All channel fields of the combined string are applied to the channel whose
                // OutputNumber is 1.
                AudacAmpChannel output1 = GetChannelFromOutputNr(1);
                string[] splitStrings = ((string)Args.value).Split('^');
                // Only a string with exactly seven '^'-separated fields is used. For
                // "20^15^3^30^1^5^7": WLI -20, WMI -15, routing 3, volume -30, mute true, bass 5,
                // treble 7. If no channel has output 1, only the two input volumes are sent.
                if (splitStrings.Length == 7)
                {
                    // A field that is not an integer is skipped while the remaining fields are
                    // still applied.
                    if (Int32.TryParse(splitStrings[0], out int valueParsed))
                    {
                        _spOutVolumeWli.SendValue(valueParsed * (-1));
                    }
                    if (Int32.TryParse(splitStrings[1], out valueParsed))
                    {
                        _spOutVolumeWmi.SendValue(valueParsed * (-1));
                    }
                    if (output1 != null && Int32.TryParse(splitStrings[2], out valueParsed))
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(output1.Name, "SpNameSuffix_SetRouting_Status "));
                        if (sp != null)
                        {
                            sp.SendValue(valueParsed);
                        }
                    }
                    if (output1 != null && Int32.TryParse(splitStrings[3], out valueParsed))
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(output1.Name, "SpNameSuffix_Volume_Status "));
                        if (sp != null)
                        {
                            sp.SendValue(valueParsed * (-1));
                        }
                    }
                    if (output1 != null && Int32.TryParse(splitStrings[4], out valueParsed))
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(output1.Name, "SpNameSuffix_Mute_Status "));
                        if (sp != null)
                        {
                            // Only 1 means muted; any other integer sends false.
                            sp.SendValue(valueParsed == 1);
                        }
                    }
                    if (output1 != null && Int32.TryParse(splitStrings[5], out valueParsed))
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(output1.Name, "SpNameSuffix_Bass_Status "));
                        if (sp != null)
                        {
                            sp.SendValue(valueParsed);
                        }
                    }
                    if (output1 != null && Int32.TryParse(splitStrings[6], out valueParsed))
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(output1.Name, "SpNameSuffix_Trebble_Status "));
                        if (sp != null)
                        {
                            sp.SendValue(valueParsed);
                        }
                    }
                }
            }
        }

        void _audac_OnPacket(AudacAmpWrapper.PacketReceivedEventArgs Args)
        {
            // Every raw packet is echoed to the Debug output.
            PrintMessageToDebugSp("Message received: " + Args.message, false);
        }

        AudacAmpChannel GetChannelFromOutputNr(int outputNr)
        {
            // Returns the first channel in Values order with that output number, or null if none
            // has it.
            foreach (AudacAmpChannel amChannel in _Property_Channels.Values)
            {
                if (amChannel.OutputNumber == outputNr)
                {
                    return amChannel;
                }
            }
            return null;
        }

        void _audac_OnDebugMessage(AudacAmpWrapper.DebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp("Debug Message received: " + Args.message, false);
        }

        void _audac_OnConnection(AudacAmpWrapper.ConnectionStateReceivedEventArgs Args)
        {
            // Publishes the wrapper's Connected flag as the driver state.
            _spOutDriverState.SendValue(Args.Connected);

            PrintMessageToDebugSp("Connection State changed: " + Args.Connected.ToString(), false);
        }

        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;

            // An existing timer is stopped and disposed first, so only one timer runs at a time.
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }

            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 5000;

            // Removing before adding keeps the handler attached exactly once.
            _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;

            // AutoReset is left at its default of true, so Elapsed repeats every 5 seconds until
            // StopConnectionTimer runs.
            _CyclicCheckAndReconnectTimer.Start();
        }

        private void StopConnectionTimer()
        {
            // The flag is set before the timer is torn down; when no timer exists, this is the
            // only effect.
            _StopRequestedConnectionTimer = true;

            if (_CyclicCheckAndReconnectTimer != null)
            {
                // The handler is detached before Stop and Dispose, and the field is cleared so
                // StartConnectionTimer creates a new instance.
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Building the connection data points is delegated to
            // AudacAmpConnectionComponentInfoCreator.
            return AudacAmpConnectionComponentInfoCreator.Create(this, lst);
        }

        private void RuntimeValuesStore()
        {

        }

        private void RuntimeValuesLoad()
        {

        }

        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string text = message;

            // The null check covers calls made before InitStaticProperties has created the Debug
            // output.
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(text);
            }

            // The message is sent to the Debug output in every case; traceLog also writes it to
            // the error trace with an "AudacAmp: " prefix.
            if (traceLog)
            {
                SimpleTrace.Error("AudacAmp: " + message);
            }
        }

        /// <summary>
        /// This method returns true, if the component is a connection or proxy component. Such a component is selectable at events.
        /// </summary>
        public override bool IsConnection()
        {
            return true;
        }

        #endregion
    }
}
