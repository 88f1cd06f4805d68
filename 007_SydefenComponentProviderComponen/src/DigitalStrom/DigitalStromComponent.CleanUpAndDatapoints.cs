/*
 * Shuts the DigitalStrom component down and builds readable, localized names for its datapoints.
 * TurnOff, SimulationOff and Dispose each start CleanUp on a separate task and then call the base
 * method without waiting. CleanUp raises the stop flag, empties the zone, device and zone-group
 * dimming sets, calls CheckStopDimming, stops the update timers and closes the connection.
 * GetAdditionalInfo rewrites a SharedPropertyInfo's DisplayName in fixed passes, swapping internal
 * tokens and suffixes for texts from Resources.PDRes. The result is copied back to the matching
 * shared property. GetSensorTypeString maps a sensor type name to its translated text.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {

        #region  cleanup
        /// <summary>
        /// Calls the base turn-on first, then copies the driver on/off property into _DriverOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn(); //call for [...]DataConfigurableComponent
            _DriverOn = _Property_DriverOnOff;            
        }

        public override void TurnOff()
        {
            // CleanUp runs on its own task, so TurnOff returns at once and base.TurnOff may finish
            // before or during cleanup. Nothing orders the two.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff(); //call for [...]DataConfigurableComponent
        }

        /// <summary>
        /// Every step sits in one try block. An exception skips all the steps after it, and only
        /// its message is logged. Nothing is rethrown, so the task started by TurnOff,
        /// SimulationOff or Dispose always ends normally. These three entry points each start their
        /// own run, so the steps here may run more than once for the same instance.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // Start point for the elapsed-time log. For example, readings of 1500 and 1620 log
            // "120ms".
            int start = Environment.TickCount;
            try
            {
                // StopDim loop, data helper classes
                _StopRequested = true; 
                // The stop flag is set before the six increase and decrease sets are emptied.
                // CheckStopDimming is called only after that, so it sees empty sets for zones,
                // devices and zone groups.
                _ZonesToDecrease.Clear();
                _ZonesToIncrease.Clear();
                _DevicesToDecrease.Clear();
                _DevicesToIncrease.Clear();
                _ZoneGroupsToDecrease.Clear();
                _ZoneGroupsToIncrease.Clear();
                CheckStopDimming();

                // communication routines
                StopConnectionTimer();
                // The connection, daily, property-tree info, physical sensor and property-tree
                // sensor timers are all stopped before CloseConnection, which is the last step.
                StopDaylyUpdateTimer();
                StopPropertyTreeInfoUpdateTimer();
                StopPhysicalSensorValuesUpdateTimer();
                StopPropertyTreeSensorValuesUpdateTimer();
                CloseConnection();
            }
            catch (Exception ex) 
            {
                // Logged at Info level like the start and end messages; the stack trace is not
                // kept.
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }

            // Written whether or not an exception occurred, since it follows the try/catch.
            SimpleTrace.Info("Component CleanUp done: " + this.Name + " -> " + (Environment.TickCount - start).ToString() + "ms");
        }

        public override void SimulationOff()
        {
            // Same pattern as TurnOff: cleanup is started in the background and base.SimulationOff
            // runs right away.
            Task.Factory.StartNew(() => { CleanUp(); });            
            base.SimulationOff();
        }

        public override void Dispose()
        {
            // Cleanup is only started here, so base.Dispose can return while the timers and
            // connection are still being shut down.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }
        #endregion

        #region Datapoints

        public override bool ShowInDataPointListWindow()
        {
            // Always true, so this component's datapoints are always offered in the datapoint list
            // window.
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Building the connection datapoints is handed to
            // DigitalStromConnectionComponentInfoCreator, which gets this component and the lazily
            // built shared property list.
            return DigitalStromConnectionComponentInfoCreator.Create(this, lst);
        }    

        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // An empty name or a missing info object leaves everything unchanged.
            if (string.IsNullOrEmpty(spName) || spinf is null)
                return;

            // May be null. It is only used at the end, to store the final display name.
            Sydefen.Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // replaces suffix identifiers '#suffix# with translated name or replacment word for dynamic datapoints
            if (spName.Contains("UserDefinedActions"))
            {
                // These first four checks read spName, not DisplayName, and each assigns a fresh
                // DisplayName. If several match, only the last one survives. If none match, the
                // DisplayName from the caller stays. Example: "Zone1#UserDefinedActions#X" becomes
                // "Zone1#" plus the translated text plus "#X".
                spinf.DisplayName = spName.Replace("UserDefinedActions", Resources.PDRes.GetString("digitalStrom.SP_UserDefinedActions"));
            }
            if (spName.Contains("UserDefinedStates"))
            {
                spinf.DisplayName = spName.Replace("UserDefinedStates", Resources.PDRes.GetString("digitalStrom.SP_UserDefinedStates"));
            }
            if (spName.Contains("SystemStates"))
            {
                spinf.DisplayName = spName.Replace("SystemStates", Resources.PDRes.GetString("digitalStrom.SP_States"));
            }
            if (spName.Contains("Meter#"))
            {
                // Replaces "Meter#" including its hash. The separator therefore disappears
                // together with the token.
                spinf.DisplayName = spName.Replace("Meter#", Resources.PDRes.GetString("digitalStrom.SP_PartMeter"));
            }
            // From here on each replacement reads and writes spinf.DisplayName, so the changes
            // build on each other and a non-null DisplayName is expected. "#Devices#" and
            // "#Groups#" must carry both hashes. The folder tokens below only need the trailing
            // one.
            if (spinf.DisplayName.Contains("#Devices#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#Devices#", Resources.PDRes.GetString("digitalStrom.SP_PartDevices"));
            }
            if (spinf.DisplayName.Contains("Zones#"))
            {
                // Only the trailing hash is part of the token. For example, "A#Zones#B" becomes
                // "A#" plus the translated text plus "B".
                spinf.DisplayName = spinf.DisplayName.Replace("Zones#", Resources.PDRes.GetString("digitalStrom.SP_PartZones"));
            }
            if (spinf.DisplayName.Contains("#Groups#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#Groups#", Resources.PDRes.GetString("digitalStrom.SP_PartGroups"));
            }
            if (spinf.DisplayName.Contains("ZoneSensors#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("ZoneSensors#", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_FOLDER_ZONESENSORS"));
            }
            if (spinf.DisplayName.Contains("ZoneHeating#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("ZoneHeating#", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_FOLDER_ZONEHEATING"));
            }
            if (spinf.DisplayName.Contains("ZoneHeatingControlValues#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("ZoneHeatingControlValues#", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_FOLDER_ZONEHEATING_CONTROLVALUES"));
            }
            if (spinf.DisplayName.Contains("ZoneHeatingControlModesState#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("ZoneHeatingControlModesState#", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_FOLDER_ZONEHEATING_CONTROLMODE_STATE"));
            }
            if (spinf.DisplayName.Contains("ZoneHeatingControlModesTrigger#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("ZoneHeatingControlModesTrigger#", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_FOLDER_ZONEHEATING_CONTROLMODE_TRIGGER"));
            }
            // The scene tokens are matched anywhere in the name, not only at its end.
            if (spinf.DisplayName.Contains("CallSpecificScenes"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("CallSpecificScenes", Resources.PDRes.GetString("digitalStrom.SP_PartCallScenes"));
            }
            if (spinf.DisplayName.Contains("SaveSpecificScenes"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SaveSpecificScenes", Resources.PDRes.GetString("digitalStrom.SP_PartSaveScenes"));
            }
            if (spinf.DisplayName.Contains("SpecificSceneNames"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpecificSceneNames", Resources.PDRes.GetString("digitalStrom.SpSuffixSceneName"));
            }
            if (spinf.DisplayName.Contains("SpecificScenesState"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("SpecificScenesState", Resources.PDRes.GetString("digitalStrom.SpSuffixSceneState"));
            }

            // device sensors
            if (spinf.DisplayName.Contains("_Sensor_"))
            {
                // The name is split on '_' and its last part is read as the sensor index. For
                // example, "Dev_Sensor_2" gives the parts "Dev", "Sensor", "2" and index 2.
                // "_SensorAlternative_" does not contain "_Sensor_", so the block below handles
                // those names.
                string[] splitted = spinf.DisplayName.Split('_');
                int index = 0;
                bool success = int.TryParse(splitted[splitted.Length - 1], out index);
                if (success)
                {
                    // spName must contain '#' here. With none, LastIndexOf returns -1 and
                    // Substring throws. The part before the last '#' is the key into
                    // _SpName2ChanellName.
                    string spNamePrefix = spName.Substring(0, spName.LastIndexOf("#"));
                    if (_SpName2ChanellName.ContainsKey(spNamePrefix))
                    {                        
                        // Two lookups lead to the channel: the prefix gives a channel name,
                        // _ChannelMap turns that name into the key, and the key must also be in
                        // _Property_Channels.
                        string chName = _SpName2ChanellName[spNamePrefix];
                        if (_ChannelMap.ContainsKey(chName) && _Property_Channels.Contains(_ChannelMap[chName]))
                        {
                            DigitalStromChannel ch = _Property_Channels[_ChannelMap[chName]];
                            if (ch != null)
                            {
                                byte sensorType = 0;
                                // The index selects this channel's sensor type byte. An index at
                                // or beyond the count clears success, so the fallback below
                                // applies.
                                if (ch.SensorTypes.Count > index)
                                {
                                    sensorType = ch.SensorTypes[index];
                                    // A type defined in DeviceSensorTypes is shown through the
                                    // enum overload of GetSensorTypeString. Any other byte is
                                    // shown as its number. For example, index 2 with type byte 200
                                    // gives "... 2 (200)".
                                    success = Enum.IsDefined(typeof(DeviceSensorTypes), (int)sensorType);
                                    if (success)
                                    {
                                        DeviceSensorTypes type = (DeviceSensorTypes)sensorType;
                                        spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensor") + " " + index.ToString() + " (" + GetSensorTypeString(type) + ")";
                                    }
                                    else
                                    {
                                        // Keeps the fallback below from overwriting the name just
                                        // built with the raw number.
                                        success = true; // ignore unsuccessful translation
                                        spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensor") + " " + index.ToString() + " (" + sensorType.ToString() + ")";
                                    }
                                }
                                else
                                    success = false;
                            }
                        }
                    }
                }
                // success is cleared only by a failed parse or an out-of-range index. When the
                // prefix, channel-map or channel lookups miss, or the channel is null, it stays
                // true from the parse and the name is left as it was.
                if (!success)
                {
                    // Fallback: the translated name plus the raw last part, for example "… Sensor
                    // x" when "x" is not a number.
                    spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensor") + " " + splitted[splitted.Length - 1];
                }
            }
            if (spinf.DisplayName.Contains("_SensorAlternative_"))
            {
                // Same steps as the "_Sensor_" block: the last '_' part is the index, and the
                // spName prefix leads through the two maps to the channel and its sensor type
                // byte.
                string[] splitted = spinf.DisplayName.Split('_');
                int index = 0;
                bool success = int.TryParse(splitted[splitted.Length - 1], out index);
                if (success)
                {
                    string spNamePrefix = spName.Substring(0, spName.LastIndexOf("#"));
                    if (_SpName2ChanellName.ContainsKey(spNamePrefix))
                    {

                        string chName = _SpName2ChanellName[spNamePrefix];
                        if (_ChannelMap.ContainsKey(chName) && _Property_Channels.Contains(_ChannelMap[chName]))
                        {
                            DigitalStromChannel ch = _Property_Channels[_ChannelMap[chName]];
                            if (ch != null)
                            {
                                byte sensorType = 0;
                                if (ch.SensorTypes.Count > index)
                                {
                                    sensorType = ch.SensorTypes[index];
                                    // As above, a defined enum value gets its translated text in
                                    // brackets and any other byte is shown as a number.
                                    success = Enum.IsDefined(typeof(DeviceSensorTypes), (int)sensorType);
                                    if (success)
                                    {
                                        DeviceSensorTypes type = (DeviceSensorTypes)sensorType;
                                        spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensorAlternative") + " " + index.ToString() + " (" + GetSensorTypeString(type) + ")";
                                    }
                                    else
                                    {
                                        success = true; // ignore unsuccessful translation
                                        spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensorAlternative") + " " + index.ToString() + " (" + sensorType.ToString() + ")";
                                    }
                                }
                                else
                                    success = false;
                            }
                        }
                    }
                }
                if (!success)
                {
                    // Reached for the same cases as the plain sensor fallback: a failed parse or
                    // an index past the channel's sensor types.
                    spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceSensor") + " " + splitted[splitted.Length - 1];
                }
            }

            // dynamic datapoint suffixes
            if (spinf.DisplayName.EndsWith("_CALL_SCENE"))
            {
                // This chain is if/else, so at most one suffix is translated per name. The first
                // twelve use TranslateDynSpName. The meter suffixes "_Consumption", "_Energy",
                // "_EnergyDelta" and "_Read" use TranslateDynSpNameMeters. EndsWith is exact here,
                // so "_CALL_SCENE" does not match a name ending "_CALL_SCENE_OUT".
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixCallScene");
            }
            else if (spinf.DisplayName.EndsWith("_CALL_SCENE_OUT"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixCallSceneOut");
            }
            else if (spinf.DisplayName.EndsWith("_UNDO_SCENE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixUndoScene");
            }
            else if (spinf.DisplayName.EndsWith("_DECREASE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDecrease");
            }
            else if (spinf.DisplayName.EndsWith("_ON/OFF"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixOnOff");
            }
            else if (spinf.DisplayName.EndsWith("_INCREASE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixIncrease");
            }
            else if (spinf.DisplayName.EndsWith("_SAVE_SCENE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixSaveScene");
            }
            else if (spinf.DisplayName.EndsWith("_VALUE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixValue");
            }
            else if (spinf.DisplayName.EndsWith("_UPDATE_SCENE_VALUES"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixUpdateSceneValues");
            }
            else if (spinf.DisplayName.EndsWith("_ANGLE"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixAngle");
            }
            else if (spinf.DisplayName.EndsWith("_Consumption[kWh]"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDeviceConsumption");
            }
            else if (spinf.DisplayName.EndsWith("_Power[W]"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SpSuffixDevicePower");
            }
            else if (spinf.DisplayName.EndsWith("_Consumption"))
            {
                // "_Consumption[kWh]" is caught by the branch above. A name ending "_Consumption"
                // with no unit reaches this meter branch.
                spinf.DisplayName = TranslateDynSpNameMeters(spinf.DisplayName, "digitalStrom.SpSuffixMeterConsumption");
            }
            else if (spinf.DisplayName.EndsWith("_Energy"))
            {
                spinf.DisplayName = TranslateDynSpNameMeters(spinf.DisplayName, "digitalStrom.SpSuffixMeterEnergy");
            }
            else if (spinf.DisplayName.EndsWith("_EnergyDelta"))
            {
                spinf.DisplayName = TranslateDynSpNameMeters(spinf.DisplayName, "digitalStrom.SpSuffixMeterEnergyDelta");
            }
            else if (spinf.DisplayName.EndsWith("_Read"))
            {
                spinf.DisplayName = TranslateDynSpNameMeters(spinf.DisplayName, "digitalStrom.SpSuffixMeterRead");
            }

            // zone sensors
            if (spinf.DisplayName.EndsWith("SpSuffixTemperature"))
            {
                // A second if/else chain runs on the result of the first one. It covers zone
                // sensor values and zone heating items, and again only one branch can apply.
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Sensor_Temperature");
            }
            else if (spinf.DisplayName.EndsWith("SpSuffixHumidity"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Sensor_Humidity");
            }
            else if (spinf.DisplayName.EndsWith("SpSuffixBrightness"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Sensor_Brightness");
            }
            else if (spinf.DisplayName.EndsWith("SpSuffixCO2"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Sensor_CO2");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlMode"))
            {
                // Each heating suffix must match in full. For example,
                // "SP_SUFFIX_Heating_ControlModeCoolingOff" does not end with
                // "SP_SUFFIX_Heating_ControlModeCooling", so each mode reaches its own branch.
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlMode");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlState"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlState");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlValue");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_OperationMode"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_OperationMode");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_Temperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_Temperature");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_NominalTemperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_NominalTemperature");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeComfort"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeComfort");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeCooling"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeCooling");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeCoolingOff"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeCoolingOff");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeEconomy"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeEconomy");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeHoliday"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeHoliday");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeNight"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeNight");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeNotUsed"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeNotUsed");
            }
            else if (spinf.DisplayName.EndsWith("SP_SUFFIX_Heating_ControlModeOff"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "digitalStrom.SP_SUFFIX_Heating_ControlModeOff");
            }
            else if (spinf.DisplayName.EndsWith("_SpSuffixSensorValue"))
            {
                // The text after the last '#' holds the sensor type name followed by
                // "_SpSuffixSensorValue". For example,
                // "Zone#SensorTypeTemperature_SpSuffixSensorValue" gives the suffix
                // "SensorTypeTemperature_SpSuffixSensorValue" and the sensor name
                // "SensorTypeTemperature".
                int index = spinf.DisplayName.LastIndexOf("#");
                string suffix = spinf.DisplayName.Substring(index + 1, spinf.DisplayName.Length - index - 1);
                string sensor = suffix.Substring(0, suffix.LastIndexOf("_"));
                // Uses the string overload below, so an unknown type name is kept as it is, except
                // that "other" is translated.
                string senseInfo = GetSensorTypeString(sensor);

                // The part up to and including the last '#' is kept and the translated sensor text
                // is added, giving "Zone#" plus the text. Without a '#', index is -1 and the name
                // becomes the sensor text alone.
                spinf.DisplayName = (index < 0 ? "" : spinf.DisplayName.Substring(0, index) + "#") + senseInfo;
            }

            // apartment            
            if (spinf.DisplayName.Contains("APARTMENT"))
            {
                // Every "APARTMENT" in the name is replaced. The scene-state token is then
                // replaced again for apartment names.
                spinf.DisplayName = spinf.DisplayName.Replace("APARTMENT", Resources.PDRes.GetString("digitalStrom.SP_PARTIAL_NAME_APARTMENT"));

                if (spinf.DisplayName.Contains("SpecificScenesState"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpecificScenesState", Resources.PDRes.GetString("digitalStrom.SpSuffixSceneState"));
                }
            }

            // update shared property
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                // Stores the final name on the shared property as well. If no shared property has
                // that internal name, or the name is empty, only spinf changes.
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// The default result is the input with every "other" swapped for the translated "unknown"
        /// text. For example, "otherSensor" becomes the translated text plus "Sensor". A name with
        /// no "other" and no exact match below comes back unchanged. A null input throws at
        /// Replace.
        /// </summary>
        public string GetSensorTypeString(string sensorTypeString)
        {
            string result = sensorTypeString.Replace("other", Resources.PDRes.GetString("digitalStrom.Sensor.Unknown"));

            // Exact, case-sensitive matches override the default. Only one branch can apply, and
            // its resource text replaces the whole result.
            if (sensorTypeString.Equals("SensorTypeActivePower"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType004ActivePower");
            }
            else if (sensorTypeString.Equals("SensorTypeOutputCurrent"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType005OutputCurrent");
            }
            else if (sensorTypeString.Equals("SensorTypeEnergyMeter"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType006EnergyMeter");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomTemperature"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType009RoomTemperature");
            }
            else if (sensorTypeString.Equals("SensorTypeOutdoorTemperature"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType010OutdoorTemperature");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomBrightness"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType011RoomBrightness");
            }
            else if (sensorTypeString.Equals("SensorTypeOutdoorBrightness"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType012OutdoorBrightness");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomRelativeHumidity"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType013RoomRelativeHumidity");
            }
            else if (sensorTypeString.Equals("SensorTypeOutdoorRelativeHumidity"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType014OutdoorRelativeHumidity");
            }
            else if (sensorTypeString.Equals("SensorTypeAirPressure"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType015AirPressure");
            }
            else if (sensorTypeString.Equals("SensorTypeWindGustSpeed"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType016WindGustSpeed");
            }
            else if (sensorTypeString.Equals("SensorTypeWindGustDirection"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType017WindGustDirection");
            }
            else if (sensorTypeString.Equals("SensorTypeWindSpeedAverage"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType018WindSpeedAverage");
            }
            else if (sensorTypeString.Equals("SensorTypeWindDirection"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType019WindDirection");
            }
            else if (sensorTypeString.Equals("SensorTypePrecipitationIntensityOnLastHour"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType020PrecipitationIntensityOnLastHour");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomCarbonDioxideCO2Concentration"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType021RoomCarbonDioxideCO2Concentration");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomCarbonMonoxideCOConcentration"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType022RoomCarbonMonoxideCOConcentration");
            }
            else if (sensorTypeString.Equals("SensorTypeSoundPressureLevel"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType025SoundPressureLevel");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomTemperatureSetPoint"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType050RoomTemperatureSetPoint");
            }
            else if (sensorTypeString.Equals("SensorTypeRoomTemperatureControlVariable"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType051RoomTemperatureControlVariable");
            }
            else if (sensorTypeString.Equals("SensorTypeOutputCurrentHighRange"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType064OutputCurrentHighRange");
            }
            else if (sensorTypeString.Equals("SensorTypeApparentPower"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType065ApparentPower");
            }
            else if (sensorTypeString.Equals("SensorTypeTemperature"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType066Temperature");
            }
            else if (sensorTypeString.Equals("SensorTypeBrightness"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType067Brightness");
            }
            else if (sensorTypeString.Equals("SensorTypeRelativeHumidity"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType068RelativeHumidity");
            }
            else if (sensorTypeString.Equals("SensorTypeGeneratedActivePower"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType069GeneratedActivePower");
            }
            else if (sensorTypeString.Equals("SensorTypeGeneratedEnergyMeter"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType070GeneratedEnergyMeter");
            }
            else if (sensorTypeString.Equals("SensorTypeWaterQuantity"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType071WaterQuantity");
            }
            else if (sensorTypeString.Equals("SensorTypeWaterFlowRate"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType072WaterFlowRate");
            }
            else if (sensorTypeString.Equals("SensorTypeLength"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType073Length");
            }
            else if (sensorTypeString.Equals("SensorTypeMass"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType074Mass");
            }
            else if (sensorTypeString.Equals("SensorTypeTime"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType075Time");
            }
            else if (sensorTypeString.Equals("SensorTypeSunAzimuth"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType076SunAzimuth");
            }
            else if (sensorTypeString.Equals("SensorTypeSunElevation"))
            {
                result = Resources.PDRes.GetString("digitalStrom.Sensor.SensorType077SunElevation");
            }

            // Either the text from the matched branch, or the input with "other" translated.
            return result;
        }
        #endregion
    }
}
