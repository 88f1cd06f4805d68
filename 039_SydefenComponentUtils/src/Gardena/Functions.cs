/*
 * Static HTTP calls to an older device-cloud API under the /sg-1 path: a login that returns a
 * session object, then location, device and command calls that send the session token in an
 * X-Session header. Every call builds an https URL from connection.Server and sends it through
 * WebRequests.Request, converting the timeout from seconds to milliseconds. Each call returns a
 * bool and hands back the raw response text. Replies are parsed by Common.GetResponseObject, which
 * returns null on any parse failure, so success also needs the expected list or session member to
 * be present. The login reply's token must be on connection.SessionToken before the other calls;
 * GardenaWrapper.Init puts it there.
 */
using System.Collections.Generic;
using System.Net;
using Sydefen.Definitions;
using Sydefen.Definitions.Gardena;
using Sydefen.Utils.NetworkAndWebClasses;
using Newtonsoft.Json;
using Common = Sydefen.ComponentUtils.GardenaNew.Common;

namespace Sydefen.ComponentUtils.Gardena
{
    public static class Functions
    {

        /// <summary>
        /// Posts the user's email and password as JSON to the sessions endpoint. Returns true only
        /// when the request succeeds and the reply parses with a non-null sessions member.
        /// statusCode stays OK because this Request overload reports no status.
        /// </summary>
        public static bool GetUserIdAndSessionToken(ConnectionConfig connection, out string response, out SessionTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            // Starts as an empty object, so callers get a non-null answer when the request fails;
            // it becomes null if the reply cannot be parsed.
            answerObject = new SessionTokenResponse();
          
            string url = "https://" + connection.Server + "/sg-1/sessions";
   
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            string data = "{\"sessions\": {\"email\": \"" + connection.User + "\",\"password\": \"" + connection.Password + "\"}}";
            // {"sessions": {"email": "<EMAIL>"
            //              ,"password": "<PASSWORD>"}}

            if (WebRequests.Request(url, authentication, null, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.Json, out response, out errorMsg))
            {
                // GetResponseObject returns null instead of throwing on bad JSON, and the null
                // check below catches that.
                answerObject = (SessionTokenResponse)Common.GetResponseObject(typeof(SessionTokenResponse), response);
                if (answerObject != null && answerObject.sessions != null)
                {
                    okState = true;
                }
            }
            return okState;
        }



