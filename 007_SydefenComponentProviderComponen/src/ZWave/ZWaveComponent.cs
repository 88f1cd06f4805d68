using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ZWave.FibaroHomeCenter;

namespace Sydefen.ComponentProvider.Components.ZWave
{
    using Driver = Sydefen.Definitions.ZWave.Driver;

    /// <summary>
    /// Z-Wave devices, rooms and scenes through a Fibaro Home Center (027's FibaroWrapper over its
    /// REST API). The device, room and scene lists (edited in the editor) give the data points
    /// through the trimmers; while the driver is on, the Home Center's devices are read every
    /// update interval and each listed device's value, unit, dead flag, battery, power, energy and
    /// chosen properties are sent; a value on an action's data point calls that action on the
    /// device, a value on a scene's call or stop point starts or stops the scene.
    /// </summary>
    public class ZWaveComponent : SydefenComponent
    {
        public ZWaveComponent() : base() { }

        #region Static Properties
        public ZWaveDeviceList _Property_Devices
        {
            get { return (ZWaveDeviceList)GetValue("Devices"); }
            set { SetValue("Devices", value); }
        }

        public ZWaveSceneList _Property_Scenes
        {
            get { return (ZWaveSceneList)GetValue("Scenes"); }
            set { SetValue("Scenes", value); }
        }

        public ZWaveRoomList _Property_Rooms
        {
            get { return (ZWaveRoomList)GetValue("Rooms"); }
            set { SetValue("Rooms", value); }
        }

