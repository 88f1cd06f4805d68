/*
 * Drives a configured set of Lightware modular input and output devices over LW3 connections and
 * exposes them to flow logic as shared properties. InitStaticProperties and InitDynamicProperties
 * register the properties: a fixed set of debug and driver switches, plus per-device Connected,
 * DirectSelect, SelectedChannel, per-peer select and IsSelected properties. FillChannelMap maps
 * every trigger property name to the device and command it stands for. InitLightwareModular then
 * runs on a background task and opens one connection per device serial. A triggered select
 * property makes SpHandler_TriggerCommand send a video channel to the device, and status events
 * with a changed VideoChannelId publish which input/output pairs now share a channel. CleanUp
 * closes the connections and clears the Connected states.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Lightware;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.LightwareModular;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.LightwareModular
{
    public class LightwareModularComponent : SydefenComponent
    {
        /// <summary>
        /// Kind of action a trigger property stands for; FillChannelMap only assigns
        /// SetChannelDirect and SetChannel.
        /// </summary>
        private enum SwitchCommands
        {
            SetChannelDirect,
            SetChannel,
            MuteOutput,
            LockOutput,
        }

        /// <summary>
        /// Value of _spNamesToSwitchDataMap: Device is the device whose connection receives the
        /// command; PeerDevice is set only for SetChannel and names the device whose current
        /// channel is copied.
        /// </summary>
        private class SwitchData
        {
            public SwitchCommands    SwitchCommand;
            public LightwareModularDevice Device;
            public LightwareModularDevice PeerDevice;
        }
        
        #region privateMembers
        /// <summary>
        /// Starts true, but AfterLoad and TurnOn overwrite it from the DriverOnOff property; it
        /// gates SpHandler_TriggerCommand and decides whether the connections are opened after all
        /// components are on.
        /// </summary>
        private bool DriverActivated = true;
        private bool? _lastResult;
        /// <summary>
        /// Set true by CleanUp and reset to false by InitLightwareModular at the start of each
        /// init.
        /// </summary>
        private bool StopRequested;
        /// <summary>
        /// Switched through the DebugVerbose property; while false, PrintMessageToDebugSp drops
        /// every message marked verbose-only.
        /// </summary>
        private bool Verbose;
        /// <summary>
        /// Connection per device serial, rebuilt by InitLightwareModular; when serials repeat, only
        /// the first created connection is kept here and used for commands.
        /// </summary>
        private Dictionary<string, ILightware> _lightwareConnections = new Dictionary<string, ILightware>();
        /// <summary>
        /// Trigger property name to command data, rebuilt by FillChannelMap; a name missing here
        /// makes SpHandler_TriggerCommand report an error instead of switching.
        /// </summary>
        private Dictionary<string, SwitchData> _spNamesToSwitchDataMap = new Dictionary<string, SwitchData>();
        /// <summary>
        /// Filled by PrepareDeviceLists from the Devices property and read when creating properties
        /// and when publishing IsSelected states in TriggerChannelOutputs.
        /// </summary>
        private List<LightwareModularDevice> Inputs = new List<LightwareModularDevice>();
        private List<LightwareModularDevice> Outputs = new List<LightwareModularDevice>();
        private Dictionary<int, int> _queuedOutputMapping = new Dictionary<int, int>();
        /// <summary>
        /// Lets connection and status events, which carry only a serial, find their device; the
        /// first device defined with a serial wins.
        /// </summary>
        private Dictionary<String, LightwareModularDevice> _devicesBySerial = new Dictionary<string, LightwareModularDevice>();
        #endregion

        #region SharedProperties
        /// <summary>
        /// Receives every message passed through PrintMessageToDebugSp.
        /// </summary>
        private SharedProperty _spOutDebug = null;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff = null;
        #endregion

        #region TypedProperties

        /// <summary>
        /// Stored in the component's property store under "Devices"; the cast assumes the stored
        /// value is a LightwareModularDeviceList.
        /// </summary>
        public LightwareModularDeviceList _Property_Devices
        {
            get { return (LightwareModularDeviceList) GetValue("Devices"); }
            set { SetValue("Devices", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }
        
        #endregion

        #region methodsForProperties
        /// <summary>
        /// Registers the persisted Devices and DriverOnOff properties and the three fixed shared
        /// properties, before any per-device property exists.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Devices", typeof(LightwareModularDeviceList), 0, new LightwareModularDeviceList());
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts a bool or DataPointBooleanValue and routes it to SPHandler_DriverOnOff,
            // which starts or stops the connections on a state change.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID,"Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID,"Debug", typeof(string),null, true);
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
        }

        /// <summary>
        /// Opening the connections runs on a background task so that connecting to every device
        /// does not block start-up. The current driver state is published right away, without
        /// waiting for that task.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
                Task.Factory.StartNew(() =>
               {
                   InitLightwareModular();
               });

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Builds the display name of a dynamic property by replacing each placeholder token with
        /// its localized text. Every token is checked on its own, so a name holding several tokens,
        /// such as "&lt;SelectInput&gt;" and "&lt;SpSuffixIsSelected&gt;", gets both replaced.
        /// Empty name or null info returns without change.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;
            var ownProp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (spName.Contains("<Connected>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<Connected>", PDRes.GetString("LightwareModular.SpSuffixConnected"));
            }
            
            if (spName.Contains("<SelectInput>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<SelectInput>", PDRes.GetString("LightwareModular.SpPartialNameSelectInput"));
            }
            if (spName.Contains("<SelectOutput>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<SelectOutput>", PDRes.GetString("LightwareModular.SpPartialNameSelectOutput"));
            }
            if (spName.Contains("<DirectSelect>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<DirectSelect>", PDRes.GetString("LightwareModular.SpSuffixDirectSelect"));
            }
            if (spName.Contains("<SelectedChannel>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<SelectedChannel>", PDRes.GetString("LightwareModular.SpSuffixSelectedChannel"));
            }
            if (spName.Contains("<Outputs>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<Outputs>", PDRes.GetString("LightwareModular.SpPartialNameOutputs"));
            }
            if (spName.Contains("<Inputs>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<Inputs>", PDRes.GetString("LightwareModular.SpPartialNameInputs"));
            }
            if (spName.Contains("<SpSuffixIsSelected>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<SpSuffixIsSelected>", PDRes.GetString("LightwareModular.SpSuffixIsSelected"));
            }

            //overtake display name to the propertyInfo of the propertyList
            if (ownProp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                ownProp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps the part of the name before its last underscore, appends "#" and the localized
        /// text for resKeySuffix. For "A_B_C" the result is "A_B#" plus that text. A name without
        /// an underscore makes LastIndexOf return -1, Substring throws, and the name is returned
        /// unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string retVal;
            try
            {
                var indexLastUnderLine = spName.LastIndexOf("_", StringComparison.Ordinal);
                retVal = spName.Substring(0, indexLastUnderLine) + "#";
                retVal += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = spName;
            }

            return retVal;
        }

        #endregion

        #region Simulations
        /// <summary>
        /// Cleanup works on a clone of the device list so the background task is not affected if
        /// the Devices property changes meanwhile.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp(_Property_Devices.Clone() as LightwareModularDeviceList);
            });
            base.SimulationOff();
        }
        #endregion

        #region privateMethods
        /// <summary>
        /// Closes every connection before detaching its event handlers, then sends null to each
        /// device's Connected property so flow logic sees an unknown state. Any exception ends the
        /// cleanup early and is only traced as info. The connection and serial maps are left
        /// filled; InitLightwareModular clears them on the next start.
        /// </summary>
        private void CleanUp(LightwareModularDeviceList deviceList)
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int now = Environment.TickCount;
            try
            {
                StopRequested = true;
                if (_lightwareConnections != null)
                {
                    foreach (var lightware in _lightwareConnections.Values)
                    {
                        if (lightware != null)
                        {
                            lightware.Close();
                            lightware.OnDebugMessage -= _lightware_OnDebugMessage;
                            lightware.OnConnection -= _lightware_OnConnection;
                            lightware.OnStatus -= _lightware_OnStatus;
                            lightware.OnPacket -= _lightware_OnPacket;
                        }
                    }
                }

                SharedProperty sp = null;
                foreach (LightwareModularDevice device in deviceList.Values)
                {
                    if (device.ProductType == Types.Output)
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(device.Name, null, null, "<Connected>"));
                    else if (device.ProductType == Types.Input)
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricSpName(device.Name, null, null, "<Connected>"));
                    // Null, not false, marks the connection state as unknown after shutdown.
                    if (sp != null) sp.SendValue(null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - now));
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// prepare for change property "Devices"
        /// </summary>
        private void PrepareDeviceLists()
        {
            Outputs.Clear();
            Inputs.Clear();
            foreach (var device in _Property_Devices.Values)
            {
                if (device.ProductType == Types.Output)
                {
                    Outputs.Add(device);
                }
                else if(device.ProductType == Types.Input)
                {
                    Inputs.Add(device);
                }
            }
        }

        #region DynProp
        /// <summary>
        /// For each output it creates a Connected flag, a byte DirectSelect trigger, a byte
        /// SelectedChannel status and, for every input, a select trigger and an IsSelected flag;
        /// inputs get the same set mirrored against the outputs. With 2 outputs and 3 inputs that
        /// gives 2×(3+2×3) + 3×(3+2×2) = 18 + 21 = 39 properties. PrepareDeviceLists must run
        /// first, because the peer loops read Inputs and Outputs.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            //easy distingiuish helper
            PrepareDeviceLists();

            foreach (LightwareModularDevice device in _Property_Devices.Values)
            {
                if (device.ProductType == Types.Output)
                {
                    // Status-only property with no handler; its value comes from
                    // _lightware_OnConnection and CleanUp.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetOutputCentricSpName(device.Name, null, null, "<Connected>"), typeof(bool), null, null, null, false, false);
                    // Its name must match the DirectSelect key written by FillChannelMap, or
                    // triggering it is reported as unknown.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", null, "<DirectSelect>"), null, new Type[] { typeof(byte) }, SpHandler_TriggerCommand, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>",null, "<SelectedChannel>"), typeof(Byte), null, null, null, false, false);
                    foreach (var input in Inputs)
                    {
                        // Accepts any value, because a SetChannel trigger ignores the value and
                        // copies the peer's channel.
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", input.Name, null), null, new Type[] { typeof(object) }, SpHandler_TriggerCommand, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", input.Name, "<SpSuffixIsSelected>"), typeof(bool), null, null, null, false, false);
                    }
                }
                else if(device.ProductType == Types.Input)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCentricSpName(device.Name, null, null, "<Connected>"), typeof(bool), null, null, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>",null, "<DirectSelect>"), null, new Type[] { typeof(byte) }, SpHandler_TriggerCommand, null, false, false);
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>",null, "<SelectedChannel>"), typeof(Byte), null, null, null, false, false);
                    foreach (var output in Outputs)
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>", output.Name, null), null, new Type[] { typeof(object) }, SpHandler_TriggerCommand, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>", output.Name, "<SpSuffixIsSelected>"), typeof(bool), null, null, null, false, false);
                    }
                }
            }
           
        }

        #endregion

        /// <summary>
        /// Syncs the driver flag with the persisted DriverOnOff value once the stored properties
        /// are loaded.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            DriverActivated = (bool)_Property_DriverOnOff;
        }

        /// <summary>
        /// Cleanup is only started here; base.Dispose may run before the background task has closed
        /// the connections.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp(_Property_Devices.Clone() as LightwareModularDeviceList);
            });
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = (bool)_Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp(_Property_Devices.Clone() as LightwareModularDeviceList);
            });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the property first, and only when it reports false are the
        /// component's own properties handled.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage); //updates the internal value for the given property

            if (!retVal)
            {
                if (sInternalPropertyName == "Devices")
                    retVal = TriggerDevices(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    retVal = TriggerDriverOnOff(value, ref errorMessage);
            }
            return retVal;
        }

        /// <summary>
        /// A value that is not a LightwareModularDeviceList makes the cast throw, which is traced,
        /// copied to ErrorMessage and returned as false. FillChannelMap rebuilds the map from
        /// _Property_Devices, not from the passed list.
        /// </summary>
        private bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            try
            {
                var List = (LightwareModularDeviceList)Value;
                retVal = SetDynamicSharedProperties(List);
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Hands the new and the current device list to the trimmer, which adjusts the dynamic
        /// properties between them; only an exception from it makes the result false.
        /// </summary>
        private bool SetDynamicSharedProperties(LightwareModularDeviceList newList)
        {
            bool retVal = true;
            try
            {
                LightwareModularDevicesSharedPropertyCandidateListTrimmer
                    .Trim(
                        GetID, 
                        SharedProperties, 
                        SpHandler_TriggerCommand, 
                        newList, 
                        _Property_Devices, 
                        ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool, the strings "True"/"False" and numbers, where nonzero
        /// gives true. Only the property and the flag change here; connections are neither opened
        /// nor closed, unlike in SPHandler_DriverOnOff.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool retVal = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Resolves the triggered property to its device, command and peer, finds that device's
        /// connection by serial and sends a video channel. SetChannelDirect takes the channel from
        /// the value itself or from a device whose serial equals it; SetChannel copies the peer's
        /// current channel. When the driver is off every trigger is ignored.
        /// </summary>
        private void SpHandler_TriggerCommand(object value, DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            if (!_spNamesToSwitchDataMap.ContainsKey(sharedProperty.Name))
            {
                PrintMessageToDebugSp("Error detecting the triggered datapoint", true, false);
                return;
            }
            var device = _spNamesToSwitchDataMap[sharedProperty.Name].Device;
            var peerDevice = _spNamesToSwitchDataMap[sharedProperty.Name].PeerDevice;
            var command = _spNamesToSwitchDataMap[sharedProperty.Name].SwitchCommand;

            ILightware lightware = null;
            // A connection exists only after InitLightwareModular has run for this serial.
            if (_lightwareConnections.ContainsKey(device.Serial))
                lightware = _lightwareConnections[device.Serial];
            if (lightware == null)
            {
                PrintMessageToDebugSp("Can not find the internal connection for " +
                                      $" device {device.Name}",
                    true, false);
                return;
            }

            var error = "";
            string params_ = default;
            string command_ = null;
            bool retVal = false;
            object channel=null;

            switch (command)
            {
                case SwitchCommands.SetChannelDirect:
                    // A numeric value is used as the channel as is: 5 switches the device to
                    // channel 5.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        channel = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                    }
                    else if (SydefenValueChecker.IsString(value))//only serials is a string at the momement
                    {
                        // A string is matched against the defined serials without regard to case,
                        // and the matching device's current channel is sent, so the device joins
                        // that device's channel.
                        String stringValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value)).ToLower();
                        foreach (LightwareModularDevice dev in _Property_Devices.Values)
                        {
                            if (dev.Serial.ToLower().Equals(stringValue))
                            {
                                channel = dev.GetValue("/SYS/MB/PHY.VideoChannelId");//note the name of member actually referers to the channel link.
                                break;
                            }
                        }

                    }
                    else
                    {
                        PrintMessageToDebugSp("Channel id (number) or device serial (string) expected.", true, false);
                        return;
                    }
                    
                    // If no serial matched, channel stays null and nothing is sent; command_ stays
                    // null too, so no result is logged.
                    if (channel != null)
                        retVal = lightware.SetVideoChannel(
                            (int) channel,
                            out error,out params_, out command_);
                    break;
                case SwitchCommands.SetChannel:
                    if (command == SwitchCommands.SetChannel)
                        channel = peerDevice.GetValue("/SYS/MB/PHY.VideoChannelId");
                        if(channel!=null)
                            retVal = lightware.SetVideoChannel(
                                (int) channel,
                                out error,out params_, out command_);
                    break;
            }
            // SetVideoChannel fills command_ with the text it sent; the result is logged only if
            // that text is present, and only in verbose mode.
            if (!string.IsNullOrEmpty(command_))
            {
                if (!retVal)
                    PrintMessageToDebugSp($"Error sending command: <{command_}> -> {error}", false, true);
                else
                    PrintMessageToDebugSp($"Successfully sent command: <{command_}> -> {error}", false, true);
            }
        }

        private void SPHandler_SendTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

        }

        /// <summary>
        /// Values that are not boolean leave the verbose flag unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Driver soll gestartet und auch wieder gestoppt werden können.
                var b = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Only a change of state acts: false to true opens the connections, true to false
                // closes them, and repeating the current value does nothing. The flag is set after
                // the task starts, so triggers are accepted from then on, even while connecting is
                // still running.
                if (b && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitLightwareModular();
                    });
                }
                else if (!b && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp(_Property_Devices.Clone() as LightwareModularDeviceList);
                    });
                }
                DriverActivated = b;
            }
        }

        /// <summary>
        /// Clears the connection and serial maps, rebuilds the channel map, then for each device
        /// creates an LW3 connection, hooks its events, stores it by serial and connects
        /// synchronously. A failing device is caught and reported, so the remaining devices are
        /// still handled. FillChannelMap runs outside the try blocks, so an exception from it ends
        /// the init before any connection exists.
        /// </summary>
        private void InitLightwareModular()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int now = Environment.TickCount;

            _lightwareConnections.Clear();
            _devicesBySerial.Clear();
            StopRequested = false;

            FillChannelMap();

            try
            {
                foreach (var device in _Property_Devices.Values)
                {
                    try
                    {
                        // On a repeated serial the warning is given, but a connection is still
                        // created and connected; events from it resolve to the first device with
                        // that serial.
                        if (!_devicesBySerial.ContainsKey(device.Serial))
                        {
                            _devicesBySerial.Add(device.Serial, device);
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Warning! Multiple devices with same serial ({device.Serial}) defined.", true, false);
                        }

                        // Handlers are attached before Connect so the first connection and status
                        // events are not missed.
                        var lightware = new LightwareWrapper_LW3(LightwareWrapper_LW3.DeviceFamily.LW3Device, device.IpAddress, 6107, 60, 0, 0);
                        lightware.OnDebugMessage += _lightware_OnDebugMessage;
                        lightware.OnConnection += _lightware_OnConnection;
                        lightware.OnStatus += _lightware_OnStatus;
                        lightware.OnPacket += _lightware_OnPacket;

                        if (!_lightwareConnections.ContainsKey(device.Serial))
                            _lightwareConnections.Add(device.Serial, lightware);
                        string receivedSerial = null;
                        string warning = null;
                        if (lightware.Connect(out receivedSerial, out warning, false))
                        {
                            PrintMessageToDebugSp($"Connection to device {device.Name} ({device.IpAddress}) established. Serial is {receivedSerial}", false, false);
                            // The serial comparison ignores case; a mismatch is only reported, and
                            // the connection stays in use under the defined serial.
                            if (!receivedSerial.ToLower().Equals(device.Serial.ToLower()))
                            {
                                PrintMessageToDebugSp($"Warning! Device {device.Name} ({device.IpAddress}) is defined with serial {device.Serial} but has actual serial {receivedSerial}. Check The defined serial as well as IP address of the device!", true, false);
                            }

                            if (warning != "")
                                PrintMessageToDebugSp("Init warning: " + warning, false, false);
                        }
                        else
                        {
                            PrintMessageToDebugSp($"Connection to device {device.Name} ({device.IpAddress}) failed.{warning}", false, false);
                        }
                    }
                    catch (Exception e)
                    {
                        PrintMessageToDebugSp("Error initializing Device " + device.Name + ": " + e.Message, true, false);
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing LightwareModular: " + e.Message, true, false);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - now));
        }

        /// <summary>
        /// Raw packets are shown only in verbose mode.
        /// </summary>
        private void _lightware_OnPacket(PacketReceivedEventArgs Args)
        {
            PrintMessageToDebugSp("Event received: " + Args.message, false, true);
        }

        /// <summary>
        /// Acts only when the status carries the VideoChannelId key and the device reports it as
        /// changed, which also stores the new value in the device. Events without key-value pairs
        /// or from an unknown serial are ignored.
        /// </summary>
        private void _lightware_OnStatus(StatusReceivedEventArgs Args)
        {
            if (Args.kvps != null && _devicesBySerial.ContainsKey(Args.Serial)) {
                var channelIndicator = "/SYS/MB/PHY.VideoChannelId";
                var changedDevice = _devicesBySerial[Args.Serial];
                bool channelChanged = Args.kvps.ContainsKey(channelIndicator) && changedDevice.ValueChanged(channelIndicator, Args.kvps[channelIndicator], true);
                if (channelChanged)
                    TriggerChannelOutputs(changedDevice);
            }
        }

        /// <summary>
        /// Triggers SP to notify the flow logic about the changes
        /// in the current wiring. Such trigger  happens when VideoChannelId is modified.
        /// Trigger will update the status shared properties "<SpSuffixIsSelected>" which represent
        /// the selection of the particular link for each possible input/output combination on the device changed.
        /// </summary>
        /// <param name="changedDevice"></param>
        private void TriggerChannelOutputs(LightwareModularDevice changedDevice)
        {
            // When the changed device is an output, its SelectedChannel is sent, then each input
            // is compared with it. The same flag goes to both the output-centric and the
            // input-centric IsSelected property, so both views agree. Example: the new channel is
            // 3, input A is on 3 and input B is on 4, so pairs with A get true and pairs with B
            // get false. A null channel sends null. Pairs not involving the changed device are
            // left as they are.
            SharedProperty sp = null;
            var newChannel = (int?)changedDevice.GetValue("/SYS/MB/PHY.VideoChannelId");
            if (changedDevice.ProductType == Types.Output)
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(changedDevice.Name, "<SelectInput>", null, "<SelectedChannel>"));
                if (sp != null)
                    sp.SendValue(newChannel);
                foreach (var device in Inputs)
                {
                    object newIsSetValue = null;
                    // int?.Equals compares with the peer's boxed value, so a peer with no known
                    // channel gives false.
                    if (newChannel != null)
                        newIsSetValue =
                            newChannel.Equals(device.GetValue("/SYS/MB/PHY.VideoChannelId"));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(changedDevice.Name, "<SelectInput>",device.Name, "<SpSuffixIsSelected>"));
                    if (sp != null)
                        sp.SendValue(newIsSetValue);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>", changedDevice.Name, "<SpSuffixIsSelected>"));
                    if (sp != null)
                        sp.SendValue(newIsSetValue);
                }
            }
            else if(changedDevice.ProductType == Types.Input)
            {
                // Mirror of the output branch: the changed input is compared with every output.
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricSpName(changedDevice.Name, "<SelectOutput>", null, "<SelectedChannel>"));
                if (sp != null)
                    sp.SendValue(newChannel);
                foreach (var device in Outputs)
                {
                    object newIsSetValue = null;
                    if (newChannel != null)
                        newIsSetValue =
                            newChannel.Equals(device.GetValue("/SYS/MB/PHY.VideoChannelId"));
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricSpName(changedDevice.Name, "<SelectOutput>", device.Name, "<SpSuffixIsSelected>"));
                    if (sp != null)
                        sp.SendValue(newIsSetValue);
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", changedDevice.Name, "<SpSuffixIsSelected>"));
                    if (sp != null)
                        sp.SendValue(newIsSetValue);
                }
            }
        }

        /// <summary>
        /// Publishes the reported connected state on the device's Connected property. An unknown
        /// serial is reported to the debug property, and any exception is swallowed so the
        /// connection's event is not disturbed.
        /// </summary>
        private void _lightware_OnConnection(ConnectionStateReceivedEventArgs Args)
        {
            try
            {
                LightwareModularDevice device = null;
                if (_devicesBySerial.ContainsKey(Args.Serial))
                {
                    device = _devicesBySerial[Args.Serial];
                    SharedProperty sp = null;
                    if (device.ProductType == Types.Output)
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricSpName(device.Name, null, null, "<Connected>"));
                    else if (device.ProductType == Types.Input)
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricSpName(device.Name, null, null, "<Connected>"));
                        
                    if (sp != null)
                        sp.SendValue(Args.Connected);
                }
                else
                {
                    PrintMessageToDebugSp($"Connection event reported for the device with serial {Args.Serial} but the corresponding internal device definition can not be found.", true, false);
                }
            }
            catch
                {}
        }

        /// <summary>
        /// Messages from the connections are shown only in verbose mode.
        /// </summary>
        private void _lightware_OnDebugMessage(DebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, false, true);
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// A verbose-only message is dropped unless Verbose is on; otherwise it goes to the Debug
        /// property, and when traceLog is set it is also written to the trace as an error. For
        /// example, (msg, true, false) is always sent and traced, while (msg, false, true) is sent
        /// only in verbose mode and never traced.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (!verboseOnly || Verbose)
            {
                string message_ = message;
                if (_spOutDebug != null)
                    _spOutDebug.SendValue(message_);
                if (traceLog)
                    SimpleTrace.Error($"LightwareModular: {message}");
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// filling up the switches map, please note its responsible
        /// for preparing the SP links list. If a new device is added or
        /// any of the input/output switch options, 
        /// this function should be first in the list which need to be changed here.
        /// </summary>
        private void FillChannelMap()
        {
            // Refreshes the Inputs and Outputs fields, which InitDynamicProperties and
            // TriggerChannelOutputs rely on, before the map is rebuilt.
            PrepareDeviceLists();
            _spNamesToSwitchDataMap.Clear();
            // These locals hide the fields of the same name inside this method and are filled the
            // same way.
            List<LightwareModularDevice> Inputs =
                new List<LightwareModularDevice>();
            List<LightwareModularDevice> Outputs =
                new List<LightwareModularDevice>();
            foreach (var device in _Property_Devices.Values)
            {
                if (device.ProductType == Types.Output)
                {
                    Outputs.Add(device);
                }
                else if(device.ProductType == Types.Input)
                {
                    Inputs.Add(device);
                }
            }
            
            // Dictionary.Add throws ArgumentException if two entries produce the same property
            // name, and that ends the rebuild.
            foreach (var device in _Property_Devices.Values)
            {
                if (device.ProductType == Types.Output)
                {
                    // DirectSelect entries carry no PeerDevice, since the channel comes from the
                    // triggered value.
                    _spNamesToSwitchDataMap.Add(HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", null, "<DirectSelect>"),
                        new SwitchData
                            {
                                Device = device, 
                                SwitchCommand = SwitchCommands.SetChannelDirect
                            });
                    foreach (var input in Inputs)
                    {
                        // One entry per output and input pair, with keys built by the same helper
                        // and arguments InitDynamicProperties used for the select triggers, so
                        // each trigger property resolves to its pair.
                        _spNamesToSwitchDataMap.Add(HelperFunctions.GetOutputCentricSpName(device.Name, "<SelectInput>", input.Name, null),
                            new SwitchData
                                {
                                    Device = device,
                                    SwitchCommand = SwitchCommands.SetChannel,
                                    PeerDevice = input
                                }
                            );
                    }
                }
                else if(device.ProductType == Types.Input)
                {
                    _spNamesToSwitchDataMap.Add(HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>", null, "<DirectSelect>"),
                        new SwitchData
                            {
                                Device = device, 
                                SwitchCommand = SwitchCommands.SetChannelDirect
                            });
                    foreach (var output in Outputs)
                    {
                        _spNamesToSwitchDataMap.Add(HelperFunctions.GetInputCentricSpName(device.Name, "<SelectOutput>", output.Name, null),
                            new SwitchData
                            {
                                Device = device, 
                                SwitchCommand = SwitchCommands.SetChannel,
                                PeerDevice = output
                            }
                        );
                    }
                }
      
            }
        }
        #endregion
    }
}