        /// <summary>
        /// Fetches the locations of connection.UserId with a GET and returns true only when the
        /// reply has a non-null locations list. statusCode comes from the request, which lets
        /// GardenaWrapper notice a 401 and log in again.
        /// </summary>
        public static bool GetLocations(ConnectionConfig connection, out string response, out LocationsResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new LocationsResponse();
          
            string url = "https://" + connection.Server + "/sg-1/locations/?user_id=" + connection.UserId;
   
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            // The login token goes in the X-Session header on every data call in this class.
            addHeaders.Add("X-Session", connection.SessionToken);

            string data = null;

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Get,
                QueryFormat.Json, out response, out statusCode, out errorMsg))
            {
                answerObject = (LocationsResponse)Common.GetResponseObject(typeof(LocationsResponse), response);
                if (answerObject != null && answerObject.locations != null)
                {
                    okState = true;
                }
            }
            return okState;
        }
        
        /// <summary>
        /// Lists the devices of one location, with locationId appended to the query string as
        /// given. Success needs a non-null devices list.
        /// </summary>
        public static bool GetDevices(ConnectionConfig connection, string locationId, out string response, out DevicesResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string errorMsg = "";
            response = "";
            bool okState = false;
            answerObject = new DevicesResponse();
          
            string url = "https://" + connection.Server + "/sg-1/devices?locationId=" + locationId;
   
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            addHeaders.Add("X-Session", connection.SessionToken);

            string data = null;

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Get,
                QueryFormat.Json, out response, out statusCode, out errorMsg))
            {                
                answerObject = (DevicesResponse)Common.GetResponseObject(typeof(DevicesResponse), response);
                if (answerObject != null && answerObject.devices != null)
                {
                    okState = true;
                }
            }
            return okState;
        }
        /// <summary>
        /// Sends one command to a device ability. The switch picks the JSON body and the ability
        /// name used in the URL path, and the body is then POSTed. Success is whatever Request
        /// reports; the response body is not parsed.
        /// </summary>
        public static bool TaskPerformed(ConnectionConfig connection, Tasks task,
            string deviceId, string locationId, out string response, 
            out HttpStatusCode statusCode, int optionalDuration = 0)
        {
            statusCode = HttpStatusCode.OK;
            response = "";

            string errorMsg = null;

            string data = null;
            string serviceName = "";
            // Each case sets both data and serviceName. Tasks values not listed here leave data
            // null and serviceName empty.
            switch (task)
            {
                case Tasks.ON:
                {
                    // optionalDuration goes into the body as given, so 30 yields "duration":30.
                    // The OFF case cancels the override and sends no duration.
                    data = "{\"name\":\"manual_override\",\"parameters\":{\"manual_override\":\"open\",\"duration\":" + optionalDuration.ToString() + "}}";
                    serviceName = "outlet";
                } break;
                case Tasks.OFF:
                {
                    data = "{\"name\":\"cancel_override\"}";
                    serviceName = "outlet";
                } break;
                case Tasks.MOWER_START_DURATION:
                {
                    // Same duration handling as ON, but the command is sent to the mower ability.
                    data = "{\"name\":\"start_override_timer\",\"parameters\":{\"duration\":" + optionalDuration.ToString() + "}}";
                    serviceName = "mower";
                } break;

                case Tasks.MOWER_PARK_UNTIL_FURTHER_NOTICE:
                {
                    data = "{\"name\":\"park_until_further_notice\"}";
                    serviceName = "mower";
                } break;
                case Tasks.MOWER_PARK_UNTIL_NEXT_TIMER:
                {
                    data = "{\"name\":\"park_until_next_timer\"}";
                    serviceName = "mower";
                } break;
                case Tasks.MOWER_START_RESUME_SCHEDULE:
                {
                    data = "{\"name\":\"start_resume_schedule\"}";
                    serviceName = "mower";
                } break;
                // Each sensor case asks for a fresh reading of one quantity and maps it to its own
                // ability name.
                case Tasks.SENSOR_AMBIENT_TEMPERATURE:
                {
                    data = "{\"name\":\"measure_ambient_temperature\"}";
                    serviceName = "ambient_temperature";
                } break;
                case Tasks.SENSOR_LIGHT:
                {
                    data = "{\"name\":\"measure_light\"}";
                    serviceName = "light";
                } break;
                case Tasks.SENSOR_SOIL_HUMIDITY:
                {
                    data = "{\"name\":\"measure_soil_humidity\"}";
                    serviceName = "humidity";
                } break;
                case Tasks.SENSOR_SOIL_TEMPERATURE:
                {
                    data = "{\"name\":\"measure_soil_temperature\"}";
                    serviceName = "soil_temperature";
                } break;
            }

            response = "";

            // Example: deviceId d1, serviceName outlet and locationId L1 give
            // .../sg-1/devices/d1/abilities/outlet/command?locationId=L1.
            string url = "https://" + connection.Server + "/sg-1/devices/" + deviceId + "/abilities/" + serviceName + "/command?locationId=" + locationId;
            
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.Everyone;

            var addHeaders = new Dictionary<string, string>();
            addHeaders.Add("X-Session", connection.SessionToken);

            if (WebRequests.Request(url, authentication, addHeaders, data, connection.Timeout * 1000, WebRequestTypes.Post,
                QueryFormat.Json, out response, out statusCode, out errorMsg))
            {
                return true;
            }
            return false;
        }  

    }
}
