/*
 * Static calls to the newer OAuth-based device API. Three token methods post to the same token
 * endpoint on connection.AuthenticationServer, using the refresh, password and client-credentials
 * grants, and fall back along that chain when their inputs are empty. The password grant also
 * falls back when its request fails. These methods return the token but do not store it, so
 * connection.SessionToken must hold it before the data calls. The location, command and websocket
 * calls use connection.GardenaApiServer and return the HTTP status, so callers can react to a 401.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Utils.NetworkAndWebClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace Sydefen.ComponentUtils.GardenaNew
{
    public static class Functions
    {
        /// <summary>
        /// Password grant: posts a form-encoded username, password and client_id. An empty user or
        /// a failed request switches to the client-credentials grant; a reply without access_token
        /// returns false with no fallback. statusCode stays OK on every path of the three token
        /// methods, because the Request overload they use reports no status.
        /// </summary>
        public static bool GetSessionToken(GardenaNewConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new TokenResponse.TokenResponse();

            // UrlEncode stops characters such as & or = in the values from breaking the form body.
            // A null user encodes to null, which the empty check below catches.
            string user = HttpUtility.UrlEncode(connection.User);
            string pass = HttpUtility.UrlEncode(connection.Password);
            string app = HttpUtility.UrlEncode(connection.ApplicationKey);
            string url = connection.AuthenticationServer + "/v1/oauth2/token/";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            if (string.IsNullOrEmpty(user)) return GetSessionTokenNew(connection, out response, out answerObject, out statusCode);

            string data = "username=" + user + "&password=" + pass + "&client_id=" + app + "&grant_type=password";

            if (WebRequests.Request(url, authentication, null, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.UrlEncoded, out response, out errorMsg))
            {
                answerObject = TokenResponse.TokenResponse.FromJson(response);
                if (answerObject != null && answerObject.AccessToken != null)
                {
                    okState = true;
                }
            }
            else return GetSessionTokenNew(connection, out response, out answerObject, out statusCode);
            return okState;
        }

        /// <summary>
        /// Client-credentials grant: sends the application key as client_id and the application
        /// secret as client_secret. Returns true only when the reply has an access token.
        /// </summary>
        public static bool GetSessionTokenNew(GardenaNewConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new TokenResponse.TokenResponse();

            string app = HttpUtility.UrlEncode(connection.ApplicationSecret);
            string key = HttpUtility.UrlEncode(connection.ApplicationKey);
            string url = connection.AuthenticationServer + "/v1/oauth2/token/";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            string data = "client_id=" + key + "&client_secret=" + app + "&grant_type=client_credentials";

            if (WebRequests.Request(url, authentication, null, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.UrlEncoded, out response, out errorMsg))
            {
                answerObject = TokenResponse.TokenResponse.FromJson(response);
                if (answerObject != null && answerObject.AccessToken != null)
                {
                    okState = true;
                }
            }
            return okState;
        }

        /// <summary>
        /// Refresh grant using connection.RefreshToken. An empty refresh token falls through to
        /// GetSessionToken and possibly on to the client-credentials grant. A failed refresh
        /// returns false without trying the other grants.
        /// </summary>
        public static bool RefreshSessionToken(GardenaNewConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new TokenResponse.TokenResponse();

            string refresh = HttpUtility.UrlEncode(connection.RefreshToken);
            string key = HttpUtility.UrlEncode(connection.ApplicationKey);
            string url = connection.AuthenticationServer + "/v1/oauth2/token/";

            if(String.IsNullOrEmpty(refresh)) return GetSessionToken(connection, out response, out answerObject, out statusCode);

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            string data = "refresh_token=" + refresh + "&client_id=" + key + "&grant_type=refresh_token";

            if (WebRequests.Request(url, authentication, null, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.UrlEncoded, out response, out errorMsg))
            {
                answerObject = TokenResponse.TokenResponse.FromJson(response);
                if (answerObject != null && answerObject.AccessToken != null)
                {
                    okState = true;
                }
            }
            return okState;
        }

        /// <summary>
        /// Lists all locations visible to the token; success needs the data array, mapped to
        /// Locations, to be present.
        /// </summary>
        public static bool GetLocations(GardenaNewConnectionConfig connection, out string response, out LocationsResponse.LocationsResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new LocationsResponse.LocationsResponse();

            string url = connection.GardenaApiServer + "/v1/locations";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            // Each data call sends these three headers: the bearer token, the provider name and
            // the application key.
            addHeaders.Add("Authorization", "Bearer " + connection.SessionToken);
            addHeaders.Add("Authorization-Provider", "husqvarna");
            addHeaders.Add("X-Api-Key", connection.ApplicationKey);

            string data = null;

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Get,
                QueryFormat.DoNotUse, out response, out statusCode, out errorMsg))
            {
                answerObject = LocationsResponse.LocationsResponse.FromJson(response);
                if (answerObject != null && answerObject.Locations != null)
                {
                    okState = true;
                }
            }
            return okState;
        }

        /// <summary>
        /// Fetches one location by id; the reply's attributes carry the location's device ids.
        /// Success needs the data object.
        /// </summary>
        public static bool GetLocationDevices(GardenaNewConnectionConfig connection, string locationId, out string response, out LocationResponse.LocationResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new LocationResponse.LocationResponse();
          
            string url = connection.GardenaApiServer + "/v1/locations/" + locationId;
            // e.g. https://api.smart.gardena.dev/v1/locations/<LOCATION_ID>
   
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            addHeaders.Add("Authorization", "Bearer " + connection.SessionToken);
            addHeaders.Add("Authorization-Provider", "husqvarna");
            addHeaders.Add("X-Api-Key", connection.ApplicationKey);

            string data = null;

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Get,
                QueryFormat.DoNotUse, out response, out statusCode, out errorMsg))
            {                
                answerObject = LocationResponse.LocationResponse.FromJson(response);
                if (answerObject != null && answerObject.Data != null)
                {
                    okState = true;
                }
            }
            return okState;
        }

        /// <summary>
        /// Sends one command to a service with a PUT of a JSON body. service picks the control
        /// type, task picks the command, and only START_MANUAL adds a seconds parameter. Success
        /// needs both a successful request and status 200 or 202.
        /// </summary>
        public static bool ControlRequest(GardenaNewConnectionConfig connection, Tasks task,
            Services service, string serviceId, out string response, out CommandErrorResponse.CommandErrorResponse errorObject,
            out HttpStatusCode statusCode, int optionalDuration = 0)
        {
            string errorMsg = "";
            response = "";
            bool okState = false;
            statusCode = HttpStatusCode.OK;
            response = "";

            string data = null;

            // Template whose placeholders are filled by the Replace calls below.
            // <ADDITIONAL_PARAMETER> sits right after the command string, so any extra member must
            // start with a comma.
            data = "{\"data\":{\"id\":\"<REQUEST_ID>\",\"type\":\"<TYPE>\",\"attributes\":{\"command\":\"<COMMAND>\"<ADDITIONAL_PARAMETER>}}}";

            // Stays an empty instance unless an error body is parsed below.
            errorObject = new CommandErrorResponse.CommandErrorResponse();

            // {"data": {"id": "<REQUEST_ID>","type": "MOWER_CONTROL","attributes": {"command": "<COMMAND>"}}}

            string requestId = System.Guid.NewGuid().ToString(); 

            // uuid generated by client
            string type = "";

            // MOWER_CONTROL / POWER_SOCKET_CONTROL / VALVE_CONTROL / VALVE_SET_CONTROL
            
            string command = "";

            // automatic = START_DONT_OVERRIDE
            // manual = START_SECONDS_TO_OVERRIDE

            string commandDuration = "";



            // Services values not listed here leave type empty in the body.
            switch (service)
            {
                case Services.Mower:
                    {
                        type = "MOWER_CONTROL";
                    }
                    break;
                case Services.PowerSocket:
                    {
                        type = "POWER_SOCKET_CONTROL";
                    }
                    break;
                case Services.Valve:
                    {
                        type = "VALVE_CONTROL";
                    }
                    break;
                case Services.ValveSet:
                    {
                        type = "VALVE_SET_CONTROL";
                    }
                    break;
            }
            // Tasks values not listed here leave command empty. No case other than START_MANUAL
            // sets a duration, so optionalDuration is ignored for the rest.
            switch (task)
            {
                case Tasks.START_MANUAL:
                    {
                        command = "START_SECONDS_TO_OVERRIDE";
                        // seconds: must be multiple of 60
                        if (optionalDuration % 60 != 0)  
                        {
                            // Rounds up to the next multiple of 60: 90 gives (90 / 60) * 60 + 60 =
                            // 120, while 120 and 0 are kept as they are.
                            optionalDuration = (optionalDuration / 60) * 60 + 60;
                        }

                        // Builds the extra member without its comma, for example "seconds":120.
                        commandDuration = string.Format("\"seconds\":{0}", optionalDuration);

                    }
                    break;
                case Tasks.START_AUTOMATIC:
                    {
                        command = "START_DONT_OVERRIDE";
                    }
                    break;
                case Tasks.MOWER_PARK_UNTIL_NEXT_TASK:
                    {
                        command = "PARK_UNTIL_NEXT_TASK";
                    }
                    break;
                case Tasks.MOWER_PARK_UNTIL_FURTHER_NOTICE:
                    {
                        command = "PARK_UNTIL_FURTHER_NOTICE";
                    }
                    break;
                case Tasks.START_MOWER_DURATION:
                    {
                        command = "START_OVERRIDE";
                    }
                    break;
                case Tasks.STOP_MOWER_DURATION:
                    {
                        command = "STOP_UNTIL_NEXT_TASK";
                    }
                    break;
                case Tasks.PAUSE:
                    {
                        command = "PAUSE";
                    }
                    break;
                case Tasks.UNPAUSE:
                    {
                        command = "UNPAUSE";
                    }
                    break;




            }



            // Adds the comma the template needs only when there is a parameter, so other commands
            // end with {"command":"..."} and nothing after it.
            if (commandDuration != "")
            {
                commandDuration = "," + commandDuration;
            }
            

            // Example for START_MANUAL on Services.Valve with 90 seconds: type becomes
            // VALVE_CONTROL and attributes become
            // {"command":"START_SECONDS_TO_OVERRIDE","seconds":120}. Each call sends a new GUID as
            // the request id.
            data = data.Replace("<REQUEST_ID>", requestId);
            data = data.Replace("<TYPE>", type);
            data = data.Replace("<COMMAND>", command);
            data = data.Replace("<ADDITIONAL_PARAMETER>", commandDuration);


            // serviceId goes into the path as given.
            string url = connection.GardenaApiServer + "/v1/command/" + serviceId;
            // e.g. https://api.smart.gardena.dev/v1/command/<SERVICE_ID>

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            addHeaders.Add("Authorization", "Bearer " + connection.SessionToken);
            addHeaders.Add("Authorization-Provider", "husqvarna");
            addHeaders.Add("X-Api-Key", connection.ApplicationKey);
            



            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Put,
                QueryFormat.JsonApi, out response, out statusCode, out errorMsg))
            {
                // A request can report success and still carry another status, so only 200 and 202
                // count.
                okState = statusCode == HttpStatusCode.Accepted || statusCode == HttpStatusCode.OK;

                if(!okState)
                {
                    // Parse errors are swallowed, which leaves errorObject as the empty instance.
                    try
                    {
                        errorObject = CommandErrorResponse.CommandErrorResponse.FromJson(response);
                    }
                    catch(Exception)
                    {

                    }

                }
            }



            return okState;
        }

        /// <summary>
        /// Requests a websocket for one location by posting a JSON body with a fresh request id.
        /// Success needs the data object in the reply, whose attributes hold details such as
        /// validUntil and connectorSessionId.
        /// </summary>
        public static bool CreateWebsocket(GardenaNewConnectionConfig connection, string locationId, out string response, out WebSocketResponse.WebSocketResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new WebSocketResponse.WebSocketResponse();

            string url = connection.GardenaApiServer + "/v1/websocket";
   
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            addHeaders.Add("Authorization", "Bearer " + connection.SessionToken);
            addHeaders.Add("Authorization-Provider", "husqvarna");
            addHeaders.Add("X-Api-Key", connection.ApplicationKey);
            // {"data": {"id": "<REQUEST_ID>","type": "WEBSOCKET", "attributes": {"locationId": "<LOCATION_ID>"}}}

            string data = "{\"data\":{\"id\":\"<REQUEST_ID>\",\"type\":\"WEBSOCKET\",\"attributes\":{\"locationId\":\"<LOCATION_ID>\"}}}";

            string requestId = System.Guid.NewGuid().ToString();
            // The placeholders are replaced the same way as in ControlRequest.
            data = data.Replace("<REQUEST_ID>", requestId);
            data = data.Replace("<LOCATION_ID>", locationId);

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.JsonApi, out response, out statusCode, out errorMsg))
            {
                answerObject = WebSocketResponse.WebSocketResponse.FromJson(response);
                if (answerObject != null && answerObject.Data != null)
                    {
                        okState = true;
                    }                
            }
            return okState;
        }

    }
}
