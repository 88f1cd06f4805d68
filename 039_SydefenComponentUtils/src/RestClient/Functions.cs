using System;
using System.Collections.Generic;
using System.Web;
using System.Net;

using Sydefen.Utils.IOClasses;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils;
using Sydefen.Definitions.RestClient;

using Sydefen.Definitions;
using System.Text.Json;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Automation;
using AuthenticationTypes = Sydefen.Definitions.AuthenticationTypes;

namespace Sydefen.ComponentUtils.RestClient
{
    public static class Functions
    {



        public static bool Authorization_DeviceAuthorizationFlow(Definitions.RestClient.Connection connection, out string response, out DeviceAuthorizationResponse answerObject, out ErrorResponse errorObject, out HttpStatusCode statusCode,out string error)
        {
            statusCode = HttpStatusCode.OK;
            error = "";
            response = "";
            bool ret = false;
            answerObject = null;
            errorObject = null;
            string url = connection.ApiUrl + "/security/oauth/device_authorization";
            // The whole body is URL-encoded and then "=" and "&" are restored. The result is that
            // only the values are escaped, as form encoding requires. This relies on UrlEncode
            // emitting lowercase "%3d"/"%26".
            string httpBody = HttpUtility.UrlEncode("client_id=" + connection.ClientId + "&scope=" + connection.Scopes).Replace("%3d", "=").Replace("%26", "&");
            try
            {


                if (WebRequests.Request(url,
                    null, null,
                    httpBody,
                    connection.Timeout,
                    WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out statusCode, out error)
                )
                {
                    // An OAuth error body is recognised by both fields being present; success is
                    // reported only when a device-authorization object was parsed.
                    if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
                    {
                        errorObject = GetResponseObject(typeof(ErrorResponse), response) as ErrorResponse;
                    }
                    else
                    {
                        answerObject = GetResponseObject(typeof(DeviceAuthorizationResponse), response) as DeviceAuthorizationResponse;
                    }
                    // Deserialization errors are swallowed by the empty catch, so the method then
                    // returns false with all output objects null.
                    if (answerObject != null)
                    {


                        ret = true;

                    }
                }
                else
                {
                    if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
                    {
                        errorObject = GetResponseObject(typeof(ErrorResponse), response) as ErrorResponse;
                    }
                }

            }
            catch
            {

            }
            return ret;
        }

        public static bool GetSessionToken_AuthCodeGrant(Definitions.RestClient.Connection connection, string code, out string response, out AccessTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string error = "";
            response = "";
            bool ret = false;
            answerObject = new AccessTokenResponse();

            string tokenEndpoint = connection.TokenEndpoint;
            // A leading "/" is ensured so ApiUrl plus endpoint form one path; ApiUrl is assumed to
            // have no trailing slash.
            if (!tokenEndpoint.StartsWith("/"))
            {
                tokenEndpoint = "/" + tokenEndpoint;
            }

            string url = connection.ApiUrl + tokenEndpoint;
            Authentication basicAuth = new Authentication();
            basicAuth.AuthenticationType = AuthenticationTypes.none;

            string httpBody = "grant_type=authorization_code&client_id=" + HttpUtility.UrlEncode(connection.ClientId) + "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret) + "&code=" + HttpUtility.UrlEncode(code) + "&redirect_uri=" + HttpUtility.UrlEncode(connection.RedirectUrl) + "&scope=" + HttpUtility.UrlEncode(connection.Scopes);

            if (WebRequests.Request(url,
                basicAuth, null, httpBody,
                connection.Timeout,
                WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out error))
            {

                answerObject = GetResponseObject(typeof(AccessTokenResponse), response) as AccessTokenResponse;
                // A parsed object is not enough here; the call succeeds only when an access token
                // is actually present.
                if (answerObject != null && !string.IsNullOrEmpty(answerObject.AccessToken))
                {
                    ret = true;

                }
            }

            return ret;
        }


        public static bool GetSessionToken_DeviceAuthorizationGrant(Definitions.RestClient.Connection connection, string code, out string response, out AccessTokenResponse answerObject, out ErrorResponse errorObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string error = "";
            response = "";
            errorObject = null;
            bool ret = false;
            answerObject = new AccessTokenResponse();

            string tokenEndpoint = connection.TokenEndpoint;
            if (!tokenEndpoint.StartsWith("/"))
            {
                tokenEndpoint = "/" + tokenEndpoint;
            }

            string url = connection.ApiUrl + tokenEndpoint;
            Authentication basicAuth = new Authentication();
            basicAuth.AuthenticationType = AuthenticationTypes.none;
            // Client secret and scope are optional for this grant and are appended only when
            // configured.
            string content = "grant_type=device_code&client_id=" + HttpUtility.UrlEncode(connection.ClientId) + "&device_code=" + HttpUtility.UrlEncode(code);
            if (!string.IsNullOrEmpty(connection.ClientSecret))
            {
                content += "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret);
            }
            if (!string.IsNullOrEmpty(connection.Scopes))
            {
                content += "&scope=" + HttpUtility.UrlEncode(connection.Scopes);
            }
            string httpBody = content;

            if (WebRequests.Request(url,
                basicAuth, null, httpBody,
                connection.Timeout,
                WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out error))
            {
                if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
                {
                    errorObject = GetResponseObject(typeof(ErrorResponse), response) as ErrorResponse;
                }
                else
                {
                    answerObject = GetResponseObject(typeof(AccessTokenResponse), response) as AccessTokenResponse;
                }
                // answerObject starts out non-null, so an error body still returns true; callers
                // must check errorObject.
                if (answerObject != null)
                {
                    ret = true;

                }
            }

            return ret;
        }


