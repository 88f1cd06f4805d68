/*
 * Schedules or cancels a vehicle software update. The schedule handler reads the event value as a
 * delay in seconds and rejects negative values, while the cancel handler ignores the value. Both
 * use the _DriverActivated guard, the vehicle lookup by shared property name and
 * PrintCommandResult.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Runtime.CompilerServices;
using System;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    partial class TeslaComponent
    {
        /// <summary>
        /// Event handler for Software Update Schedule
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Schedule a vehicle software update",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_SoftwareUpdateSchedule(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            // A non-numeric value sends nothing, but the report at the end still runs with isOk
            // false.
            if (SydefenValueChecker.IsNumeric(value))
            {
                // The conversion may yield null, so the result is kept as a nullable int.
                int? secondsToWait = SydefenValueConverter.ConvertToInt32(value);

                // A lifted comparison with null is false, so a null delay passes this check. For
                // example, -30 is rejected and 600 continues.
                if (secondsToWait < 0)
                {
                    PrintMessageToDebugSp($"Only positive offset values [s] are allowed.", false);
                    // This early return also skips PrintCommandResult, so a rejected value only
                    // produces the debug message.
                    return;
                }

                try
                {
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // Casting a null secondsToWait throws InvalidOperationException here,
                        // which the catch below logs.
                        isOk = _tesla.SwUpdateSchedule(vehicle.VehicleId, (int) secondsToWait, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("SPHandler_SoftwareUpdateSchedule Exception: " + ex.Message, true);
                }
            }

            // Reached for non-numeric values, missing vehicles, exceptions and completed calls.
            PrintCommandResult("SPHandler_SoftwareUpdateSchedule()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Software Update Cancel 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Cancel a vehicle software update",
            StyleName = StyleNameForButton)]
        private void SPHandler_SoftwareUpdateCancel(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same guard as the schedule handler.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // Cancelling needs only the vehicle id.
                    isOk = _tesla.SwUpdateCancel(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SoftwareUpdateCancel Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_SoftwareUpdateCancel()", isOk, jsonTaskResponse, errorMessage);
        }
    }
}
