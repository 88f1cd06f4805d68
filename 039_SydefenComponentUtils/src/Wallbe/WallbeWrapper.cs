using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.Wallbe;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.Wallbe
{
    /// <summary>
    /// The connection to the Wallbe cloud of one account: Init signs in (OAuth password grant of
    /// the tenant's client) and keeps the access token; the charging stations and the charging
    /// processes are then read as JSON pages with the token. With automatic renewal a token that
    /// ran out (or was refused) is requested again before the next call.
    /// </summary>
    public class WallbeWrapper
    {
        #region private fields

        private readonly WallbeConnectionConfig _Connection;
        private readonly object _TokenLock = new object();
        private string _AccessToken;
        private DateTime _TokenExpires = DateTime.MinValue;
        private bool _RenewToken;

        #endregion private fields

        public event DebugDelegate OnDebug;

        public WallbeWrapper(WallbeConnectionConfig connection)
        {
            _Connection = connection ?? new WallbeConnectionConfig();
        }

        /// <summary>
        /// Signs in. autoRenew: the token is requested again when it ran out.
        /// </summary>
        public bool Init(bool autoRenew, out string errorMessage, out string exceptionMessage)
        {
            _RenewToken = autoRenew;
            return RequestToken(out errorMessage, out exceptionMessage);
        }

        public void Close()
        {
            lock (_TokenLock)
            {
                _AccessToken = null;
                _TokenExpires = DateTime.MinValue;
            }
            SendDebug("Connection closed.", true);
        }

        /// <summary>
        /// The charging stations of the tenant.
        /// </summary>
        public bool GetStations(out string exceptionMessage, out ChargingStationsResponse.ChargingStationsResponse response, out HttpStatusCode httpStatusCode)
        {
            response = null;
            string answer;
            if (!Get(WallbeController.ChargingStationsPath, out answer, out httpStatusCode, out exceptionMessage))
            {
                return false;
            }
            try
            {
                response = ChargingStationsResponse.ChargingStationsResponse.FromJson(answer);
                return response != null && response.Content != null;
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The charging processes of the tenant that the filter selects.
        /// </summary>
        public bool GetChargingProcesses(ref string exceptionMessage, ref ChargingProcessesResponse.ChargingProcessesResponse response, ref HttpStatusCode httpStatusCode, string filter)
        {
            string answer;
            string path = WallbeController.ChargingProcessesPath;
            if (!string.IsNullOrEmpty(filter))
            {
                path += "?filter=" + HttpUtility.UrlEncode(filter);
            }
            if (!Get(path, out answer, out httpStatusCode, out exceptionMessage))
            {
                return false;
            }
            try
            {
                response = ChargingProcessesResponse.ChargingProcessesResponse.FromJson(answer);
                return response != null && response.Content != null;
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
                return false;
            }
        }

        #region private methods

        private bool RequestToken(out string errorMessage, out string exceptionMessage)
        {
            errorMessage = "";
            exceptionMessage = "";
            string url = _Connection.AuthenticationServer.TrimEnd('/') + WallbeController.TokenPath;
            string body = "grant_type=password"
                + "&username=" + HttpUtility.UrlEncode(_Connection.User)
                + "&password=" + HttpUtility.UrlEncode(_Connection.Password)
                + "&client_id=" + HttpUtility.UrlEncode(_Connection.ClientId)
                + "&client_secret=" + HttpUtility.UrlEncode(_Connection.ClientSecret);
            try
            {
                string response;
                HttpStatusCode statusCode;
                string error;
                if (!WebRequests.Request(url, NoAuthentication(), TenantHeaders(), body, _Connection.Timeout * 1000, WebRequestTypes.POST, QueryFormat.UrlEncoded, out response, out statusCode, out error))
                {
                    errorMessage = "Sign-in refused (" + statusCode + ")";
                    exceptionMessage = error;
                    return false;
                }
                JObject token = JObject.Parse(response);
                string accessToken = (string)token["access_token"];
                if (string.IsNullOrEmpty(accessToken))
                {
                    errorMessage = "Sign-in answer without access token";
                    return false;
                }
                int expiresIn = token["expires_in"] != null ? (int)token["expires_in"] : 3600;
                lock (_TokenLock)
                {
                    _AccessToken = accessToken;
                    // Renewed a little before the cloud drops it.
                    _TokenExpires = DateTime.UtcNow.AddSeconds(Math.Max(0, expiresIn - 30));
                }
                SendDebug("Signed in (token valid for " + expiresIn + "s).", true);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "Sign-in failed";
                exceptionMessage = ex.Message;
                return false;
            }
        }

        private bool Get(string path, out string response, out HttpStatusCode statusCode, out string exceptionMessage)
        {
            response = "";
            statusCode = 0;
            exceptionMessage = "";
            bool renewed = false;
            while (true)
            {
                string token;
                lock (_TokenLock)
                {
                    token = _AccessToken;
                    if (token != null && _RenewToken && DateTime.UtcNow >= _TokenExpires)
                    {
                        token = null;
                    }
                }
                if (token == null)
                {
                    string errorMessage;
                    if (!_RenewToken && _AccessToken == null)
                    {
                        exceptionMessage = "Not signed in";
                        return false;
                    }
                    if (!RequestToken(out errorMessage, out exceptionMessage))
                    {
                        exceptionMessage = errorMessage + ": " + exceptionMessage;
                        return false;
                    }
                    renewed = true;
                    lock (_TokenLock)
                    {
                        token = _AccessToken;
                    }
                }

                Dictionary<string, string> headers = TenantHeaders();
                headers["Authorization"] = "Bearer " + token;
                string url = _Connection.ApiServer.TrimEnd('/') + path;
                SendDebug("GET " + url, true);
                string error;
                if (WebRequests.Request(url, NoAuthentication(), headers, "", _Connection.Timeout * 1000, WebRequestTypes.GET, QueryFormat.None, out response, out statusCode, out error))
                {
                    return true;
                }
                exceptionMessage = error;
                // A refused token is renewed once when renewal is on.
                if (statusCode == HttpStatusCode.Unauthorized && _RenewToken && !renewed)
                {
                    lock (_TokenLock)
                    {
                        _AccessToken = null;
                    }
                    continue;
                }
                return false;
            }
        }

        private Dictionary<string, string> TenantHeaders()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(_Connection.Tenant))
            {
                headers[WallbeController.TenantHeader] = _Connection.Tenant;
            }
            return headers;
        }

        private static Authentication NoAuthentication()
        {
            return new Authentication { AuthenticationType = AuthenticationTypes.None };
        }

        private void SendDebug(string message, bool verbose)
        {
            try
            {
                OnDebug?.Invoke(new DebugEventArgs { message = message, verbose = verbose });
            }
            catch
            {
            }
        }

        #endregion private methods
    }
}
