using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.ComponentUtils.Tesla.JSON;
using Sydefen.Definitions.Tesla;

namespace Sydefen.ComponentUtils.Tesla
{
    /// <summary>
    /// The client of the Tesla owner API over HTTPS (JSON): the sign-in (renewing the access token
    /// from the refresh token), the vehicle list, the vehicle data and the commands to a car. The
    /// addresses come from the connection settings. Each call gives the parsed answer, the answer's
    /// text and an error text.
    /// </summary>
    public class TeslaWrapper
    {
        #region Attributes
        private readonly TeslaConnection _Connection;
        private string _AccessToken;
        private volatile bool _Closed;
        #endregion Attributes

        /// <summary>
        /// Time in milliseconds a request may take.
        /// </summary>
        public int Timeout { get; set; } = 30000;

        public event TeslaEventDebugDelegate DebugMessage;

        public TeslaWrapper(TeslaConnection connection)
        {
            _Connection = connection ?? new TeslaConnection();
            _AccessToken = _Connection.AccessToken;
        }

        #region Sign-in
        /// <summary>
        /// Gets an access token: a new one from the sign-in service when a refresh token is set
        /// (the refresh token it gives is kept in the connection), else the stored one. False with
        /// the error when there is none.
        /// </summary>
        public bool Init(out string token, out string error)
        {
            token = null;
            error = "";
            _Closed = false;
            if (!string.IsNullOrEmpty(_Connection.RefreshToken))
            {
                JObject body = new JObject
                {
                    ["grant_type"] = "refresh_token",
                    ["client_id"] = "ownerapi",
                    ["refresh_token"] = _Connection.RefreshToken,
                    ["scope"] = "openid email offline_access"
                };
                string answer;
                HttpStatusCode code;
                if (!Send("POST", CombineUrl(_Connection.AuthUrl, "/oauth2/v3/token"), body.ToString(Formatting.None), false, out answer, out code, out error))
                {
                    return false;
                }
                try
                {
                    JObject result = JObject.Parse(answer);
                    token = (string)result["access_token"];
                    string refreshToken = (string)result["refresh_token"];
                    if (!string.IsNullOrEmpty(refreshToken))
                    {
                        _Connection.RefreshToken = refreshToken;
                    }
                }
                catch (Exception ex)
                {
                    error = "Invalid token answer: " + ex.Message;
                    return false;
                }
            }
            else
            {
                token = _Connection.AccessToken;
            }
            if (string.IsNullOrEmpty(token))
            {
                error = "No access token";
                return false;
            }
            _AccessToken = token;
            return true;
        }

        /// <summary>
        /// Ends the wrapper: later calls fail at once.
        /// </summary>
        public void Close()
        {
            _Closed = true;
        }
        #endregion Sign-in

        #region States
        public bool GetVehicles(ref JsonVehicles vehicles, ref string httpResponse, ref string error, ref HttpStatusCode code)
        {
            vehicles = null;
            if (!Send("GET", ApiUrl("/api/1/vehicles"), null, true, out httpResponse, out code, out error))
            {
                return false;
            }
            return Parse(httpResponse, ref vehicles, ref error);
        }

        public bool GetMobileEnabled(long vehicleId, ref JsonMobileEnabled mobile, ref string httpResponse, ref string error)
        {
            mobile = null;
            HttpStatusCode code;
            if (!Send("GET", VehicleUrl(vehicleId, "mobile_enabled"), null, true, out httpResponse, out code, out error))
            {
                return false;
            }
            return Parse(httpResponse, ref mobile, ref error);
        }

        public bool GetVehicleData(long vehicleId, ref VehicleDataResponse.VehicleDataResponse response, ref string httpResponse, ref string error)
        {
            response = null;
            HttpStatusCode code;
            if (!Send("GET", VehicleUrl(vehicleId, "vehicle_data"), null, true, out httpResponse, out code, out error))
            {
                return false;
            }
            return Parse(httpResponse, ref response, ref error);
        }

        public bool GetVehicleConfig(long vehicleId, out JsonVehicleConfig vehicleConfig, out string response, out string error)
        {
            vehicleConfig = null;
            HttpStatusCode code;
            if (!Send("GET", VehicleUrl(vehicleId, "data_request/vehicle_config"), null, true, out response, out code, out error))
            {
                return false;
            }
            return Parse(response, ref vehicleConfig, ref error);
        }
        #endregion States

        #region Commands
        public bool WakeupCar(long vehicleId, out JsonTaskResponse result, out string response, out string error)
        {
            result = null;
            HttpStatusCode code;
            if (!Send("POST", VehicleUrl(vehicleId, "wake_up"), "{}", true, out response, out code, out error))
            {
                return false;
            }
            // The wake up answers with the vehicle, not with a result: a successful call is the result.
            result = new JsonTaskResponse { response = new JsonTaskResult { result = true, reason = "" } };
            return true;
        }

