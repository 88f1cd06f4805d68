/*
 * Opens the front or rear trunk of the vehicle behind the triggering shared property, through two
 * API methods. ActuateTrunk takes a boolean, and OpenTrunkFrunk takes a TrunkFrunk value. All four
 * handlers share the usual sequence: the _DriverActivated guard, the vehicle lookup by shared
 * property name, one _tesla call inside a try, and a final PrintCommandResult. None of them read
 * the event value, so each trigger sends the same command.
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
        /// Event handler for Actuate Front Trunk 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        private void SPHandler_ActuateFrontTrunk(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Dropped without a report while the driver is not activated.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            // These defaults are reported when no vehicle is found or the call throws.
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // The front handler passes true to ActuateTrunk; the rear handler passes
                    // false, and that flag is the only difference between them.
                    isOk = _tesla.ActuateTrunk(vehicle.VehicleId, true, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the report below still runs.
                PrintMessageToDebugSp("SPHandler_ActuateFrontTrunk Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_ActuateFrontTrunk()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Actuate Rear Trunk 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        private void SPHandler_ActuateRearTrunk(object value, DateTime timestamp, SharedProperty sharedProperty)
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
                    // False selects the other trunk in the same ActuateTrunk call.
                    isOk = _tesla.ActuateTrunk(vehicle.VehicleId, false, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_ActuateRearTrunk Exception: " + ex.Message, true);
            }

            // The report uses the full handler name as its label.
            PrintCommandResult("SPHandler_ActuateRearTrunk()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Open Trunk 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Open or close trunk (behaves like the overhead console display button).",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_OpenTrunk(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same guard as the other trunk handlers.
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
                    // OpenTrunkFrunk is called with REAR_TRUNK.
                    isPublished = _tesla.OpenTrunkFrunk(vehicle.VehicleId, TrunkFrunk.REAR_TRUNK, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_OpenTrunk Exception: " + ex.Message, true);
            }

            // The report label is the short command name.
            PrintCommandResult("OpenTrunk()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Open Frunk 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Open or close frunk (behaves like opening and closing the frunk with the near button press on a Model S/X).",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_OpenFrunk(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Dropped without a report while the driver is not activated.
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
                    // The same OpenTrunkFrunk call is used, this time with FRONT_TRUNK.
                    isPublished = _tesla.OpenTrunkFrunk(vehicle.VehicleId, TrunkFrunk.FRONT_TRUNK, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_OpenFrunk Exception: " + ex.Message, true);
            }

            // The report runs whether the call succeeded, no vehicle was found, or an exception
            // was caught.
            PrintCommandResult("OpenFrunk()", isPublished, jsonTaskResponse, errorMessage);
        }
    }
}
