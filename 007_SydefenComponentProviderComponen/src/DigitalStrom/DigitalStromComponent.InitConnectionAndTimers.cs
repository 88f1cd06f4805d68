/*
 * Connects the component to a digitalSTROM server and keeps device, scene and presence data
 * current through timers and thread-pool tasks. InitDigitalStrom calls OpenConnection, which
 * builds a new DigitalStromWrapper, logs in, registers event handlers and starts the readout
 * timers. If that succeeds, InitDigitalStrom does one pass of device, scene-name and optional
 * value readouts, then resets the request queue and starts the property-tree-info, daily and
 * connection-check timers. Timer handlers and background tasks write to shared dictionaries and
 * channel objects, and boolean "running" flags stop a second scene-name or scene-value task from
 * starting. Every Start method stops and disposes any existing timer of its kind before creating a
 * new one, and every Stop method nulls the field so the next Start sees no timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions;
using Sydefen.Definitions.DigitalStrom;
using System.Threading;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : Sydefen.Component.Definitions.SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Turns a sensor type into a localized display string by looking up a PDRes resource key.
        /// Any type without its own case, including an integer cast to the enum that names no
        /// member, falls to the Unknown key. The first assignment is always overwritten, because
        /// every branch, including default, sets retVal again.
        /// </summary>
        public string GetSensorTypeString(DeviceSensorTypes type)
        {
            string retVal = PDRes.GetString("digitalStrom.Sensor.Unknown");
            switch (type)
            {
                case DeviceSensorTypes.ActivePower:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType004ActivePower");
                    break;
                case DeviceSensorTypes.AirPressure:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType015AirPressure");
                    break;
                case DeviceSensorTypes.RoomBrightness:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType011RoomBrightness");
                    break;
                case DeviceSensorTypes.OutdoorBrightness:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType012OutdoorBrightness");
                    break;
                case DeviceSensorTypes.RoomCarbonDioxideCO2Concentration:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType021RoomCarbonDioxideCO2Concentration");
                    break;
                case DeviceSensorTypes.EnergyMeter:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType006EnergyMeter");
                    break;
                case DeviceSensorTypes.OutputCurrent:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType005OutputCurrent");
                    break;
                case DeviceSensorTypes.OutputCurrentHighRange:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType064OutputCurrentHighRange");
                    break;
                case DeviceSensorTypes.ApparentPower:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType065ApparentPower");
                    break;
                case DeviceSensorTypes.PrecipitationIntensityOnLastHour:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType020PrecipitationIntensityOnLastHour");
                    break;
                case DeviceSensorTypes.RoomRelativeHumidity:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType013RoomRelativeHumidity");
                    break;
                case DeviceSensorTypes.OutdoorRelativeHumidity:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType014OutdoorRelativeHumidity");
                    break;
                case DeviceSensorTypes.RoomTemperatureControlVariable:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType051RoomTemperatureControlVariable");
                    break;
                case DeviceSensorTypes.RoomTemperatureSetPoint:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType050RoomTemperatureSetPoint");
                    break;
                case DeviceSensorTypes.SoundPressureLevel:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType025SoundPressureLevel");
                    break;
                case DeviceSensorTypes.RoomTemperature:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType009RoomTemperature");
                    break;
                case DeviceSensorTypes.OutdoorTemperature:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType010OutdoorTemperature");
                    break;
                case DeviceSensorTypes.WindDirection:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType019WindDirection");
                    break;
                case DeviceSensorTypes.WindSpeedAverage:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType018WindSpeedAverage");
                    break;
                case DeviceSensorTypes.Brightness:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType067Brightness");
                    break;
                case DeviceSensorTypes.RoomCarbonMonoxideCOConcentration:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType022RoomCarbonMonoxideCOConcentration");
                    break;
                case DeviceSensorTypes.GeneratedActivePower:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType069GeneratedActivePower");
                    break;
                case DeviceSensorTypes.GeneratedEnergyMeter:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType070GeneratedEnergyMeter");
                    break;
                case DeviceSensorTypes.Length:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType073Length");
                    break;
                case DeviceSensorTypes.Mass:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType074Mass");
                    break;
                case DeviceSensorTypes.RelativeHumidity:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType068RelativeHumidity");
                    break;
                case DeviceSensorTypes.Temperature:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType066Temperature");
                    break;
                case DeviceSensorTypes.Time:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType075Time");
                    break;
                case DeviceSensorTypes.WaterFlowRate:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType072WaterFlowRate");
                    break;
                case DeviceSensorTypes.WaterQuantity:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType071WaterQuantity");
                    break;
                case DeviceSensorTypes.WindGustDirection:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType017WindGustDirection");
                    break;
                case DeviceSensorTypes.WindGustSpeed:
                    retVal = PDRes.GetString("digitalStrom.Sensor.SensorType016WindGustSpeed");
                    break;
                // This branch returns the same key as the initial value, so an unlisted type gives
                // the same text whether or not this branch exists.
                default:
                    retVal = PDRes.GetString("digitalStrom.Sensor.Unknown");
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Keeps everything before the last underscore, appends "#" and the localized resource
        /// text, then puts a space before every "(". For example, "Zone1_Meter_x" with resource
        /// text "Power(W)" becomes "Zone1_Meter#Power (W)".
        /// </summary>
        private static string TranslateDynSpNameMeters(string spName, string resKey)
        {
            string retVal;
            try
            {
                // If there is no underscore, LastIndexOf returns -1 and Substring(0, -1) throws.
                // The catch then logs the error and returns spName unchanged. A null spName
                // follows the same path.
                int metersIndex = spName.LastIndexOf("_", StringComparison.Ordinal);
                retVal = spName.Substring(0, metersIndex) + "#";
                retVal += PDRes.GetString(resKey);
                // Replace runs on the whole result, so a "(" in the kept prefix also gets a
                // leading space, not only the one in the resource text.
                retVal = retVal.Replace("(", " (");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = spName;
            }
            return retVal;
        }

        /// <summary>
        /// Same as TranslateDynSpNameMeters, but it cuts at the last "#" and adds no spacing around
        /// parentheses. For example, "A#B#old" becomes "A#B#" plus the resource text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string retVal;
            try
            {
                // A name without "#" gives -1 here, so Substring throws and the catch returns
                // spName unchanged after logging.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                retVal = spName.Substring(0, index) + "#";
                retVal += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = spName;
            }
            return retVal;
        }

        /// <summary>
        /// Initializes the community object and connection for the first time
        /// </summary>
        /// <returns></returns>
        private bool InitDigitalStrom()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            // Start tick in milliseconds, used only for the duration in the final trace line.
            var sw = System.Environment.TickCount;
            try
            {
                // The connection state output is set to null while init runs, and the real
                // true/false is sent at the end of the try block. If an exception is thrown before
                // that send, the output stays null.
                _SPOutConnectionState.SendValue(null);
                // On success, OpenConnection has already started the physical sensor, meter,
                // property-tree and scene-value timers, so they can fire while the readouts below
                // are still running.
                _Connected = OpenConnection();
                // Device data is read first and synchronously. UpdateSceneNames only starts a
                // background task and returns at once. Each optional readout runs here only when
                // its interval is positive, matching the condition its timer uses.
                if (_Connected)
                {
                    // get possible channels / groups
                    UpdateDeviceData();
                    // read scene names
                    UpdateSceneNames();
                    // Readout once alone
                    if (_PropertyTreeReadoutInterval > 0)
                        PropertyTreeReadout();
                    // read scene values if requested
                    if (_Property_UpdateDeviceValuesAtStartup)
                        UpdateAllDeviceValues();
                    // Readout once alone
                    if (_PhysicalMeterReadoutInterval > 0)
                        PhysicalMeterReadout();
                    // Readout once alone
                    if (_PhysicalSensorReadoutInterval > 0)
                        PhysicalSensorReadout();
                }
                // These flags and the new queue are reset whether or not the connection succeeded.
                // Replacing the ConcurrentQueue drops any requests still queued from before.
                _StopRequested = false;
                _RequestTaskRunning = false;
                _Requests = new ConcurrentQueue<DigitalStromRequest>();
                // start property tree info update timer
                StartPropertyTreeInfoUpdateTimer();
                // start daily update timer
                StartDaylyUpdateTimer();
                // start connection & event task (if comm. object is available)
                StartConnectionTimer();
                // report our connection state
                _SPOutConnectionState.SendValue(_Connected);
            }
            catch (Exception ex)
            {
                // The exception is only logged. The method still returns _Connected, which is
                // already true if the failure happened after OpenConnection succeeded.
                SimpleTrace.Info("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - sw));
            return _Connected;
        }

        /// <summary>
        /// Read device information and update data accordingly
        /// </summary>
        private void UpdateDeviceData()
        {
            // Does nothing while the driver is off. If Appartment_GetDevices fails, the maps and
            // channels stay as they were and the returned message is not logged.
            if (!_DriverOn) return;
            // get possible channels / groups
            List<DeviceData> devicesData;
            string message;
            if (_DigitalStrom.Appartment_GetDevices(out devicesData, out message))
            {
                // For each device, the output mode and presence are stored by dSUID, and a later
                // call overwrites the previous value. The device is then compared with every
                // configured channel.
                foreach (var deviceData in devicesData)
                {
                    // read output mode
                    if (!OutputModes.ContainsKey(deviceData.dSUID))
                        OutputModes.Add(deviceData.dSUID, deviceData.outputMode);
                    else
                        OutputModes[deviceData.dSUID] = deviceData.outputMode;
                    // read device presence
                    if (!DevicePresence.ContainsKey(deviceData.dSUID))
                        DevicePresence.Add(deviceData.dSUID, deviceData.isPresent);
                    else
                        DevicePresence[deviceData.dSUID] = deviceData.isPresent;
                    // identify channel with device
                    foreach (var channel in _Property_Channels.Values)
                    {
                        // try get by device name & zone first so we have a chance to find
                        // a device name&zone match if the device has no unique id that we identified in the config GUI
                        bool deviceEqualsChannelConfig = false;
                        // A device that reports an id is matched only by id. A device without one
                        // must match both name and zone id. So two channels with the same name in
                        // different zones stay distinct.
                        if (!string.IsNullOrEmpty(deviceData.id))
                            deviceEqualsChannelConfig = deviceData.id == channel.DeviceID;
                        else
                            deviceEqualsChannelConfig = deviceData.name == channel.DeviceName && deviceData.zoneID == channel.ZoneId;
                        // The channel loop does not break on a match, so several channels can
                        // receive this dSUID as DeviceDSUID.
                        if (deviceEqualsChannelConfig)
                        {
                            // because the device id is non existent in older configurations set the channel device id now.
                            if (string.IsNullOrEmpty(channel.DeviceDSUID))
                                channel.DeviceDSUID = deviceData.dSUID;
                            // Only the first matching channel is mapped. Later matches for the
                            // same dSUID are ignored instead of throwing a duplicate-key
                            // exception.
                            if (!MapDsUid2ChannelName.ContainsKey(deviceData.dSUID))
                                MapDsUid2ChannelName.Add(deviceData.dSUID, channel.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A running check timer is fully stopped first, including the wait in StopConnectionTimer,
        /// before the replacement starts.
        /// </summary>
        private void StartConnectionTimer()
        {
            // start timer
            if (_CyclicCheckAndReconnectTimer != null)
                StopConnectionTimer();
            // The stop flag is cleared before the new timer exists. System.Timers.Timer repeats by
            // default, so Elapsed fires every _ConnectionCheckIntervall ms on a thread-pool
            // thread.
            _StopRequestedConnectionTimer = false;
            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = _ConnectionCheckIntervall;
            _CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
            _CyclicCheckAndReconnectTimer.Start();
        }

        private void StopConnectionTimer()
        {
            // The flag is set before the wait, so a check that is in progress can see it. The loop
            // then blocks the caller in 100 ms steps for as long as _ConnectionCheckTimerRunning
            // is true.
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                // wait until run is done
                while (_ConnectionCheckTimerRunning)
                    System.Threading.Thread.Sleep(100);
                // The handler is removed before Stop and Dispose. Nulling the field lets
                // StartConnectionTimer skip the stop step next time.
                _CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        private void StartDaylyUpdateTimer()
        {
            if (_DaylyUpdateTimer != null)
                StopDaylyUpdateTimer();
            _DaylyUpdateTimer = new System.Timers.Timer();
            // 24 × 60 × 60 × 1000 = 86,400,000 ms. The first run is one day after the timer
            // starts, not at a fixed time of day.
            _DaylyUpdateTimer.Interval = 24 * 60 * 60 * 1000;
            _DaylyUpdateTimer.Elapsed += _timerElapsed_DaylyUpdate;
            _DaylyUpdateTimer.Start();
        }

        private void StopDaylyUpdateTimer()
        {
            if (_DaylyUpdateTimer != null)
            {
                _DaylyUpdateTimer.Elapsed -= _timerElapsed_DaylyUpdate;
                _DaylyUpdateTimer.Stop();
                _DaylyUpdateTimer.Dispose();
                _DaylyUpdateTimer = null;
            }
        }

        private void StartPropertyTreeInfoUpdateTimer()
        {
            if (_PropertyTreeInfoUpdateTimer != null)
                StopPropertyTreeInfoUpdateTimer();
            _PropertyTreeInfoUpdateTimer = new System.Timers.Timer();
            // 60,000 ms, so presence and discovery data are refreshed once a minute while the
            // timer runs.
            _PropertyTreeInfoUpdateTimer.Interval = 60000;
            _PropertyTreeInfoUpdateTimer.Elapsed += _timerElapsed_PropertyTreeInfoUpdate;
            _PropertyTreeInfoUpdateTimer.Start();
        }

        private void StopPropertyTreeInfoUpdateTimer()
        {
            if (_PropertyTreeInfoUpdateTimer != null)
            {
                _PropertyTreeInfoUpdateTimer.Elapsed -= _timerElapsed_PropertyTreeInfoUpdate;
                _PropertyTreeInfoUpdateTimer.Stop();
                _PropertyTreeInfoUpdateTimer.Dispose();
                _PropertyTreeInfoUpdateTimer = null;
            }
        }

        private void _timerElapsed_PropertyTreeInfoUpdate(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so it can overlap with other timer handlers and tasks
            // that touch the same channels.
            UpdatePropertyTreeInfo();
        }

        private void UpdatePropertyTreeInfo()
        {
            if (!_DriverOn) return;
            // Skipped when there is no wrapper or IsConnected reports no connection. The string
            // passed is only a caller label.
            if (_DigitalStrom != null &&IsConnected("UpdatePropertyTreeInfo"))
            {
                try
                {
                    PropertyTreeGetDeviceInfoResponse response;
                    string errorMessage;
                    // On success, each device in each zone is copied onto the first channel with
                    // the same zone id and DeviceDSUID. A channel whose DeviceDSUID is still empty
                    // never matches.
                    if (_DigitalStrom.PropertyTree_GetDeviceInfo(out response, out errorMessage))
                    {
                        // update presence values
                        foreach (var zone in response.Data.zones)
                        {
                            foreach (var device in zone.devices)
                            {
                                // The per-device try lets one bad entry be logged without stopping
                                // the remaining devices and zones.
                                try
                                {
                                    foreach (var channel in _Property_Channels.Values)
                                    {
                                        if (channel.ZoneId == zone.ZoneID && channel.DeviceDSUID == device.dSUID)
                                        {
                                            channel.Present = device.Present;
                                            // If a timestamp is missing or cannot be parsed,
                                            // TryParse sets the field to DateTime.MinValue, so an
                                            // old value is cleared rather than kept.
                                            DateTime.TryParse(device.LastDiscovered, out channel.LastDiscovered);
                                            DateTime.TryParse(device.InactiveSince, out channel.InactiveSince);
                                            break;
                                        }
                                    }
                                } catch
                                {
                                    PrintToDebugSp($"Error processing device info values from property tree", true, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        PrintToDebugSp("Error reading Property-Tree Device Info: " + errorMessage, false, false);
                    }
                }
                catch
                {
                    // This outer catch covers failures outside the per-device loop, such as a
                    // response without Data or zones.
                    PrintToDebugSp($"Error reading device info from property tree", true, false);
                }
            }
        }

        private void _timerElapsed_DaylyUpdate(object sender, ElapsedEventArgs e)
        {
            // The daily run refreshes only device data and scene names. Property-tree info and
            // scene values have their own timers.
            PrintToDebugSp("_timerElapsed_DaylyUpdate()",false, true);
            UpdateDeviceData();
            UpdateSceneNames();
        }

        private void UpdateSceneNames()
        {
            if (!_DriverOn) return;
            // The work runs on the thread pool, and this method returns without waiting. If a
            // previous task is still running, the request is dropped rather than queued.
            if (!_SceneNamesUpdateTaskRunning)
                Task.Factory.StartNew(UpdateSceneNamesFunction);
        }

        private void UpdateSceneNamesFunction()
        {
            // Scenes 0..63 are queried for every zone and group pair except zone 0 and group 0.
            // That is 64 calls per pair, for example 3 zones × 2 groups = 384 calls.
            _SceneNamesUpdateTaskRunning = true;
            string response;
            string message;
            foreach (int zoneId in _ZoneGroupDevices.Keys)
            {
                if (zoneId == 0)
                    continue;
                foreach (int groupId in _ZoneGroupDevices[zoneId].Keys)
                {
                    if (groupId == 0)
                        continue;
                    for (byte scene = 0; scene <= 63; scene++)
                    {
                        try
                        {
                            // If the wrapper disappears mid-run, for example after
                            // CloseConnection, the task stops and clears its flag so a later call
                            // can start again.
                            if (_DigitalStrom == null)
                            {
                                _SceneNamesUpdateTaskRunning = false;
                                return;
                            }
                            // A failed name request is skipped silently. Only lookup and
                            // shared-property problems are logged.
                            if (_DigitalStrom.Zone_GetSceneName(zoneId, groupId, scene, out response, out message))
                            {
                                // Zone and group names are needed to build the shared property's
                                // internal name. Without either one, the name cannot be sent
                                // anywhere.
                                if (_ZoneNamesByZoneId.ContainsKey(zoneId) && _GroupNamesByGroupId.ContainsKey(groupId))
                                {
                                    string zoneName = _ZoneNamesByZoneId[zoneId];
                                    string groupName = _GroupNamesByGroupId[groupId];
                                    // The internal name is built from zone name and id, group name
                                    // and id, and scene number. It must match the name used when
                                    // the scene-name shared properties were created.
                                    string spName = DigitalStromSPNameHelper.GetGroupSceneNameSpNameFromChannelName(zoneName, zoneId, groupName, groupId, scene);
                                    SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(spName);
                                    if (sharedProperty != null)
                                    {
                                        sharedProperty.SendValue(response);
                                    }
                                    else
                                    {
                                        PrintToDebugSp("UpdateSceneNamesFunction() SP for zone=" + zoneName + " group=" + groupName + " scene=" + scene + " could not be found" + message, true, true);
                                    }
                                }
                                else
                                {
                                    PrintToDebugSp("UpdateSceneNamesFunction() SP could not be determined.", true, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception for one scene is logged, and the loop continues with
                            // the next scene.
                            PrintToDebugSp("UpdateSceneNamesFunction() Exception when requesting name for zone=" + zoneId + " group=" + groupId + " scene=" + scene + ": " + ex.Message, true, true);
                        }
                    }
                }
            }
            PrintToDebugSp("UpdateSceneNamesFunction() done.", true, true);
            _SceneNamesUpdateTaskRunning = false;
        }

        /// <summary>
        /// A null dSUID means all devices in _SceneValuesByDevice, and a dSUID means only that
        /// device. The call is ignored while a scene-value task is already running.
        /// </summary>
        private void StartUpdateSceneValuesTask(string deviceDsuidToUpdate)
        {
            if (!_DriverOn) return;
            if (!_SceneValueUpdateTaskRunning)
                Task.Factory.StartNew(() => UpdateSceneValuesTaskFunction(deviceDsuidToUpdate));
        }

        private void UpdateSceneValuesTaskFunction(string deviceDsuidToUpdate)
        {
            PrintToDebugSp("UpdateSceneValuesTaskFunction() called", false, true);
            // The flag is reset after the try/catch, so an exception still clears it.
            _SceneValueUpdateTaskRunning = true;
            try
            {
                if (_DigitalStrom == null || !IsConnected("UpdateSceneValuesTaskFunction"))
                {
                    PrintToDebugSp("UpdateSceneValuesTaskFunction(): Not connected to server", true, false);
                }
                else
                {
                    if (deviceDsuidToUpdate != null)
                    {
                        UpdateSceneValuesForDevice(deviceDsuidToUpdate);
                    }
                    else
                    {
                        // The dictionary is copied so the device keys can be walked while other
                        // threads change _SceneValuesByDevice. The inner per-scene dictionaries
                        // are shared with the original, so updates still land there.
                        var workList = new Dictionary<string, Dictionary<int, SceneValue>>(_SceneValuesByDevice);
                        foreach (string deviceDsuid in workList.Keys)
                        {
                            UpdateSceneValuesForDevice(deviceDsuid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp("UpdateSceneValuesTask Exception: " + ex.Message, true, false);
            }
            _SceneValueUpdateTaskRunning = false;
        }

        private void UpdateSceneValuesForDevice(string deviceDsuidToUpdate)
        {
            // A device missing from DevicePresence counts as present. Only a device that
            // UpdateDeviceData recorded as absent is skipped.
            bool devicePresent = true;
            if (DevicePresence.ContainsKey(deviceDsuidToUpdate))// device present ?
                devicePresent = DevicePresence[deviceDsuidToUpdate];
            if (!devicePresent)// skip absent devices
                return;

            // The connection is checked once per device, not per scene, so a disconnect during the
            // scene loop only shows up as failed calls.
            if (!IsConnected("UpdateSceneValuesTaskFunction"))
            {
                PrintToDebugSp("UpdateSceneValuesTaskFunction() break because disconnected.", false, true);
                return;
            }

            // Only scene ids already present in this device's dictionary are read. No new scenes
            // are added here.
            if (deviceDsuidToUpdate != null && _SceneValuesByDevice.ContainsKey(deviceDsuidToUpdate))
            {
                // The keys are copied to a list, so storing a value at the end of each iteration
                // writes into the dictionary without enumerating it at the same time.
                List<int> sceneIds = new List<int>(_SceneValuesByDevice[deviceDsuidToUpdate].Keys);
                foreach (int sceneId in sceneIds)
                {
                    try
                    {
                        // wait if functions called by request task are running
                        while (_RequestTaskRunning)
                        {
                            PrintToDebugSp("UpdateSceneValuesTaskFunction() wait while _RequestTaskRunning ... ", false, true);
                            Thread.Sleep(1000);
                        }
                        string message;
                        ushort value;
                        short channel;
                        if (_DigitalStrom.Device_GetSceneValue(deviceDsuidToUpdate, (byte) sceneId, out value, out channel,out message))
                        {
                            string valueString = value.ToString();
                            // A channel of -1 is left out of the debug text. For example, value
                            // 128 with channel 2 is logged as "128(2)", and with channel -1 as
                            // "128".
                            if (channel != -1)
                            {
                                valueString += "(" + channel.ToString() + ")";
                            }
                            PrintToDebugSp("UpdateSceneValuesTaskFunction() Call Device_GetSceneValue for device=" + deviceDsuidToUpdate + " scene=" + sceneId + " succeed: " + valueString, false, true);
                            // Store value for application
                            SceneValue sceneValue = new SceneValue(value, channel, false);
                            // read aditional data for defaults (dontcare)
                            DeviceGetSceneModeResponse response;
                            if (_DigitalStrom.Device_GetSceneMode(deviceDsuidToUpdate, (byte)sceneId, out response, out message))
                                if (response != null && response.Data != null)
                                    sceneValue.dontCare = response.Data.DontCare;
                            // The whole entry is replaced. If a read fails or throws, the previous
                            // SceneValue for that scene stays.
                            _SceneValuesByDevice[deviceDsuidToUpdate][sceneId] = sceneValue;

                        }
                        else
                        {
                            PrintToDebugSp("UpdateSceneValuesTaskFunction() Call Device_GetSceneValue for device=" + deviceDsuidToUpdate + " scene=" + sceneId + " failed: " + message, false, true);
                        }
                    }
                    catch
                    {

                    }
                    // The 5 s pause follows every scene, even after a failure or exception. A
                    // device with 12 scenes therefore takes at least 60 s.
                    System.Threading.Thread.Sleep(5000);
                }
            }
        }

        private void StartPhysicalSensorValuesUpdateTimer()
        {
            if (_PhysicalSensorReadoutTimer != null)
                StopPhysicalSensorValuesUpdateTimer();
            // Any old timer has already been stopped, so an interval of zero or less leaves no
            // sensor timer at all.
            if (_PhysicalSensorReadoutInterval > 0)
            {
                _PhysicalSensorReadoutTimer = new System.Timers.Timer();
                // The interval is in minutes. For example, 5 gives 5 × 1000 × 60 = 300,000 ms.
                _PhysicalSensorReadoutTimer.Interval = _PhysicalSensorReadoutInterval * 1000 * 60;
                _PhysicalSensorReadoutTimer.Elapsed += _timerElapsed_PhysicalSensorReadout;
                _PhysicalSensorReadoutTimer.Start();
            }
        }

        private void StopPhysicalSensorValuesUpdateTimer()
        {
            if (_PhysicalSensorReadoutTimer != null)
            {
                _PhysicalSensorReadoutTimer.Elapsed -= _timerElapsed_PhysicalSensorReadout;
                _PhysicalSensorReadoutTimer.Stop();
                _PhysicalSensorReadoutTimer.Dispose();
                _PhysicalSensorReadoutTimer = null;
            }
        }

        private void StartPhysicalMeterValuesUpdateTimer()
        {
            if (_PhysicalMeterReadoutTimer != null)
                StopPhysicalMeterValuesUpdateTimer();
            if (_PhysicalMeterReadoutInterval > 0)
            {
                _PhysicalMeterReadoutTimer = new System.Timers.Timer();
                // Same minute-to-millisecond conversion as the sensor timer. For example, 15 gives
                // 900,000 ms.
                _PhysicalMeterReadoutTimer.Interval = _PhysicalMeterReadoutInterval * 1000 * 60; ;
                _PhysicalMeterReadoutTimer.Elapsed += _timerElapsed_PhysicalMeterReadout;
                _PhysicalMeterReadoutTimer.Start();
            }
        }

        private void StopPhysicalMeterValuesUpdateTimer()
        {
            if (_PhysicalMeterReadoutTimer != null)
            {
                _PhysicalMeterReadoutTimer.Elapsed -= _timerElapsed_PhysicalMeterReadout;
                _PhysicalMeterReadoutTimer.Stop();
                _PhysicalMeterReadoutTimer.Dispose();
                _PhysicalMeterReadoutTimer = null;
            }
        }

        private void StartPropertyTreeSensorValuesUpdateTimer()
        {
            if (_PropertyTreeReadoutTimer != null)
                StopPropertyTreeSensorValuesUpdateTimer();
            // The guard tests _PropertyTreeReadoutInterval, but the timer period comes from
            // _Property_PropertyTreeReadoutInterval.
            if (_PropertyTreeReadoutInterval > 0)
            {
                _PropertyTreeReadoutTimer = new System.Timers.Timer();
                // This value is multiplied by 1000 only, so it is treated as seconds. For example,
                // 30 gives 30,000 ms.
                _PropertyTreeReadoutTimer.Interval = _Property_PropertyTreeReadoutInterval * 1000; ;
                _PropertyTreeReadoutTimer.Elapsed += _timerElapsed_PropertyTreeReadout;
                _PropertyTreeReadoutTimer.Start();
            }
        }

        private void StopPropertyTreeSensorValuesUpdateTimer()
        {
            if (_PropertyTreeReadoutTimer != null)
            {
                _PropertyTreeReadoutTimer.Elapsed -= _timerElapsed_PropertyTreeReadout;
                _PropertyTreeReadoutTimer.Stop();
                _PropertyTreeReadoutTimer.Dispose();
                _PropertyTreeReadoutTimer = null;
            }
        }

        private void StartSceneValuesUpdateTimer()
        {
            if (_SceneValueUpdateTimer != null)
                StopSceneValuesUpdateTimer();
            // The timer exists only when scene-value updating is enabled and an hour of zero or
            // more is set. An hour above 23 makes the DateTime constructor below throw.
            if (_SceneValueUpdateTime >= 0 && _SceneValueUpdate)
            {
                DateTime now = DateTime.Now;
                DateTime scheduled = new DateTime(now.Year, now.Month, now.Day, _SceneValueUpdateTime, 0, 0);
                // If today's hour has already passed, the run moves to tomorrow. Example: at 14:30
                // with hour 3, the timer fires in 12.5 h. After the first run the interval is
                // switched to 24 h, so later runs stay at the scheduled hour each day.
                if (now > scheduled)
                    scheduled = scheduled.AddDays(1);
                // This first interval covers only the time until the next scheduled hour.
                // _timerElapsed__SceneValueUpdate changes it to 24 h on the first run.
                double tickTime = (scheduled - now).TotalMilliseconds;
                _SceneValueUpdateTimer = new System.Timers.Timer();
                _SceneValueUpdateTimer.Interval = tickTime;
                _SceneValueUpdateTimer.Elapsed += _timerElapsed__SceneValueUpdate;
                _SceneValueUpdateTimer.Start();
            }
        }

        private void StopSceneValuesUpdateTimer()
        {
            if (_SceneValueUpdateTimer != null)
            {
                _SceneValueUpdateTimer.Elapsed -= _timerElapsed__SceneValueUpdate;
                _SceneValueUpdateTimer.Stop();
                _SceneValueUpdateTimer.Dispose();
                _SceneValueUpdateTimer = null;
            }
        }

        private void _timerElapsed__SceneValueUpdate(object sender, ElapsedEventArgs e)
        {
            var timer = sender as System.Timers.Timer;
            // Setting Interval on a running System.Timers.Timer restarts its count, so the switch
            // happens once. Later runs find 86,400,000 already set and leave it alone.
            if (timer != null && timer.Interval != 24 * 60 * 60 * 1000)
                timer.Interval = 24 * 60 * 60 * 1000;
            // The interval is switched before the driver check, so the daily schedule stays in
            // place even while the driver is off.
            if (!_DriverOn) return;
            PrintToDebugSp("_timerElapsed__SceneValueUpdate()", false, true);
            // A null dSUID makes the task update every device in _SceneValuesByDevice.
            StartUpdateSceneValuesTask(null);
        }

        /// <summary>
        /// Open secure connection to DS server
        /// </summary>
        private bool OpenConnection()
        {
            bool retVal = false;
            string message = "";
            // Any existing wrapper is closed first, so each call starts from a new wrapper and a
            // new login.
            if (_DigitalStrom != null)
                CloseConnection();
            PrintToDebugSp(GetTimeString() + ": " + "Connecting...", false, false);
            try
            {
                // initialize digital strom component
                _DigitalStrom = new Sydefen.ComponentUtils.DigitalStrom.DigitalStromWrapper(_Property_Server, _Property_Port, _Property_Timeout, _GetDSEventTimeout, _Property_AcceptAllCertificates);
                if (_DigitalStrom != null)
                {
                    string applicationToken = _Property_ApplicationToken;
                    // The token is passed by ref. Init can replace it, for example when the stored
                    // one is empty or no longer accepted.
                    if (_DigitalStrom.Init(_Property_User, _Property_Password, "Sydefen", true, ref applicationToken, out message))
                    {
                        // Store new appication token if not equal
                        if (!applicationToken.Equals(_Property_ApplicationToken))
                            ConfigValuesStore("ApplicationToken", applicationToken);
                        // register event handler
                        _DigitalStrom.OnEventReceived += _DigitalStrom_OnEventReceived;
                        _DigitalStrom.OnEventDebugInfo += _DigitalStrom_OnEventDebugInfoReceived;
                        PrintToDebugSp(GetTimeString() + ": " + "Connection established", false, false);
                        // reset readout task status
                        _PhysicalSensorReadoutTaskRunning = false;
                        _PhysicalMeterReadoutTaskRunning = false;
                        // start readouts
                        StartPhysicalSensorValuesUpdateTimer();
                        StartPhysicalMeterValuesUpdateTimer();
                        StartPropertyTreeSensorValuesUpdateTimer();
                        StartSceneValuesUpdateTimer();
                    }
                    else
                    {
                        PrintToDebugSp(GetTimeString() + ": " + "Connection error -> " + message, true, false);
                    }
                    string eventsMessage;
                    bool eventsRegistered;
                    // Check connection
                    retVal = _DigitalStrom.IsConnected(out eventsRegistered, out eventsMessage);
                    if (retVal)
                    {
                        // Presence and discovery data are loaded at once instead of waiting up to
                        // a minute for the property-tree-info timer.
                        UpdatePropertyTreeInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, retVal keeps the value it had reached, which is false unless
                // IsConnected already returned true.
                PrintToDebugSp("Connection exception -> " + ex.Message, true, false);
            }
            return retVal;
        }

        private void _DigitalStrom_OnEventDebugInfoReceived(DigitalStromEventDebugEventArgs Args)
        {
            // Only non-empty debug text from the wrapper is forwarded. Null or empty info is
            // dropped.
            if (!string.IsNullOrEmpty(Args.info))
                PrintToDebugSp("DebugEvent: " + Args.info, false, true);
        }
    }
}
