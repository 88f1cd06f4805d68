using Sydefen.ComponentUtils.Tesla;
using Sydefen.ComponentUtils.Tesla.JSON;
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
        /// Event handler for Window Control Open
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Control all windows or the sunroof of a car by opening or closing. The .lat and .lon argument are required only when setting command to vent.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_WindowControlVent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Nothing is sent or logged while the driver is not activated.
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
                    // True means vent. The cached latitude and longitude are passed in that order,
                    // unlike the Autopark calls, which pass longitude first.
                    isOk = _tesla.ControlWindows(vehicle.VehicleId, true, vehicle.LastLatitude, vehicle.LastLongitude, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_WindowControlVent Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_WindowControlVent()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for window control close
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Control all windows or the sunroof of a car by opening or closing. The .lat and .lon argument are required only when setting command to vent.",
            StyleName = StyleNameButtonCar)]
        private void SPHandler_WindowControlClose(object value, DateTime timestamp, SharedProperty sharedProperty)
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
                    // False means close. Coordinates are still passed, though the attribute text
                    // says they are needed only for vent.
                    isOk = _tesla.ControlWindows(vehicle.VehicleId, false, vehicle.LastLatitude, vehicle.LastLongitude, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_WindowControlClose Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_WindowControlClose()", isOk, jsonTaskResponse, errorMessage);
        }
             
        /// <summary>
        /// Event handler for PReconditioning Max.
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns on the climate control to maximum cooling or heating, depending on interior temperature.",
            StyleName = StyleNameBooleanSwitchTrueFalse)]
        private void SPHandler_SetPReconditioningMax(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            // A non-boolean value sends nothing, but the result is still logged as not OK.
            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // True turns max preconditioning on and false turns it off.
                        bool doMaxPreconditioning = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        isOk = _tesla.PreconditioningMax(vehicle.VehicleId, doMaxPreconditioning, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("SPHandler_SetPReconditioningMax Exception: " + ex.Message, true);
                }

            }

            PrintCommandResult("SPHandler_SetPReconditioningMax()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Remote Seat Heater Request (Driver)
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the driver's seat heater on or off",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_RemoteSeatHeaterRequestDriver(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Seat codes are 0, 1, 2, 4 and 5 as passed by these handlers; 3 is not used by any of
            // them.
            HandleSeatHeaterRequest(0, value, sharedProperty.Name );
        }

        /// <summary>
        /// Event handler for Remote Seat Heater Request (Passenger)
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the passenger's seat heater on or off",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_RemoteSeatHeaterRequestPassenger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            HandleSeatHeaterRequest(1, value, sharedProperty.Name );
        }

        /// <summary>
        /// Event handler for Remote Seat Heater Request (Rear Left)
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the middle/left rear seat heater on or off",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_RemoteSeatHeaterRequestRearLeft(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            HandleSeatHeaterRequest(2, value, sharedProperty.Name );
        }

        /// <summary>
        /// Event handler for Remote Seat Heater Request (Rear Center)
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the middle/center rear seat heater on or off",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_RemoteSeatHeaterRequestRearCenter(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            HandleSeatHeaterRequest(4, value, sharedProperty.Name );
        }

        /// <summary>
        /// Event handler for Remote Seat Heater Request (Rear Right)
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the middle/right rear seat heater on or off",
            StyleName = StyleNameSetNumeric)]
        private void SPHandler_RemoteSeatHeaterRequestRearRight(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            HandleSeatHeaterRequest(5, value, sharedProperty.Name );
        }

        /// <summary>
        /// Handles the remote seat heater request for the specified seat.
        /// </summary>
        /// <param name="seat">The seat to control (0 driver, 1 passenger, 2 rear left, 4 rear center, 5 rear right).</param>
        /// <param name="value">The value to set. Expected to be a numeric value between 0 (off) and 3 (high).</param>
        /// <param name="spName">The name of the shared property associated with the seat.</param>
        /// <remarks>
        /// This method checks if the driver has activated the remote feature. If so, it determines the vehicle
        /// associated with the seat and sends a command to turn the seat heater on or off.
        /// If the provided value is not between 0 and 3, an error message is printed.
        /// Any exceptions during the process are printed as error messages.
        /// </remarks>
        private void HandleSeatHeaterRequest(byte seat, object value, string spName)
        {
            // The activation check lives here rather than in the seat wrappers, so it applies to
            // all five seats.
            if( !(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            // A non-numeric value skips the request but still logs a not-OK result.
            if (SydefenValueChecker.IsNumeric(value))
            {
                // A byte cannot be negative, so only the upper bound is checked. A value that does
                // not convert gives null and is rejected.
                byte? level = SydefenValueConverter.ConvertToByteDotNetType(value);

                // Levels run from 0 (off) to 3; 4 or more, or null, returns early without a result
                // line.
                if ( level == null || (int)level > 0x03)
                {
                    PrintMessageToDebugSp($"Only values between 0 and 3 are allowed.", false);
                    return;
                }

                try
                {
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(spName);

                    if (vehicle != null)
                    {
                        // The level is not null here, because of the early return above, so the
                        // cast cannot throw.
                        isOk = _tesla.SeatHeaterControl(vehicle.VehicleId, seat, (byte)level, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("HandleSeatHeaterRequest Exception: " + ex.Message, true);
                }
            }

            PrintCommandResult("HandleSeatHeaterRequest()", isOk, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Control Steering Wheel Heater 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Turns the steering wheel heater on or off for vehicles that have the steering wheel heater feature.",
            StyleName = StyleNameBooleanSwitchTrueFalse)]
        private void SPHandler_RemoteSteeringWheelHeaterRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isOk = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            // A non-boolean value sends nothing, but the result is still logged as not OK.
            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                    if (vehicle != null)
                    {
                        // True turns the heater on and false turns it off.
                        bool turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        isOk = _tesla.SteeringWheelHeaterControl(vehicle.VehicleId, turnOn, out jsonTaskResponse, out apiResponce, out errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("SPHandler_RemoteSteeringWheelHeaterRequest Exception: " + ex.Message, true);
                }
            }

            PrintCommandResult("SPHandler_RemoteSteeringWheelHeaterRequest()", isOk, jsonTaskResponse, errorMessage);
        }

    }
}