        public ZWaveSectionList _Property_Sections
        {
            get { return (ZWaveSectionList)GetValue("Sections"); }
            set { SetValue("Sections", value); }
        }

        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Seconds between two reads of the devices' states.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        /// <summary>
        /// Milliseconds between two reads of the Home Center's events (0: none).
        /// </summary>
        public int _Property_EventCheckInterval
        {
            get { return (int)GetValue("EventCheckInterval"); }
            set { SetValue("EventCheckInterval", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }
        #endregion

        #region Instance Fields
        private FibaroWrapper _fibaro;
        private bool _driverActivated;
        private readonly object _fibaroLock = new object();
        private SharedProperty _spDriverOnOff;
        private SharedProperty _spConnectionState;
        private SharedProperty _spReceivedEvents;
        private SharedProperty _spDeviceStates;
        private SharedProperty _spSentMessages;
        private SharedProperty _spDebug;
        #endregion

        #region Property Handling
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Devices", typeof(ZWaveDeviceList), 0, new ZWaveDeviceList());
            AddProperty("Scenes", typeof(ZWaveSceneList), 0, new ZWaveSceneList());
            AddProperty("Rooms", typeof(ZWaveRoomList), 0, new ZWaveRoomList());
            AddProperty("Sections", typeof(ZWaveSectionList), 0, new ZWaveSectionList());
            AddProperty("Connection", typeof(ConnectionConfig), 0, new ConnectionConfig());
            AddProperty("UpdateInterval", typeof(int), 0, 10);
            AddProperty("EventCheckInterval", typeof(int), 0, 0);
            AddProperty("PropertyDriverOnOff", typeof(bool), 0, true);

            _spDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "UpdateAll", new[] { typeof(object) }, SPHandler_UpdateAll, null, true, false);
            _spConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool), null, true);
            _spReceivedEvents = SharedProperties.AddSharedProperty(GetID, "ReceivedEvents", typeof(string), null, true);
            _spDeviceStates = SharedProperties.AddSharedProperty(GetID, "DeviceStates", typeof(string), null, true);
            _spSentMessages = SharedProperties.AddSharedProperty(GetID, "SentMessages", typeof(string), null, true);
            _spDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string), null, true);
            SharedProperties.AddSharedProperty(GetID, "SpArm", new[] { typeof(object) }, SPHandler_Arm, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "SpDisarm", new[] { typeof(object) }, SPHandler_Arm, null, true, false);
        }

        /// <summary>
        /// Makes the data points of the driver and of the stored lists: each list is trimmed from
        /// an empty one, so all its entries are new.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            Driver driver = _Property_Connection.Driver;
            ZWaveDriverSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, Driver.Engine2016, driver, ComponentCommunicationFacade.Singleton);
            ZWaveDeviceList devices = new ZWaveDeviceList();
            ZWaveDevicesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, SPHandler_Action, _Property_Devices, devices, ComponentCommunicationFacade.Singleton);
            _Property_Devices = devices;
            ZWaveRoomList rooms = new ZWaveRoomList();
            ZWaveRoomsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, _Property_Rooms, rooms, ComponentCommunicationFacade.Singleton);
            _Property_Rooms = rooms;
            ZWaveSceneList scenes = new ZWaveSceneList();
            ZWaveScenesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, SPHandler_SceneStart, SPHandler_SceneStop, _Property_Scenes, scenes, ComponentCommunicationFacade.Singleton);
            _Property_Scenes = scenes;
            ShareConnection();
        }

        /// <summary>
        /// The lists carry the connection, so that their editors can read the Home Center.
        /// </summary>
        private void ShareConnection()
        {
            _Property_Devices.Connection = _Property_Connection;
            _Property_Rooms.Connection = _Property_Connection;
            _Property_Scenes.Connection = _Property_Connection;
            _Property_Sections.Connection = _Property_Connection;
        }

        /// <summary>
        /// Lists edited in the editor change the data points through the trimmers; a new
        /// connection may change the driver's data points.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            try
            {
                Driver driver = _Property_Connection.Driver;
                switch (sInternalPropertyName)
                {
                    case "Devices":
                        ZWaveDevicesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, SPHandler_Action, (ZWaveDeviceList)value, _Property_Devices, ComponentCommunicationFacade.Singleton);
                        return true;
                    case "Rooms":
                        ZWaveRoomsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, (ZWaveRoomList)value, _Property_Rooms, ComponentCommunicationFacade.Singleton);
                        return true;
                    case "Scenes":
                        ZWaveScenesSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, SPHandler_SceneStart, SPHandler_SceneStop, (ZWaveSceneList)value, _Property_Scenes, ComponentCommunicationFacade.Singleton);
                        return true;
                    case "Sections":
                        ZWaveSectionList sections = (ZWaveSectionList)value;
                        sections.Connection = _Property_Connection;
                        _Property_Sections = sections;
                        return true;
                    case "Connection":
                        ConnectionConfig connection = (ConnectionConfig)value;
                        ZWaveDriverSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, driver, connection.Driver, ComponentCommunicationFacade.Singleton);
                        _Property_Connection = connection;
                        ShareConnection();
                        return true;
                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                SimpleTrace.Error("ZWave TriggerValue " + sInternalPropertyName + ": " + exc);
                return false;
            }
            return base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
        }
        #endregion

        #region Run
        public override void TurnOn()
        {
            base.TurnOn();
            _driverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// The Home Center is opened in the background once all components are on.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_driverActivated)
            {
                Task.Factory.StartNew(Open);
            }
            _spDriverOnOff.SendValue(new DataPointBooleanValue(_driverActivated));
        }

        public override void TurnOff()
        {
            Close();
            base.TurnOff();
        }

        public override void Dispose()
        {
            Close();
            base.Dispose();
        }

        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Reads the Home Center's information and network settings onto the driver's data points,
        /// then starts reading the devices (every update interval) and, if set, its events.
        /// </summary>
        private void Open()
        {
            try
            {
                Close();
                ConnectionConfig connection = _Property_Connection;
                if (connection.Driver != Driver.Fibaro)
                {
                    Debug("Driver " + connection.Driver + " is not served by this component.");
                    return;
                }
                SendInfo(connection);
                FibaroWrapper fibaro = new FibaroWrapper(connection);
                fibaro.OnDevicesUpdate += Fibaro_OnDevicesUpdate;
                fibaro.OnEvents += Fibaro_OnEvents;
                bool connected = fibaro.Init(Math.Max(1, _Property_UpdateInterval) * 1000, _Property_EventCheckInterval, out string response, out string error, out HttpStatusCode statusCode);
                lock (_fibaroLock)
                {
                    _fibaro = fibaro;
                }
                _spConnectionState.SendValue(connected);
                Debug(connected ? "Connected to " + connection.FibaroServer : "Connection failed: " + error);
            }
            catch (Exception exc)
            {
                _spConnectionState.SendValue(false);
                Debug("Open: " + exc.Message);
            }
        }

        private void Close()
        {
            FibaroWrapper fibaro;
            lock (_fibaroLock)
            {
                fibaro = _fibaro;
                _fibaro = null;
            }
            if (fibaro != null)
            {
                fibaro.OnDevicesUpdate -= Fibaro_OnDevicesUpdate;
                fibaro.OnEvents -= Fibaro_OnEvents;
                fibaro.Close();
            }
        }

        private void SendInfo(ConnectionConfig connection)
        {
            if (ZWaveFunctions.GetInfo(connection, out FibaroJsonInfo info, out string url, out string response, out string error, out HttpStatusCode statusCode) && info != null)
            {
                Send("FibaroSPOutInfoSerial", info.serialNumber);
                Send("FibaroSPOutInfoMac", info.mac);
                Send("FibaroSPOutInfoSoftwareVersion", info.softVersion);
                Send("FibaroSPOutInfoBeta", new DataPointBooleanValue(info.beta));
                Send("FibaroSPOutInfoZwaveRegion", info.zwaveRegion);
                Send("FibaroSPOutInfoServerStatus", info.serverStatus.ToString());
                Send("FibaroSPOutInfoSunset", info.sunsetHour);
                Send("FibaroSPOutInfoSunrise", info.sunriseHour);
                Send("FibaroSPOutInfoHotelMode", new DataPointBooleanValue(info.hotelMode));
                Send("FibaroSPOutInfoUpdateStableAvailabe", new DataPointBooleanValue(info.updateStableAvailable));
                Send("FibaroSPOutInfoUpdateBetaAvailabe", new DataPointBooleanValue(info.updateBetaAvailable));
                Send("FibaroSPOutInfoNewestStableVersion", info.newestStableVersion);
                Send("FibaroSPOutInfoNewestBetaVersion", info.newestBetaVersion);
                Send("FibaroSPOutInfoTemperatureUnit", info.temperatureUnit);
                Send("FibaroSPOutInfoBatteryLowNotification", new DataPointBooleanValue(info.batteryLowNotification));
                Send("FibaroSPOutInfoSmsManagement", new DataPointBooleanValue(info.smsManagement));
                Send("FibaroSPOutInfoZwaveVersion", info.zwaveVersion);
            }
            if (ZWaveFunctions.GetNetworkInfo(connection, out FibaroJsonNetworkInfo network, out url, out response, out error, out statusCode) && network != null)
            {
                Send("FibaroSPOutNetworkDhcp", network.dhcp.ToString());
                Send("FibaroSPOutNetworkDns", network.dns);
                Send("FibaroSPOutNetworkGateway", network.gateway);
                Send("FibaroSPOutNetworkIp", network.ip);
                Send("FibaroSPOutNetworkMask", network.mask);
                Send("FibaroSPOutNetworkRemoteAccess", network.remoteAccess.ToString());
            }
        }

        /// <summary>
        /// Sends each listed device's state from the Home Center's device list.
        /// </summary>
        private void Fibaro_OnDevicesUpdate(ZWaveDeviceSatesReceivedEventArgs args)
        {
            _spDeviceStates.SendValue(args.response);
            if (args.deviceList == null || args.deviceList.devices == null)
            {
                return;
            }
            foreach (FibaroJsonDevice json in args.deviceList.devices)
            {
                foreach (ZWaveDevice device in _Property_Devices.Values.Where(d => d.ZWaveDeviceId == json.id))
                {
                    try
                    {
                        Dictionary<string, object> properties = json.properties ?? new Dictionary<string, object>();
                        SendProperty(device, "SpSuffixDeviceValue", properties, "value", v => v);
                        SendProperty(device, "SpSuffixDeviceUnit", properties, "unit", v => Convert.ToString(v));
                        SendProperty(device, "SpSuffixDeviceDead", properties, "dead", v => new DataPointBooleanValue(ToBool(v)));
                        SendProperty(device, "SpSuffixDeviceUserDescription", properties, "userDescription", v => Convert.ToString(v));
                        SendProperty(device, "SpSuffixDeviceBatteryLevel", properties, "batteryLevel", v => new DataPoint8BitUnsignedValue(Convert.ToByte(ToDouble(v))));
                        SendProperty(device, "SpSuffixDevicePower", properties, "power", v => new DataPoint4OctetFloatValue((float)ToDouble(v)));
                        SendProperty(device, "SpSuffixDeviceEnergy", properties, "energy", v => new DataPoint4OctetFloatValue((float)ToDouble(v)));
                        SendProperty(device, "SpSuffixDeviceArmed", properties, "armed", v => new DataPointBooleanValue(ToBool(v)));
                        SendProperty(device, "SpSuffixDeviceTamper", properties, "tamper", v => new DataPointBooleanValue(ToBool(v)));
                        foreach (string property in device.FibaroProperties)
                        {
                            if (properties.TryGetValue(property, out object value))
                            {
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicePropertiesSpName(device, property));
                                sp?.SendValue(value);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Debug("State of device " + json.id + ": " + exc.Message);
                    }
                }
            }
        }

        private void SendProperty(ZWaveDevice device, string suffix, Dictionary<string, object> properties, string name, Func<object, object> convert)
        {
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDeviceSpName(device, suffix));
            if (sp != null && properties.TryGetValue(name, out object value) && value != null)
            {
                sp.SendValue(convert(value));
            }
        }

        private void Fibaro_OnEvents(ZWaveDeviceEventsReceivedEventArgs args)
        {
            _spReceivedEvents.SendValue(args.response);
        }
        #endregion

        #region Handlers
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
            {
                return;
            }
            bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (on != _driverActivated)
            {
                _driverActivated = on;
                Task.Factory.StartNew(on ? (Action)Open : Close);
            }
            _spDriverOnOff.SendValue(new DataPointBooleanValue(_driverActivated));
        }

        private void SPHandler_UpdateAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            FibaroWrapper fibaro;
            lock (_fibaroLock)
            {
                fibaro = _fibaro;
            }
            fibaro?.RequestAndThrowCurrentStates();
        }

        /// <summary>
        /// Arming and disarming go to every listed device that has the action (setArmed with 1 or 0).
        /// </summary>
        private void SPHandler_Arm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string arm = sharedProperty.Name == "SpArm" ? "1" : "0";
            foreach (ZWaveDevice device in _Property_Devices.Values.Where(d => d.FibaroActions.ContainsKey("setArmed")))
            {
                CallAction(device, "setArmed", new object[] { arm });
            }
        }

        /// <summary>
        /// A value on an action's data point calls the action on its device: turnOnOff calls
        /// turnOn or turnOff; a numbered data point passes the value as that argument; any other
        /// passes the value (if any) as the first argument.
        /// </summary>
        private void SPHandler_Action(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_driverActivated)
            {
                return;
            }
            foreach (ZWaveDevice device in _Property_Devices.Values)
            {
                if (sharedProperty.Name == HelperFunctions.GetDeviceActionSpName(device, "turnOnOff", -1))
                {
                    CallAction(device, ToBool(value) ? "turnOn" : "turnOff", null);
                    return;
                }
                foreach (KeyValuePair<string, int> action in device.FibaroActions)
                {
                    if (sharedProperty.Name == HelperFunctions.GetDeviceActionSpName(device, action.Key, -1))
                    {
                        CallAction(device, action.Key, action.Value == 0 || value == null ? null : new object[] { value });
                        return;
                    }
                    for (int i = 1; i <= action.Value; i++)
                    {
                        if (sharedProperty.Name == HelperFunctions.GetDeviceActionSpName(device, action.Key, i))
                        {
                            object[] arguments = new object[i];
                            arguments[i - 1] = value;
                            CallAction(device, action.Key, arguments);
                            return;
                        }
                    }
                }
            }
        }

        private void SPHandler_SceneStart(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            CallScene(sharedProperty, "SpSuffixSceneCall", true);
        }

        private void SPHandler_SceneStop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            CallScene(sharedProperty, "SpSuffixSceneStop", false);
        }

        private void CallScene(SharedProperty sharedProperty, string suffix, bool start)
        {
            ZWaveScene scene = _Property_Scenes.Values.FirstOrDefault(s => HelperFunctions.GetSceneSpName(s, suffix) == sharedProperty.Name);
            if (scene == null || !_driverActivated)
            {
                return;
            }
            string url, response, error;
            HttpStatusCode statusCode;
            bool ok = start
                ? ZWaveFunctions.SceneStart(_Property_Connection, scene.SceneId, out url, out response, out error, out statusCode)
                : ZWaveFunctions.SceneStop(_Property_Connection, scene.SceneId, out url, out response, out error, out statusCode);
            _spSentMessages.SendValue(url);
            if (ok)
            {
                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSceneSpName(scene, "SpSuffixSceneState"))?.SendValue(new DataPointBooleanValue(start));
            }
            else
            {
                Debug("Scene " + scene.SceneId + ": " + error);
            }
        }

        private void CallAction(ZWaveDevice device, string action, object[] arguments)
        {
            bool ok = ZWaveFunctions.SendAction(_Property_Connection, device.ZWaveDeviceId, action, arguments, out string url, out string response, out string error, out HttpStatusCode statusCode);
            _spSentMessages.SendValue(url);
            if (!ok)
            {
                Debug("Action " + action + " of device " + device.ZWaveDeviceId + ": " + error);
            }
        }
        #endregion

        #region Helpers
        private void Send(string spName, object value)
        {
            SharedProperties.GetSharedPropertyByInternalName(spName)?.SendValue(value);
        }

        private void Debug(string message)
        {
            _spDebug?.SendValue(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ": " + message);
        }

        /// <summary>
        /// The Home Center gives values as text or numbers ("true", "1", 0.5).
        /// </summary>
        private static bool ToBool(object value)
        {
            string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Trim().ToLowerInvariant();
            return text == "true" || (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) && number != 0);
        }

        private static double ToDouble(object value)
        {
            return double.Parse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
