/*
 * Deactivates the speed limit and clears the speed-limit PIN, both using the PIN stored in
 * _Property_ValetPin. After the _DriverActivated guard and the vehicle lookup, each handler checks
 * that the PIN is set before calling _tesla. An empty or null PIN is logged and no request is
 * made, and the result is always reported afterwards.
 */
using Sydefen.ComponentUtils.Tesla;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Runtime.CompilerServices;
using System;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    partial class TeslaComponent
    {
        /// <summary>
        /// Event handler for SPeed Limit Deactivate 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Deactivate the speed limit clearing PIN.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_SpeedLimitDeactivate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // No request and no report while the driver is not activated.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                // The PIN is checked only once a vehicle has been found, so a missing vehicle
                // produces no PIN message.
                if (vehicle != null)
                {
                    // Null and empty strings both count as no PIN; only a non-empty value is sent.
                    if (string.IsNullOrEmpty(_Property_ValetPin))
                    {
                        PrintMessageToDebugSp($"SPHandler_SpeedLimitDeactivate Error: PIN not defined.", false);
                    }
                    else
                    {
                        // The stored PIN is sent, not the event value, which is not read.
                        isOk = _tesla.SpeedLimitDeactivate(vehicle.VehicleId, _Property_ValetPin, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SpeedLimitDeactivate Exception: " + ex.Message, true);
            }

            // After a missing PIN the report still runs, with isOk false and a null response.
            PrintCommandResult("SPHandler_SpeedLimitDeactivate()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Speed Limit Clear Pin 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Clears the PIN of PINs being used for valet mode and speed limit mode. Requires the password.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_SpeedLimitClearPin(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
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
                    // Same PIN rule as deactivation: null or empty blocks the call.
                    if (string.IsNullOrEmpty(_Property_ValetPin))
                    {
                        PrintMessageToDebugSp($"SPHandler_SpeedLimitClearPin Error: PIN not defined.", false);
                    }
                    else
                    {
                        // Clearing uses the same stored PIN as deactivation.
                        isOk = _tesla.SpeedLimitClearPin(vehicle.VehicleId, _Property_ValetPin, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_SpeedLimitClearPin Exception: " + ex.Message, true);
            }

            // Reported in every case past the guard.
            PrintCommandResult("SPHandler_SpeedLimitClearPin()", isOk, jsonTaskResponse, errorMessage);
        }
    }
}
