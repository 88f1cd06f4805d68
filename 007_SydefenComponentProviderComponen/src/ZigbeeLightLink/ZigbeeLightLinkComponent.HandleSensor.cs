/*
 * Turns one sensor's JSON state message into values on shared properties. The sensor number is
 * resolved in three lookups: first to a channel id, then to a sensor name, then to a
 * ZigbeeLightLinkSensor object. The message's "lastupdated" time is then checked against the
 * sensor's stored LastChange, so that stale messages publish nothing. The sensor's SensorType
 * selects which JSON keys are read and which property-name suffix each value is sent to.
 * Switch-type button events go to HandleSwitchEvent instead. Any exception while reading or
 * converting is logged and ends that message's handling, and LastChange is then left as it was.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZigbeeLightLink;
using Newtonsoft.Json.Linq;
using System;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        /// <summary>
        /// Handles one sensor's state for the given sensor number and returns nothing. If the
        /// number, channel or sensor name is not mapped, it does nothing and logs nothing.
        /// Otherwise it may publish any subset of the values the sensor type knows. Keys missing
        /// from stateObj, or holding JSON null, are left alone, so a partial message only touches
        /// the properties it carries.
        /// </summary>
        private void HandleSensor(int number, JObject stateObj)
        {
            // One try block covers the whole method. A failed cast, conversion or date parse in
            // any case stops the remaining keys of that case. It also skips the LastChange
            // assignment at the end, but values already sent before the failure stay sent.
            try
            {
                // The empty default matters below: TryParse fails on an empty string, so a message
                // without "lastupdated" falls back to the local clock instead of being dropped.
                string lastUpdated = "";                                  
                if (stateObj.ContainsKey("lastupdated"))
                {
                    // Convert.ToString on the token gives the raw text that DateTime.TryParse then
                    // reads with the current culture's rules.
                    lastUpdated = Convert.ToString(stateObj["lastupdated"]);                    
                }
                // First of three lookups. An unknown sensor number leaves the method silently,
                // with no log entry and no change to any sensor.
                if (_SensorIdToChannelIdMap.ContainsKey(number))
                {
                    // The channel id is only a key into _ChannelMapSensors; it is not used for
                    // anything else in this method.
                    string channelId = _SensorIdToChannelIdMap[number];
                    if (_ChannelMapSensors.ContainsKey(channelId))
                    {
                        // The name taken from the channel map must also exist in
                        // _Property_Sensors. If either map lacks its entry, the message is ignored
                        // the same way as an unknown number.
                        string ep2Name = _ChannelMapSensors[channelId];
                        if (_Property_Sensors.Contains(ep2Name))
                        {
                            // ep2 is the one object whose SensorType chooses the case below, whose
                            // LastChange gates and records freshness, and which is passed to
                            // GetSensorSpName for every property name.
                            ZigbeeLightLinkSensor ep2 = _Property_Sensors[ep2Name];
                            // This initial value is always overwritten by TryParse's out
                            // parameter, so it only documents the starting state.
                            DateTime lastUpdatedDateTime = System.DateTime.MinValue;
                            // When the text does not parse, TryParse sets the out value to
                            // DateTime.MinValue. The next line then replaces that with
                            // DateTime.Now, so an unparseable or missing timestamp is treated as
                            // "received now".
                            if (!DateTime.TryParse(lastUpdated,out lastUpdatedDateTime))
                            {
                                lastUpdatedDateTime = DateTime.Now;
                            }
                            // With the fallback above, this is false only when the text parsed to
                            // DateTime.MinValue itself. Such a message publishes nothing and also
                            // leaves LastChange untouched.
                            if (lastUpdatedDateTime!=System.DateTime.MinValue)
                            {
                                // Values are published only for the first message of a sensor
                                // (LastChange still at MinValue) or one strictly newer than the
                                // last. Example: with LastChange at 10:00:05, a message stamped
                                // 10:00:05 is equal, so it is skipped, while 10:00:06 passes. A
                                // message stamped with the DateTime.Now fallback passes whenever
                                // the local clock is past the stored LastChange.
                                if ((ep2.LastChange == System.DateTime.MinValue) || lastUpdatedDateTime>ep2.LastChange)
                                {
                                    // Each case reads only the keys listed for its type. A key
                                    // belonging to another type, such as "lux" on a Temperature
                                    // sensor, is ignored.
                                    switch (ep2.SensorType)
                                    {
                                        // These three switch types share one body. Unlike
                                        // CLIPSwitch further down, they do not write the code to a
                                        // shared property here.
                                        case SensorTypes.Switch:
                                        case SensorTypes.ZLLSwitch:
                                        case SensorTypes.ZGPSwitch:
                                            {                                                
                                                // This guard pattern repeats for every key.
                                                // ContainsKey skips absent keys, and the JValue cast
                                                // plus Value check skips JSON null. A key whose
                                                // token is an object or array makes the cast throw
                                                // InvalidCastException, which lands in the outer
                                                // catch.
                                                if (stateObj.ContainsKey("buttonevent") && ((JValue)stateObj["buttonevent"]).Value != null)
                                                {
                                                    // Convert.ToInt32 goes through the JValue's
                                                    // IConvertible. A numeric 1002 becomes 1002, while a
                                                    // non-numeric string throws a FormatException and
                                                    // ends handling of this message.
                                                    int buttonEvent = Convert.ToInt32(stateObj["buttonevent"]);
                                                    // The sensor and the code are handed on together;
                                                    // what a given code triggers is decided by
                                                    // HandleSwitchEvent, not here.
                                                    HandleSwitchEvent(ep2, buttonEvent);
                                                }                                                
                                                break;
                                            }
                                        // Alarm reads three independent keys, "alarm",
                                        // "lowbattery" and "tampered". Each is sent on its own, so
                                        // a message carrying only "lowbattery" updates only the
                                        // low-battery property.
                                        case SensorTypes.Alarm:
                                            {                                                
                                                if (stateObj.ContainsKey("alarm") && ((JValue)stateObj["alarm"]).Value != null)
                                                {
                                                    bool alarm = Convert.ToBoolean(stateObj["alarm"]);
                                                    // The property is found by the internal name that
                                                    // GetSensorSpName returns for this sensor and suffix
                                                    // key. A null result means no shared property has
                                                    // that name, and the value is dropped without
                                                    // logging.
                                                    SharedProperty cAlarm = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaAlarm_Alarm", -1, -1));
                                                    if (cAlarm != null)
                                                    {
                                                        // Booleans are wrapped in DataPointBooleanValue
                                                        // before sending, while numeric readings elsewhere
                                                        // in this method are passed to SendValue as plain
                                                        // doubles or ints.
                                                        cAlarm.SendValue(new DataPointBooleanValue(alarm));
                                                    }  
                                                }
                                                // "lowbattery" and "tampered" appear in several
                                                // cases. Each case uses its own suffix key, so the
                                                // same JSON field ends up on a different property
                                                // per sensor type.
                                                if (stateObj.ContainsKey("lowbattery") && ((JValue)stateObj["lowbattery"]).Value != null)
                                                {
                                                    bool lowbat = Convert.ToBoolean(stateObj["lowbattery"]);
                                                    SharedProperty cLowBat = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaAlarm_LowBat", -1, -1));
                                                    if (cLowBat != null)
                                                    {
                                                        cLowBat.SendValue(new DataPointBooleanValue(lowbat));
                                                    }   
                                                }    
                                                // The suffix string is used exactly as written;
                                                // renaming it here would have to match the names
                                                // GetSensorSpName resolves, or the lookup returns
                                                // null and nothing is sent.
                                                if (stateObj.ContainsKey("tampered") && ((JValue)stateObj["tampered"]).Value != null)
                                                {
                                                    bool tampered = Convert.ToBoolean(stateObj["tampered"]);
                                                    SharedProperty cTampered = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaAlarm_Tampared", -1, -1));
                                                    if (cTampered != null)
                                                    {
                                                        cTampered.SendValue(new DataPointBooleanValue(tampered));
                                                    }                                                    
                                                }
                                                break;
                                            }
                                        // This case reads the "carbonmonoxide" key, not a CO2
                                        // reading, and sends it as a boolean alarm.
                                        case SensorTypes.CO2:
                                            {                                               
                                                // Same guard as elsewhere: absent or null keys are
                                                // skipped, and a value that Convert.ToBoolean cannot
                                                // read throws into the outer catch.
                                                if (stateObj.ContainsKey("carbonmonoxide") && ((JValue)stateObj["carbonmonoxide"]).Value != null)
                                                {
                                                    bool carbonMonoxide = Convert.ToBoolean(stateObj["carbonmonoxide"]);
                                                    SharedProperty cAlarm = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaCarbonMonixide_Alarm", -1, -1));
                                                    if (cAlarm != null)
                                                    {
                                                        cAlarm.SendValue(new DataPointBooleanValue(carbonMonoxide));
                                                    }
                                                }
                                                // Low battery for this type goes to its own
                                                // CarbonMonixide-suffixed property, separate from
                                                // the Alarm and Fire variants.
                                                if (stateObj.ContainsKey("lowbattery") && ((JValue)stateObj["lowbattery"]).Value != null)
                                                {
                                                    bool lowbat = Convert.ToBoolean(stateObj["lowbattery"]);
                                                    SharedProperty cLowBat = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaCarbonMonixide_LowBat", -1, -1));
                                                    if (cLowBat != null)
                                                    {
                                                        cLowBat.SendValue(new DataPointBooleanValue(lowbat));
                                                    }
                                                }
                                                // Last of the three keys for this type. If it
                                                // throws, the two earlier values have already been
                                                // sent, but LastChange keeps its old value.
                                                if (stateObj.ContainsKey("tampered") && ((JValue)stateObj["tampered"]).Value != null)
                                                {
                                                    bool tampered = Convert.ToBoolean(stateObj["tampered"]);
                                                    SharedProperty cTampered = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaCarbonMonixide_Tampared", -1, -1));
                                                    if (cTampered != null)
                                                    {
                                                        cTampered.SendValue(new DataPointBooleanValue(tampered));
                                                    }
                                                }
                                                break;
                                            }
                                        // Consumption reads two numbers and sends each as a double
                                        // through its own suffix.
                                        case SensorTypes.Consumption:
                                            {
                                                if (stateObj.ContainsKey("consumption") && ((JValue)stateObj["consumption"]).Value != null)
                                                {
                                                    double consumption = Convert.ToDouble(stateObj["consumption"]);
                                                    SharedProperty cconsumption = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaConsumption_Consumption", -1, -1));
                                                    if (cconsumption != null)
                                                    {
                                                        cconsumption.SendValue(consumption);
                                                    }
                                                }
                                                // "power" is also read by the Power case; here it
                                                // goes to the Consumption_Power property, so the two
                                                // sensor types never share a property.
                                                if (stateObj.ContainsKey("power") && ((JValue)stateObj["power"]).Value != null)
                                                {
                                                    double power = Convert.ToDouble(stateObj["power"]);
                                                    SharedProperty cpower = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaConsumption_Power", -1, -1));
                                                    if (cpower != null)
                                                    {
                                                        cpower.SendValue(power);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // Fire follows the same three-key layout as Alarm and CO2,
                                        // with its own Fire-prefixed suffixes.
                                        case SensorTypes.Fire:
                                            {
                                                if (stateObj.ContainsKey("fire") && ((JValue)stateObj["fire"]).Value != null)
                                                {
                                                    bool fire = Convert.ToBoolean(stateObj["fire"]);
                                                    // A Fire sensor without a matching shared property
                                                    // still passes the checks and still updates
                                                    // LastChange; only this one value is dropped.
                                                    SharedProperty cFire = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaFire_Fire", -1, -1));
                                                    if (cFire != null)
                                                    {
                                                        cFire.SendValue(new DataPointBooleanValue(fire));
                                                    }
                                                }
                                                // Each key is guarded independently, so a missing
                                                // "fire" key does not stop "lowbattery" or
                                                // "tampered" from being sent.
                                                if (stateObj.ContainsKey("lowbattery") && ((JValue)stateObj["lowbattery"]).Value != null)
                                                {
                                                    bool lowbat = Convert.ToBoolean(stateObj["lowbattery"]);
                                                    SharedProperty cLowBat = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaFire_LowBat", -1, -1));
                                                    if (cLowBat != null)
                                                    {
                                                        cLowBat.SendValue(new DataPointBooleanValue(lowbat));
                                                    }
                                                }
                                                // Tamper state for Fire sensors goes to the
                                                // Fire_Tampared suffix.
                                                if (stateObj.ContainsKey("tampered") && ((JValue)stateObj["tampered"]).Value != null)
                                                {
                                                    bool tampered = Convert.ToBoolean(stateObj["tampered"]);
                                                    SharedProperty cTampered = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaFire_Tampared", -1, -1));
                                                    if (cTampered != null)
                                                    {
                                                        cTampered.SendValue(new DataPointBooleanValue(tampered));
                                                    }
                                                }
                                                break;
                                            }
                                        // Humidity reads one number. CLIPHumidity further down
                                        // reads the same key but sends it to a different suffix.
                                        case SensorTypes.Humidity:
                                            {
                                                if (stateObj.ContainsKey("humidity") && ((JValue)stateObj["humidity"]).Value != null)
                                                {
                                                    // The value is sent exactly as parsed, with no
                                                    // scaling or rounding; any unit conversion is left
                                                    // to whatever reads the property.
                                                    double humidity = Convert.ToDouble(stateObj["humidity"]);
                                                    SharedProperty cHumidity =  SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZha_Humidity_Humidity", -1, -1));
                                                    if (cHumidity != null)
                                                    {
                                                        cHumidity.SendValue(humidity);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // LightLevel publishes up to four values: two numbers
                                        // ("lux", "lightlevel") and two booleans ("dark",
                                        // "daylight").
                                        case SensorTypes.LightLevel:
                                            {
                                                if (stateObj.ContainsKey("lux") && ((JValue)stateObj["lux"]).Value != null)
                                                {
                                                    double lux = Convert.ToDouble(stateObj["lux"]);
                                                    SharedProperty cLux = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaLightLevel_Lux", -1, -1));
                                                    if (cLux != null)
                                                    {
                                                        cLux.SendValue(lux);
                                                    }
                                                }
                                                // "lightlevel" is kept separate from "lux" and sent
                                                // unchanged as a double to its own Level property.
                                                if (stateObj.ContainsKey("lightlevel") && ((JValue)stateObj["lightlevel"]).Value != null)
                                                {
                                                    double lightlevel = Convert.ToDouble(stateObj["lightlevel"]);
                                                    SharedProperty cLightLevel = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaLightLevel_Level", -1, -1));
                                                    if (cLightLevel != null)
                                                    {
                                                        cLightLevel.SendValue(lightlevel);
                                                    }
                                                }
                                                // "dark" and "daylight" are also read by the
                                                // Daylight case; these LightLevel suffixes keep the
                                                // two sensor types on separate properties.
                                                if (stateObj.ContainsKey("dark") && ((JValue)stateObj["dark"]).Value != null)
                                                {
                                                    bool dark = Convert.ToBoolean(stateObj["dark"]);
                                                    SharedProperty cDark = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaLightLevel_Dark", -1, -1));
                                                    if (cDark != null)
                                                    {
                                                        cDark.SendValue(new DataPointBooleanValue(dark));
                                                    }
                                                }
                                                // Last key of this case; it is independent of
                                                // "dark", and both may be sent in one message.
                                                if (stateObj.ContainsKey("daylight") && ((JValue)stateObj["daylight"]).Value != null)
                                                {
                                                    bool daylight = Convert.ToBoolean(stateObj["daylight"]);
                                                    SharedProperty cDaylight = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaLightLevel_Daylight", -1, -1));
                                                    if (cDaylight != null)
                                                    {
                                                        cDaylight.SendValue(new DataPointBooleanValue(daylight));
                                                    }
                                                }
                                                break;
                                            }
                                        // OpenClose sends only "open"; CLIPOpenClose further down
                                        // reads the same key under a different suffix.
                                        case SensorTypes.OpenClose:
                                            {
                                                if (stateObj.ContainsKey("open") && ((JValue)stateObj["open"]).Value != null)
                                                {
                                                    bool open = Convert.ToBoolean(stateObj["open"]);
                                                    SharedProperty cOpen = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaOpenClose_Open", -1, -1));
                                                    if (cOpen != null)
                                                    {
                                                        // The open state is sent as a DataPointBooleanValue,
                                                        // matching the other boolean readings.
                                                        cOpen.SendValue(new DataPointBooleanValue(open));
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // Power reads three numbers, "current", "power" and
                                        // "voltage", each sent as a plain double.
                                        case SensorTypes.Power:
                                            {
                                                if (stateObj.ContainsKey("current") && ((JValue)stateObj["current"]).Value != null)
                                                {
                                                    double current = Convert.ToDouble(stateObj["current"]);
                                                    SharedProperty cCurrent = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaPower_Current", -1, -1));
                                                    if (cCurrent != null)
                                                    {
                                                        cCurrent.SendValue(current);
                                                    }
                                                }
                                                // Power_Power is distinct from the Consumption_Power
                                                // property written in the Consumption case.
                                                if (stateObj.ContainsKey("power") && ((JValue)stateObj["power"]).Value != null)
                                                {
                                                    double power = Convert.ToDouble(stateObj["power"]);
                                                    SharedProperty cPower = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaPower_Power", -1, -1));
                                                    if (cPower != null)
                                                    {
                                                        cPower.SendValue(power);
                                                    }
                                                }
                                                // Voltage is the last value; if an earlier
                                                // conversion throws, this one is not reached.
                                                if (stateObj.ContainsKey("voltage") && ((JValue)stateObj["voltage"]).Value != null)
                                                {
                                                    double voltage = Convert.ToDouble(stateObj["voltage"]);
                                                    SharedProperty cVoltage = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaPower_Voltage", -1, -1));
                                                    if (cVoltage != null)
                                                    {
                                                        cVoltage.SendValue(voltage);
                                                    }
                                                }
                                                break;
                                            }
                                        // Presence sends one boolean; CLIPPresence uses the same
                                        // key with a CLIP suffix.
                                        case SensorTypes.Presence:
                                            {
                                                if (stateObj.ContainsKey("presence") && ((JValue)stateObj["presence"]).Value != null)
                                                {
                                                    bool presence = Convert.ToBoolean(stateObj["presence"]);
                                                    SharedProperty cPresence = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaPresence_Presence", -1, -1));
                                                    if (cPresence != null)
                                                    {
                                                        cPresence.SendValue(new DataPointBooleanValue(presence));
                                                    }
                                                }
                                                break;
                                            }
                                        // Pressure sends one number; the suffix key is spelled
                                        // "Preassure", and that spelling is what the name lookup
                                        // receives.
                                        case SensorTypes.Pressure:
                                            {
                                                
                                                if (stateObj.ContainsKey("pressure") && ((JValue)stateObj["pressure"]).Value != null)
                                                {
                                                    double pressure = Convert.ToDouble(stateObj["pressure"]);
                                                    SharedProperty cPressure = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaPreassure_Pressure", -1, -1));
                                                    if (cPressure != null)
                                                    {
                                                        cPressure.SendValue(pressure);
                                                    }
                                                }
                                                break;
                                            }
                                        // Temperature sends one double. The Thermostat and
                                        // CLIPTemperature cases read the same key but send to
                                        // their own suffixes.
                                        case SensorTypes.Temperature:
                                            {                                                
                                                if (stateObj.ContainsKey("temperature") && ((JValue)stateObj["temperature"]).Value != null)
                                                {
                                                    double temperature = Convert.ToDouble(stateObj["temperature"]);
                                                    SharedProperty cTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaTemperature_Temperature", -1, -1));
                                                    if (cTemperature != null)
                                                    {
                                                        cTemperature.SendValue(temperature);
                                                    }
                                                }
                                                break;
                                            }
                                        // Thermostat mixes value kinds: "on" as a boolean,
                                        // "temperature" and "valve" as doubles, and "windowopen"
                                        // as text.
                                        case SensorTypes.Thermostat:
                                            {
                                                if (stateObj.ContainsKey("on") && ((JValue)stateObj["on"]).Value != null)
                                                {
                                                    bool on = Convert.ToBoolean(stateObj["on"]);
                                                    SharedProperty cOn = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaThermostat_On", -1, -1));
                                                    if (cOn != null)
                                                    {
                                                        cOn.SendValue(new DataPointBooleanValue(on));
                                                    }
                                                }
                                                // The thermostat's temperature goes to
                                                // Thermostat_Temperature, not to the Temperature
                                                // sensor's property, even for the same JSON key.
                                                if (stateObj.ContainsKey("temperature") && ((JValue)stateObj["temperature"]).Value != null)
                                                {
                                                    double temperature = Convert.ToDouble(stateObj["temperature"]);
                                                    SharedProperty cTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaThermostat_Temperature", -1, -1));
                                                    if (cTemperature != null)
                                                    {
                                                        cTemperature.SendValue(temperature);
                                                    }
                                                }
                                                // "valve" is converted to a double and sent
                                                // unchanged.
                                                if (stateObj.ContainsKey("valve") && ((JValue)stateObj["valve"]).Value != null)
                                                {
                                                    double valve = Convert.ToDouble(stateObj["valve"]);
                                                    SharedProperty cValve = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaThermostat_Valve", -1, -1));
                                                    if (cValve != null)
                                                    {
                                                        cValve.SendValue(valve);
                                                    }
                                                } 
                                                if (stateObj.ContainsKey("windowopen") && ((JValue)stateObj["windowopen"]).Value != null)
                                                {
                                                    // "windowopen" is read with Convert.ToString and
                                                    // sent as a string, not as a DataPointBooleanValue,
                                                    // so its text reaches the property as received.
                                                    string windowOpen = Convert.ToString(stateObj["windowopen"]);
                                                    SharedProperty cWinJValue = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaThermostat_WindowOpen", -1, -1));
                                                    if (cWinJValue != null)
                                                    {
                                                        cWinJValue.SendValue(windowOpen);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // Vibration publishes up to six values: one boolean
                                        // ("vibration") and five numbers (three orientation axes,
                                        // tilt angle and vibration strength).
                                        case SensorTypes.Vibration:
                                            {
                                                if (stateObj.ContainsKey("vibration") && ((JValue)stateObj["vibration"]).Value != null)
                                                {
                                                    bool vibration = Convert.ToBoolean(stateObj["vibration"]);
                                                    SharedProperty cVibration = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_Vibration", -1, -1));
                                                    if (cVibration != null)
                                                    {
                                                        cVibration.SendValue(new DataPointBooleanValue(vibration));
                                                    }
                                                }
                                                // The three orientation axes are separate keys and
                                                // separate properties; a message may carry any
                                                // subset of them.
                                                if (stateObj.ContainsKey("orientation_x") && ((JValue)stateObj["orientation_x"]).Value != null)
                                                {
                                                    double orientation_x = Convert.ToDouble(stateObj["orientation_x"]);
                                                    SharedProperty cOrient_x = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_OrientationX", -1, -1));
                                                    if (cOrient_x != null)
                                                    {
                                                        cOrient_x.SendValue(orientation_x);
                                                    }
                                                }
                                                if (stateObj.ContainsKey("orientation_y") && ((JValue)stateObj["orientation_y"]).Value != null)
                                                {
                                                    double orientation_y = Convert.ToDouble(stateObj["orientation_y"]);
                                                    SharedProperty cOrient_y = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_OrientationY", -1, -1));
                                                    if (cOrient_y != null)
                                                    {
                                                        cOrient_y.SendValue(orientation_y);
                                                    }
                                                }
                                                if (stateObj.ContainsKey("orientation_z") && ((JValue)stateObj["orientation_z"]).Value != null)
                                                {
                                                    double orientation_z = Convert.ToDouble(stateObj["orientation_z"]);
                                                    SharedProperty cOrient_z = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_OrientationZ", -1, -1));
                                                    if (cOrient_z != null)
                                                    {
                                                        cOrient_z.SendValue(orientation_z);
                                                    }
                                                }
                                                // "tiltangle" is sent as a double without unit
                                                // conversion.
                                                if (stateObj.ContainsKey("tiltangle") && ((JValue)stateObj["tiltangle"]).Value != null)
                                                {
                                                    double tiltangle = Convert.ToDouble(stateObj["tiltangle"]);
                                                    SharedProperty cTilt = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_TiltAngle", -1, -1));
                                                    if (cTilt != null)
                                                    {
                                                        cTilt.SendValue(tiltangle);
                                                    }
                                                }
                                                // Last Vibration value. A failure in any earlier key
                                                // of this case stops it from being sent.
                                                if (stateObj.ContainsKey("vibrationstrength") && ((JValue)stateObj["vibrationstrength"]).Value != null)
                                                {
                                                    double vibrationstrength = Convert.ToDouble(stateObj["vibrationstrength"]);
                                                    SharedProperty cVibStrength = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaVibration_VibrationStrength", -1, -1));
                                                    if (cVibStrength != null)
                                                    {
                                                        cVibStrength.SendValue(vibrationstrength);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // Water follows the same three-key layout as Alarm, CO2
                                        // and Fire, with Water-prefixed suffixes.
                                        case SensorTypes.Water:
                                            {   
                                                if (stateObj.ContainsKey("water") && ((JValue)stateObj["water"]).Value != null)
                                                {
                                                    bool water = Convert.ToBoolean(stateObj["water"]);
                                                    SharedProperty cWater = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaWater_Water", -1, -1));
                                                    if (cWater != null)
                                                    {
                                                        cWater.SendValue(new DataPointBooleanValue(water));
                                                    }
                                                }
                                                // Low battery for water sensors goes to the
                                                // Water_LowBat suffix.
                                                if (stateObj.ContainsKey("lowbattery") && ((JValue)stateObj["lowbattery"]).Value != null)
                                                {
                                                    bool lowbat = Convert.ToBoolean(stateObj["lowbattery"]);
                                                    SharedProperty cLowBat = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaWater_LowBat", -1, -1));
                                                    if (cLowBat != null)
                                                    {
                                                        cLowBat.SendValue(new DataPointBooleanValue(lowbat));
                                                    }
                                                }
                                                // Tamper state goes to Water_Tampared; the variable
                                                // name differs from the other cases, but the
                                                // handling is the same.
                                                if (stateObj.ContainsKey("tampered") && ((JValue)stateObj["tampered"]).Value != null)
                                                {
                                                    bool tampered = Convert.ToBoolean(stateObj["tampered"]);
                                                    SharedProperty cTamp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorZhaWater_Tampared", -1, -1));
                                                    if (cTamp != null)
                                                    {
                                                        cTamp.SendValue(new DataPointBooleanValue(tampered));
                                                    }
                                                }
                                                break;
                                            }
                                        // Daylight reads two booleans and two times. The boolean
                                        // suffixes differ from those used by LightLevel for the
                                        // same keys.
                                        case SensorTypes.Daylight:
                                            {   
                                                if (stateObj.ContainsKey("dark") && ((JValue)stateObj["dark"]).Value != null)
                                                {
                                                    bool dark = Convert.ToBoolean(stateObj["dark"]);
                                                    SharedProperty cDark = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorDaylight_Dark", -1, -1));
                                                    if (cDark != null)
                                                    {
                                                        cDark.SendValue(new DataPointBooleanValue(dark));
                                                    }   
                                                }
                                                if (stateObj.ContainsKey("daylight") && ((JValue)stateObj["daylight"]).Value != null)
                                                {
                                                    bool daylight = Convert.ToBoolean(stateObj["daylight"]);
                                                    SharedProperty cDaylight = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorDaylight_Daylight", -1, -1));
                                                    if (cDaylight != null)
                                                    {
                                                        cDaylight.SendValue(new DataPointBooleanValue(daylight));
                                                    }   
                                                }
                                                if (stateObj.ContainsKey("sunrise") && ((JValue)stateObj["sunrise"]).Value != null)
                                                {
                                                    // Unlike the TryParse used for "lastupdated",
                                                    // DateTime.Parse throws on text it cannot read. That
                                                    // ends the message in the catch block, so "sunset"
                                                    // is not sent and LastChange is not updated.
                                                    DateTime sunrise = DateTime.Parse(Convert.ToString(stateObj["sunrise"]));
                                                    SharedProperty cSunrise = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorDaylight_Sunrise", -1, -1));
                                                    if (cSunrise != null)
                                                    {
                                                        // The parsed DateTime itself is sent, not the
                                                        // original text.
                                                        cSunrise.SendValue(sunrise);
                                                    }                                                   
                                                }
                                                if (stateObj.ContainsKey("sunset") && ((JValue)stateObj["sunset"]).Value != null)
                                                {
                                                    // Same parse rule as sunrise: unreadable text
                                                    // throws, and the outer catch logs it.
                                                    DateTime sunset = DateTime.Parse(Convert.ToString(stateObj["sunset"]));
                                                    SharedProperty cSunset = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorDaylight_Sunset", -1, -1));
                                                    if (cSunset != null)
                                                    {
                                                        cSunset.SendValue(sunset);
                                                    }
                                                }
                                                break;
                                            }
                                        // CLIPGenericFlag sends one boolean read from "flag".
                                        case SensorTypes.CLIPGenericFlag:
                                            {
                                                if (stateObj.ContainsKey("flag") && ((JValue)stateObj["flag"]).Value != null)
                                                {
                                                    bool flag = Convert.ToBoolean(stateObj["flag"]);
                                                    SharedProperty cFlag = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_Flag", -1, -1));
                                                    if (cFlag != null)
                                                    {
                                                        cFlag.SendValue(new DataPointBooleanValue(flag));
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // CLIPGenericStatus sends "status" as an int, so a
                                        // non-integer string in that key throws in
                                        // Convert.ToInt32.
                                        case SensorTypes.CLIPGenericStatus:
                                            {
                                                if (stateObj.ContainsKey("status") && ((JValue)stateObj["status"]).Value != null)
                                                {
                                                    int status = Convert.ToInt32(stateObj["status"]);
                                                    SharedProperty cStatus = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_Status", -1, -1));
                                                    if (cStatus != null)
                                                    {
                                                        cStatus.SendValue(status);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // CLIPHumidity matches the Humidity case except for the
                                        // CLIP suffix.
                                        case SensorTypes.CLIPHumidity:
                                            {
                                                if (stateObj.ContainsKey("humidity") && ((JValue)stateObj["humidity"]).Value != null)
                                                {
                                                    double humidity = Convert.ToDouble(stateObj["humidity"]);
                                                    SharedProperty cHumidity = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_Humidity", -1, -1));
                                                    if (cHumidity != null)
                                                    {
                                                        cHumidity.SendValue(humidity);
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // CLIPOpenClose matches OpenClose except for the suffix.
                                        case SensorTypes.CLIPOpenClose:
                                            {
                                                if (stateObj.ContainsKey("open") && ((JValue)stateObj["open"]).Value != null)
                                                {
                                                    bool open = Convert.ToBoolean(stateObj["open"]);
                                                    SharedProperty cOpen = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_OpenClose", -1, -1));
                                                    if (cOpen != null)
                                                    {
                                                        cOpen.SendValue(new DataPointBooleanValue(open));
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // CLIPPresence matches Presence except for the suffix.
                                        case SensorTypes.CLIPPresence:
                                            {
                                                if (stateObj.ContainsKey("presence") && ((JValue)stateObj["presence"]).Value != null)
                                                {
                                                    bool presence = Convert.ToBoolean(stateObj["presence"]);
                                                    SharedProperty cPresence = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_Presence", -1, -1));
                                                    if (cPresence != null)
                                                    {
                                                        cPresence.SendValue(new DataPointBooleanValue(presence));
                                                    }
                                                }                                                
                                                break;
                                            }
                                        // CLIPSwitch differs from the other switch types: the raw
                                        // button code is sent as an int to a property, and
                                        // HandleSwitchEvent is not called.
                                        case SensorTypes.CLIPSwitch:
                                            {                                                
                                                if (stateObj.ContainsKey("buttonevent") && ((JValue)stateObj["buttonevent"]).Value != null)
                                                {
                                                    int buttonEvent = Convert.ToInt32(stateObj["buttonevent"]);
                                                    SharedProperty cButtonEvent = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_ButtonEvent", -1, -1));
                                                    if (cButtonEvent != null)
                                                    {
                                                        cButtonEvent.SendValue(buttonEvent);
                                                    }
                                                }
                                                break;
                                            }
                                        // CLIPTemperature matches Temperature except for the
                                        // suffix.
                                        case SensorTypes.CLIPTemperature:
                                            {
                                                if (stateObj.ContainsKey("temperature") && ((JValue)stateObj["temperature"]).Value != null)
                                                {
                                                    double temperature = Convert.ToDouble(stateObj["temperature"]);
                                                    SharedProperty cTemperature = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSensorSpName(ep2, "SpNameSuffixSensorCLIP_Temperature", -1, -1));
                                                    if (cTemperature != null)
                                                    {
                                                        cTemperature.SendValue(temperature);
                                                    }
                                                }
                                                break;
                                            }
                                        // Any other SensorType publishes nothing but still falls
                                        // through to the LastChange assignment below.
                                        default:
                                            {
                                                break;
                                            }
                                    }
                                }
                                // This assignment runs for every timestamp other than MinValue
                                // that reaches this block, whether or not the freshness check
                                // above let the switch run. It is not reached when a conversion
                                // threw inside the switch.
                                ep2.LastChange = lastUpdatedDateTime;
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                // Only the exception message is logged, without the sensor number or stack trace.
                // The method then returns normally to its caller.
                SimpleTrace.Error("ZigBeeLigthLink - SensorStatusReceived Exception: " + e.Message);
            }
        }
    }
}
