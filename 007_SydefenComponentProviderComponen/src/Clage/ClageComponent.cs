using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentUtils.Clage;
using Sydefen.Definitions;
using Sydefen.Definitions.Clage;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Clage
{
    /// <summary>
    /// CLAGE water heaters behind a CLAGE home server: the Clage wrapper polls the server (device
    /// list and setups every UpdateInterval seconds, the ready heaters' states every
    /// UpdateIntervalFast seconds) and each channel's data points carry its heater's values; set
    /// point, maximum flow, load shedding and scald protection written to them go to the heater.
    /// A channel's name is its heater's id on the home server (the wrapper polls heaters by id).
    /// The server gives temperatures and flows in tenths (420 = 42.0 °C); they are published in
    /// whole units and written back in tenths. The other values are published as the server
    /// gives them.
    /// </summary>
    public class ClageComponent : SydefenComponent
    {
        private readonly object _Lock = new object();
        private ClageWrapper _Clage;
        private bool DriverActivated;

        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spOutLastResponse;
        private bool Verbose;

        #region Properties
        public ClageChannelList _Property_Channels { get => (ClageChannelList)GetValue("Channels"); set => SetValue("Channels", value); }
        public ConnectionConfig _Property_Connection { get => (ConnectionConfig)GetValue("Connection"); set => SetValue("Connection", value); }
        public int _Property_UpdateInterval { get => (int)GetValue("UpdateInterval"); set => SetValue("UpdateInterval", value); }
        public int _Property_UpdateIntervalFast { get => (int)GetValue("UpdateIntervalFast"); set => SetValue("UpdateIntervalFast", value); }
        public bool _Property_DriverOnOff { get => (bool)GetValue("DriverOnOff"); set => SetValue("DriverOnOff", value); }
        #endregion

        #region Init
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Channels", typeof(ClageChannelList), new ClageChannelList());
            AddProperty("Connection", typeof(ConnectionConfig), new ConnectionConfig());
            AddProperty("UpdateInterval", typeof(int), 10);
            AddProperty("UpdateIntervalFast", typeof(int), 2);
            AddProperty("DriverOnOff", typeof(bool), false);

            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
            _spOutLastResponse = SharedProperties.AddSharedProperty(GetID, "LastResponse", typeof(string), null, true);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            // Every channel's data points, by the trimmer's one rule (an empty old list: all are new).
            ClageChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_Setpoint, SPHandler_FlowMax, SPHandler_LoadShedding,
                SPHandler_ScaldProtection, _Property_Channels, new ClageChannelList(), CommunicationFacade);
        }

        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
            if (DriverActivated)
            {
                Task.Factory.StartNew(Start);
            }
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        public override void TurnOff()
        {
            DriverActivated = false;
            Stop();
            base.TurnOff();
        }

        public override void Dispose()
        {
            Stop();
            base.Dispose();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!retVal)
            {
                try
                {
                    switch (sInternalPropertyName)
                    {
                        case "Channels":
                            ClageChannelList channels = _Property_Channels;
                            ClageChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_Setpoint, SPHandler_FlowMax, SPHandler_LoadShedding,
                                SPHandler_ScaldProtection, (ClageChannelList)value, channels, ComponentCommunicationFacade.Singleton);
                            _Property_Channels = channels;
                            retVal = true;
                            break;
                        case "Connection":
                        case "UpdateInterval":
                        case "UpdateIntervalFast":
                            SetValue(sInternalPropertyName, value);
                            retVal = true;
                            break;
                        case "DriverOnOff":
                            _Property_DriverOnOff = Convert.ToBoolean(value);
                            retVal = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    SimpleTrace.Error(ex.ToString());
                }
            }
            return retVal;
        }
        #endregion

        #region Wrapper
        private void Start()
        {
            lock (_Lock)
            {
                // A start that comes after the driver was switched off again starts nothing.
                if (_Clage != null || !DriverActivated)
                {
                    return;
                }
                List<string> ids = new List<string>();
                foreach (ClageChannel channel in _Property_Channels.Values)
                {
                    ids.Add(channel.Name);
                }
                _Clage = new ClageWrapper(_Property_Connection, false, ids);
                _Clage.OnDebug = args => PrintMessageToDebugSp(args.message, args.verbose);
                _Clage.OnConnectionChaned = args => _spOutConnectionState.SendValue(args.connected);
                _Clage.OnState = StateReceived;
                _Clage.OnSetup = SetupReceived;
                _Clage.OnConsumption = ConsumptionReceived;
                string response;
                string name;
                bool ok = _Clage.Init(_Property_UpdateInterval, _Property_UpdateIntervalFast, out response, out name);
                _spOutLastResponse.SendValue(response);
                PrintMessageToDebugSp(ok ? "Connected to home server " + name : "Home server not reached: " + response, false);
            }
        }

        private void Stop()
        {
            lock (_Lock)
            {
                if (_Clage != null)
                {
                    _Clage.Close();
                    _Clage = null;
                }
            }
        }

        private void PrintMessageToDebugSp(string message, bool verbose)
        {
            if (!verbose || Verbose)
            {
                _spOutDebug.SendValue(message);
            }
        }

        private void Send(string channel, string suffix, object value)
        {
            if (value == null)
            {
                return;
            }
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel, suffix));
            if (sp != null)
            {
                sp.SendValue(value);
            }
        }

        private static object Int(long? value) { return value.HasValue ? (object)(int)value.Value : null; }
        private static object Float(long? value) { return value.HasValue ? (object)(float)value.Value : null; }
        private static object Tenths(long? value) { return value.HasValue ? (object)(value.Value / 10f) : null; }
        private static object Flag(long? value) { return value.HasValue ? (object)(value.Value != 0) : null; }

        private bool IsChannel(string id)
        {
            return id != null && _Property_Channels.Contains(id);
        }

        private void StateReceived(StateEventArgs args)
        {
            try
            {
                _spOutLastResponse.SendValue(args.response);
                ComponentUtils.Clage.DevicesResponse.DevicesResponse devices = args.state as ComponentUtils.Clage.DevicesResponse.DevicesResponse;
                if (devices != null && devices.Devices != null)
                {
                    foreach (ComponentUtils.Clage.DevicesResponse.Device d in devices.Devices)
                    {
                        if (!IsChannel(d.Id)) continue;
                        Send(d.Id, "SpNameSuffixConnected", d.Connected);
                        Send(d.Id, "SpNameSuffixName", d.Name);
                        Send(d.Id, "SpNameSuffixBusId", Int(d.BusId));
                        Send(d.Id, "SpNameSuffixSignal", Int(d.Signal));
                        Send(d.Id, "SpNameSuffixRssi", Int(d.Rssi));
                        Send(d.Id, "SpNameSuffixLqi", Int(d.Lqi));
                        if (d.Info != null)
                        {
                            Send(d.Id, "SpNameSuffixInfoSetpoint", Tenths(d.Info.Setpoint));
                            Send(d.Id, "SpNameSuffixInfoLimit", Tenths(d.Info.TLimit));
                            Send(d.Id, "SpNameSuffixInfoFillingLeft", Float(d.Info.FillingLeft));
                            Send(d.Id, "SpNameSuffixInfoAccess", Int(d.Info.Access));
                            Send(d.Id, "SpNameSuffixInfoFlags", Int(d.Info.Flags));
                            Send(d.Id, "SpNameSuffixInfoSystemFlags", Int(d.Info.SysFlags));
                            Send(d.Id, "SpNameSuffixInfoValvePosition", Float(d.Info.ValvePos));
                            Send(d.Id, "SpNameSuffixInfoValveFlags", Int(d.Info.ValveFlags));
                            Send(d.Id, "SpNameSuffixInfoError", Int(d.Info.Error));
                            Send(d.Id, "SpNameSuffixInfoActivity", Int(d.Info.Activity));
                            Send(d.Id, "SpNameSuffixInfoServerUri", d.Info.ServerUri);
                            Send(d.Id, "SpNameSuffixInfoServerChannel", Int(d.Info.ServerCh));
                            Send(d.Id, "SpNameSuffixInfoServerAddress", Int(d.Info.ServerAddr));
                        }
                        if (d.TSetup != null)
                        {
                            Send(d.Id, "SpNameSuffixTSetupInit", Tenths(d.TSetup.Init));
                            Send(d.Id, "SpNameSuffixTSetupOff", Tenths(d.TSetup.Off));
                            Send(d.Id, "SpNameSuffixTSetupMin", Tenths(d.TSetup.Min));
                            Send(d.Id, "SpNameSuffixTSetupMax", Tenths(d.TSetup.Max));
                        }
                        if (d.PSetup != null)
                        {
                            Send(d.Id, "SpNameSuffixPSetupInit", Int(d.PSetup.Init));
                            Send(d.Id, "SpNameSuffixPSetupSelected", Int(d.PSetup.Selected));
                        }
                    }
                }
                ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse state = args.state as ComponentUtils.Clage.DeviceStateResponse.DeviceStateResponse;
                if (state != null && state.Devices != null)
                {
                    foreach (ComponentUtils.Clage.DeviceStateResponse.Device d in state.Devices)
                    {
                        if (!IsChannel(d.Id) || d.Status == null) continue;
                        foreach (KeyValuePair<string, long> s in d.Status)
                        {
                            switch (s.Key)
                            {
                                case "setpoint": Send(d.Id, "SpNameSuffixInfoSetpoint", s.Value / 10f); break;
                                case "tIn": Send(d.Id, "SpNameSuffixStatusTIn", s.Value / 10f); break;
                                case "tOut": Send(d.Id, "SpNameSuffixStatusTOut", s.Value / 10f); break;
                                case "tP1": Send(d.Id, "SpNameSuffixStatusTP1", s.Value / 10f); break;
                                case "tP2": Send(d.Id, "SpNameSuffixStatusTP2", s.Value / 10f); break;
                                case "tP3": Send(d.Id, "SpNameSuffixStatusTP3", s.Value / 10f); break;
                                case "tP4": Send(d.Id, "SpNameSuffixStatusTP4", s.Value / 10f); break;
                                case "flow": Send(d.Id, "SpNameSuffixStatusFlow", s.Value / 10f); break;
                                case "flowMax": Send(d.Id, "SpNameSuffixStatusFlowMax", s.Value / 10f); break;
                                case "power": Send(d.Id, "SpNameSuffixStatusPower", (float)s.Value); break;
                                case "powerMax": Send(d.Id, "SpNameSuffixStatusPowerMax", (float)s.Value); break;
                                case "power100": Send(d.Id, "SpNameSuffixStatusPower100", (float)s.Value); break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SetupReceived(SetupEventArgs args)
        {
            try
            {
                if (!IsChannel(args.deviceId) || args.setup == null || args.setup.Devices == null) return;
                foreach (ComponentUtils.Clage.DeviceSetupResponse.Device d in args.setup.Devices)
                {
                    ComponentUtils.Clage.DeviceSetupResponse.Setup s = d.Setup;
                    if (s == null) continue;
                    Send(args.deviceId, "SpNameSuffixSetupFlowMax", Tenths(s.FlowMax));
                    Send(args.deviceId, "SpNameSuffixSetupLoadShedding", Flag(s.LoadShedding));
                    Send(args.deviceId, "SpNameSuffixSetupScaldProtection", Tenths(s.ScaldProtection));
                    Send(args.deviceId, "SpNameSuffixSetupThermalTreatment", Flag(s.ThermalTreatment));
                    Send(args.deviceId, "SpNameSuffixSetupTimerPowerOn", Int(s.TimerPowerOn));
                    Send(args.deviceId, "SpNameSuffixSetupTimerLifetime", Int(s.TimerLifetime));
                    Send(args.deviceId, "SpNameSuffixSetupTimerStandby", Int(s.TimerStandby));
                    Send(args.deviceId, "SpNameSuffixSetupTotalPowerConsumption", Int(s.TotalPowerConsumption));
                    Send(args.deviceId, "SpNameSuffixSetupTotalWaterConsumption", Int(s.TotalWaterConsumption));
                    Send(args.deviceId, "SpNameSuffixSetupSerial", s.SerialDevice);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The newest log entry of each heater: the totals, or the last usage (its start as a Unix
        /// time, its length in seconds, its power and water).
        /// </summary>
        private void ConsumptionReceived(ConsumptionEventArgs args)
        {
            try
            {
                if (args.log == null || args.log.Devices == null) return;
                foreach (ComponentUtils.Clage.LogsResponse.Device d in args.log.Devices)
                {
                    if (!IsChannel(d.Id) || d.Logs == null || d.Logs.Count == 0) continue;
                    ComponentUtils.Clage.LogsResponse.Log last = d.Logs[d.Logs.Count - 1];
                    if (args.total)
                    {
                        Send(d.Id, "SpNameSuffixConsumptionPowerTotal", Float(last.Power));
                        Send(d.Id, "SpNameSuffixConsumptionWaterTotal", Float(last.Water));
                    }
                    else
                    {
                        if (last.Time.HasValue)
                        {
                            Send(d.Id, "SpNameSuffixConsumptionTimeStamp", new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(last.Time.Value).ToLocalTime());
                        }
                        Send(d.Id, "SpNameSuffixConsumptionDuration", Int(last.Length));
                        Send(d.Id, "SpNameSuffixConsumptionPower", Float(last.Power));
                        Send(d.Id, "SpNameSuffixConsumptionWater", Float(last.Water));
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region Handlers
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                bool wasActivated = DriverActivated;
                DriverActivated = val;
                if (val && !wasActivated)
                {
                    Task.Factory.StartNew(Start);
                }
                else if (!val && wasActivated)
                {
                    Task.Factory.StartNew(Stop);
                }
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private static string ChannelOf(SharedProperty sharedProperty)
        {
            return sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf('#'));
        }

        /// <summary>
        /// The set point in °C; the home server takes it in tenths. No customer profile is given (0).
        /// </summary>
        private void SPHandler_Setpoint(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ClageWrapper clage = _Clage;
            if (clage == null) return;
            string response;
            HttpStatusCode status;
            if (!clage.SetSetpoint(ChannelOf(sharedProperty), (int)Math.Round(Convert.ToDouble(value) * 10), 0, out response, out status))
            {
                PrintMessageToDebugSp("Set point not set: " + response, false);
            }
        }

        private void SPHandler_FlowMax(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SetConfiguration(sharedProperty, "flowMax", (int)Math.Round(Convert.ToDouble(value) * 10));
        }

        private void SPHandler_LoadShedding(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SetConfiguration(sharedProperty, "loadShedding", Convert.ToInt32(value));
        }

        private void SPHandler_ScaldProtection(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SetConfiguration(sharedProperty, "scaldProtection", (int)Math.Round(Convert.ToDouble(value) * 10));
        }

        private void SetConfiguration(SharedProperty sharedProperty, string key, int value)
        {
            ClageWrapper clage = _Clage;
            if (clage == null) return;
            string response;
            HttpStatusCode status;
            if (!clage.SetConfiguration(ChannelOf(sharedProperty), key, value, out response, out status))
            {
                PrintMessageToDebugSp(key + " not set: " + response, false);
            }
        }
        #endregion
    }
}
