/*
 * Switches sentry mode on or off from a boolean event value for the vehicle found by the shared
 * property's name. The value is checked and converted first, then the vehicle is looked up and
 * _tesla.SentryMode is called. The result is reported only inside the boolean branch.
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
        /// Event handler for Set Sentry Mode 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Enables or disable the sentry mode (also called surveillance mode / camera mode) on a car.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_SetSentryMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Inactive driver: the event is dropped.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            // A non-boolean value makes the handler return without sending anything and without
            // any report.
            if (SydefenValueChecker.IsBoolean(value))
            {
                // The conversion runs outside the try block, so an exception from it is not caught
                // by this handler.
                bool doSwitchOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                try
                {
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        isOk = _tesla.SentryMode(vehicle.VehicleId, doSwitchOn, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("SPHandler_SetSentryMode Exception: " + ex.Message, true);
                }

                // The report sits inside the boolean branch, unlike most handlers, which report
                // after their checks.
                PrintCommandResult("SPHandler_SetSentryMode()", isOk, jsonTaskResponse, errorMessage);
            }
        }
    }
}
