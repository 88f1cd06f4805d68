/*
 * Connects the component to the vehicle service and turns the service's replies into shared
 * property values. InitTesla loads the persisted connection, builds a new _tesla wrapper, stores
 * the token that sign-in returns, starts the background update thread once and builds a one-shot 5
 * s timer. The two SPHandler methods run when a shared property is written: each finds the vehicle
 * from that property's name and sends a command through _tesla, and the HVAC handler then starts
 * the timer, whose Elapsed handler raises _ManualUpdateRequested. RequestStaticStates asks _tesla
 * for each vehicle's configuration and writes every field to the matching per-vehicle shared
 * property. Messages go to the debug property through PrintMessageToDebugSp.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.Tesla;
using Sydefen.ComponentUtils.Tesla.JSON;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Tesla;
using Sydefen.Utils.Conversion;
using System;
using System.Threading;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        #region Shared Properties handler
        /// <summary>
        /// HVAC command handler. The written value must pass as a boolean: true calls
        /// AirConditionStart and false calls AirConditionStop, for the vehicle whose id is found
        /// from the shared property's name. The outcome is reported once, through
        /// PrintCommandResult at the end.
        /// </summary>
        private void SPHandler_StartStopHVAC(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // While the driver is not activated, the write is dropped without any report, not even
            // through PrintCommandResult.
            if (!_DriverActivated)
            {
                return;
            }

            // These defaults mean "nothing sent". If the value is not boolean, no vehicle matches,
            // or a call throws, PrintCommandResult gets false and a null response object.
            bool function_response = false;
            JsonTaskResponse responseObject = null;
            string response = "";
            string requestsJSON = "";
            try
            {
                // A value that fails IsBoolean sends no command; only the final failed-result
                // report shows that the write happened.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // The value is converted in two steps. The converter first brings the shared
                    // property value into a .NET boolean form, then Convert.ToBoolean makes it a
                    // bool. A false value therefore picks AirConditionStop.
                    bool startStop = System.Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));

                    // The vehicle is found from the shared property's name, so each vehicle has
                    // its own HVAC property. A name that matches no vehicle gives null, and no
                    // command is sent.
                    var vehicle = GetVehicleFromSpName(sharedProperty.Name);
                    if (vehicle != null)
                    {
                        if (startStop)
                        {
                            function_response = _tesla.AirConditionStart(vehicle.VehicleId, out responseObject, out response, out requestsJSON);
                        }
                        else
                        {
                            function_response = _tesla.AirConditionStop(vehicle.VehicleId, out responseObject, out response, out requestsJSON);
                        }

                        // Started only after a command was sent, whether or not it succeeded.
                        // About 5000 ms later the Elapsed handler raises _ManualUpdateRequested,
                        // so the changed climate state gets fetched. This is the timer built by
                        // the last successful InitTesla.
                        _TimerDelaydUpdateRequest.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the conversion or the wrapper call go to the debug property and
                // also, because traceLog is true, to the error trace. Reporting then continues
                // below.
                PrintMessageToDebugSp("SPHandler_StartStopHVAC Exception: " + ex.Message, true);
            }

            // Runs even after an exception, with whatever values the locals hold at that point.
            PrintCommandResult("StartStopHVAC()", function_response, responseObject, requestsJSON);
        }
        /// <summary>
        /// Wake-up handler. The written value itself is never read, so any write to the property
        /// wakes the vehicle its name maps to. Unlike the HVAC handler, it does not start the
        /// delayed-update timer.
        /// </summary>
        private void SPHandler_Wakeup(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Same guard as the HVAC handler: while the driver is inactive, the request is dropped
            // without a report.
            if (!_DriverActivated)
            {
                return;
            }

            bool function_response = false;
            JsonTaskResponse responseObject = null;
            string response = "";
            string requestsJSON = "";
            try
            {
                // Same name lookup as in the HVAC handler. No match means no call, and a failed
                // result is reported below.
                var vehicle = GetVehicleFromSpName(sharedProperty.Name);
                if (vehicle != null)
                {
                    function_response = _tesla.WakeupCar(vehicle.VehicleId, out responseObject, out response, out requestsJSON);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_Wakeup Exception: " + ex.Message, true);
            }

            PrintCommandResult("SWakeup()", function_response, responseObject, requestsJSON);
        }

        
        #endregion //Shared Properties handler


        #region Accessing Tesla Service

        /// <summary>
        /// Builds or rebuilds the service connection. Any previous wrapper is closed, the persisted
        /// connection settings replace the current ones when present, and a new wrapper signs in.
        /// It can be called more than once: the update thread is created only on the first
        /// successful call, while the timer is rebuilt on every successful call.
        /// </summary>
        private void InitTesla()
        {
            
            Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + base.Name);
            // TickCount is in milliseconds and serves only to log the duration. For example, a
            // start of 10000 and an end of 10420 logs "420ms".
            int startTick = Environment.TickCount;

            // Reset at the start so that a stop request from an earlier run does not carry over
            // into this one.
            _StopRequested = false;

            try
            {
                // The previous wrapper is closed before its reference is overwritten by the new
                // one below.
                if (_tesla != null)
                {
                    _tesla.Close();
                }

                // Loading happens before the wrapper is built, so the wrapper gets the stored
                // connection, including a token saved by an earlier successful init.
                RuntimeValuesLoad();

                // The wrapper is built from whatever _Property_Connection holds after
                // RuntimeValuesLoad.
                _tesla = new TeslaWrapper(_Property_Connection);

                string valueOut;
                string errorOut;
                // On success valueOut carries the access token. On failure errorOut carries the
                // reason, and none of the steps below run: no token is stored, no thread is
                // started, and no timer is built.
                if (_tesla.Init(out valueOut, out errorOut))
                {
                    // Clears the token-refresh-failed indicator after a good sign-in. The ?. skips
                    // this when that output property was not created.
                    _spOutTokenRefreshFailed?.SendValue(false);

                    //Store token;
                    _Property_Connection.AccessToken = valueOut;
                    // The token is persisted at once under the same key RuntimeValuesLoad reads,
                    // so the next InitTesla starts with it.
                    RuntimeValuesStore();

                    // The null check keeps a single update thread across re-inits. Later
                    // successful calls reuse the running thread.
                    if (_UpdateThread == null)
                    {
                        _StopRequested = false;
                        _UpdateThread = new Thread(new ThreadStart(UpdateThreadFunction));
                        // ThreadPriority.Lowest lets the scheduler prefer the component's other
                        // threads over this polling loop.
                        _UpdateThread.Priority = ThreadPriority.Lowest;
                        _UpdateThread.Start();
                    }

                    // A new timer is built on every successful sign-in and the old one is
                    // disposed first; a countdown still running on it is dropped, as a full
                    // refresh is requested below anyway.
                    if (_TimerDelaydUpdateRequest != null)
                    {
                        _TimerDelaydUpdateRequest.Dispose();
                    }
                    _TimerDelaydUpdateRequest = new System.Timers.Timer();
                    _TimerDelaydUpdateRequest.Elapsed += _TimerDelaydUpdateRequest_Elapsed;
                    // 5000 ms delay. AutoReset stays at its default of true, which is why the
                    // Elapsed handler stops the timer itself.
                    _TimerDelaydUpdateRequest.Interval = 5000;
    

                    

                    PrintMessageToDebugSp("Init done.", false);
                    // Asks for a full refresh right after sign-in. The timer's Elapsed handler
                    // raises the same flag.
                    _ManualUpdateRequested = true;
                }
                else
                {
                    // A failed sign-in is reported only on the debug property, not in the trace
                    // log.
                    PrintMessageToDebugSp("Error initializing component. Error = " + errorOut, false);
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions go to both the debug property and the error trace, the
                // latter with the component name.
                PrintMessageToDebugSp("Init() Exception: " + ex.Message, false);
                Sydefen.Definitions.SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + ex.Message);
            }

            // Logged on both the success and the failure path, so each init leaves a timing entry.
            Sydefen.Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", base.Name, Environment.TickCount - startTick));
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. Stopping first makes each Start() fire only once;
        /// with the default AutoReset it would otherwise repeat every 5 s. It then raises the same
        /// refresh flag that InitTesla sets.
        /// </summary>
        private void _TimerDelaydUpdateRequest_Elapsed(object sender, ElapsedEventArgs e)
        {
            _TimerDelaydUpdateRequest.Stop();

            _ManualUpdateRequested = true;
        }

        /// <summary>
        /// Persists the whole _Property_Connection under the key "Connection", the key that
        /// RuntimeValuesLoad reads.
        /// </summary>
        private void RuntimeValuesStore()
        {
            ConfigValuesStore("Connection", _Property_Connection);
        }

        /// <summary>
        /// Leaves the current _Property_Connection in place unless a stored value of the right type
        /// exists.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            var valueConnection = ConfigValuesLoad("Connection");
            // The type check is exact. Null, any other type, and even a subclass of
            // TeslaConnection are ignored, and the current connection is kept.
            if (valueConnection != null && valueConnection.GetType() == typeof(TeslaConnection))
            {
                _Property_Connection = valueConnection as TeslaConnection;
            }

        }

        #endregion //Accessing Tesla Service

        /// <summary>
        /// Sends the text to the debug property when that property exists. With traceLog true it
        /// also writes an error-level trace entry prefixed "Tesla: ", whatever the message says.
        /// That is why callers pass false for routine notes like "Init done.".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string strMessage = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(strMessage);
            }
            if (traceLog)
            {
                Sydefen.Definitions.SimpleTrace.Error("Tesla: " + message);
            }
        }
        /// <summary>
        /// Reads each configured vehicle's configuration and pushes every field to its per-vehicle
        /// shared property. It returns at once while no wrapper exists, which is the case until
        /// InitTesla has run.
        /// </summary>
        private void RequestStaticStates()
        {
            if (_tesla == null)
            {
                return;
            }

             PrintMessageToDebugSp("RequestStaticStates initiated.", false);

            // A single variable is reused for every lookup below and is overwritten by each one.
            Component.Definitions.Communication.SharedProperty sp = null;

            

            // One GetVehicleConfig request per entry in _Property_Vehicles, one after another. A
            // failed request for one vehicle is logged, and the loop moves on to the next vehicle.
            foreach (var vehicle in _Property_Vehicles.Values)
            {
                JsonVehicleConfig vehicleConfig;

                string response;
                string resultText;
                // On success vehicleConfig holds the parsed reply and response the raw text. On
                // failure resultText carries the error.
                if (_tesla.GetVehicleConfig(vehicle.VehicleId, out vehicleConfig, out response, out resultText))
                {
                    // The raw reply is published before any field is handled, so it is visible
                    // even when the parsed config is null.
                    _spOutResponses.SendValue(response);
                    // A null parsed config means no field properties are touched for this vehicle.
                    if (vehicleConfig != null)
                    {
                        //can_accept_navigation_requests[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcan_accept_navigation_requests"));
                        // Every field below follows the same steps. The property name is built
                        // from the vehicle and a suffix, and a property that does not exist is
                        // skipped. A null field sends null, and any other value is converted and
                        // sent. Each field has its own try, so one bad field does not stop the
                        // others.
                        if (sp != null)
                        {
                            // The try covers both reading vehicleConfig.response and the
                            // conversion. So a null response object also ends in the catch, once
                            // for each field.
                            try
                            {
                                if (vehicleConfig.response.can_accept_navigation_requests != null)
                                {
                                    // Convert.ToBoolean throws on a value it cannot read as a
                                    // boolean, such as a non-boolean string. The catch below logs
                                    // that, and the property keeps its previous value.
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.can_accept_navigation_requests));
                                }
                                else
                                {
                                    // Sending null lets the property drop a value from an earlier
                                    // request instead of keeping a stale one.
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                // Conversion failures are also written to the error trace
                                // (traceLog true), naming the field.
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting can_accept_navigation_requests", true);
                            }
                        }

                        //can_actuate_trunks[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcan_actuate_trunks"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.can_actuate_trunks != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.can_actuate_trunks));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting can_actuate_trunks", true);
                            }
                        }

                        //car_special_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcar_special_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.car_special_type != null)
                                {
                                    // String-typed properties get Convert.ToString of the value;
                                    // null has already been handled above.
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.car_special_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting car_special_type", true);
                            }
                        }

                        //car_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcar_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.car_type != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.car_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting car_type", true);
                            }
                        }

                        //charge_port_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcharge_port_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.charge_port_type != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.charge_port_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting charge_port_type", true);
                            }
                        }

                        //eu_vehicle[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixeu_vehicle"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.eu_vehicle != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.eu_vehicle));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting eu_vehicle", true);
                            }
                        }

                        //exterior_color[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixexterior_color"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.exterior_color != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.exterior_color));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting exterior_color", true);
                            }
                        }

                        //has_air_suspension[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixhas_air_suspension"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.has_air_suspension != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.has_air_suspension));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting has_air_suspension", true);
                            }
                        }

                        //has_ludicrous_mode[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixhas_ludicrous_mode"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.has_ludicrous_mode != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.has_ludicrous_mode));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting has_ludicrous_mode", true);
                            }
                        }

                        //key_version[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixkey_version"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.key_version != null)
                                {
                                    // Convert.ToByte limits key_version to 0–255 before it is
                                    // wrapped as an 8-bit unsigned data point. For example, 2
                                    // becomes 2, while 256 throws OverflowException, is logged
                                    // below, and leaves the property unchanged.
                                    sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(vehicleConfig.response.key_version)));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting key_version", true);
                            }
                        }

                        //motorized_charge_port[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixmotorized_charge_port"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.motorized_charge_port != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.motorized_charge_port));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting motorized_charge_port", true);
                            }
                        }

                        //plg[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixplg"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.plg != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.plg));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting plg", true);
                            }
                        }

                        //rear_seat_heaters[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrear_seat_heaters"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.rear_seat_heaters != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.rear_seat_heaters));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting rear_seat_heaters", true);
                            }
                        }

                        //rear_seat_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrear_seat_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.rear_seat_type != null)
                                {
                                    // Same byte path as key_version: values outside 0–255 or
                                    // non-numeric values throw and are logged, and the property is
                                    // not updated.
                                    sp.SendValue(new DataPoint8BitUnsignedValue(Convert.ToByte(vehicleConfig.response.rear_seat_type)));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting rear_seat_type", true);
                            }
                        }

                        //righthanddrive[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrighthanddrive"));
                        if (sp != null)
                        {
                            try
                            {
                                // The property with suffix righthanddrive is filled from the reply
                                // field rhd. This is the one field whose suffix differs from its
                                // reply name.
                                if (vehicleConfig.response.rhd != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.rhd));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting righthanddrive", true);
                            }
                        }

                        //roof_color[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixroof_color"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.roof_color != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.roof_color));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting roof_color", true);
                            }
                        }

                        //seat_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixseat_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.seat_type != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.seat_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting seat_type", true);
                            }
                        }

                        //spoiler_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixspoiler_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.spoiler_type != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.spoiler_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting spoiler_type", true);
                            }
                        }

                        //sun_roof_installed[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixsun_roof_installed"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.sun_roof_installed != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.sun_roof_installed));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting sun_roof_installed", true);
                            }
                        }

                        //third_row_seats[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixthird_row_seats"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.third_row_seats != null)
                                {
                                    // third_row_seats is sent as a string, not as a boolean like
                                    // the other seat flags.
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.third_row_seats));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting third_row_seats", true);
                            }
                        }

                        //use_range_badging[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixuse_range_badging"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.use_range_badging != null)
                                {
                                    sp.SendValue(Convert.ToBoolean(vehicleConfig.response.use_range_badging));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting use_range_badging", true);
                            }
                        }

                        //wheel_type[Shared Property]
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixwheel_type"));
                        if (sp != null)
                        {
                            try
                            {
                                if (vehicleConfig.response.wheel_type != null)
                                {
                                    sp.SendValue(Convert.ToString(vehicleConfig.response.wheel_type));
                                }
                                else
                                {
                                    sp.SendValue(null);
                                }
                            }
                            catch
                            {
                                PrintMessageToDebugSp("GetVehicleConfig() Error converting wheel_type", true);
                            }
                        }
                    }
                }
                else
                {
                    // The failure message includes both the error text and the raw reply, so the
                    // cause can be read on the debug property.
                    PrintMessageToDebugSp("GetMobileEnabled() request failed. Error = " + resultText + " \r\nResponse = " + response, false);
                    // Only when the error text contains "vehicle unavailable" is a wake-up hint
                    // added. The vehicle is not woken here; SPHandler_Wakeup is the data point
                    // route for that.
                    if (resultText.Contains("vehicle unavailable"))
                    {
                        PrintMessageToDebugSp("Try to wake up the car using the wake up command from the app or the data point.", false);
                    }
                }

            }
        }

    }
}