        public static bool GetSessionToken_ResourceOwnerPasswordGrant(Definitions.RestClient.Connection connection, out string response, out AccessTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string error = "";
            response = "";
            bool ret = false;
            answerObject = new AccessTokenResponse();

            string tokenEndpoint = connection.TokenEndpoint;
            if (!tokenEndpoint.StartsWith("/"))
            {
                tokenEndpoint = "/" + tokenEndpoint;
            }

            string url = connection.ApiUrl + tokenEndpoint;
            Authentication basicAuth = new Authentication();
            basicAuth.AuthenticationType = AuthenticationTypes.none;
            string content = "grant_type=password&client_id=" + HttpUtility.UrlEncode(connection.ClientId) + "&username=" + HttpUtility.UrlEncode(connection.User) + "&password=" + HttpUtility.UrlEncode(connection.Password);
            if (!string.IsNullOrEmpty(connection.ClientSecret))
            {
                content += "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret);
            }
            if (!string.IsNullOrEmpty(connection.Scopes))
            {
                content += "&scope=" + HttpUtility.UrlEncode(connection.Scopes);
            }
            string httpBody = content;

            if (WebRequests.Request(url,
                basicAuth, null, httpBody,
                connection.Timeout,
                WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out error))
            {
                // Unlike the authorization-code grant, this one does not require the access token
                // to be non-empty.
                answerObject = GetResponseObject(typeof(AccessTokenResponse), response) as AccessTokenResponse;
                if (answerObject != null)
                {
                    ret = true;


                }
            }



            return ret;
        }

        public static bool GetSessionToken_ClientCredentialsGrant(Definitions.RestClient.Connection connection, out string response, out AccessTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string error = "";
            response = "";
            bool ret = false;
            answerObject = new AccessTokenResponse();

            string tokenEndpoint = connection.TokenEndpoint;
            if (!tokenEndpoint.StartsWith("/"))
            {
                tokenEndpoint = "/" + tokenEndpoint;
            }

            string url = connection.ApiUrl + tokenEndpoint;

            Authentication basicAuth = new Authentication();
            basicAuth.AuthenticationType = AuthenticationTypes.none;
           
            string content = "grant_type=client_credentials&client_id=" + HttpUtility.UrlEncode(connection.ClientId) + "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret);
            if (!string.IsNullOrEmpty(connection.Scopes))
            {
                content += "&scope=" + HttpUtility.UrlEncode(connection.Scopes);
            }
            string httpBody = content;

            if (WebRequests.Request(url,
                basicAuth, null, httpBody,
                connection.Timeout,
                WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out error))
            {
                answerObject = GetResponseObject(typeof(AccessTokenResponse), response) as AccessTokenResponse;
                if (answerObject != null)
                {
                    ret = true;


                }
            }



            return ret;
        }



        public static bool RefreshAccessToken(Definitions.RestClient.Connection connection, out string response, out AccessTokenResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            string error = "";
            response = "";
            bool ret = false;
            answerObject = new AccessTokenResponse();

            string tokenEndpoint = connection.TokenEndpoint;
            if (!tokenEndpoint.StartsWith("/"))
            {
                tokenEndpoint = "/" + tokenEndpoint;
            }

            string url = connection.ApiUrl + tokenEndpoint;
            Authentication basicAuth = new Authentication();
            basicAuth.AuthenticationType = AuthenticationTypes.none;

            string httpBody = "grant_type=refresh_token&refresh_token=" + HttpUtility.UrlEncode(connection.RefreshToken) + "&client_id=" + HttpUtility.UrlEncode(connection.ClientId) + "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret);

            if (WebRequests.Request(url,
                basicAuth, null, httpBody,
                connection.Timeout,
                WebRequestTypes.POST, Sydefen.Definitions.QueryFormat.form, out response, out error))
            {

                answerObject = GetResponseObject(typeof(AccessTokenResponse), response) as AccessTokenResponse;
                if (answerObject != null && !string.IsNullOrEmpty(answerObject.AccessToken))
                {
                    ret = true;

                }
            }

            return ret;
        }

        public static bool CallEndpoint(Definitions.RestClient.Connection connection, string endpoint, Dictionary<string, string> header, string body, Authentication auth, WebRequestTypes webRequestTypes, QueryFormat queryFormat, out string response, out HttpStatusCode statusCode, out string error)
        {
            statusCode = HttpStatusCode.OK;
            if (!endpoint.StartsWith("/"))
            {
                endpoint = "/" + endpoint;
            }
            return WebRequests.Request(
                connection.ApiUrl + endpoint, 
                auth, header, body,
                connection.Timeout,
                webRequestTypes, queryFormat, out response, out error);
        }

        public static object GetResponseObject(Type responseobjectType,string responseString)
        {
            // Case-insensitive matching lets the same types accept servers that vary property
            // casing.
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize(responseString, responseobjectType, options);
          
        }
    }
}
