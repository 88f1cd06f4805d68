using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Netatmo;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Netatmo;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Netatmo
{
    /// <summary>
    /// Weather station driver: reads the account's stations and modules from the Netatmo cloud
    /// (039's NetatmoWrapper, with the connection the device list carries) every UpdateInterval
    /// minutes and sends each device's measurements on the data points the trimmer creates.
    /// </summary>
    public class NetatmoComponent : SydefenComponent
    {
        #region RT-Values

        private readonly object _Lock = new object();
        private NetatmoWrapper _Wrapper;
        private volatile bool _DriverOn;

        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutDriverState;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPInUpdate;

        #endregion

        #region DriverProperties

        public NetatmoDeviceList _Property_Devices
        {
            get { return (NetatmoDeviceList)GetValue("Devices"); }
            set { SetValue("Devices", value); }
        }

        /// <summary>
        /// Minutes between two reads of the cloud.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Devices", typeof(NetatmoDeviceList), ComponentObjectPropertyAttribute.PropertyGroup_Configuration, new NetatmoDeviceList { _Connection = new Connection() });
            AddProperty("UpdateInterval", typeof(int), ComponentObjectPropertyAttribute.PropertyGroup_Default, 10);
            AddProperty("DriverOnOff", typeof(bool), ComponentObjectPropertyAttribute.PropertyGroup_Default, true);

            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            _SPOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(bool), null);
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff",
                typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff), null);
            _SPInUpdate = SharedProperties.AddSharedProperty(GetID, "Update",
                new[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_Update), null);
        }

        /// <summary>
        /// Creates the data points of the stored devices: the trimmer, handed an empty old list,
        /// adds each device's points as for a new device.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            NetatmoDevicesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, _Property_Devices, new NetatmoDeviceList(), ComponentCommunicationFacade.Singleton);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRv = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (bRv == false)
            {
                try
                {
                    switch (sInternalPropertyName)
                    {
                        case "Devices":
                            NetatmoDeviceList newList = (NetatmoDeviceList)value;
                            if (newList._Connection != null)
                            {
                                _Property_Devices._Connection = newList._Connection;
                            }
                            lock (_Lock)
                            {
                                NetatmoDevicesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newList, _Property_Devices, ComponentCommunicationFacade.Singleton);
                            }
                            bRv = true;
                            break;
                        case "UpdateInterval":
                            _Property_UpdateInterval = Convert.ToInt32(value);
                            bRv = true;
                            break;
                        case "DriverOnOff":
                            _Property_DriverOnOff = (bool)value;
                            bRv = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    errorMessage = ex.Message;
                    bRv = false;
                }
            }
            return bRv;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            _DriverOn = _Property_DriverOnOff;
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _DriverOn = _Property_DriverOnOff;
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            _SPOutDriverState.SendValue(false);
            if (_DriverOn)
            {
                Task.Factory.StartNew(StartDriver);
            }
        }

        public override void TurnOff()
        {
            StopDriver();
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            StopDriver();
            base.SimulationOff();
        }

        public override void Dispose()
        {
            StopDriver();
            base.Dispose();
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override bool IsConnection()
        {
            return true;
        }

        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            return NetatmoConnectionComponentInfoCreator.Create(this, lst);
        }

        #region Driver

        /// <summary>
        /// Signs in with the stored refresh token, starts the wrapper's polling and reads the data
        /// once at once.
        /// </summary>
        private void StartDriver()
        {
            lock (_Lock)
            {
                StopDriver();
                Connection connection = _Property_Devices._Connection ?? new Connection();
                _Wrapper = new NetatmoWrapper(connection);
                _Wrapper.OnDebug += args => Debug(args.Message);
                _Wrapper.OnUpdate += args => UpdateValues(args.Stations);
                _Wrapper.OnConnection += args => _SPOutDriverState.SendValue(args.Connected);
                _Wrapper.OnTokenRefresh += args => { if (!args.Success) Debug("Token refresh failed: " + args.ResponseMessage); };
                if (!_Wrapper.Init(_Property_UpdateInterval, out string response))
                {
                    Debug("Sign-in failed: " + response);
                }
            }
            _SPOutDriverState.SendValue(_Wrapper != null && _Wrapper.UpdateData());
        }

        private void StopDriver()
        {
            lock (_Lock)
            {
                if (_Wrapper != null)
                {
                    _Wrapper.Close();
                    _Wrapper = null;
                }
            }
        }

        private void Debug(string message)
        {
            _SPOutDebug?.SendValue(message);
        }

        /// <summary>
        /// Sends the measurements of each configured device (found by its Netatmo id) on its
        /// data points; values the cloud leaves out are not sent.
        /// </summary>
        private void UpdateValues(StationsResponse stations)
        {
            if (stations?.body?.devices == null)
            {
                return;
            }
            var byId = new Dictionary<string, NetatmoDevice>();
            foreach (NetatmoDevice device in _Property_Devices.Values)
            {
                byId[device.DeviceId] = device;
            }
            foreach (Device station in stations.body.devices)
            {
                if (byId.TryGetValue(station._id, out NetatmoDevice dev))
                {
                    SendDashboard(dev, station.dashboard_data);
                    Send(dev, "SPSuffix_Firmware", new DataPoint2OctetSignedValue((short)station.firmware));
                    Send(dev, "SPSuffix_LastUpgrade", FromUnix(station.last_upgrade));
                    Send(dev, "SPSuffix_WifiStatus", new DataPoint2OctetSignedValue((short)station.wifi_status));
                }
                if (station.modules == null)
                {
                    continue;
                }
                foreach (Module module in station.modules)
                {
                    if (byId.TryGetValue(module._id, out NetatmoDevice mod))
                    {
                        SendDashboard(mod, module.dashboard_data);
                        Send(mod, "SPSuffix_LastSeen", FromUnix(module.last_seen));
                        Send(mod, "SPSuffix_BatteryVp", new DataPoint2OctetSignedValue((short)module.battery_vp));
                        Send(mod, "SPSuffix_BatteryPercent", new DataPoint2OctetSignedValue((short)module.battery_percent));
                        Send(mod, "SPSuffix_RfStatus", new DataPoint2OctetSignedValue((short)module.rf_status));
                        Send(mod, "SPSuffix_Firmware", new DataPoint2OctetSignedValue((short)module.firmware));
                    }
                }
            }
        }

        private void SendDashboard(NetatmoDevice device, DashboardData d)
        {
            if (d == null)
            {
                return;
            }
            SendFloat(device, "SPSuffix_Temperature", d.Temperature);
            SendFloat(device, "SPSuffix_TemperatureMax", d.max_temp);
            SendDate(device, "SPSuffix_TemperatureMaxDate", d.date_max_temp);
            SendFloat(device, "SPSuffix_TemperatureMin", d.min_temp);
            SendDate(device, "SPSuffix_TemperatureMinDate", d.date_min_temp);
            Send(device, "SPSuffix_TemperatureTrend", d.temp_trend);
            if (d.Humidity.HasValue) Send(device, "SPSuffix_Humidity", new DataPoint2OctetUnsignedValue((ushort)d.Humidity.Value));
            if (d.CO2.HasValue) Send(device, "SPSuffix_CO2", new DataPoint4OctetUnsignedValue((uint)d.CO2.Value));
            if (d.Noise.HasValue) Send(device, "SPSuffix_Noise", new DataPoint2OctetUnsignedValue((ushort)d.Noise.Value));
            SendFloat(device, "SPSuffix_Pressure", d.Pressure);
            Send(device, "SPSuffix_PressureTrend", d.pressure_trend);
            SendFloat(device, "SPSuffix_PressureAbsolute", d.AbsolutePressure);
            if (d.WindAngle.HasValue) Send(device, "SPSuffix_WindAngle", new DataPoint2OctetSignedValue((short)d.WindAngle.Value));
            if (d.max_wind_angle.HasValue) Send(device, "SPSuffix_WindAngleMax", new DataPoint2OctetSignedValue((short)d.max_wind_angle.Value));
            if (d.WindStrength.HasValue) Send(device, "SPSuffix_WindStrength", new DataPoint2OctetUnsignedValue((ushort)d.WindStrength.Value));
            if (d.max_wind_str.HasValue) Send(device, "SPSuffix_WindStrengthMax", new DataPoint2OctetUnsignedValue((ushort)d.max_wind_str.Value));
            SendDate(device, "SPSuffix_WindStrengthMaxDate", d.date_max_wind_str);
            if (d.GustAngle.HasValue) Send(device, "SPSuffix_GustAngle", new DataPoint2OctetSignedValue((short)d.GustAngle.Value));
            if (d.GustStrength.HasValue) Send(device, "SPSuffix_GustStrength", new DataPoint2OctetUnsignedValue((ushort)d.GustStrength.Value));
            SendFloat(device, "SPSuffix_Rain", d.Rain);
            SendFloat(device, "SPSuffix_RainSum1", d.sum_rain_1);
            SendFloat(device, "SPSuffix_RainSum24", d.sum_rain_24);
        }

        private void SendFloat(NetatmoDevice device, string suffix, double? value)
        {
            if (value.HasValue)
            {
                Send(device, suffix, new DataPoint4OctetFloatValue((float)value.Value));
            }
        }

        private void SendDate(NetatmoDevice device, string suffix, int? unixTime)
        {
            if (unixTime.HasValue)
            {
                Send(device, suffix, FromUnix(unixTime.Value));
            }
        }

        private static DateTime FromUnix(int unixTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
        }

        private void Send(NetatmoDevice device, string suffix, object value)
        {
            if (value == null)
            {
                return;
            }
            SharedProperty sp = GetSharedPropertyByInternalName(HelperFunctions.GetSpName(device, _Property_Devices, suffix));
            sp?.SendValue(value);
        }

        #endregion

        #region SP-Handler

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newVal && !_DriverOn)
                {
                    Task.Factory.StartNew(StartDriver);
                }
                else if (!newVal && _DriverOn)
                {
                    StopDriver();
                    _SPOutDriverState.SendValue(false);
                }
                _DriverOn = newVal;
                _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(newVal));
            }
        }

        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            NetatmoWrapper wrapper = _Wrapper;
            if (wrapper != null)
            {
                Task.Factory.StartNew(() => wrapper.UpdateData());
            }
        }

        #endregion
    }
}
