/*
 * Sends a remote start request for the vehicle behind the triggering shared property. The request
 * passes the password held in _Property_Connection. As in the other handlers, the _DriverActivated
 * guard, the lookup by property name, the caught exception and the final PrintCommandResult report
 * frame the single API call.
 */
using Sydefen.Utils.Conversion;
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
        /// Event handler for Remote Start 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Enable keyless driving. The default password is the vehicle owner's account password, but can also be set as a temporary valet password when used with the vehicle/command/speed_limit_set_pin command.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_RemoteStart(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // No request is sent and nothing is reported while the driver is not activated.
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
                    // The password comes from the component's connection settings, not from the
                    // event value, which is not read.
                    isPublished = _tesla.RemoteStart(vehicle.VehicleId, _Property_Connection.Password, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_RemoteStart Exception: " + ex.Message, true);
            }

            // The report label is the short command name.
            PrintCommandResult("RemoteStart()", isPublished, jsonTaskResponse, errorMessage);
        }
    }
}
