/*
 * Wraps HTTP GET calls to a device's YamahaExtendedControl v1 interface as static methods, grouped
 * into system, zone, tuner and netusb commands. Each command method builds a URL from the server,
 * the shared UrlBase prefix and a command path with query values, then sends it through
 * NetworkAndWebClasses.WebRequests.Request. On a successful request, GetResponseObject turns the
 * reply text into a typed response and CheckSuccsess judges it. A call returns true only when the
 * request succeeded, the JSON parsed and response_code is zero. The raw reply, HTTP status and
 * error text come back through out parameters as Request sets them, and no state is shared between
 * calls apart from the constant prefix.
 */
using Sydefen.Definitions;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.Utils.YamahaMusicCast
{
    public static class Functions
    {
        private static string UrlBase = "/YamahaExtendedControl/v1/";
        /// <summary>
        /// Deserializes responseString as JSON into an instance of responseobjectType. It returns
        /// null instead of throwing when the text is null, empty, malformed or does not fit the
        /// contract. Callers cast the result and pass it to CheckSuccsess, so a parse failure ends
        /// as false with no trace entry.
        /// </summary>
        public static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(responseobjectType);

            object resultObject = null;

            try
            {
                // The string is turned into UTF-16 bytes, an encoding the JSON reader behind
                // DataContractJsonSerializer detects from the bytes. The using block releases the
                // stream once ReadObject returns.
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    resultObject = deserializer.ReadObject(ms);
                }
            }
            catch (Exception) { }

            return resultObject;
        }

        /// <summary>
        /// Treats a response as successful only when it is non-null and its ResponseCode is zero. A
        /// null object gives false silently, while a non-zero code gives false and writes a trace
        /// entry; e.g. response_code 4 logs a message ending in "ResponseCode: 4".
        /// </summary>
        public static bool CheckSuccsess(IResponse responseObject)
        {
            bool result = false;

            if (responseObject != null)
            {
                if (responseObject.ResponseCode == 0)
                {
                    result = true;
                }
                else
                {
                    string error = "YamahaMusicCast CheckSuccsess(response) Error  ResponseCode: " + responseObject.ResponseCode;
                    SimpleTrace.Error(error);
                }
            }

            return result;
        }

        #region System
        /// <summary>
        /// Reads device information from system/getDeviceInfo. When Request fails it returns false
        /// and leaves deviceInfo null. Otherwise deviceInfo holds the parsed reply, or null if
        /// parsing failed, and the result is whatever CheckSuccsess decides. The other command
        /// methods below follow this same request, parse and check sequence, each with its own path
        /// and response type.
        /// </summary>
        public static bool System_GetDeviceInfo(string server, int timeout, out GetDeviceInfoResponse deviceInfo, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            deviceInfo = null;
            string url = "http://" + server + UrlBase + "system/getDeviceInfo";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                deviceInfo = (GetDeviceInfoResponse)GetResponseObject(typeof(GetDeviceInfoResponse), response);
                return CheckSuccsess(deviceInfo);
            }

            return result;
        }
        /// <summary>
        /// Fetches system/getFeatures with the same flow as System_GetDeviceInfo; features stays
        /// null if the request or the parsing fails.
        /// </summary>
        public static bool System_GetFeatures(string server, int timeout, out GetFeaturesResponse features, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            features = null;
            string url = "http://" + server + UrlBase + "system/getFeatures";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                features = (GetFeaturesResponse)GetResponseObject(typeof(GetFeaturesResponse), response);
                return CheckSuccsess(features);
            }

            return result;
        }
        /// <summary>
        /// Fetches system/getNetworkStatus into the response type named in the signature, with the
        /// same request, parse and check sequence.
        /// </summary>
        public static bool System_GetNetworkStatus(string server, int timeout, out GetNetworkStatusResposne networkStatus, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            networkStatus = null;
            string url = "http://" + server + UrlBase + "system/getNetworkStatus";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                networkStatus = (GetNetworkStatusResposne)GetResponseObject(typeof(GetNetworkStatusResposne), response);
                return CheckSuccsess(networkStatus);
            }

            return result;
        }
        /// <summary>
        /// Fetches system/getLocationInfo; the parsed GetLocationInfoResponse carries the device
        /// id, name, stereo pair status and zone flags.
        /// </summary>
        public static bool System_GetLocationInfo(string server, int timeout, out GetLocationInfoResponse locationInfo, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            locationInfo = null;
            string url = "http://" + server + UrlBase + "system/getLocationInfo";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                locationInfo = (GetLocationInfoResponse)GetResponseObject(typeof(GetLocationInfoResponse), response);
                return CheckSuccsess(locationInfo);
            }

            return result;
        }
        #endregion

        #region Zone
        public static bool Zone_GetStatus(string zone, string server, int timeout, out GetStatusResponse status, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            status = null;
            // zone becomes a path segment and is inserted unchanged, so "main" gives
            // ".../v1/main/getStatus".
            string url = "http://" + server + UrlBase + zone + "/getStatus";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                status = (GetStatusResponse)GetResponseObject(typeof(GetStatusResponse), response);
                return CheckSuccsess(status);
            }

            return result;
        }
        public static bool Zone_PowerOnOff(string zone, bool power, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + zone + "/setPower?power=";
            // true sends "on" and false sends "standby"; this method has no other target value.
            if (power)
                url += "on";
            else
                url += "standby";

            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        /// <summary>
        /// Sends the same setPower command as Zone_PowerOnOff but with the fixed value toggle, so
        /// the caller passes no target state.
        /// </summary>
        public static bool Zone_PowerToggle(string zone, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + zone + "/setPower?power=toggle";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_Sleep(string zone, int minutes, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // minutes is written as a plain decimal number with no range check; e.g. 30 gives
            // "setSleep?sleep=30". Any rejection by the device shows up only as a non-zero
            // response_code.
            string url = "http://" + server + UrlBase + zone + "/setSleep?sleep=" + minutes;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_SetInput(string zone, string input, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // input is appended without URL escaping, so it must already be a valid query value.
            string url = "http://" + server + UrlBase + zone + "/setInput?input=" + input;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_SetVolume(string zone, int volume, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // volume is appended as an absolute integer with no clamping here; any out-of-range
            // rejection comes back only as a non-zero response_code.
            string url = "http://" + server + UrlBase + zone + "/setVolume?volume=" + volume;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        /// <summary>
        /// Uses the same setVolume command as Zone_SetVolume but sends direction as the volume
        /// value instead of a number.
        /// </summary>
        public static bool Zone_IncrementalVolumeChange(string zone, string direction, int step, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + zone + "/setVolume?volume=" + direction;
            // A step of 0 leaves the step parameter out. e.g. direction "d" with step 2 gives
            // "setVolume?volume=d&step=2", while step 0 gives just "setVolume?volume=d"; negative
            // steps are appended as given.
            if (step!=0)
                url += "&step=" + step;

            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_SetMute(string zone, bool mute, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // Literal lowercase strings are used because bool.ToString() would produce "True" or
            // "False".
            string muteP = "true";
            if (!mute)
                muteP = "false";

            string url = "http://" + server + UrlBase + zone + "/setMute?enable=" + muteP;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_RecalPresetTuner(string zone, string band, int preset, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // Unlike the other Zone_ calls, the path starts at the tuner group and the zone moves
            // into the query. e.g. zone "main", band "B" and preset 3 give
            // "tuner/recallPreset?zone=main&band=B&num=3".
            string url = "http://" + server + UrlBase + "tuner/recallPreset?zone=" + zone + "&band=" + band + "&num=" + preset;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool Zone_RecalPresetNetUsb(string zone, int preset, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // Same shape as the tuner recall, but under the netusb group and without a band
            // parameter.
            string url = "http://" + server + UrlBase + "netusb/recallPreset?zone=" + zone + "&num=" + preset;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        #endregion

        #region Tuner
        /// <summary>
        /// nextOrPrevious is sent unchanged as the dir value, and the request names no zone.
        /// </summary>
        public static bool Tuner_SwitchPreset(string nextOrPrevious, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "tuner/switchPreset?dir=" + nextOrPrevious;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        /// <summary>
        /// Stores into slot preset; the request names neither a zone nor a band.
        /// </summary>
        public static bool Tuner_StorePreset(int preset, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "tuner/storePreset?num=" + preset;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        public static bool Tuner_SwitchDabService(string nextOrPrevious, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // This path uses the "tuner/" group segment, like the other tuner calls in this
            // region.
            string url = "http://" + server + UrlBase + "tuner/setDabService?dir=" + nextOrPrevious;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// tuning is fixed to direct, so frequency is sent as an exact integer value instead of a
        /// step direction.
        /// </summary>
        public static bool Tuner_SetFrequency(string band, int frequency, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "tuner/setFrequency?band=" + band + "&tuning=direct&num=" + frequency;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        #endregion

        #region NetUsb
        /// <summary>
        /// Same request as Tuner_StorePreset, but for the netusb group.
        /// </summary>
        public static bool NetUsb_StorePreset(int preset, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "netusb/storePreset?num=" + preset;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        /// <summary>
        /// Takes no command parameters; success depends only on the request and the device's
        /// response_code.
        /// </summary>
        public static bool NetUsb_ToggleRepeat(string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "netusb/toggleRepeat";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool NetUsb_ToggleShuffle(string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            string url = "http://" + server + UrlBase + "netusb/toggleShuffle";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }
        public static bool NetUsb_SetPlayback(string playbackOption, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // playbackOption is appended unchanged as the playback value.
            string url = "http://" + server + UrlBase + "netusb/setPlayback?playback=" + playbackOption;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        /// <summary>
        /// Reads the current playback state into GetPlayInfoResponse; fields absent from the reply
        /// keep their default values.
        /// </summary>
        public static bool NetUsb_GetPlayInfo(string server, int timeout, out GetPlayInfoResponse playInfo, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            playInfo = null;
            string url = "http://" + server + UrlBase + "netusb/getPlayInfo";
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                playInfo = (GetPlayInfoResponse)GetResponseObject(typeof(GetPlayInfoResponse), response);
                return CheckSuccsess(playInfo);
            }

            return result;
        }
        #endregion

        #region unbekannt
        /// <summary>
        /// Despite the System_ prefix, this sits in its own region; its path uses the "system/"
        /// segment, like the other System_ calls.
        /// </summary>
        public static bool System_SetAutoPowerStandby(bool enable, string server, int timeout, out DefaultResponse resp, out string response, out string error, out HttpStatusCode statusCode)
        {
            bool result = false;
            resp = null;
            // Lowercase literals are used for the same reason as in Zone_SetMute, since
            // bool.ToString() would give capitalized text.
            string enableP = "true";
            if (!enable)
                enableP = "false";

            string url = "http://" + server + UrlBase + "system/setAutoPowerStandby?enable=" + enableP ;
            if (NetworkAndWebClasses.WebRequests.Request(url, null, null, null, timeout, WebRequestTypes.GET, QueryFormat.RawString, out response, out statusCode, out error))
            {
                resp = (DefaultResponse)GetResponseObject(typeof(DefaultResponse), response);
                return CheckSuccsess(resp);
            }

            return result;
        }

        #endregion
    }
}
