/*
 * Wraps each call of a device REST API into a static method. The API runs on the server named in a
 * ConnectionConfig. Each method builds the URL and, for actions, a small JSON body, then sends it
 * through WebRequests.Request. It returns success as a bool and gives the raw body and HTTP status
 * in out parameters. GetSessionToken exchanges user name and password for a token through a
 * password grant. Every other method sends connection.AccessToken as a Bearer header, so those
 * calls work only while that property holds a usable token. Read calls parse the body into the
 * response classes. Write calls all PUT to the device's actions URL and count only 204 No Content
 * as success. No method here keeps state, and the connection object is only read.
 */
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace Sydefen.ComponentUtils.Torrito
{
    public static class Functions
    {
        /// <summary>
        /// Succeeds when the request succeeds and Common.GetResponseObject yields a non-null
        /// SessionTokenResponse. Whether access_token is actually present is left to the caller,
        /// which TorritoWrapper.Init checks before storing anything.
        /// </summary>
        public static bool GetSessionToken(Definitions.Torrito.ConnectionConfig connection, out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            answerObject = new SessionTokenResponse();
            // User and password are URL-encoded because they go into the query string, so a
            // password such as "a&b" is sent as "a%26b" and does not split into a second
            // parameter.
            string user = HttpUtility.UrlEncode(connection.User);
            string pw = HttpUtility.UrlEncode(connection.Password);

            // The client id and secret are kept encrypted on ConnectionConfig and decrypted with
            // Definitions.Crypto.DecryptStringAES on every call. Language is passed whole as vg,
            // unlike the two-letter language parameter of the device calls.
            string url = "https://" + connection.Server + "/thirdparty/token/?username=" + user + "&password=" + pw + "&vg=" + connection.Language + "&client_id=" + Definitions.Crypto.DecryptStringAES(Definitions.Torrito.ConnectionConfig.ClientId, "<client-credentials-key>", null) + "&client_secret=" + Definitions.Crypto.DecryptStringAES(Definitions.Torrito.ConnectionConfig.ClientSecret, "<client-credentials-key>", null) + "&grant_type=password";
            Authentication authentication = new Authentication();
            // No authentication scheme is set, because this request carries the credentials in the
            // URL itself.
            authentication.AuthenticationType = AuthenticationTypes.None;
            // ConnectionConfig.Timeout is in seconds and the request wants milliseconds, so a
            // Timeout of 30 becomes 30000.
            if (WebRequests.Request(url, authentication, null, null, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.MultiPart, out response, out statusCode, out exMsg))
            {
                answerObject = (SessionTokenResponse)Common.GetResponseObject(typeof(SessionTokenResponse), response);
                if (answerObject != null)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads every device of the account as a map from device id to DevicesResponse. The parsed
        /// map is returned in answerObject, and the raw JSON in response.
        /// </summary>
        public static bool GetDevices(Definitions.Torrito.ConnectionConfig connection, out string response, out Dictionary<string, DevicesResponse.DevicesResponse> answerObject, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            // Pre-set to an empty map so the out value is never null when the request itself
            // fails.
            answerObject = new Dictionary<string, DevicesResponse.DevicesResponse>();
            string url = "https://" + connection.Server + "/v1/devices";
            // Only the first two characters of Language are sent, so "de-DE" adds "?language=de".
            // A Language shorter than two characters leaves the parameter off entirely.
            if(connection.Language.Length >= 2)
            {
                url += "?language=" + connection.Language.Substring(0,2);
            }
            
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            // The token comes straight from the connection, so after TorritoWrapper.Init swaps
            // tokens, the next call uses the new one.
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            if (WebRequests.Request(url, authentication, headerParams, null, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                // A parse exception is caught here instead of reaching the caller, and its message
                // goes nowhere.
                try
                {
                    answerObject = DevicesResponse.DevicesResponse.FromJson(response);
                }
                catch(Exception ex)
                {
                    exMsg = ex.Message;
                }
                
                // FromJson gives null for a body of JSON null, which turns an otherwise successful
                // request into false.
                if (answerObject != null)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Same pattern as GetDevices, for the /ident path of one device. deviceId is placed into
        /// the path as given. TorritoWrapper's connection check uses this as a probe on a single
        /// device.
        /// </summary>
        public static bool GetIdent(string deviceId, Definitions.Torrito.ConnectionConfig connection, out string response, out DeviceIdentResponse.DeviceIdentResponse answerObject, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            answerObject = new DeviceIdentResponse.DeviceIdentResponse();
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/ident";
            if (connection.Language.Length >= 2)
            {
                url += "?language=" + connection.Language.Substring(0, 2);
            }
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            if (WebRequests.Request(url, authentication, headerParams, null, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                try
                {
                    answerObject = DeviceIdentResponse.DeviceIdentResponse.FromJson(response);
                }
                catch(Exception ex)
                {
                    exMsg = ex.Message;
                }
                if (answerObject != null)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads which actions the device currently accepts. Unlike the device and ident reads, no
        /// language parameter is added.
        /// </summary>
        public static bool GetSupportedActions(string deviceId, Definitions.Torrito.ConnectionConfig connection, out string response, out SupportedActionsResponse.SupportedActionsResponse answerObject, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            answerObject = new SupportedActionsResponse.SupportedActionsResponse();
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            if (WebRequests.Request(url, authentication, headerParams, null, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                try
                {
                    answerObject = SupportedActionsResponse.SupportedActionsResponse.FromJson(response);
                }
                catch(Exception ex)
                {
                    exMsg = ex.Message;
                }
                
                if (answerObject != null)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Sends a power command to the device. Success means the server answered 204.
        /// </summary>
        public static bool PowerOnOff(string deviceId, bool onOff, Definitions.Torrito.ConnectionConfig connection, out string response, out SupportedActionsResponse.SupportedActionsResponse answerObject, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            answerObject = new SupportedActionsResponse.SupportedActionsResponse();
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            string JsonData;
            // The two commands differ only in the property name: true sends {"powerOn":true} and
            // false sends {"powerOff":true}.
            if (onOff)
            {
                JsonData = "{\"powerOn\":true}";
            } else
            {
                JsonData = "{\"powerOff\":true}";
            }
            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                // Any status other than 204, including 200, counts as failure. answerObject is
                // never parsed here and stays the empty instance created above.
                if(statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Runs a process action by its number; actionId 4 sends {"processAction": 4 }.
        /// </summary>
        public static bool ProcessAction(string deviceId, int actionId, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            string JsonData = "{\"processAction\": " + actionId.ToString() + " }";
            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetLight(string deviceId, bool onOff, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // onOff true sends {"light":1} and false sends {"light":2}.
            int value = 1;
            if (!onOff)
            {
                value = 2;
            }
            string JsonData = "{\"light\":" + value.ToString() + "}";
            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetVentilation(string deviceId, int ventilationStep, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // The step is sent as a bare number, so ventilationStep 3 gives {"ventilationStep":3}.
            string JsonData = "{\"ventilationStep\":" + ventilationStep.ToString() + "}";
            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetTargetTemperature(string deviceId, int zone, int temperature, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // The value is wrapped in a one-element array of zone/value pairs, so zone 1 and
            // temperature 21 send {"targetTemperature":[{"zone":1,"value":21}]}.
            string JsonData = "{\"targetTemperature\":[{\"zone\":" + zone.ToString() + ",\"value\":" + temperature.ToString() + "}]}";

            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetProgramId(string deviceId, int programId, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // programId 12 sends {"programId":12}.
            string JsonData = "{\"programId\":" + programId.ToString() + "}";

            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetDeviceName(string deviceId, string name, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // The name is placed between the quotes exactly as passed.
            string JsonData = "{\"deviceName\":\"" + name + "\"}";

            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool SetStartTime(string deviceId, int hour, int minute, Definitions.Torrito.ConnectionConfig connection, out string response, out HttpStatusCode statusCode)
        {
            bool res = false;
            statusCode = HttpStatusCode.OK;
            string exMsg = "";
            response = "";
            string url = "https://" + connection.Server + "/v1/devices/" + deviceId + "/actions";
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Oauth2;
            Dictionary<string, string> headerParams = new Dictionary<string, string>();
            headerParams.Add("Authorization", "Bearer " + connection.AccessToken);
            // Hour and minute go as a two-element array, so 7 and 30 send {"startTime":[7,30]}.
            string JsonData = "{\"startTime\":[" + hour.ToString() + "," + minute.ToString() + "]}";

            if (WebRequests.Request(url, authentication, headerParams, JsonData, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.Json, out response, out statusCode, out exMsg))
            {
                if (statusCode == HttpStatusCode.NoContent)
                {
                    res = true;
                }
            }
            return res;
        }
    }
}
