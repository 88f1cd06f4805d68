/*
 * Bridges a DigitalStrom server connection to shared properties (SPs). It polls the server for
 * meter values and turns raw device sensor readings into SP values. SP handlers turn incoming
 * values into DigitalStromRequest objects passed to AddCommandRequest, or they change flags,
 * intervals and timers that other parts of the component read. Most handlers do nothing while
 * _DriverOn is false, and SPHandler_DriverOnOff is the one that sets that flag. The long-running
 * loops use CheckQuitProcessing between server calls, so a stop request, a dropped client or a
 * lost connection ends them early.
 */
namespace Sydefen.ComponentProvider.Components
{
    namespace DigitalStrom
    {
        using System;
        using System.Collections.Generic;
        using System.Linq;
        using System.Xml.Serialization;

        using MBTComWrapper;
        using Sydefen.Component.Definitions.Communication;
        using Sydefen.Ressources;
        using Sydefen.Ressources.LangRes;
        using Sydefen.Definitions;
        using Sydefen.Component.Definitions;
        using Sydefen.Definitions.DigitalStrom;
        using Sydefen.Utils.Conversion;
        using Sydefen.ComponentUtils.DigitalStrom;
        using Sydefen.Utils;
        using Sydefen.Definitions.DataPoint;
        using Sydefen.Component.Definitions.Communication.SharedPropHandling;
        using Sydefen.Component.Definitions.Communication.Interface;
        using System.Threading;
        using System.Threading.Tasks;

