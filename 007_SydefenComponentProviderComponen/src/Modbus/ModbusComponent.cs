using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentProvider.Components.ModbusNew;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Modbus
{
    /// <summary>
    /// The serial Modbus master (Modbus RTU or ASCII over RS232/RS485): reads and writes the
    /// channels of its slaves, cyclically or on request. The port settings are properties of their
    /// own (ComPort, BaudRate, Parity, StopBits, Mode); the reading and writing is done by 039's
    /// ModbusMasterComponentWrapper, as for the Modbus master of ModbusNew.
    /// </summary>
    public class ModbusComponent : SydefenComponent
    {
        #region Fields

        private ModbusMasterComponentWrapper _modbus;
        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutCyclicRequestDelay;
        private SharedProperty _SPInSingleSend;
        private SharedProperty _SPInOutCyclicSend;
        private SharedProperty _SPInOutCyclicSendDelay;
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPOutUpdateTime;
        private SharedProperty _SPOutUpdateInProgress;
        private int currentWrapperId;
        private bool _DriverOn = true;
        private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();
        private object _modbusLock = new object();
        /// <summary>
        /// Devices that are read and written; handed to the wrapper by ref, kept as runtime value.
        /// </summary>
        private List<int> ActivatedDevices = new List<int>();

        #endregion Fields

        #region Properties

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public ModbusChannelList _Property_Channels
        {
            get { return (ModbusChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public string _Property_ComPort
        {
            get { return (string)GetValue("ComPort"); }
            set { SetValue("ComPort", value); }
        }

        public BaudRates _Property_BaudRate
        {
            get { return (BaudRates)GetValue("BaudRate"); }
            set { SetValue("BaudRate", value); }
        }

        public ModbusParity _Property_Parity
        {
            get { return (ModbusParity)GetValue("Parity"); }
            set { SetValue("Parity", value); }
        }

        public ModbusStopBits _Property_StopBits
        {
            get { return (ModbusStopBits)GetValue("StopBits"); }
            set { SetValue("StopBits", value); }
        }

        /// <summary>
        /// RTU or ASCII.
        /// </summary>
        public ModbusSerialModes _Property_Mode
        {
            get { return (ModbusSerialModes)GetValue("Mode"); }
            set { SetValue("Mode", value); }
        }

        /// <summary>
        /// Milliseconds to wait for a slave's answer.
        /// </summary>
        public int _Property_Timeout
        {
            get { return (int)GetValue("TimeOut"); }
            set { SetValue("TimeOut", value); }
        }

        public bool _Property_AutoDisconnect
        {
            get { return (bool)GetValue("AutoDisconnect"); }
            set { SetValue("AutoDisconnect", value); }
        }

        /// <summary>
        /// Seconds between cyclic reads.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get { return (int)GetValue("AutoUpdateDelay"); }
            set { SetValue("AutoUpdateDelay", value); }
        }

        public bool _Property_AutoUpdateAutoStart
        {
            get { return (bool)GetValue("AutoUpdateAutoStart"); }
            set { SetValue("AutoUpdateAutoStart", value); }
        }

        /// <summary>
        /// Seconds between cyclic sends.
        /// </summary>
        public int _Property_SendDelay
        {
            get { return (int)GetValue("AutoSendDelay"); }
            set { SetValue("AutoSendDelay", value); }
        }

        public bool _Property_AutoSendAutoStart
        {
            get { return (bool)GetValue("AutoSendAutoStart"); }
            set { SetValue("AutoSendAutoStart", value); }
        }

        public bool _Property_UseBlockRead
        {
            get { return (bool)GetValue("UseBlockRead"); }
            set { SetValue("UseBlockRead", value); }
        }

        public bool _Property_OnlyReadConnectedObjects
        {
            get { return (bool)GetValue("OnlyReadConnectedObjects"); }
            set { SetValue("OnlyReadConnectedObjects", value); }
        }

        #endregion Properties

        #region Init

        /// <summary>
        /// Defaults: 19200 baud, even parity, one stop bit, RTU (the Modbus serial line defaults);
        /// delays in seconds, TimeOut in milliseconds. DriverOnOff starts false, so a new component
        /// does not open its port until it is switched on.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Channels", typeof(ModbusChannelList), (ushort)PropertyFlags.None, new ModbusChannelList());
            AddProperty("ComPort", typeof(string), (ushort)PropertyFlags.None, "COM1");
            AddProperty("BaudRate", typeof(BaudRates), (ushort)PropertyFlags.None, BaudRates.Baud19200);
            AddProperty("Parity", typeof(ModbusParity), (ushort)PropertyFlags.None, ModbusParity.Even);
            AddProperty("StopBits", typeof(ModbusStopBits), (ushort)PropertyFlags.None, ModbusStopBits.One);
            AddProperty("Mode", typeof(ModbusSerialModes), (ushort)PropertyFlags.None, ModbusSerialModes.RTU);
            AddProperty("TimeOut", typeof(int), (ushort)PropertyFlags.None, 1000);
            AddProperty("AutoUpdateDelay", typeof(int), (ushort)PropertyFlags.None, 1);
            AddProperty("AutoUpdateAutoStart", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("AutoSendDelay", typeof(int), (ushort)PropertyFlags.None, 1);
            AddProperty("AutoSendAutoStart", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("AutoDisconnect", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("DriverOnOff", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("UseBlockRead", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("OnlyReadConnectedObjects", typeof(bool), (ushort)PropertyFlags.None, true);

            _SPOutUpdateTime = SharedProperties.AddSharedProperty(GetID, "LastReadTime", typeof(uint), null, true);
            _SPOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);

            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, "SingleRequestAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequestAllChannels, null, true);
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "CyclicRequestAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequestAllChannels, null, true);
            _SPInOutCyclicRequestDelay = SharedProperties.AddSharedProperty(GetID, "CyclicRequestDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicRequestDelay, null, true);

            _SPInSingleSend = SharedProperties.AddSharedProperty(GetID, "SingleSendAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleSendAllChannels, null, true);
            _SPInOutCyclicSend = SharedProperties.AddSharedProperty(GetID, "CyclicSendAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicSendAllChannels, null, true);
            _SPInOutCyclicSendDelay = SharedProperties.AddSharedProperty(GetID, "CyclicSendDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicSendDelay, null, true);

            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), null, true);
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);
        }

        /// <summary>
        /// The channels' points, made by the channel trimmer (ModbusChannelSharedPropertyCandidateListTrimmer)
        /// that also follows the editor's changes: against an empty list every channel and device
        /// is new, so each channel gets its points (one per register of a multi-register channel,
        /// one per bit of a bit access channel, with its factor value and unit) and each device its
        /// activation and state.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            ModbusChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelReceived, SpHandler_DeviceActivation,
                _Property_Channels, new ModbusChannelList(), ComponentCommunicationFacade.Singleton);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            _DriverOn = _Property_DriverOnOff;
            RuntimeValuesLoad();
            FillChannelMap();
        }

        /// <summary>
        /// Startup: opens the port in the background (when the driver is on) and publishes the
        /// units, the device activations and the cyclic settings.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                Task.Factory.StartNew(() => InitModbus());
            }
            else
            {
                _SPOutConnected.SendValue(new DataPointBooleanValue(false));
            }

            List<int> deviceIds = new List<int>();
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (!deviceIds.Contains(channel.DeviceID))
                    deviceIds.Add(channel.DeviceID);

                if (channel.Count == 1)
                {
                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), 0))?.SendValue(channel.Unit);
                }
                else
                {
                    for (int i = 1; i <= channel.Count; i++)
                    {
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), i))?.SendValue(channel.Unit);
                    }
                }
            }

            foreach (int id in deviceIds)
            {
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"))?.SendValue(ActivatedDevices.Contains(id));
            }

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            _SPInOutCyclicRequest.SendValue(_Property_AutoUpdateAutoStart);
            _SPInOutCyclicRequestDelay.SendValue(_Property_UpdateDelay);
            _SPInOutCyclicSend.SendValue(_Property_AutoSendAutoStart);
            _SPInOutCyclicSendDelay.SendValue(_Property_SendDelay);
        }

        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            StartCleanUp();
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            StartCleanUp();
            base.SimulationOff();
        }

        public override void Dispose()
        {
            StartCleanUp();
            base.Dispose();
        }

        #endregion Init

        #region Property handler

        /// <summary>
        /// Runs only for properties the base class did not handle. The port settings apply at the
        /// next start of the driver.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (ok)
                return true;

            try
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        ok = SetDynamicSharedProperties((ModbusChannelList)value);
                        FillChannelMap();
                        return ok;
                    case "DriverOnOff":
                        _Property_DriverOnOff = (bool)value;
                        _DriverOn = _Property_DriverOnOff;
                        return true;
                    case "ComPort":
                    case "BaudRate":
                    case "Parity":
                    case "StopBits":
                    case "Mode":
                    case "TimeOut":
                    case "AutoUpdateDelay":
                    case "AutoUpdateAutoStart":
                    case "AutoSendDelay":
                    case "AutoSendAutoStart":
                    case "AutoDisconnect":
                    case "UseBlockRead":
                    case "OnlyReadConnectedObjects":
                        if (value == null)
                            return false;
                        SetValue(sInternalPropertyName, value);
                        return true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }
            return false;
        }

        private bool SetDynamicSharedProperties(ModbusChannelList newList)
        {
            try
            {
                foreach (ModbusChannel channel in newList.Values)
                {
                    bool known = false;
                    foreach (ModbusChannel old in _Property_Channels.Values)
                    {
                        known |= old.DeviceID == channel.DeviceID;
                    }
                    // Devices new to the list start activated.
                    if (!known && !ActivatedDevices.Contains(channel.DeviceID))
                        ActivatedDevices.Add(channel.DeviceID);
                }
                RuntimeValuesStore();

                ModbusChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelReceived, SpHandler_DeviceActivation,
                    newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
                return true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// Maps each writable channel point to its channel's ID, for SPHandler_ChannelReceived.
        /// </summary>
        private void FillChannelMap()
        {
            _spNameMapToChannelId.Clear();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                List<string> names = new List<string>();
                if ((channel.ValueType == ModbusValueTypes.tLXN) || (channel.ValueType == ModbusValueTypes.tdSXN))
                {
                    names.Add(channel.GetName());
                }
                else if (!channel.IsBitAccess())
                {
                    if (channel.Count == 1)
                        names.Add(channel.GetName());
                    else
                        for (int i = 1; i <= channel.Count; i++)
                            names.Add(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i));
                }
                else if (channel.Count == 1)
                {
                    for (int j = 0; j < 16; j++)
                        names.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), j));
                }
                else
                {
                    for (int i = 1; i <= channel.Count; i++)
                        for (int j = 0; j < 16; j++)
                            names.Add(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j));
                }

                foreach (string name in names)
                {
                    if (!_spNameMapToChannelId.ContainsKey(name))
                        _spNameMapToChannelId.Add(name, channel.ID.ToString());
                }
            }
        }

        #endregion Property handler

        #region Shared property handler

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (on && !_DriverOn)
            {
                Task.Factory.StartNew(() => InitModbus());
            }
            else if (!on && _DriverOn)
            {
                StartCleanUp();
            }
            _DriverOn = on;
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }

        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn && _modbus != null)
                _modbus.ManualChannelReadRequested = true;
        }

        private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && _modbus != null)
            {
                _modbus.CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                _SPInOutCyclicRequest.SendValue(_modbus.CyclicUpdate);
            }
        }

        private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value) && _modbus != null)
                {
                    _modbus.CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    _SPInOutCyclicRequestDelay.SendValue(_modbus.CyclicUpdateDelay);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn && _modbus != null)
                _modbus.ManualChannelSendRequested = true;
        }

        private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && _modbus != null)
            {
                _modbus.CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                _SPInOutCyclicSend.SendValue(_modbus.CyclicSend);
            }
        }

        private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value) && _modbus != null)
                {
                    _modbus.CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    _SPInOutCyclicSendDelay.SendValue(_modbus.CyclicSendDelay);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            bool active = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            int deviceId = HelperFunctions.GetDeviceIdFromSpName(sharedProperty.Name);
            if (!active && ActivatedDevices.Contains(deviceId))
                ActivatedDevices.Remove(deviceId);
            else if (active && !ActivatedDevices.Contains(deviceId))
                ActivatedDevices.Add(deviceId);

            RuntimeValuesStore();
        }

        /// <summary>
        /// A value received on a channel's point is written to the slave's register.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;

            string channelId;
            if (_spNameMapToChannelId.TryGetValue(sharedProperty.Name, out channelId) && _Property_Channels.Contains(channelId))
            {
                _modbus?.HandleWriteRequest(_Property_Channels[channelId], value, sharedProperty.Name);
            }
        }

        #endregion Shared property handler

        #region Modbus

        /// <summary>
        /// The serial line the master talks on, from the port properties.
        /// </summary>
        protected virtual Connection GetConnection()
        {
            return new Connection
            {
                ConnectionType = ConnectionTypes.Serial,
                SerialMode = _Property_Mode == ModbusSerialModes.ASCII ? ModbusModesAll.ASCII : ModbusModesAll.RTU,
                Serial_ComPort = _Property_ComPort,
                Serial_BaudRate = _Property_BaudRate,
                Serial_Parity = _Property_Parity == ModbusParity.None ? Parity.None : _Property_Parity == ModbusParity.Odd ? Parity.Odd : Parity.Even,
                Serial_StopBits = _Property_StopBits == ModbusStopBits.Two ? StopBits.Two : StopBits.One
            };
        }

        private void InitModbus()
        {
            try
            {
                List<ModbusChannel> channels = new List<ModbusChannel>();
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    channel.LastValue = null;
                    channel.RegisterUsedFlags = new bool[channel.Count];
                    for (int i = 0; i < channel.Count; i++)
                    {
                        channel.RegisterUsedFlags[i] = ModbusHelperFunctions.IsRegisterUsed(SharedProperties, channel, i);
                    }
                    channel.bitAccessWriteMasks = new ushort[channel.Count];
                    channel.bitAccessWriteValues = new ushort[channel.Count];
                    channels.Add(channel);
                }

                Options options = new Options()
                {
                    AutoDisconnect = _Property_AutoDisconnect,
                    CyclicUpdate = _Property_AutoUpdateAutoStart,
                    CyclicUpdatePause = _Property_UpdateDelay,
                    CyclicWrite = _Property_AutoSendAutoStart,
                    CyclicWritePause = _Property_SendDelay,
                    ImmediateSendOnChange = true,
                    MaxBlockSize = 120,
                    NumberOfErrorsBeforeFailure = 1,
                    OnlyConnected = _Property_OnlyReadConnectedObjects,
                    Timeout = _Property_Timeout,
                    UseBlockRead = _Property_UseBlockRead,
                    UseBlockWrite = false
                };

                lock (_modbusLock)
                {
                    _modbus = new ModbusMasterComponentWrapper(GetConnection(), options, channels, ref ActivatedDevices, false, ID.CompID, Name, ++currentWrapperId);
                    _modbus.OnConnection += _modbus_OnConnection;
                    _modbus.OnDebug += Args => PrintDebugSPMessage(Args.Message);
                    _modbus.OnProcessing += _modbus_OnProcessing;
                    _modbus.OnUpdateRegister += _modbus_OnUpdateRegister;
                    _modbus.Init();
                }
                PrintDebugSPMessage("Modbus init initiated.");
            }
            catch (Exception exc)
            {
                PrintDebugSPMessage("Init failed: " + exc.Message);
            }
        }

        private void StartCleanUp()
        {
            int maxWait = _Property_Timeout + 2000;
            List<int> deviceIds = new List<int>();
            if (_Property_Channels != null)
            {
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    if (!deviceIds.Contains(channel.DeviceID))
                        deviceIds.Add(channel.DeviceID);
                }
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    lock (_modbusLock)
                    {
                        if (_modbus != null)
                        {
                            string reason;
                            _modbus.Close(maxWait, out reason);
                            _modbus = null;
                        }
                    }
                    _SPOutConnected?.SendValue(new DataPointBooleanValue(false));
                    foreach (int id in deviceIds)
                    {
                        SharedProperties?.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"))?.SendValue(null);
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
                }
            });
        }

        private void _modbus_OnUpdateRegister(UpdateRegisterEventArgs Args)
        {
            Dictionary<string, object> updated;
            string message;
            if (ModbusHelperFunctions.UpdateRegisterValue(Args.channel, Args.channelNumber, Args.registerData, SharedProperties, out updated, out message))
            {
                _modbus?.PrepareWriteBlocks();
            }
            if (!string.IsNullOrEmpty(message))
            {
                PrintDebugSPMessage(message);
            }
        }

        private void _modbus_OnProcessing(ProcessingFlagsEventArgs Args)
        {
            if (Args.UpdateInProgress != null)
                _SPOutUpdateInProgress?.SendValue(Args.UpdateInProgress);
            if (Args.UpdateTime != null)
                _SPOutUpdateTime?.SendValue(Args.UpdateTime);
        }

        private void _modbus_OnConnection(ModbusConnectionEventArgs Args)
        {
            if (Args.Connected != null)
                _SPOutConnected?.SendValue(Args.Connected);

            if (Args.DeviceId != null && Args.SetDeviceState)
            {
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(Args.DeviceId.Value, "Suffix_DeviceState"))?.SendValue(Args.DeviceState);
            }
        }

        private void PrintDebugSPMessage(string message)
        {
            _SPOutDebug?.SendValue(Name + " (" + ID + ") Debug$%&" + message);
        }

        private void RuntimeValuesStore()
        {
            SetRTValue("ActiveDevices", ActivatedDevices);
        }

        private void RuntimeValuesLoad()
        {
            List<int> active = GetRTValue("ActiveDevices") as List<int>;
            if (active != null)
            {
                ActivatedDevices = active;
            }
            else
            {
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    if (!ActivatedDevices.Contains(channel.DeviceID))
                        ActivatedDevices.Add(channel.DeviceID);
                }
            }
        }

        #endregion Modbus

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return ModbusConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}