        public bool HonkHorn(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "honk_horn", null, out result, out response, out error); }

        public bool FlashLight(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "flash_lights", null, out result, out response, out error); }

        public bool LockDoors(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "door_lock", null, out result, out response, out error); }

        public bool UnlockDoors(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "door_unlock", null, out result, out response, out error); }

        public bool AirConditionStart(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "auto_conditioning_start", null, out result, out response, out error); }

        public bool AirConditionStop(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "auto_conditioning_stop", null, out result, out response, out error); }

        public bool ChargePortOpen(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_port_door_open", null, out result, out response, out error); }

        public bool ChargePortClose(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_port_door_close", null, out result, out response, out error); }

        public bool StartCharging(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_start", null, out result, out response, out error); }

        public bool StopCharging(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_stop", null, out result, out response, out error); }

        public bool SetChargeLimitToStandard(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_standard", null, out result, out response, out error); }

        public bool SetChargeLimitToMaxRange(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "charge_max_range", null, out result, out response, out error); }

        public bool SetChargeLimitToValue(long vehicleId, ushort percent, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "set_charge_limit", new JObject { ["percent"] = percent }, out result, out response, out error); }

        public bool SetTemperature(long vehicleId, float driverTemperature, float passengerTemperature, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "set_temps", new JObject { ["driver_temp"] = driverTemperature, ["passenger_temp"] = passengerTemperature }, out result, out response, out error); }

        public bool RemoteStart(long vehicleId, string password, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "remote_start_drive", new JObject { ["password"] = password }, out result, out response, out error); }

        public bool SetValetMode(long vehicleId, bool on, string pin, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "set_valet_mode", new JObject { ["on"] = on, ["password"] = pin }, out result, out response, out error); }

        public bool ResetValetPin(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "reset_valet_pin", null, out result, out response, out error); }

        /// <summary>
        /// Opens or closes the front trunk (front true) or the rear trunk.
        /// </summary>
        public bool ActuateTrunk(long vehicleId, bool front, out JsonTaskResponse result, out string response, out string error) { return OpenTrunkFrunk(vehicleId, front ? TrunkFrunk.Front : TrunkFrunk.Rear, out result, out response, out error); }

        public bool OpenTrunkFrunk(long vehicleId, TrunkFrunk which, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "actuate_trunk", new JObject { ["which_trunk"] = which == TrunkFrunk.Front ? TrunkFrunkStrings.Front : TrunkFrunkStrings.Rear }, out result, out response, out error); }

        public bool MovePanoramaRoof(long vehicleId, SunRoofStates state, ushort percent, out JsonTaskResponse result, out string response, out string error)
        {
            string word;
            switch (state)
            {
                case SunRoofStates.Open: word = SunRoofStateStrings.Open; break;
                case SunRoofStates.Close: word = SunRoofStateStrings.Close; break;
                case SunRoofStates.Comfort: word = SunRoofStateStrings.Comfort; break;
                case SunRoofStates.Ventilation: word = SunRoofStateStrings.Ventilation; break;
                case SunRoofStates.Move: word = SunRoofStateStrings.Move; break;
                case SunRoofStates.Stop: word = SunRoofStateStrings.Stop; break;
                default:
                    result = null;
                    response = null;
                    error = "Invalid sun roof state " + state;
                    return false;
            }
            JObject body = new JObject { ["state"] = word };
            if (state == SunRoofStates.Move)
            {
                body["percent"] = percent;
            }
            return Command(vehicleId, "sun_roof_control", body, out result, out response, out error);
        }

        public bool TriggerHomeLink(long vehicleId, double longitude, double latitude, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "trigger_homelink", new JObject { ["lat"] = latitude, ["lon"] = longitude }, out result, out response, out error); }

        public bool Autopark(long vehicleId, AutoparkCommand command, double longitude, double latitude, out JsonTaskResponse result, out string response, out string error)
        {
            string word = command == AutoparkCommand.Forward ? AutoparkStrings.Forward : command == AutoparkCommand.Reverse ? AutoparkStrings.Reverse : AutoparkStrings.Abort;
            return Command(vehicleId, "autopark", new JObject { ["command"] = word, ["lat"] = latitude, ["lon"] = longitude }, out result, out response, out error);
        }

        public bool SpeedLimitSet(long vehicleId, byte limitMph, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "speed_limit_set_limit", new JObject { ["limit_mph"] = limitMph }, out result, out response, out error); }

        public bool SpeedLimitActivate(long vehicleId, string pin, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "speed_limit_activate", new JObject { ["pin"] = pin }, out result, out response, out error); }

        public bool SpeedLimitDeactivate(long vehicleId, string pin, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "speed_limit_deactivate", new JObject { ["pin"] = pin }, out result, out response, out error); }

        public bool SpeedLimitClearPin(long vehicleId, string pin, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "speed_limit_clear_pin", new JObject { ["pin"] = pin }, out result, out response, out error); }

        public bool SentryMode(long vehicleId, bool on, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "set_sentry_mode", new JObject { ["on"] = on }, out result, out response, out error); }

        /// <summary>
        /// Vents (vent true) or closes the windows; closing needs the car's position.
        /// </summary>
        public bool ControlWindows(long vehicleId, bool vent, double latitude, double longitude, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "window_control", new JObject { ["command"] = vent ? "vent" : "close", ["lat"] = latitude, ["lon"] = longitude }, out result, out response, out error); }

        public bool PreconditioningMax(long vehicleId, bool on, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "set_preconditioning_max", new JObject { ["on"] = on }, out result, out response, out error); }

        public bool SeatHeaterControl(long vehicleId, byte seat, byte level, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "remote_seat_heater_request", new JObject { ["heater"] = seat, ["level"] = level }, out result, out response, out error); }

        public bool SteeringWheelHeaterControl(long vehicleId, bool on, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "remote_steering_wheel_heater_request", new JObject { ["on"] = on }, out result, out response, out error); }

        public bool MediaTogglePlayback(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_toggle_playback", null, out result, out response, out error); }

        public bool MediaNextTrack(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_next_track", null, out result, out response, out error); }

        public bool MediaPrevTrack(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_prev_track", null, out result, out response, out error); }

        public bool MediaNextFav(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_next_fav", null, out result, out response, out error); }

        public bool MediaPrevFav(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_prev_fav", null, out result, out response, out error); }

        public bool MediaVolUp(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_volume_up", null, out result, out response, out error); }

        public bool MediaVolDown(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "media_volume_down", null, out result, out response, out error); }

        public bool SwUpdateSchedule(long vehicleId, int offsetSeconds, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "schedule_software_update", new JObject { ["offset_sec"] = offsetSeconds }, out result, out response, out error); }

        public bool SwUpdateCancel(long vehicleId, out JsonTaskResponse result, out string response, out string error) { return Command(vehicleId, "cancel_software_update", null, out result, out response, out error); }
        #endregion Commands

        #region Internal
        /// <summary>
        /// Posts a command to the car; true when the car accepted it (result true).
        /// </summary>
        private bool Command(long vehicleId, string command, JObject body, out JsonTaskResponse result, out string response, out string error)
        {
            result = null;
            HttpStatusCode code;
            if (!Send("POST", VehicleUrl(vehicleId, "command/" + command), (body ?? new JObject()).ToString(Formatting.None), true, out response, out code, out error))
            {
                return false;
            }
            if (!Parse(response, ref result, ref error))
            {
                return false;
            }
            if (result == null || result.response == null)
            {
                error = "Empty command answer";
                return false;
            }
            if (!result.response.result)
            {
                error = result.response.reason;
            }
            return result.response.result;
        }

        private bool Parse<T>(string text, ref T value, ref string error) where T : class
        {
            try
            {
                value = JsonConvert.DeserializeObject<T>(text);
                return true;
            }
            catch (Exception ex)
            {
                error = "Invalid answer: " + ex.Message;
                return false;
            }
        }

        private string ApiUrl(string path)
        {
            return CombineUrl(_Connection.ServerUrl, path);
        }

        private string VehicleUrl(long vehicleId, string path)
        {
            return ApiUrl("/api/1/vehicles/" + vehicleId.ToString(CultureInfo.InvariantCulture) + "/" + path);
        }

        private static string CombineUrl(string baseUrl, string path)
        {
            return (baseUrl ?? "").TrimEnd('/') + path;
        }

        /// <summary>
        /// Sends one request; the answer's text and status come back also when the service refused
        /// it, the error then holds the service's error text (e.g. "vehicle unavailable").
        /// </summary>
        private bool Send(string method, string url, string body, bool authorize, out string answer, out HttpStatusCode code, out string error)
        {
            answer = null;
            error = "";
            code = default(HttpStatusCode);
            if (_Closed)
            {
                error = "Closed";
                return false;
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Timeout = Timeout;
                request.Accept = "application/json";
                if (authorize)
                {
                    request.Headers[HttpRequestHeader.Authorization] = "Bearer " + _AccessToken;
                }
                if (body != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "application/json";
                    request.ContentLength = data.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    code = response.StatusCode;
                    answer = ReadBody(response);
                }
                Debug(method + " " + url + " -> " + code);
                return true;
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                error = ex.Message;
                if (response != null)
                {
                    code = response.StatusCode;
                    answer = ReadBody(response);
                    try
                    {
                        string serviceError = (string)JObject.Parse(answer)["error"];
                        if (!string.IsNullOrEmpty(serviceError))
                        {
                            error = serviceError;
                        }
                    }
                    catch { }
                    response.Close();
                }
                Debug(method + " " + url + " -> " + error);
                return false;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        private static string ReadBody(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private void Debug(string message)
        {
            DebugMessage?.Invoke(new TeslaEventDebugEventArgs { Message = message });
        }
        #endregion Internal
    }
}