        /// <summary>
        /// Provides communication and control of a DigitalStrom M-Server
        /// </summary>
        public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
        {
            /// <summary>
            /// PhysicalMeterReadoutTask: reads the power values of physical meter device
            /// </summary>
            private void PhysicalMeterReadoutTask()
            {
                // Reads energy and consumption for every meter in _Meters and pushes them to that
                // meter's SPs. The outer try/finally makes sure _PhysicalMeterReadoutTaskRunning
                // is cleared on every exit path, including the early return when not connected and
                // any exception.
                try
                {
                    // remark set running flag
                    _PhysicalMeterReadoutTaskRunning = true;
                    
                    // Reused for each SP lookup. It is reassigned before every SendValue, so a
                    // stale value from an earlier meter is never sent.
                    Sydefen.Component.Definitions.Communication.SharedProperty sharedProp = null;

                    // Filled by each Metering_GetLatest call and written to the debug SP after the
                    // call, whether it succeeded or failed.
                    string errorMessage = "";
                    // Output list that Metering_GetLatest replaces on each call. Only element 0 is
                    // ever used.
                    List<MeterGetLatestValue> meterValues = new List<MeterGetLatestValue>();
                    // The server call takes a list of circuit ids. Here it is always rebuilt with
                    // exactly one meter, so each request returns values for a single meter.
                    List<string> circuitList = new List<string>();

                    // Nothing is read unless a client object exists and IsConnected confirms the
                    // link. The finally block still resets the running flag after this return.
                    if ((_DigitalStrom == null) || (!IsConnected("PhysicalMeterReadoutTask")))
                    {
                        PrintToDebugSp("PhysicalMeterReadoutTask(); not connected to server.", true, false);
                        return;
                    }

                    // loop thru all defined meters
                    foreach (string meter in _Meters.Keys)
                    {
                        // Checked before each meter so a stop request, a missing client or a
                        // connection that stays lost past the timeout ends the whole pass. The
                        // remaining meters then wait for the next run.
                        if (CheckQuitProcessing())
                        {
                            break;
                        }

                        // While a request task is busy, this meter is not read at all in this
                        // pass. The loop sleeps 100 ms and moves on to the next key, and the
                        // skipped meter is only read again on a later run.
                        if (_RequestTaskRunning)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {

                            // The per-meter try lets an exception for one meter be traced while
                            // the foreach goes on with the next meter.
                            try
                            {
                                circuitList = new List<string>();
                                circuitList.Add(meter);

                                // read energy
                                PrintToDebugSp("METERING_GET_LATEST_VALUES_ENERGY of meter id " + meter, false, true);

                                // Energy is read first. The null check is repeated because
                                // _DigitalStrom can be cleared by CleanUp on another task while
                                // this loop runs.
                                if ((_DigitalStrom != null) && (_DigitalStrom.Metering_GetLatest(out meterValues, circuitList, MeteringDataTypes.Energy, out errorMessage)))
                                {
                                    // A successful call can still return an empty list. That case
                                    // is only logged and no SP is written.
                                    if (meterValues.Count > 0)
                                    {
                                        // The SP internal name is derived from the key and value
                                        // of _Meters joined by ';' plus the "_Energy" suffix, so
                                        // both parts must match what was used when the SPs were
                                        // created.
                                        sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter + ";" + _Meters[meter], "_Energy"));
                                        if (sharedProp != null)
                                        {
                                            // Energy is rounded to two decimals before sending,
                                            // e.g. 1234.5678 becomes 1234.57.
                                            sharedProp.SendValue(Math.Round(meterValues[0].value, 2));
                                        }
                                    }
                                    else
                                    {
                                        // An empty result leaves the SP at its previous value.
                                        PrintToDebugSp("METERING_GET_LATEST_VALUES_ENERGY of meter id " + meter + " returned without data.", false, true);
                                    }

                                }
                                else
                                {
                                    // A failed call is traced with the server's error text, and
                                    // the loop continues with the consumption read.
                                    SimpleTrace.Error("DigitalStromComponent - PhysicalMeterReadoutTask: Error reading meter energy value - " + errorMessage);
                                }

                                // Logged after every energy read, so errorMessage appears here
                                // even on success.
                                PrintToDebugSp("METERING_GET_LATEST_VALUES_ENERGY of meter id " + meter + " -> " + errorMessage, false, true);

                                // A second quit check between the two server calls. Breaking here
                                // skips the consumption read for this meter and every later meter.
                                if (CheckQuitProcessing())
                                {
                                    break;
                                }

                                // The list is recreated rather than reused, so the consumption
                                // call sees exactly one id even if the previous call changed the
                                // list.
                                circuitList = new List<string>();
                                circuitList.Add(meter);
                                // Consumption (active power) is read the same way as energy, with
                                // the "_Consumption" SP suffix and one-decimal rounding.
                                PrintToDebugSp("METERING_GET_LATEST_VALUES_CONSUMPTION of meter id " + meter, false, true);

                                // read active power
                                if ((_DigitalStrom != null) && (_DigitalStrom.Metering_GetLatest(out meterValues, circuitList, MeteringDataTypes.Consumption, out errorMessage)))
                                {
                                    // As with energy, an empty result is only logged and the SP is
                                    // not touched.
                                    if (meterValues.Count > 0)
                                    {
                                        // Same naming scheme as the energy SP, with the
                                        // "_Consumption" suffix.
                                        sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetMeterSpNameFromMeterId(meter + ";" + _Meters[meter], "_Consumption"));
                                        if (sharedProp != null)
                                        {
                                            // Rounded to one decimal, e.g. 523.46 becomes 523.5.
                                            sharedProp.SendValue(Math.Round(meterValues[0].value, 1));
                                        }
                                    }
                                    else
                                    {
                                        // No data means no SP update for consumption in this pass.
                                        PrintToDebugSp("METERING_GET_LATEST_VALUES_CONSUMPTION of meter id " + meter + " returned without data.", false, true);
                                    }
                                }
                                else
                                {
                                    // The error is traced and the loop goes on with the next
                                    // meter.
                                    SimpleTrace.Error("DigitalStromComponent - PhysicalMeterReadoutTask: Error reading meter power value - " + errorMessage);
                                }

                                // Logged after every consumption read, whatever the outcome.
                                PrintToDebugSp("METERING_GET_LATEST_VALUES_CONSUMPTION  of meter id " + meter + " -> " + errorMessage, false, true);
                            }
                            catch (Exception ex)
                            {
                                // Only the message is traced. The foreach is not interrupted, so
                                // other meters are still read.
                                SimpleTrace.Error("digitalStrom - PhysicalMeterReadoutTask() Exception: " + ex.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures outside the per-meter block, such as in the connection
                    // check or the iteration over _Meters, and reports them on the debug SP
                    // instead of the trace.
                    PrintToDebugSp("Exception in PhysicalMeterReadoutTask: " + ex.Message, true, false);
                }
                finally
                {
                    // remark reset running flag
                    _PhysicalMeterReadoutTaskRunning = false;
                }
            }

            /// <summary>
            /// UpdateSensorSpsForDevice: updates the sensor SPs for a device
            /// </summary>
            /// <param name="deviceDsuid"></param>
            /// <param name="sensorIndex"></param>
            /// <param name="sensorValueDs"></param>
            /// <param name="sensorValue"></param>
            private void UpdateSensorSpsForDevice(string deviceDsuid, int sensorIndex, int sensorValueDs, double sensorValue)
            {                
                // Pushes one sensor reading to the SPs of every channel whose DeviceDSUID matches.
                // Several channels of the same device all receive the value. sensorValueDs is the
                // raw server value and sensorValue is a second reading that is passed through
                // unconverted.
                Component.Definitions.Communication.SharedProperty sharedProp = null;
                
                // With the driver off, incoming sensor values are dropped entirely.
                if (!_DriverOn)
                {
                    return;
                }

                // loop through all channels
                foreach (var value in _Property_Channels.Values)
                {
                    // Every channel is scanned and none is skipped after the first match, so a
                    // device exposed by several channels updates all of them.
                    if (value.DeviceDSUID == deviceDsuid)
                    {
                        // remark convert sensor value
                        DeviceSensorTypes sensorType = DeviceSensorTypes.NotUsed;
                        // The channel's SensorTypes list maps each sensor index to a type byte. An
                        // index beyond the list leaves the type NotUsed, which later passes the
                        // value through unchanged.
                        if (sensorIndex < value.SensorTypes.Count)
                        {
                            // The type byte at this index selects the conversion formula used
                            // below.
                            byte type = value.SensorTypes[sensorIndex];
                            // Only byte values that are defined members of DeviceSensorTypes are
                            // accepted. Any other byte also falls back to NotUsed.
                            if (Enum.IsDefined(typeof(DeviceSensorTypes), (int)type))
                            {
                                // Cast is safe here because IsDefined has just confirmed the
                                // value.
                                sensorType = (DeviceSensorTypes)type;
                            }
                        }

                        // The raw integer is widened to double. Without conversion enabled, the
                        // SPs receive the raw server units.
                        double convertedValue = sensorValueDs;
                        // _Property_ConvertSensorValues switches on the formula table. Example:
                        // type Energy and raw 12345 gives 123.45.
                        if (_Property_ConvertSensorValues)
                        {
                            // Uses the type found above. A NotUsed type leaves the value
                            // unchanged.
                            convertedValue = ConvertSensorValue(sensorType, sensorValueDs);
                        }                        

                        // remark sensor updates
                        sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(value, "_Sensor_" + sensorIndex.ToString()));
                        // A missing SP is simply skipped, so channels without this sensor index
                        // are not an error.
                        if (sharedProp != null)
                        {
                            // Sent as a 4-octet float, so the double is narrowed to single
                            // precision, which keeps about seven significant digits.
                            sharedProp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(convertedValue)));
                        }

                        // The alternative SP for the same index carries the second reading,
                        // sensorValue, untouched by the conversion.
                        sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(value, "_SensorAlternative_" + sensorIndex.ToString()));
                        // As above, the alternative SP is optional.
                        if (sharedProp != null)
                        {
                            // Also narrowed to single precision.
                            sharedProp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(sensorValue)));
                        }

