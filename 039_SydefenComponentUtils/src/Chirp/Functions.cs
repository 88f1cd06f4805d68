/*
 * Calls a server's HTTP JSON endpoints, whose host, port and credentials come from a
 * Definitions.Chirp.Connection. Each static method returns a success flag, the raw response text,
 * an object parsed from it and the HTTP status code. GetToken posts the login credentials and
 * stores the returned token on the connection. Every other method sends connection.Token in a
 * Grpc-Metadata-Authorization bearer header, so a successful GetToken must come first. Each
 * request goes through Tools.NetworkAndWebClasses.WebRequests.Request and is then parsed by the
 * FromJson of its response type. Three list calls retry once with a renamed path or query
 * parameter when the first attempt fails with a specific status.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using Sydefen.ComponentUtils.Chirp.TokenResponse;
using Sydefen.ComponentUtils.Chirp.OrganizationsResponse;
using Sydefen.ComponentUtils.Chirp.ApplicationsResponse;
using Sydefen.ComponentUtils.Chirp.DevicesResponse;
using Sydefen.ComponentUtils.Chirp.GatewaysResponse;
using Sydefen.ComponentUtils.Chirp.ProfilesResponse;
using Sydefen.ComponentUtils.Chirp.ProfileResponse;
using Sydefen.ComponentUtils.Chirp.GatewayStatisticsResponse;
using Sydefen.ComponentUtils.Chirp.QueueResponse;
using Definitions = Sydefen.Definitions;
using Tools = Sydefen.Utils;


namespace Sydefen.ComponentUtils.Chirp
{
    /// <summary>
    /// Holds no state of its own; the only state the methods share is the Token property on the
    /// connection passed in, which GetToken writes and the others read.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Returns true only when the request succeeds and the parsed reply carries a non-null
        /// Token; on any other outcome connection.Token keeps its previous value.
        /// </summary>
        public static bool GetToken(Definitions.Chirp.Connection connection, out String response, out TokenResponse.TokenResponse answerObject, out HttpStatusCode statusCode)
        {
			// Every out parameter is assigned up front so the method can return on any path;
			// statusCode is then overwritten by the request itself.
			statusCode = HttpStatusCode.OK;
			String errorMessage = "";
            response = "";
			bool result = false;
			// Callers get this empty object if the request fails, but FromJson below may replace
			// it with null.
			answerObject = new TokenResponse.TokenResponse();

			// Timeout is scaled by 1000 before it is passed on, so a connection Timeout of 10 is
			// handed to Request as 10000.
			String url = String.Format("http://{0}:{1}/api/internal/login", connection.Server, connection.Port);
			Definitions.Authentication authentication = new Definitions.Authentication();
			// No request-level authentication is used here; the credentials travel in the JSON
			// body instead.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
			// JavaScriptStringEncode escapes quotes and backslashes, so a password containing a
			// quote still yields valid JSON inside the hand-built object.
			String data = "{\"email\": \"" + HttpUtility.JavaScriptStringEncode(connection.User) + "\", \"password\": \"" + HttpUtility.JavaScriptStringEncode(connection.Password) + "\"}";
			if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, null, data, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
			{
				answerObject = TokenResponse.TokenResponse.FromJson(response);
				if (answerObject != null && answerObject.Token != null)
				{
					// Storing the token on the shared connection is what lets every later call
					// build its bearer header without the caller passing it around.
					connection.Token = answerObject.Token;
					result = true;
				}
			}
			return result;
		}

        /// <summary>
        /// Asks for up to 1000 entries in one call; no further pages are requested.
        /// </summary>
        public static bool GetOrganizations(Definitions.Chirp.Connection connection, out String response, out OrganizationsResponse.OrganizationsResponse answerObject, out HttpStatusCode statusCode)
        {
			statusCode = HttpStatusCode.OK;
			String errorMessage = "";
			response = "";
			bool result = false;
			answerObject = new OrganizationsResponse.OrganizationsResponse();

			Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
			// The bearer token comes from the connection; if GetToken has not succeeded, the
			// header carries an empty or stale token.
			additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

			String url = String.Format("http://{0}:{1}/api/organizations?limit=1000", connection.Server, connection.Port);
			Definitions.Authentication authentication = new Definitions.Authentication();
			authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
			String data = null;
			if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
			{
				// A successful request counts as success whenever parsing yields a non-null
				// object, even if its list is empty.
				answerObject = OrganizationsResponse.OrganizationsResponse.FromJson(response);
				if (answerObject != null)
				{
					result = true;
				}
			}
			else if(statusCode == HttpStatusCode.NotFound)
			{
				// On a 404 the path segment is renamed and the request sent once more, e.g.
				// /api/organizations?limit=1000 becomes /api/tenants?limit=1000; response and
				// statusCode then reflect only this second attempt.
				url = url.Replace("organizations", "tenants");
				if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
				{
					answerObject = OrganizationsResponse.OrganizationsResponse.FromJson(response);
					if (answerObject != null)
					{
						result = true;
					}
				}
			}
			return result;

		}

        /// <summary>
        /// Lists the entries belonging to one organization, passing organizationId into the query
        /// string exactly as given.
        /// </summary>
        public static bool GetApplications(Definitions.Chirp.Connection connection, String organizationId, out String response, out ApplicationsResponse.ApplicationsResponse answerObject, out HttpStatusCode statusCode)
        {
			statusCode = HttpStatusCode.OK;
			String errorMessage = "";
			response = "";
			bool result = false;
			answerObject = new ApplicationsResponse.ApplicationsResponse();

			Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
			additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

			String url = String.Format("http://{0}:{1}/api/applications?organizationID={2}&limit=1000", connection.Server, connection.Port, organizationId);
			Definitions.Authentication authentication = new Definitions.Authentication();
			authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
			String data = null;
			if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
			{
				answerObject = ApplicationsResponse.ApplicationsResponse.FromJson(response);
				if (answerObject != null)
				{
					result = true;
				}
			}
            else if (statusCode == HttpStatusCode.BadRequest)
			{
                // A 400 triggers one retry with the query parameter renamed, e.g.
                // ?organizationID=5&limit=1000 becomes ?tenantId=5&limit=1000; other failure codes
                // are returned without a retry.
                url = url.Replace("organizationID", "tenantId");
                if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
                {
                    answerObject = ApplicationsResponse.ApplicationsResponse.FromJson(response);
                    if (answerObject != null)
                    {
                        result = true;
                    }
                }
            }
            return result;

		}

		/// <summary>
		/// Lists the devices of one application, with the same single-retry pattern as
		/// GetApplications.
		/// </summary>
		public static bool GetDevices(Definitions.Chirp.Connection connection, String applicationId, out String response, out DevicesResponse.DevicesResponse answerObject, out HttpStatusCode statusCode)
		{
			statusCode = HttpStatusCode.OK;
			String errorMessage = "";
			response = "";
			bool result = false;
			answerObject = new DevicesResponse.DevicesResponse();

			Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
			additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

			String url = String.Format("http://{0}:{1}/api/devices?applicationID={2}&limit=1000", connection.Server, connection.Port, applicationId);
			Definitions.Authentication authentication = new Definitions.Authentication();
			authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
			String data = null;
			if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
			{
				answerObject = DevicesResponse.DevicesResponse.FromJson(response);
				if (answerObject != null)
				{
					result = true;
				}
			}
			else if (statusCode == HttpStatusCode.BadRequest)
			{
                // The retry changes only the casing of the parameter name, applicationID to
                // applicationId; the outputs then describe only the retried request.
                url = url.Replace("applicationID", "applicationId");
                if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
                {
                    answerObject = DevicesResponse.DevicesResponse.FromJson(response);
                    if (answerObject != null)
                    {
                        result = true;
                    }
                }
            }
			return result;

		}

		/// <summary>
		/// The tenantId filter is optional; with a null or empty value the list is requested
		/// without it, and there is no fallback on failure.
		/// </summary>
		public static bool GetProfiles(Definitions.Chirp.Connection connection, String tenantId, out String response, out ProfilesResponse.ProfilesResponse answerObject, out HttpStatusCode statusCode)
		{
			statusCode = HttpStatusCode.OK;
			String errorMessage = "";
			response = "";
			bool result = false;
			answerObject = new ProfilesResponse.ProfilesResponse();

			Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
			additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

			String url = String.Format("http://{0}:{1}/api/device-profiles?limit=1000", connection.Server, connection.Port);
            if (!string.IsNullOrEmpty(tenantId))
                url += "&tenantId=" + tenantId;
			Definitions.Authentication authentication = new Definitions.Authentication();
			authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
			String data = null;
			if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
			{
				answerObject = ProfilesResponse.ProfilesResponse.FromJson(response);
				if (answerObject != null)
				{
					result = true;
				}
			}
			return result;

		}

        /// <summary>
        /// Fetches a single profile by placing profileId directly in the path instead of the query
        /// string.
        /// </summary>
        public static bool GetProfile(Definitions.Chirp.Connection connection, String profileId, out String response, out ProfileResponse.ProfileResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            String errorMessage = "";
            response = "";
            bool result = false;
            answerObject = new ProfileResponse.ProfileResponse();

            Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
            additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

            String url = String.Format("http://{0}:{1}/api/device-profiles/{2}", connection.Server, connection.Port, profileId);
            Definitions.Authentication authentication = new Definitions.Authentication();
            authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
            String data = null;
            if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
            {
                answerObject = ProfileResponse.ProfileResponse.FromJson(response);
                if (answerObject != null)
                {
                    result = true;
                }
            }
            return result;

        }

        /// <summary>
        /// Like GetProfiles, the organization filter is optional and appended only when non-empty,
        /// e.g. /api/gateways?limit=1000&amp;organizationID=3.
        /// </summary>
        public static bool GetGateways(Definitions.Chirp.Connection connection, String organizationId, out String response, out GatewaysResponse.GatewaysResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            String errorMessage = "";
            response = "";
            bool result = false;
            answerObject = new GatewaysResponse.GatewaysResponse();

            Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
            additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

            String url = String.Format("http://{0}:{1}/api/gateways?limit=1000", connection.Server, connection.Port);
            if (!string.IsNullOrEmpty(organizationId))
                url += "&organizationID=" + organizationId;
            Definitions.Authentication authentication = new Definitions.Authentication();
            authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
            String data = null;
            if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
            {
                answerObject = GatewaysResponse.GatewaysResponse.FromJson(response);
                if (answerObject != null)
                {
                    result = true;
                }
            }
            return result;

        }

        /// <summary>
        /// Requests statistics for one gateway; interval, start and end are inserted into the query
        /// string unchanged, so the caller must supply them in the form the server expects.
        /// </summary>
        public static bool GetGatewayStatistics(Definitions.Chirp.Connection connection, String gatewayId, String interval, String start, String end, out String response, out GatewayStatisticsResponse.GatewayStatisticsResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            String errorMessage = "";
            response = "";
            bool result = false;
            answerObject = new GatewayStatisticsResponse.GatewayStatisticsResponse();

            Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
            additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

            String url = String.Format("http://{0}:{1}/api/gateways/{2}/stats?interval={3}&startTimestamp={4}&endTimestamp={5}", connection.Server, connection.Port, gatewayId, interval, start, end);
            Definitions.Authentication authentication = new Definitions.Authentication();
            authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
            String data = null;
            if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, data, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
            {
                answerObject = GatewayStatisticsResponse.GatewayStatisticsResponse.FromJson(response);
                if (answerObject != null)
                {
                    result = true;
                }
            }
            return result;

        }

        /// <summary>
        /// Queues a message for one device and is visible only inside this assembly. Exactly one
        /// payload source must be given: dataBytes, or a non-empty dataJson string.
        /// </summary>
        internal static bool SendDownstreamMessage(Definitions.Chirp.Connection connection, String deviceEuid, int port, Byte[] dataBytes, String dataJson, bool confirmed, out ushort frameCounterUsed, out String response, out QueueResponse.QueueResponse answerObject, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            String errorMessage = "";
            response = "";
            bool result = false;
            answerObject = new QueueResponse.QueueResponse();
            // Stays 0 unless the request succeeds and the reply parses.
            frameCounterUsed = 0;

            Dictionary<String, String> additionalHeaders = new Dictionary<string, string>();
            additionalHeaders.Add("Grpc-Metadata-Authorization", "Bearer " + connection.Token);

            String url = String.Format("http://{0}:{1}/api/devices/{2}/queue", connection.Server, connection.Port, deviceEuid);
            Definitions.Authentication authentication = new Definitions.Authentication();
            authentication.AuthenticationType = Definitions.AuthenticationTypes.None;
            String data = "";
            // Raw bytes are sent Base64-encoded, e.g. bytes 01 02 03 yield the fragment
            // "data":"AQID".
            if(dataBytes != null && string.IsNullOrEmpty(dataJson))
            {
                data = "\"data\":\"" + Convert.ToBase64String(dataBytes) + "\"";
            }else if(dataBytes == null && !string.IsNullOrEmpty(dataJson))
            {
                // JSON text is escaped and embedded as a quoted string value under jsonObject.
                data = "\"jsonObject\":\"" + HttpUtility.JavaScriptStringEncode(dataJson) + "\"";
            }
            else
            {
                // Reached when both sources or neither are given; no request is made, and response
                // carries this text while statusCode is still OK.
                response = "no data given or both variants";
                return false;
            }

            // The placeholders are filled in one by one below, so the data fragment built above is
            // spliced into the middle of the object.
            String dataPost = "{\"deviceQueueItem\":{\"confirmed\":<CONFIRMED>,<DATA>,\"devEUI\":\"<DEVEUI>\",\"fPort\":<FPORT>}}";
            // bool.ToString gives "True" or "False", so it is lowercased to form a JSON literal.
            dataPost = dataPost.Replace("<CONFIRMED>", confirmed.ToString().ToLower());
            dataPost = dataPost.Replace("<DATA>", data);
            dataPost = dataPost.Replace("<DEVEUI>", deviceEuid);
            // With confirmed false, bytes 01 02 03, device "0011" and port 10, the body becomes
            // {"deviceQueueItem":{"confirmed":false,"data":"AQID","devEUI":"0011","fPort":10}}.
            dataPost = dataPost.Replace("<FPORT>", port.ToString());

            if (Tools.NetworkAndWebClasses.WebRequests.Request(url, authentication, additionalHeaders, dataPost, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.Json, out response, out statusCode, out errorMessage, null, false, null, null, false))
            {
                answerObject = QueueResponse.QueueResponse.FromJson(response);
                if (answerObject != null)
                {
                    // The reply's frame counter is narrowed to ushort by an explicit cast, so a
                    // value above 65535 does not come through unchanged.
                    frameCounterUsed = (ushort)answerObject.FCnt;
                    result = true;
                }
            }
            return result;

        }
    }
}
