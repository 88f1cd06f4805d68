/*
 * Turns three button events into autopark requests (forward, reverse and cancel) for the vehicle
 * behind the shared property that raised the event. Each handler returns at once while
 * _DriverActivated is false. Otherwise it finds the vehicle by the property's name and calls
 * _tesla.Autopark with its own AutoparkCommand and the vehicle's last stored position. It then
 * always passes the outcome to PrintCommandResult. Exceptions from the lookup or the call are
 * caught and written to the debug shared property, and the incoming value and timestamp are not
 * read.
 */
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Runtime.CompilerServices;
using System;
using Sydefen.Definitions.Tesla;
using Newtonsoft.Json;
using Sydefen.ComponentUtils.Tesla.JSON;
using Sydefen.ComponentUtils.Tesla;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    partial class TeslaComponent
    {
        /// <summary>
        /// Event handler for Autopark Forward 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Parks the vehicle ahead into a garage-like space. Does not require the units of the .lat and .lon arguments. Please note that this command may not completely reorient or resize the vehicle for a tight parking space.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_AutoparkForward(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // This guard comes before any lookup, so nothing is sent and nothing is reported while
            // the driver is not activated.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            // The result holders start as false, null and empty so PrintCommandResult gets defined
            // values when no vehicle is found or the call throws before its out parameters are
            // set.
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                // The vehicle is chosen by the name of the shared property that raised the event,
                // not by the event value.
                TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                // With no matching vehicle no request is made, and the report below shows
                // isPublished false with a null response.
                if (vehicle != null)
                {
                    // Forward parking sends PARKNOW_FWD with the position cached on the vehicle
                    // object; no fresh position is fetched here.
                    isPublished = _tesla.Autopark(
                        vehicle.VehicleId,
                        AutoparkCommand.PARKNOW_FWD,
                        vehicle.LastLongitude, vehicle.LastLatitude,
                        out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves isPublished false; it is logged here and the outcome is
                // still reported after the catch.
                PrintMessageToDebugSp("SPHandler_AutoparkForward Exception: " + ex.Message, true);
            }

            // Every run that passed the guard ends here: success, no vehicle, or exception.
            PrintCommandResult("SPHandler_AutoparkForward()", isPublished, jsonTaskResponse, errorMessage);
        }


        /// <summary>
        /// Event handler for Autopark Reverse 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Parks the vehicle in reverse into a garage-like space. Please note that this command may not completely reorient or resize the vehicle for a tight parking space.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_AutoparkReverse(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // Same flow as forward parking; only the command PARKNOW_REV differs.
                    isPublished = _tesla.Autopark(
                        vehicle.VehicleId,
                        AutoparkCommand.PARKNOW_REV,
                        vehicle.LastLongitude, vehicle.LastLatitude,
                        out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_AutoparkReverse Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_AutoparkReverse()", isPublished, jsonTaskResponse, errorMessage);
        }


        /// <summary>
        /// Event handler for Autopark Abort 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Aborts an active Autopark command. Please note that this just stops the car from moving further and does not actually put the car back to its starting position.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_AutoparkAbort(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // Cancelling also passes the cached position, and only CANCEL_PARKNOW sets it
                    // apart from the two parking handlers.
                    isPublished = _tesla.Autopark(
                        vehicle.VehicleId,
                        AutoparkCommand.CANCEL_PARKNOW,
                        vehicle.LastLongitude, vehicle.LastLatitude,
                        out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_AutoparkAbort Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_AutoparkAbort()", isPublished, jsonTaskResponse, errorMessage);
        }
    }
}
