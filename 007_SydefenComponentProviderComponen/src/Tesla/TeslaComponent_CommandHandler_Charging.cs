/*
 * Maps charging and climate events onto vehicle commands. The charge limit can be set to standard,
 * to maximum range or to a number from the event value. The handlers also set one cabin
 * temperature and start or stop charging from a boolean value. Each handler follows the same
 * order: the _DriverActivated guard, an optional type check of the value, the vehicle lookup by
 * shared property name, one _tesla call, and PrintCommandResult with whatever result was gathered.
 * Only the start/stop handler touches shared state beyond the call: it starts
 * _TimerDelaydUpdateRequest.
 */
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Runtime.CompilerServices;
using System;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    partial class TeslaComponent
    {
        /// <summary>
        /// Event handler for Set Charge Limit To Std 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Set the daily charge limit to the standard level of 90%.",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_SetChargeLimitToStd(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Inactive driver: the event is dropped without any report.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            // These defaults are what PrintCommandResult sees when the vehicle is missing or an
            // exception is thrown.
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // The event value is not read; the standard limit is chosen by the API method
                    // alone.
                    isPublished = _tesla.SetChargeLimitToStandard(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SetChargeLimitToStd Exception: " + ex.Message, true);
            }

            // The report label is the short command name rather than the handler name.
            PrintCommandResult("SetChargeLimitToStd()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Set Charge Limit To Max
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Set the daily charge limit to the maximum value for your rated range.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_SetChargeLimitToMax(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // As with the standard limit, the value is ignored and only the vehicle id is
                    // sent.
                    isPublished = _tesla.SetChargeLimitToMaxRange(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SetChargeLimitToMax Exception: " + ex.Message, true);
            }

            PrintCommandResult("SetChargeLimitToMax()", isPublished, jsonTaskResponse, errorMessage);
        }


        /// <summary>
        /// Event handler for Set Charge Limit To Value 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Set the daily charge limit to a % value between 50 and 100.",
            StyleName = StyleNameSetNumericAndButton)]
        private void SPHandler_SetChargeLimitToValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                // A non-numeric value skips the whole command, but the report below still runs
                // with isPublished false.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // If the converted value is a double, Convert.ToUInt16 rounds it, e.g. 80.6
                    // becomes 81. A negative value or one above 65535 throws OverflowException,
                    // which the catch logs.
                    ushort chargeLimit = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    // The value is converted before the vehicle is looked up, so a conversion
                    // failure stops the handler before any lookup.
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // The converted number is passed on as is; this handler does no range
                        // check of its own.
                        isPublished = _tesla.SetChargeLimitToValue(vehicle.VehicleId, chargeLimit, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SetChargeLimitToValue Exception: " + ex.Message, true);
            }

            PrintCommandResult("SetChargeLimitToValue()", isPublished, jsonTaskResponse, errorMessage);
        }


        /// <summary>
        /// Event handler for Set Temperature 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Sets the driver's and passenger temperature.",
            StyleName = StyleNameSetNumericAndButton)]
        private void SPHandler_SetTemperature(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The value is converted to float, e.g. 21.5 stays 21.5, and is used for both
                    // sides below.
                    float temperature = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // Same temperature for driver and passenger side
                        isPublished = _tesla.SetTemperature(vehicle.VehicleId, temperature, temperature, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SetTemperature Exception: " + ex.Message, true);
            }

            PrintCommandResult("SetTemperature()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Start Stop Charging 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Starts or stops charging depending on the provided value.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_StartStopCharging(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Guard as in the other handlers: no command and no report while the driver is not
            // activated.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                // Only boolean values lead to a command; any other value goes straight to the
                // report with isPublished false.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool doStartCharging = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));

                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // True calls StartCharging and false calls StopCharging; both fill the
                        // same result holders.
                        if (doStartCharging)
                        {
                            isPublished = _tesla.StartCharging(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                        }
                        else
                        {
                            isPublished = _tesla.StopCharging(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                        }

                        // The delayed-update timer is started after either command once a vehicle
                        // was found, whatever the call returned.
                        _TimerDelaydUpdateRequest.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here can come before or after the timer start, depending on which
                // step threw.
                PrintMessageToDebugSp("SPHandler_StartStopCharging Exception: " + ex.Message, true);
            }

            PrintCommandResult("StartStopCharging()", isPublished, jsonTaskResponse, errorMessage);
        }
    }
}
