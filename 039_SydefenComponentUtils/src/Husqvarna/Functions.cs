/*
 * Obtains OAuth2 access tokens and calls a mower REST API over HTTP, returning each outcome as a
 * bool with the raw response text and a parsed object in out parameters. GetSessionToken uses the
 * password grant and falls back to GetSessionTokenNew, which uses the client-credentials grant.
 * RefreshSessionToken uses the refresh-token grant and falls back to GetSessionToken when it has
 * no refresh token. The data calls (GetMowers, ControlRequest, CreateWebsocket) read the
 * SessionToken and ApplicationKey already stored on the connection config. None of these methods
 * write to that config, so a caller must store a new token on it before the data calls can use
 * that token.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

using Sydefen.Definitions;
using Sydefen.Definitions.Husqvarna;
using Sydefen.ComponentUtils;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.Husqvarna
{
    /// <summary>
    /// Holds no state: every method builds its own URL, body and headers from the connection passed
    /// in, so calls are independent of each other.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Returns true only when the token endpoint answers and the parsed JSON carries a non-null
        /// access_token. A failed request falls through to the client-credentials grant. A reply
        /// that lacks a token returns false without that fallback.
        /// </summary>
        public static bool GetSessionToken( HusqvarnaConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode )
        {
            // The request overload used below reports no HTTP status, so statusCode stays OK on
            // this path unless a fallback call sets it.
            statusCode = HttpStatusCode.OK;
            string Error = "";
            response = "";
            bool bSuccess = false;

            answerObject = new TokenResponse.TokenResponse();

            // Values are URL-encoded because they are joined into a form-encoded body. Without
            // this, an '&' or '=' inside a password would split it into extra fields.
            string sUser = HttpUtility.UrlEncode( connection.User );
            string sPassword = HttpUtility.UrlEncode( connection.Password );
            string sKey = HttpUtility.UrlEncode( connection.ApplicationKey );
            string sUrl = connection.AuthenticationServer + "/v1/oauth2/token/";

           


            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            // An empty or null user name skips the password grant completely, so a config that
            // holds only key and secret goes straight to the client-credentials flow.
            if( String.IsNullOrEmpty( sUser ) )
            {
                return GetSessionTokenNew( connection, out response, out answerObject, out statusCode );
            }
            
            // Example: user "a b" and password "x&y" give
            // "username=a+b&password=x%26y&client_id=...&grant_type=password".
            string sBody = "username=" + sUser + "&password=" + sPassword + "&client_id=" + sKey + "&grant_type=password";
            // Timeout is multiplied by 1000, so the config is read as seconds while the request
            // takes milliseconds. For example, a Timeout of 30 gives 30000.
            if( WebRequests.Request( sUrl, authentication, null, sBody, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.UrlEncoded, out response, out Error ) == true )
            {
                answerObject = TokenResponse.TokenResponse.FromJson( response );
                if( answerObject != null )
                {
                    if( answerObject.AccessToken != null )
                    {
                        bSuccess = true;
                    }
                }
            }
            else
            {
                return GetSessionTokenNew( connection, out response, out answerObject, out statusCode );
            }

            return bSuccess;
        }
        /// <summary>
        /// Requests a token with the client-credentials grant, using the application key as
        /// client_id and the secret as client_secret. It succeeds under the same non-null
        /// access_token rule and has no further fallback.
        /// </summary>
        public static bool GetSessionTokenNew( HusqvarnaConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode )
        {
            statusCode = HttpStatusCode.OK;
            string Error = "";
            response = "";
            bool bSuccess = false;

            answerObject = new TokenResponse.TokenResponse();


            

            string sSecret = HttpUtility.UrlEncode( connection.ApplicationSecret );
            string sKey = HttpUtility.UrlEncode( connection.ApplicationKey );
            string sUrl = connection.AuthenticationServer + "/v1/oauth2/token/";

            
            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            string sBody = "client_id=" + sKey + "&client_secret=" + sSecret + "&grant_type=client_credentials";
            if( WebRequests.Request( sUrl, authentication, null, sBody, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.UrlEncoded, out response, out Error ) == true )
            {
                answerObject = TokenResponse.TokenResponse.FromJson( response );
                if( answerObject != null )
                {
                    if( answerObject.AccessToken != null )
                    {
                        bSuccess = true;
                    }
                }
            }

            return bSuccess;
        }
        /// <summary>
        /// Exchanges the stored refresh token for a new token pair. A failed request returns false
        /// here. Only a missing refresh token leads on to a fresh login.
        /// </summary>
        public static bool RefreshSessionToken( HusqvarnaConnectionConfig connection, out string response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode )
        {
            statusCode = HttpStatusCode.OK;
            string Error = "";
            response = "";
            bool bSuccess = false;

            answerObject = new TokenResponse.TokenResponse();

            
            string sRefreshToken = HttpUtility.UrlEncode( connection.RefreshToken );
            string sKey = HttpUtility.UrlEncode( connection.ApplicationKey );
            string sUrl = connection.AuthenticationServer + "/v1/oauth2/token/";

            // An empty or null refresh token would make the grant meaningless, so this hands off
            // to GetSessionToken, which in turn may hand off to the client-credentials grant.
            if( String.IsNullOrEmpty( sRefreshToken ) )
            {
                return GetSessionToken( connection, out response, out answerObject, out statusCode );
            }

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            string sBody = "refresh_token=" + sRefreshToken + "&client_id=" + sKey + "&grant_type=refresh_token";
            if( WebRequests.Request( sUrl, authentication, null, sBody, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.UrlEncoded, out response, out Error ) == true )
            {
                answerObject = TokenResponse.TokenResponse.FromJson( response );
                if( answerObject != null )
                {
                    if( answerObject.AccessToken != null )
                    {
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Lists the account's mowers with a GET request. This succeeds only when the parsed reply
        /// has a non-null Devices collection, so an error body that parses without devices still
        /// counts as failure.
        /// </summary>
        public static bool GetMowers( HusqvarnaConnectionConfig connection, out string response, out MowersResponse.MowersResponse answerObject, out HttpStatusCode statusCode )
        {
            statusCode = HttpStatusCode.OK;
            string Error = "";
            response = "";
            bool bSuccess = false;

            answerObject = new MowersResponse.MowersResponse();

            

            string sUrl = connection.ApiServer + "/v1/mowers";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            // These three headers carry the current session token and application key. The same
            // set is built in ControlRequest and CreateWebsocket.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add( "Authorization", "Bearer " + connection.SessionToken );
            headers.Add( "Authorization-Provider", "husqvarna" );
            headers.Add( "X-Api-Key", connection.ApplicationKey );

            string sBody = null;
            // This overload reports statusCode, which lets the wrapper see a 401 and
            // re-authenticate before retrying.
            if( WebRequests.Request( sUrl, authentication, headers, sBody, connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.None, out response, out statusCode, out Error ) == true )
            {
                answerObject = MowersResponse.MowersResponse.FromJson( response );
                if( answerObject != null )
                {
                    if( answerObject.Devices != null )
                    {
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Posts one mower action and counts HTTP 200 or 202 as success. On any other status it
        /// tries to parse the body into errorObject. A transport failure leaves errorObject as a
        /// blank instance.
        /// </summary>
        public static bool ControlRequest( HusqvarnaConnectionConfig connection, Tasks task, Services service, string mowerId, out string response, out CommandErrorResponse.CommandErrorResponse errorObject, out HttpStatusCode statusCode, int? optionalDuration = null )
        {
            string Error = "";
            response = "";
            bool bSuccess = false;
            statusCode = HttpStatusCode.OK;

            string sBody = null;
            response = "";

            string ttype = "";
            string duration = "";

            errorObject = new CommandErrorResponse.CommandErrorResponse();

            string guid = System.Guid.NewGuid().ToString();

            // A task name is mapped to an action type only for the charging-station service. For
            // any other service, or for an unlisted task, ttype and duration stay empty.
            if( service == Services.CHARGING_STATION)
            {
                switch( task )
                {
                case Tasks.START_TIMER:
                    ttype = "Start";
                    break;
                case Tasks.RESUME_SCHEDULE:
                    ttype = "ResumeSchedule";
                    break;
                case Tasks.PAUSE:
                    ttype = "Pause";
                    break;
                case Tasks.PARK:
                    ttype = "Park";
                    break;
                case Tasks.PARK_UNTIL_NEXT_TIMER:
                    ttype = "ParkUntilNextSchedule";
                    break;
                case Tasks.PARK_UNTIL_FURTHER_NOTICE:
                    ttype = "ParkUntilFurtherNotice";
                    break;
                }
                // The duration attribute is added only when a value greater than zero is given, so
                // null, 0 and negative values all send no attributes.
                if( optionalDuration != null )
                {
                    if( optionalDuration > 0 )
                    {
                        duration = string.Format("\"duration\":{0}", optionalDuration);
                    }
                }
            }
            // Example: PARK with duration 60 gives
            // {"data":{"type":"Park","attributes":{"duration":60}}}, and with no duration it gives
            // {"data":{"type":"Park"}}.
            sBody = "{\"data\":{\"type\":\"<TYPE>\"" ;
            if( string.IsNullOrEmpty( duration ) == false )
            {
                sBody += ",\"attributes\":{" + duration + "}";
            }
            sBody += "}}";


            sBody = sBody.Replace( "<TYPE>", ttype );

            string sUrl = connection.ApiServer + "/v1/mowers/" + mowerId + "/actions";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add( "Authorization", "Bearer " + connection.SessionToken );
            headers.Add( "Authorization-Provider", "husqvarna" );
            headers.Add( "X-Api-Key", connection.ApplicationKey );

            if( WebRequests.Request( sUrl, authentication, headers, sBody, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.Json, out response, out statusCode, out Error ) == true )
            {
                // Both 200 and 202 count as success, so a command that is accepted but still
                // queued is treated as done.
                bSuccess = (statusCode == HttpStatusCode.Accepted || statusCode == HttpStatusCode.OK);
                if( !bSuccess )
                {
                    // The error body may not be JSON. The catch swallows a parse failure and
                    // leaves the blank errorObject made at the start.
                    try
                    {
                        errorObject = CommandErrorResponse.CommandErrorResponse.FromJson( response );
                    }
                    catch
                    {

                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Asks the API for a push-channel URL for one location. It succeeds when the reply has a
        /// non-null data element, and the caller reads the socket URL from data.attributes.url.
        /// </summary>
        public static bool CreateWebsocket( HusqvarnaConnectionConfig connection, string locationId, out string response, out WebSocketResponse.WebSocketResponse answerObject, out HttpStatusCode statusCode )
        {
            statusCode = HttpStatusCode.OK;
            string Error = "";
            response = "";
            bool bSuccess = false;

            answerObject = new WebSocketResponse.WebSocketResponse();

            string sUrl = connection.ApiServer + "/v1/websocket";

            Authentication authentication = new Authentication();
            authentication.AuthenticationType = AuthenticationTypes.None;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add( "Authorization", "Bearer " + connection.SessionToken );
            headers.Add( "Authorization-Provider", "husqvarna" );
            headers.Add( "X-Api-Key", connection.ApplicationKey );

            // A new GUID is placed in the request id on every call, and the location id is
            // inserted as given without JSON escaping.
            string sBody = "{\"data\":{\"id\":\"<REQUEST_ID>\",\"type\":\"WEBSOCKET\",\"attributes\":{\"locationId\":\"<LOCATION_ID>\"}}}";
            string requestId = System.Guid.NewGuid().ToString();

            sBody = sBody.Replace( "<REQUEST_ID>", requestId );
            sBody = sBody.Replace( "<LOCATION_ID>", locationId );

            if( WebRequests.Request( sUrl, authentication, headers, sBody, connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.Json, out response, out statusCode, out Error ) == true )
            {
                answerObject = WebSocketResponse.WebSocketResponse.FromJson( response );
                if( answerObject != null )
                {
                    if( answerObject.Data != null )
                    {
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }
    }
}
