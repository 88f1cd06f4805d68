/*
 * Forwards media events (play/pause toggle, next and previous track, next and previous favorite,
 * volume up and down) to the vehicle found by the shared property's name. Every handler except the
 * share handler follows one pattern: drop the event while _DriverActivated is false, look up the
 * vehicle, make exactly one parameterless _tesla media call, catch and log any exception, then
 * report through PrintCommandResult. None of these handlers read the event value or timestamp, so
 * any trigger of the property sends the command. The share handler stops after the activation
 * guard.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System.Runtime.CompilerServices;
using System;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    partial class TeslaComponent
    {
        /// <summary>
        /// Event handler for Media Toggle Playback
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It starts or stops media playback (the same function as on the car screen)",
            StyleName = StyleNameForMediaPlaybackControl)]
        private void SPHandler_MediaTogglePlayback(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // No media command is sent and no result is printed while the driver is not activated.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            // These defaults keep the final report well defined when the lookup yields no vehicle
            // or an exception is thrown before the call returns.
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                // The vehicle is found from the shared property name, so the event value has no
                // effect on which car receives the command.
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // A single toggle call: the handler does not know or track whether playback is
                    // currently running.
                    isPublished = _tesla.MediaTogglePlayback(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                // The exception message is written to the debug shared property; isPublished stays
                // false.
                PrintMessageToDebugSp("SPHandler_MediaTogglePlayback Exception: " + ex.Message, true);
            }

            // Media handlers use their full handler name as the report label.
            PrintCommandResult("SPHandler_MediaTogglePlayback()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Next Track
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It jumps to the next song",
            StyleName = StyleNameForMediaSkip)]
        private void SPHandler_MediaNextTrack(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same activation guard as the playback handler.
            if (!(_DriverActivated)) { return; }

            // Parameter
            bool isPublished = false;
            Sydefen.ComponentUtils.Tesla.JSON.JsonTaskResponse jsonTaskResponse = null;
            string apiResponce = null;
            string errorMessage = "";

            try
            {
                // A missing vehicle leaves the result holders at their defaults.
                Sydefen.Definitions.Tesla.TeslaVehicle vehicle = GetVehicleFromSpName(sharedProperty.Name);

                if (vehicle != null)
                {
                    // The next-track command takes only the vehicle id.
                    isPublished = _tesla.MediaNextTrack(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_MediaNextTrack Exception: " + ex.Message, true);
            }

            // The report runs for success, missing vehicle and exception alike.
            PrintCommandResult("SPHandler_MediaNextTrack()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Previous Track
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It goes back to the previous song (if you are more than 5 seconds into the song, it restarts the track)",
            StyleName = StyleNameForMediaSkip)]
        private void SPHandler_MediaPreviousTrack(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Dropped silently while the driver is not activated.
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
                    // The handler is named PreviousTrack, but the API method called is
                    // MediaPrevTrack, and only the vehicle id is sent.
                    isPublished = _tesla.MediaPrevTrack(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged under this handler's name, and the report still follows.
                PrintMessageToDebugSp("SPHandler_MediaPreviousTrack Exception: " + ex.Message, true);
            }

            PrintCommandResult("SPHandler_MediaPreviousTrack()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Next Favorite 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It jumps to the next favorite. This behavior is the same as when clicking the fast-forward button along the bottom of the screen: It does not work while listening to satellite radio (which has no favorites).",
            StyleName = StyleNameForMediaSkip)]
        private void SPHandler_MediaNextFavorite(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Guard first, before any lookup or call.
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
                    // The next-favorite command is forwarded with the vehicle id alone; the
                    // handler does not check the audio source.
                    isPublished = _tesla.MediaNextFav(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_MediaNextFavorite Exception: " + ex.Message, true);
            }

            // The outcome goes to PrintCommandResult whether or not a vehicle was found.
            PrintCommandResult("SPHandler_MediaNextFavorite()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Previous Favorite
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It returns to the previous favorite. This behavior is the same as when clicking the rewind button along the bottom of the screen: It does not work while listening to satellite radio (which has no favorites).",
            StyleName = StyleNameForMediaSkip)]
        private void SPHandler_MediaPreviousFavorite(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same guard as all media handlers.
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
                    // MediaPrevFav is called with only the vehicle id.
                    isPublished = _tesla.MediaPrevFav(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_MediaPreviousFavorite Exception: " + ex.Message, true);
            }

            // The report is labelled with the handler name.
            PrintCommandResult("SPHandler_MediaPreviousFavorite()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Volume Up 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It raises the media volume (the same function as clicking the volume-up button on the screen)",
            StyleName = StyleNameForMediaVolume)]
        private void SPHandler_MediaVolUp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Volume changes are blocked, like every command, until the driver is activated.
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
                    // Each event raises the volume by whatever one MediaVolUp call does; the event
                    // value cannot choose a step or a level.
                    isPublished = _tesla.MediaVolUp(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_MediaVolUp Exception: " + ex.Message, true);
            }

            // The result of the single call is reported.
            PrintCommandResult("SPHandler_MediaVolUp()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for Media Volume Down
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "It lowers the media volume (the same function as clicking the volume-down button on the screen)",
            StyleName = StyleNameForMediaVolume)]
        private void SPHandler_MediaVolDown(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Dropped while the driver is not activated.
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
                    // Mirrors the volume-up handler using MediaVolDown.
                    isPublished = _tesla.MediaVolDown(vehicle.VehicleId, out jsonTaskResponse, out apiResponce, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_MediaVolDown Exception: " + ex.Message, true);
            }

            // The outcome is reported under this handler's name.
            PrintCommandResult("SPHandler_MediaVolDown()", isPublished, jsonTaskResponse, errorMessage);
        }

        /// <summary>
        /// Event handler for sharing a location or destination 
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        /// </summary>
        [EventHandler(
            "Send a location or destination to a vehicle. If a location is shared (ex. navigation/map/takemeto/?qG/ochre-188519452=37.7898,-122.3942), it triggers the Share App in the car and gives you a location prompt. Below, you see the Google Maps-designated official location name and two options to tap: Share and Navigate. Tapping Share takes you to points of interest around that location, and tapping Navigate sets the location as your nav destination. The destinations that are shared appear on the vehicle's share history, which is recorded in the Passengers Settings list",
            StyleName = StyleNameForMediaPlaybackControl)]
        private void SPHandler_Share(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!(_DriverActivated)) { return; }
        }
    }
}
