using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.Clage;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// The requests of the CLAGE home server's HTTP API (basic authentication; JSON answers with
    /// "success" and "error"): the server itself (GET /), the device list (GET /devices, as a long
    /// poll with ?rev= the last revision seen), a heater's state, setup and consumption logs, the
    /// device search, the set point and a configuration value. The wrapper names the requests; no
    /// file names their paths: they are the ones the home server's API gives. A request succeeds
    /// when the server answers, the answer reads and does not say "success": false.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// A long poll waits for a change of the device list: its request may last this long.
        /// </summary>
        private const int LongPollTimeoutMS = 120000;

        public static bool GetRoot(ConnectionConfig connection, out string response, out RootResponse.RootResponse answerObject, out HttpStatusCode statusCode)
        {
            return Request(connection, "/", WebRequestTypes.GET, null, connection.Timeout, out response, out answerObject, out statusCode);
        }

        public static bool GetDevices(ConnectionConfig connection, long? longPollId, out string response, out DevicesResponse.DevicesResponse answerObject, out HttpStatusCode statusCode)
        {
            string path = "/devices";
            int timeout = connection.Timeout;
            if (longPollId != null)
            {
                path += "?rev=" + longPollId.Value.ToString(CultureInfo.InvariantCulture);
                timeout = Math.Max(timeout, LongPollTimeoutMS);
            }
            return Request(connection, path, WebRequestTypes.GET, null, timeout, out response, out answerObject, out statusCode);
        }

        public static bool GetDeviceState(ConnectionConfig connection, string deviceId, out string response, out DeviceStateResponse.DeviceStateResponse answerObject, out HttpStatusCode statusCode)
        {
            return Request(connection, "/devices/status/" + deviceId, WebRequestTypes.GET, null, connection.Timeout, out response, out answerObject, out statusCode);
        }

        public static bool GetDeviceSetup(ConnectionConfig connection, string deviceId, out string response, out DeviceSetupResponse.DeviceSetupResponse answerObject, out HttpStatusCode statusCode)
        {
            return Request(connection, "/devices/setup/" + deviceId, WebRequestTypes.GET, null, connection.Timeout, out response, out answerObject, out statusCode);
        }

        /// <summary>
        /// The consumption logs of all heaters: the totals, or the last usage.
        /// </summary>
        public static bool GetConsumption(ConnectionConfig connection, long? longPollId, bool total, out string response, out LogsResponse.LogsResponse answerObject, out HttpStatusCode statusCode)
        {
            string path = "/devices/logs?type=" + (total ? "total" : "last");
            if (longPollId != null)
            {
                path += "&rev=" + longPollId.Value.ToString(CultureInfo.InvariantCulture);
            }
            return Request(connection, path, WebRequestTypes.GET, null, connection.Timeout, out response, out answerObject, out statusCode);
        }

        /// <summary>
        /// Starts the home server's search for new heaters.
        /// </summary>
        public static bool SearchDevices(ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            JObject answerObject;
            return Request(connection, "/devices/search", WebRequestTypes.POST, "", connection.Timeout, out response, out answerObject, out statusCode);
        }

        /// <summary>
        /// Sets a heater's set point (the temperature in tenths of a degree, as the home server
        /// gives its set points) for the customer (user) id.
        /// </summary>
        public static bool SetSetpoint(ConnectionConfig connection, string deviceId, int value, int customerId, out string response, out HttpStatusCode statusCode)
        {
            JObject answerObject;
            string body = "data=" + value.ToString(CultureInfo.InvariantCulture) + "&cid=" + customerId.ToString(CultureInfo.InvariantCulture);
            return Request(connection, "/devices/setpoint/" + deviceId, WebRequestTypes.PUT, body, connection.Timeout, out response, out answerObject, out statusCode);
        }

        public static bool SetConfiguration(ConnectionConfig connection, string deviceId, string key, int value, out string response, out HttpStatusCode statusCode)
        {
            JObject answerObject;
            string body = Uri.EscapeDataString(key) + "=" + value.ToString(CultureInfo.InvariantCulture);
            return Request(connection, "/devices/configuration/" + deviceId, WebRequestTypes.PUT, body, connection.Timeout, out response, out answerObject, out statusCode);
        }

        private static bool Request<T>(ConnectionConfig connection, string path, WebRequestTypes type, string body, int timeout,
            out string response, out T answerObject, out HttpStatusCode statusCode) where T : class
        {
            answerObject = null;
            string url = (connection.UseHttps ? "https://" : "http://") + connection.Ip + path;
            Authentication authentication = new Authentication
            {
                AuthenticationType = AuthenticationTypes.Basic,
                User = connection.User,
                Password = connection.Password
            };
            string error;
            if (!WebRequests.Request(url, authentication, null, body, timeout, type, body == null ? QueryFormat.Json : QueryFormat.Form,
                out response, out statusCode, out error))
            {
                response = response + " -> " + error;
                return false;
            }
            try
            {
                answerObject = JsonConvert.DeserializeObject<T>(response);
                JObject answer = JObject.Parse(response);
                return answerObject != null && (bool?)answer["success"] != false;
            }
            catch (Exception e)
            {
                response = response + " -> " + e.Message;
                return false;
            }
        }
    }
}