                        // remark special devices
                        if (sensorType == DeviceSensorTypes.Power)
                        {
                            // Power sensors additionally feed a dedicated "_Power[W]" SP with the
                            // same converted value as "_Sensor_N".
                            sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(value, "_Power[W]"));
                            // Only channels that own this SP are updated.
                            if (sharedProp != null)
                            {
                                // The same float as the generic sensor SP.
                                sharedProp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(convertedValue)));
                            }
                        }
                        else if (sensorType == DeviceSensorTypes.Energy)
                        {
                            // Energy sensors also feed "_Consumption[kWh]". With conversion on,
                            // raw 12345 arrives here as 123.45.
                            sharedProp = SharedProperties.GetSharedPropertyByInternalName(DigitalStromSPNameHelper.GetDeviceSpNameFromChannelName(value, "_Consumption[kWh]"));
                            // Skipped when the channel has no such SP.
                            if (sharedProp != null)
                            {
                                // Only types Power and Energy have these extra SPs. Every other
                                // type writes only the two generic sensor SPs.
                                sharedProp.SendValue(new DataPoint4OctetFloatValue(Convert.ToSingle(convertedValue)));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// ConvertSensorValue: converts sensor values according to value type
            /// </summary>
            /// <param name="type"></param>
            /// <param name="sensorValue"></param>
            /// <returns></returns>
            private double ConvertSensorValue(DeviceSensorTypes type, double sensorValue)
            {
                // Maps a raw sensor value to a physical value with a formula chosen by sensor
                // type. Unknown types fall through to default and return the input.
                double convertedValue = 0;

                // Formulas are linear scale-plus-offset or a power of ten. Several types share
                // identical formulas.
                switch(type)
                {
                    // NotUsed is also the fallback chosen by UpdateSensorSpsForDevice when the
                    // type is unknown, so the value is returned as is.
                    case DeviceSensorTypes.NotUsed:
                        convertedValue = sensorValue;
                        break;
                    // Power is already in final units.
                    case DeviceSensorTypes.Power:
                        convertedValue = sensorValue;
                        break;
                    // Current is passed through unscaled.
                    case DeviceSensorTypes.Current:
                        convertedValue = sensorValue;
                        break;
                    // Scaled by 0.01, e.g. 12345 gives 123.45.
                    case DeviceSensorTypes.Energy:
                        convertedValue = (sensorValue * 0.01);
                        break;
                    // Scaled to Kelvin with a 230 offset, then 273.15 is subtracted to get
                    // Celsius. Example: 2400 gives 60 + 230 = 290, minus 273.15 = 16.85.
                    case DeviceSensorTypes.Temperature_indoor:
                        convertedValue = (sensorValue * 0.025 + 230 - 273.15);
                        break;
                    // Same formula as indoor temperature.
                    case DeviceSensorTypes.Temperature_outdoor:
                        convertedValue = (sensorValue * 0.025 + 230 - 273.15);
                        break;
                    // Logarithmic encoding: 10 to the power of value/800. sensorValue is a double,
                    // so the division is not truncated. Example: 1600 gives 10^2 = 100.
                    case DeviceSensorTypes.Luminosity:
                        convertedValue = (Math.Pow(10, sensorValue / 800));
                        break;
                    // Same power-of-ten formula as indoor luminosity.
                    case DeviceSensorTypes.Luminosity_outdoor:
                        convertedValue = (Math.Pow(10, sensorValue / 800));
                        break;
                    // Example: 2000 times 0.025 gives 50.
                    case DeviceSensorTypes.Humidity_indoor:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Same factor as indoor humidity.
                    case DeviceSensorTypes.Humidity_outdoor:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Scale plus offset. Example: 3200 gives 800 + 200 = 1000.
                    case DeviceSensorTypes.Air_pressure:
                        convertedValue = (sensorValue * 0.25 + 200);
                        break;
                    // Example: 400 gives 10.
                    case DeviceSensorTypes.Wind_gust_speed:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Example: 720 times 0.125 gives 90.
                    case DeviceSensorTypes.Wind_gust_direction:
                        convertedValue = (sensorValue * 0.125);
                        break;
                    // Same factor as wind gust speed.
                    case DeviceSensorTypes.Wind_speed:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Same factor as wind gust direction.
                    case DeviceSensorTypes.Wind_direction:
                        convertedValue = (sensorValue * 0.125);
                        break;
                    // Linear 0.025 factor.
                    case DeviceSensorTypes.Precipitation:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Same power-of-ten encoding as luminosity. Example: 2400 gives 10^3 = 1000.
                    case DeviceSensorTypes.CO_2_Concentration:
                        convertedValue = (Math.Pow(10, sensorValue / 800));
                        break;
                    // Same power-of-ten encoding as CO2.
                    case DeviceSensorTypes.CO_Concentration:
                        convertedValue = (Math.Pow(10, sensorValue / 800));
                        break;
                    // Example: 960 times 0.0625 gives 60.
                    case DeviceSensorTypes.Sound_pressure_level:
                        convertedValue = (sensorValue * 0.0625);
                        break;
                    // Same Kelvin-based formula as indoor temperature. Example: 2400 gives 16.85.
                    case DeviceSensorTypes.Setpoint_temperature:
                        convertedValue = (sensorValue * 0.025 + 230 - 273.15);
                        break;
                    // Linear 0.025 factor without offset.
                    case DeviceSensorTypes.Temperature_control_value:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Multiplied by 4, e.g. 250 gives 1000.
                    case DeviceSensorTypes.Current_high_range:
                        convertedValue = (sensorValue * 4);
                        break;
                    // Passed through unscaled.
                    case DeviceSensorTypes.Apparent_power:
                        convertedValue = sensorValue;
                        break;
                    // Uses a 0.1 factor instead of 0.025, with the same 230 offset and Kelvin
                    // shift. Example: 600 gives 60 + 230 - 273.15 = 16.85.
                    case DeviceSensorTypes.Temperature:
                        convertedValue = (sensorValue * 0.1 + 230 - 273.15);
                        break;
                    // Same power-of-ten encoding as luminosity.
                    case DeviceSensorTypes.Brightness:
                        convertedValue = (Math.Pow(10, sensorValue / 800));
                        break;
                    // Same 0.025 factor as the other humidity types.
                    case DeviceSensorTypes.Humidity:
                        convertedValue = (sensorValue * 0.025);
                        break;
                    // Same 0.01 factor as Energy.
                    case DeviceSensorTypes.Power_consumption:
                        convertedValue = (sensorValue * 0.01);
                        break;
                    // A factor of 1, so the value is unchanged.
                    case DeviceSensorTypes.Water:
                        convertedValue = (sensorValue * 1);
                        break;
                    // Same 0.01 factor as Energy.
                    case DeviceSensorTypes.Energy_consumption:
                        convertedValue = (sensorValue * 0.01);
                        break;
                    // Enum members without a case, or undefined values, are returned unchanged.
                    default:
                        convertedValue = sensorValue;
                        break;
                }

                // The result is a double. Callers narrow it to float when sending.
                return convertedValue;
            }

            /// <summary>
            /// checks the halt conditions for delay or request loop and waits for the timeout if the connection is lost.
            /// </summary>
            /// <returns></returns>
            private bool CheckQuitProcessing()
            {
                // Quit immediately when a stop was requested or the client object is gone. No wait
                // happens in either case.
                bool quit = (_StopRequested || (_DigitalStrom == null));

                // While still running but disconnected, the caller is blocked to give reconnect
                // logic a chance before giving up.
                if (!quit && !_Connected)
                {
                    // wait some time
                    int tickNow = Environment.TickCount;

                    // This loop checks only elapsed time, not _Connected, so it always waits the
                    // full _Property_Timeout even if the connection returns sooner.
                    while (!TimeFunctions.IsTimeoutEllapsed(tickNow, _Property_Timeout))
                    {
                        // Polls in 100 ms steps, which blocks the calling thread for the whole
                        // wait.
                        Thread.Sleep(100);
                    }

                    // The connection state is checked once after the wait. A reconnect within the
                    // timeout lets the caller continue.
                    if (!_Connected)
                    {
                        // Still disconnected after the timeout, so the caller is told to stop its
                        // loop.
                        quit = true;
                    }
                }

                // true means the caller should break out of its processing loop.
                return quit;
            }

            #region Shared Prop handler
            /// <summary>
            /// SPHandler_AppartmentSaveScene: SP Handler for triggering scene save in apartment level
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_AppartmentSaveScene(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Ignored while the driver is off, so no request is built.
                if (!_DriverOn)
                {
                    return;
                }

                // Non-numeric values are silently ignored.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The scene number is converted to a byte. Values outside 0..255 make
                    // Convert.ToByte throw, and the catch below traces them.
                    byte scene = 0;
                    // Guards the conversion and request building. Any failure is reported as a
                    // scene number error.
                    try
                    {
                        // Converts through the library's numeric type, then to byte. Fractional
                        // input is rounded by Convert.ToByte.
                        scene = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (scene >= 0)
                        {
                            // The request is handed to AddCommandRequest instead of calling the
                            // server from this handler.
                            DigitalStromRequest request = new DigitalStromRequest();
                            request.requestType = DigitalStromRequestTypes.APPARTMENT_SAVE_SCENE;
                            // The scene id applies to the whole apartment unless a group id is set
                            // below.
                            request.SceneId = scene;
                            
                            // check group scene
                            if (sharedProperty.Name.Contains("#Groups#"))
                            {
                                // get group id
                                string name = sharedProperty.Name;
                                // For group SPs the group number is the text inside the last
                                // parentheses of the SP name. Example: a name ending
                                // "#Groups#Light (1)" gives GroupId 1.
                                int idx1 = name.LastIndexOf("(");
                                int idx2 = name.LastIndexOf(")");

                                // Both parentheses must be present at a position above 0.
                                // Otherwise GroupId keeps its default.
                                if ((idx1 > 0) && (idx2 > 0))
                                {
                                    // Takes the text strictly between '(' and ')'.
                                    string group = name.Substring(idx1 + 1, idx2 - idx1 - 1);
                                    // The return value is ignored. A non-numeric group text makes
                                    // TryParse store 0 in GroupId.
                                    Int32.TryParse(group, out request.GroupId);
                                }
                            }

                            // Sent whether or not a group id was found.
                            AddCommandRequest(request);
                        }
                    }
                    catch (Exception)
                    {
                        // Exception details are not logged, only a fixed message.
                        SimpleTrace.Error("DigitalStromComponent - SPHandler_AppartmentSaveScene: Error Converting scene number");
                    }
                }
            }

            /// <summary>
            /// SPHandler_DebugVerbose: Debug
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_DebugVerbose(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Works even when the driver is off, so verbose logging can be enabled before
                // connecting.
                try
                {
                    // Non-boolean values are ignored.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // The flag is set on the client if it exists and always on the component.
                        bool state = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        if (_DigitalStrom != null)
                        {
                            // Only the current client is updated. A client created later must pick
                            // up _Verbose elsewhere.
                            _DigitalStrom.VerboseDebug = state;
                        }

                        // Stored on the component even when no client exists yet.
                        _Verbose = state;
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is traced.
                    SimpleTrace.Error("DigitalStromComponent SPHandler_DebugVerbose() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_UserDefinedStatesValue: SP Handler for setting state of user defined states
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_UserDefinedStatesValue(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off.
                if (!_DriverOn)
                {
                    return;
                }

                // Only boolean values map to a state, so other types are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // The state id is the text inside the last parentheses of the SP name.
                    // Example: "X#Alarm (12)" gives "12".
                    string id = "";
                    string prop = sharedProperty.Name;

                    // Names without both parentheses are ignored.
                    if (prop.Contains("(") && prop.Contains(")"))
                    {
                        int idx1 = prop.LastIndexOf("(");
                        int idx2 = prop.LastIndexOf(")");
                        // Extracts the text between the last '(' and the last ')'.
                        id = prop.Substring(idx1 + 1, idx2 - idx1 - 1);

                        // Builds a user-defined state change for the server.
                        DigitalStromRequest request = new DigitalStromRequest();
                        request.requestType = DigitalStromRequestTypes.UserDefinedState_Set;
                        request.actionOrStateId = id;
                        // Every state set from this handler is sent with this fixed owner string.
                        request.stateOwner = "system-addon-user-defined-states";

                        // true maps to "active" and false to "inactive".
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            request.stateSetString = "active";
                        }
                        else
                        {
                            request.stateSetString = "inactive";
                        }

                        // Handed to AddCommandRequest like the other SP commands.
                        AddCommandRequest(request);
                    }
                }
            }

            /// <summary>
            /// SPHandler_UserDefinedActionTrigger: SP Handler to trigger a user defined action
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_UserDefinedActionTrigger(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off. The SP value itself is never read, so any write
                // triggers the action.
                if (!_DriverOn)
                {
                    return;
                }

                // Both id and name come from the SP name, in the form "prefix#name (id)".
                string id = "";
                string name = "";
                string prop = sharedProperty.Name;

                // Names without parentheses are ignored.
                if (prop.Contains("(") && prop.Contains(")"))
                {
                    // '(' is searched from the end and '#' from the start, so '#' inside the
                    // action name does not shift the split.
                    int idx1 = prop.LastIndexOf("(");
                    int idx2 = prop.IndexOf("#");
                    // The id runs from after the last '(' to one character before the end. This
                    // relies on the name ending with ')'. Example: "A#Leave home (abc)" gives
                    // "abc".
                    id = prop.Substring(idx1 + 1, prop.Length - idx1 - 2);
                    // The name runs from after the first '#' to two characters before '(',
                    // dropping the space. In the same example it gives "Leave home".
                    name = prop.Substring(idx2 + 1, idx1 - idx2 - 2);

                    // Both id and name are passed on in the request.
                    DigitalStromRequest request = new DigitalStromRequest();
                    request.requestType = DigitalStromRequestTypes.UserDefinedAction_Call;
                    request.actionOrStateId = id;
                    request.actionOrStateName = name;

                    // Handed to AddCommandRequest.
                    AddCommandRequest(request);
                }
            }

            /// <summary>
            /// SPHandler_StatesValue: SP for a system states
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_StatesValue(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off.
                if (!_DriverOn)
                {
                    return;
                }

                // A null value has no string form to send, so it is dropped.
                if (value == null)
                {
                    return;
                }

                // The state id is everything after the first '#' of the SP name. Without a '#',
                // IndexOf returns -1 and the whole name is used.
                string id = "";

                // get name
                string prop = sharedProperty.Name;
                int propLength = prop.Length;
                int idx1 = prop.IndexOf("#");
                // Takes the tail of the name, so later '#' characters stay part of the id.
                id = prop.Substring(idx1 + 1, propLength - idx1 - 1);

                DigitalStromRequest request = new DigitalStromRequest();
                request.requestType = DigitalStromRequestTypes.SystemState_Set;
                request.actionOrStateId = id;
                // Any value type is accepted and sent as its ToString() text.
                request.stateSetString = value.ToString();

                // Handed to AddCommandRequest.
                AddCommandRequest(request);
            }

            /// <summary>
            /// SPHandler_AppartmentUndoScene: SP Handler for triggering scene undo in apartment level
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_AppartmentUndoScene(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Same flow as the save-scene handler, with the undo request type.
                if (!_DriverOn)
                {
                    return;
                }

                // Non-numeric values are ignored.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Values outside 0..255 throw in Convert.ToByte and are traced by the catch.
                    byte scene = 0;
                    // Guards conversion and request building.
                    try
                    {
                        // Converted through the library numeric type first.
                        scene = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (scene >= 0)
                        {
                            // Undo request for the given scene.
                            DigitalStromRequest request = new DigitalStromRequest();
                            request.requestType = DigitalStromRequestTypes.APPARTMENT_UNDO_SCENE;
                            // Applies apartment-wide unless a group id is found.
                            request.SceneId = scene;

                            // check group scene
                            if (sharedProperty.Name.Contains("#Groups#"))
                            {
                                // get group id
                                string name = sharedProperty.Name;
                                // Group id from the last parentheses of the name, as in the save
                                // handler.
                                int idx1 = name.LastIndexOf("(");
                                int idx2 = name.LastIndexOf(")");

                                // Both parentheses must be found after position 0.
                                if ((idx1 > 0) && (idx2 > 0))
                                {
                                    // Text between the parentheses.
                                    string group = name.Substring(idx1 + 1, idx2 - idx1 - 1);
                                    // Non-numeric group text leaves GroupId at 0.
                                    Int32.TryParse(group, out request.GroupId);
                                }
                            }

                            // Handed to AddCommandRequest.
                            AddCommandRequest(request);
                        }
                    }
                    catch (Exception)
                    {
                        // Only a fixed message is traced.
                        SimpleTrace.Error("DigitalStromComponent - SPHandler_AppartmentUndoScene: Error Converting scene number");
                    }
                }
            }

            /// <summary>
            /// SPHandler_AppartmentCallScene: SP Handler for triggering scene call in apartment level
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_AppartmentCallScene(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Same flow as save and undo, issuing a call-scene request.
                if (!_DriverOn)
                {
                    return;
                }

                // Non-numeric values are ignored.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Scene numbers above 255 or negative throw and are traced below.
                    byte scene = 0;
                    // Guards conversion and request building.
                    try
                    {
                        // Numeric conversion, then to byte.
                        scene = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (scene >= 0)
                        {
                            // Call-scene request.
                            DigitalStromRequest request = new DigitalStromRequest();
                            request.requestType = DigitalStromRequestTypes.APPARTMENT_CALL_SCENE;
                            // Apartment-wide unless a group id follows.
                            request.SceneId = scene;

                            // check group scene
                            if (sharedProperty.Name.Contains("#Groups#"))
                            {
                                // get group id
                                string name = sharedProperty.Name;
                                // Group id from the last parentheses, e.g. "…#Groups#Light (1)"
                                // gives 1.
                                int idx1 = name.LastIndexOf("(");
                                int idx2 = name.LastIndexOf(")");

                                // Both parentheses must be present after position 0.
                                if ((idx1 > 0) && (idx2 > 0))
                                {
                                    // Text between the parentheses.
                                    string group = name.Substring(idx1 + 1, idx2 - idx1 - 1);
                                    // Failed parse leaves GroupId at 0.
                                    Int32.TryParse(group, out request.GroupId);
                                }
                            }

                            // Handed to AddCommandRequest.
                            AddCommandRequest(request);
                        }
                    }
                    catch (Exception)
                    {
                        // Only a fixed message is traced.
                        SimpleTrace.Error("DigitalStromComponent - SPHandler_AppartmentCallScene: Error Converting scene number");
                    }
                }
            }

            /// <summary>
            /// SPHandler_AppartmentSaveSpecificScene: SP Handler for triggering scene save in apartment level for specific sp
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_AppartmentSaveSpecificScene(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off.
                if (!_DriverOn)
                {
                    return;
                }

                // The scene number comes from the SP name, not the value. The value is a trigger
                // that must be boolean.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // The outer try covers the boolean conversion and the inner one covers parsing
                    // the name.
                    try
                    {
                        // Only true saves the scene. false does nothing.
                        if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        {
                            // get scene number (from the end of the sp name)
                            try
                            {
                                // The last '#' segment of the name is split on spaces and its
                                // second token is the scene. Example: "…#Scene 17" gives 17.
                                string[] splitted = sharedProperty.Name.Split('#');
                                // A last segment without a space leaves one token, so splitted[1]
                                // throws and the inner catch traces it.
                                splitted = splitted[splitted.Length - 1].Split(' ');
                                byte sceneNr = 0;
                                // A token that is not a byte (0..255) is silently ignored.
                                if (Byte.TryParse(splitted[1], out sceneNr))
                                {
                                    DigitalStromRequest request = new DigitalStromRequest();
                                    request.requestType = DigitalStromRequestTypes.APPARTMENT_SAVE_SCENE;
                                    // No group id is set, so this save always applies to the whole
                                    // apartment.
                                    request.SceneId = sceneNr;

                                    // Handed to AddCommandRequest.
                                    AddCommandRequest(request);
                                }

                            }
                            catch (Exception ex)
                            {
                                // Name parsing errors are traced with the message on a new line.
                                SimpleTrace.Error("DigitalStrom SPHandler_AppartmentSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors converting the boolean are traced here.
                        SimpleTrace.Error("DigitalStrom SPHandler_AppartmentSaveSpecificScene Error:" + Environment.NewLine + ex.Message);
                    }
                }
            }

            /// <summary>
            /// SPHandler_AppartmentCallSpecificScene: SP Handler for triggering scene call on apartment level for specific sp
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_AppartmentCallSpecificScene(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off.
                if (!_DriverOn)
                {
                    return;
                }

                // The boolean value chooses call or undo. The scene number comes from the SP name.
                if (SydefenValueChecker.IsBoolean(value))
                {                    
                    // The outer try covers the boolean conversion and the inner one covers name
                    // parsing.
                    try
                    {
                        // true calls the scene and false undoes it, so one SP both switches the
                        // scene on and reverts it.
                        bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // get scene number (from the end of the sp name)
                        try
                        {
                            // Same name format as the specific save handler: the second
                            // space-separated token of the last '#' segment.
                            string[] splitted = sharedProperty.Name.Split('#');
                            // With no space in the last segment, splitted[1] throws and the inner
                            // catch traces it.
                            splitted = splitted[splitted.Length - 1].Split(' ');
                            byte sceneNr = 0;
                            // Tokens outside 0..255 or not numeric are ignored.
                            if (Byte.TryParse(splitted[1], out sceneNr))
                            {
                                // Apartment-wide request. No group id is set.
                                DigitalStromRequest request = new DigitalStromRequest();
                                // Picks the request type from the value.
                                if (on)
                                {
                                    request.requestType = DigitalStromRequestTypes.APPARTMENT_CALL_SCENE;
                                }
                                else
                                {
                                    request.requestType = DigitalStromRequestTypes.APPARTMENT_UNDO_SCENE;
                                }
                                // The same scene id is used for call and undo.
                                request.SceneId = sceneNr;

                                // Handed to AddCommandRequest.
                                AddCommandRequest(request);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Parsing errors are traced.
                            SimpleTrace.Error("DigitalStrom SPHandler_AppartmentCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                        }                        
                    }
                    catch (Exception ex)
                    {
                        // Conversion errors are traced.
                        SimpleTrace.Error("DigitalStrom SPHandler_AppartmentCallSpecificScene Error:" + Environment.NewLine + ex.Message);
                    }
                }
            }

            /// <summary>
            /// SPHandler_DriverOnOff: drives connection of through EibaerActivities and GUI
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_DriverOnOff(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Starts or stops the whole driver. Only a change of state acts, so writing true
                // while already on, or false while off, does nothing.
                try
                {
                    // Non-boolean values are ignored.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        // Compared with the current _DriverOn to detect the transition.
                        bool driveOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // Off to on.
                        if (driveOn && !_DriverOn)
                        {
                            // Set before the init task starts, so other SP handlers accept input
                            // at once, even before InitDigitalStrom has connected.
                            _DriverOn = true;

                            // remark asynchron calling of Init method
                            Task.Factory.StartNew(() => InitDigitalStrom());
                        }
                        else if (!driveOn && _DriverOn)
                        {
                            // On to off. Cleared first so handlers stop accepting input before
                            // CleanUp runs.
                            _DriverOn = false;
                            // The connection state SP is set to false synchronously, before the
                            // asynchronous cleanup finishes.
                            _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));

                            // remark asynchron calling of cleanup method
                            Task.Factory.StartNew(() => CleanUp());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is traced.
                    SimpleTrace.Error("DigitalStromComponent SPHandler_DriverOnOff() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_ReadUnknownSceneValues: SP for enabling unknown scene values readout
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ReadUnknownSceneValues(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // No driver gate, so this flag can be set while the driver is off. Non-boolean
                // values are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // Stores the flag only. Nothing is read here.
                    _ReadUnknownSceneValues = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }

            /// <summary>
            /// SPHandler_SceneValueUpdateActive: Handler that sets the update of scene values
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_SceneValueUpdateActive(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // No driver gate. The flag is stored and the timer restarted so the change takes
                // effect at once.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // Must be stored before StartSceneValuesUpdateTimer runs, because the restart
                    // uses the new flag.
                    _SceneValueUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Restarts the timer with the current settings.
                    StartSceneValuesUpdateTimer();
                }
            }

            /// <summary>
            /// SPHandler_SceneValueUpdateTime: Handler that sets the update time for scene values
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_SceneValueUpdateTime(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Non-numeric values are ignored.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // ConvertToInt32 returns a nullable. .Value throws when conversion fails, and
                    // the catch reports it on the debug SP.
                    try
                    {
                        // The interval is stored before the timer restart so the timer uses the
                        // new value.
                        _SceneValueUpdateTime = SydefenValueConverter.ConvertToInt32(value).Value;
                        // Restarts the timer with the new interval.
                        StartSceneValuesUpdateTimer();
                    }
                    catch
                    {
                        // The old interval stays in effect on failure.
                        PrintToDebugSp("Error setting the scene value update time to value " + value.ToString(), false, false);
                    }
                }
            }

            /// <summary>
            /// SPHandler_PhysicalMeterReadoutInterval: SP handler for setting the meter readout interval
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_PhysicalMeterReadoutInterval(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // No numeric pre-check here. A non-convertible value is handled only by the catch.
                try
                {
                    // Stored before StartPhysicalMeterValuesUpdateTimer so the restarted timer
                    // uses it.
                    _PhysicalMeterReadoutInterval = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Restarts the meter readout timer.
                    StartPhysicalMeterValuesUpdateTimer();
                }
                catch
                {
                    // On failure the previous interval is kept.
                    PrintToDebugSp("Error setting the physical meter readout interval to value " + value.ToString(), false, false);
                }
            }

            /// <summary>
            /// SPHandler_PhysicalSensorsReadoutInterval: SP handler for setting the sensor readout interval
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_PhysicalSensorsReadoutInterval(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Same pattern as the meter interval handler, for sensor readout.
                try
                {
                    // Stored before the timer restart.
                    _PhysicalSensorReadoutInterval = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Restarts the sensor readout timer.
                    StartPhysicalSensorValuesUpdateTimer();
                }
                catch
                {
                    // The previous interval is kept on failure.
                    PrintToDebugSp("Error setting the physical sensor readout interval to value " + value.ToString(), false, false);
                }
            }

            /// <summary>
            /// SPHandler_PropertyTreeReadoutInterval: SP handler for setting the property tree readout interval
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_PropertyTreeReadoutInterval(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Same pattern, for the property tree readout interval.
                try
                {
                    // Stored before the timer restart.
                    _PropertyTreeReadoutInterval = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Restarts the property tree timer.
                    StartPropertyTreeInfoUpdateTimer();
                }
                catch
                {
                    // The previous interval is kept on failure.
                    PrintToDebugSp("Error setting the property tree readout interval to value " + value.ToString(), false, false);
                }
            }

            /// <summary>
            /// SPHandler_ReadSensorAndMeterValuesFromPropertyTree: SP handler for triggering of property tree readout method
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ReadSensorAndMeterValuesFromPropertyTree(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // The SP value is not examined, so any write while the driver is on triggers a
                // readout.
                if (!_DriverOn)
                {
                    return;
                }

                // Runs on the SP handler's thread. Exceptions are traced instead of propagated.
                try
                {
                    // Reads sensor and meter values from the server's property tree.
                    PropertyTreeReadout();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStromComponent - SPHandler_ReadSensorAndMeterValuesFromPropertyTree() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_ReadSensorValuesFromDevice: SP handler for triggering of physical sensor device readout
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ReadSensorValuesFromDevice(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Any write triggers the readout while the driver is on.
                if (!_DriverOn)
                {
                    return;
                }

                // Exceptions are only traced.
                try
                {
                    // Reads sensors directly from the devices.
                    PhysicalSensorReadout();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStromComponent - SPHandler_ReadSensorValuesFromDevice() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_ReadMeterValuesFromDevice: SP handler for triggering of physical meter device readout
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ReadMeterValuesFromDevice(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Any write triggers the readout while the driver is on.
                if (!_DriverOn)
                {
                    return;
                }

                // Exceptions are only traced.
                try
                {
                    // Reads meter values from the devices.
                    PhysicalMeterReadout();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("DigitalStromComponent - SPHandler_ReadMeterValuesFromDevice() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_ReadAllSensorAndMeterValues: SP handler for triggering of physical sensor and physical meter device readout
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ReadAllSensorAndMeterValues(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Triggers all three readouts in turn, whatever the SP value.
                if (!_DriverOn)
                {
                    return;
                }

                // One try covers all three, so an exception in an earlier readout skips the later
                // ones.
                try
                {
                    // Order: property tree, then physical sensors, then physical meters.
                    PropertyTreeReadout();
                    PhysicalSensorReadout();
                    PhysicalMeterReadout();
                }
                catch (Exception ex)
                {
                    // Only the message is traced.
                    SimpleTrace.Error("DigitalStromComponent - SPHandler_ReadAllSensorAndMeterValues() Exception: " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_UpdateDeviceValues: SP handler for triggering of device value updates
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_UpdateDeviceValues(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Any write triggers a refresh of all device values while the driver is on.
                if (!_DriverOn)
                {
                    return;
                }

                // Exceptions are traced, not propagated.
                try
                {
                    // Refreshes the values of all devices.
                    UpdateAllDeviceValues();
                }
                catch (Exception ex)
                {
                    // Only the message is traced.
                    SimpleTrace.Error("DigitalStromComponent - SPHandler_UpdateDeviceValues Exception:" + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_UpdateSceneNames: SP handler for triggering scene name update
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_UpdateSceneNames(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // The value is not examined, so any write triggers the update.
                if (!_DriverOn)
                {
                    return;
                }

                // Exceptions are traced with a note about the expected trigger type.
                try
                {
                    // Logged before the update so the trigger shows even if the update fails.
                    PrintToDebugSp("SPHandler_UpdateSceneNames() triggered", false, true);
                    // Refreshes scene names.
                    UpdateSceneNames();
                }
                catch (Exception ex)
                {
                    // Traced, not propagated.
                    SimpleTrace.Error("Digitalstrom - SPHandler_UpdateSceneNames: Error trigger value (should be bool) " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_ClearSceneValues: SP handler for clearing of all known scene values
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_ClearSceneValues(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Any write clears the cache while the driver is on.
                if (!_DriverOn)
                {
                    return;
                }

                // Logged before clearing.
                PrintToDebugSp("SPHandler_ClearSceneValues() triggered. Delete all known scene values (will be read again on first usage)", false, true);
                // Removes every cached scene value for all devices.
                _SceneValuesByDevice.Clear();
                // Persists the emptied cache right away, so the cleared state is what
                // RuntimeValuesStore saves.
                RuntimeValuesStore();
            }

            /// <summary>
            /// SPHandler_UpdateSceneValues: SP handler to trigger a scene value update
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_UpdateSceneValues(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Any write triggers a scene value update while the driver is on.
                if (!_DriverOn)
                {
                    return;
                }

                // Exceptions from starting the task are traced.
                try
                {
                    // Logged before the task starts.
                    PrintToDebugSp("SPHandler_UpdateSceneValues() triggered", false, true);
                    // Starts the update task with a null argument.
                    StartUpdateSceneValuesTask(null);
                }
                catch (Exception ex)
                {
                    // Traced, not propagated.
                    SimpleTrace.Error("Digitalstrom - SPHandler_UpdateSceneValues: Error trigger value (should be bool) " + ex.Message);
                }
            }

            /// <summary>
            /// SPHandler_DeviceOnOffChannelReceived: SP handler for On/Off of device channels
            /// </summary>
            /// <param name="value"></param>
            /// <param name="timestamp"></param>
            /// <param name="sharedProperty"></param>
            private void SPHandler_DeviceOnOffChannelReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
            {
                // Dropped while the driver is off.
                if (!_DriverOn)
                {
                    return;
                }

                // The channel key is the SP name up to, but not including, its last '#'. Example:
                // "Dev#Ch#OnOff" gives "Dev#Ch".
                string prop = sharedProperty.Name.Substring(0, sharedProperty.Name.LastIndexOf("#"));
                // Two lookups resolve the SP to a channel: the SP prefix gives a channel name,
                // then _ChannelMap gives the key into _Property_Channels. Unknown names are
                // ignored.
                if(_SpName2ChanellName.ContainsKey(prop))
                {
                    // Channel name stored for this SP prefix.
                    string name = _SpName2ChanellName[prop];
                    // Both maps are checked before indexing, so a stale mapping is skipped rather
                    // than throwing.
                    if (_ChannelMap.ContainsKey(name) && _Property_Channels.Contains(_ChannelMap[name]))
                    {
                        // The channel whose device the command targets.
                        DigitalStromChannel channel = _Property_Channels[_ChannelMap[name]];
                        // A null entry is ignored.
                        if(channel == null)
                        {
                            return;
                        }

                        // Only boolean values turn the device on or off. Other types are ignored.
                        if (SydefenValueChecker.IsBoolean(value))
                        {
                            // Request building is guarded and failures are traced.
                            try
                            {
                                DigitalStromRequest request = new DigitalStromRequest();
                                // The command goes to the channel's device by DSUID, so all
                                // channels of that device are affected.
                                request.DeviceDsuid = channel.DeviceDSUID;

                                // true maps to turn on and false to turn off.
                                if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                                {
                                    request.requestType = DigitalStromRequestTypes.DEVICE_TURN_ON;
                                }
                                else
                                {
                                    request.requestType = DigitalStromRequestTypes.DEVICE_TURN_OFF;
                                }

                                // Handed to AddCommandRequest.
                                AddCommandRequest(request);
                            }
                            catch (Exception ex)
                            {
                                // The message is traced on a new line.
                                SimpleTrace.Error("DigitalStrom SPHandler_DeviceOnOffChannelReceived Error:" + Environment.NewLine + ex.Message);
                            }
                        }

                        
                    }
                }

                
            }
            #endregion            
        }
    }
}
