/*
 * Wraps a home-appliance REST service and its OAuth token endpoints in static methods. Each method
 * builds one HTTP request from a ConnectionConfig, sends it through WebRequests.Request and turns
 * the JSON reply into a typed object. The four OAuth calls post form bodies with no
 * authentication. Every appliance call adds a Bearer header built from connection.SessionToken, so
 * those calls authenticate only with whatever token that field holds at call time. A method
 * returns true only when the reply has no error markers and either parses into a non-null answer
 * object or, for the PUT and DELETE calls, arrives with status 200 or 204. Error replies are found
 * by substring checks and parsed into an error object, and most methods also report the verb, URL
 * and body they sent.
 */
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Net;


namespace Sydefen.ComponentUtils.HomeConnect
{
	/// <summary>
	/// Holds no state. Every method takes its connection data as an argument and reports everything
	/// through out parameters, so calls share nothing and can run in any order apart from needing a
	/// valid token.
	/// </summary>
	public static class Functions
	{
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Authorization: Authorization Code Grant Flow
		//-------------------------------------------------------

		public static bool Authorization_AuthCodeGrantFlow(Definitions.HomeConnect.ConnectionConfig connection, out string response, out DeviceAuthorizationResponse.DeviceAuthorizationResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out string error)
		{
			// Posts client_id and the URL-encoded scope as a form body to the authorize endpoint
			// and parses a normal reply as a DeviceAuthorizationResponse. Every out parameter gets
			// a default first because the catch below can be reached before Request assigns them,
			// and C# requires each out to be set on every path.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Stays false unless the parse below yields an answer object; nothing else in this
			// method sets it.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/security/oauth/authorize";

			// Request-Body erstellen
			string tmpBody = "client_id=" + connection.ClientId + "&scope=" + HttpUtility.UrlEncode(connection.Scope);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// No credentials go through the Authentication object here, because the client
			// identity travels in the form body itself.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			try
			{
				// Sends a POST with the form body and null extra headers. Timeout is scaled by
				// 1000 before it is passed on, so a configured 30 becomes 30000. The branch taken
				// depends only on the bool that Request returns.
				if (WebRequests.Request(tmpUrl, authentication, null, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// The reply counts as an OAuth error when its text contains both quoted names
					// "error" and "error_description" anywhere, e.g.
					// {"error":"x","error_description":"y"}. The match works on substrings, not on
					// parsed keys.
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Fehleranwort
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = DeviceAuthorizationResponse.DeviceAuthorizationResponse.FromJson(response);
					}

					// Success is judged by the parse alone. After an error body answerObject is
					// still null, so the method returns false and errorObject carries the details.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// When Request reports failure the body is still checked, because an error
						// reply can carry a JSON description worth returning. Any other failure
						// body leaves errorObject null.
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Any exception inside the try, whether from the request, the substring tests or the
			// JSON parsing, is discarded. retVal is set last on each path, so it is still false in
			// that case.
			return retVal;
		}


		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Authorization: Device-Authorization-Grant Flow
		//-------------------------------------------------------

		public static bool Authorization_DeviceAuthorizationFlow(Definitions.HomeConnect.ConnectionConfig connection, out string response, out DeviceAuthorizationResponse.DeviceAuthorizationResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out string error)
		{
			// Follows the same steps as Authorization_AuthCodeGrantFlow, but targets the
			// device_authorization endpoint. The scope is URL-encoded, so a scope "A B" goes out
			// as "A+B".
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";
			
			// Becomes true only through the non-null answer check further down.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/security/oauth/device_authorization";

			// Request-Body erstellen
			string tmpBody = "client_id=" + connection.ClientId + "&scope=" + HttpUtility.UrlEncode(connection.Scope);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Again no header-based credentials; client_id in the body identifies the caller.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			try
			{
				// Uses the same POST, form format and scaled timeout as the authorize call.
				if (WebRequests.Request(tmpUrl, authentication, null, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// Uses the OAuth error markers, so a reply needs both "error" and
					// "error_description" to go to TokenErrorResponse.
					if(response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Fehleranwort
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = DeviceAuthorizationResponse.DeviceAuthorizationResponse.FromJson(response);
					}

					// A reply routed to the error parser leaves answerObject null, which keeps the
					// result false.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// An error body that comes with a failed request is still parsed, so the
						// caller can read the server's error description.
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Unlike the token calls below, this method sets no sentRequest.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Authorization: Device code request
		//-------------------------------------------------------

		public static bool GetToken(string deviceCode, Definitions.HomeConnect.ConnectionConfig connection, out string response, out GetTokenResponse.GetTokenResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Asks the token endpoint for a token with grant_type=device_code and the given device
			// code, and parses a normal reply as GetTokenResponse. It also reports the request it
			// sent.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";
			
			// Only a non-null GetTokenResponse turns this true.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/security/oauth/token";

			// Request-Body erstellen
			string tmpBody = "grant_type=device_code&client_id=" + connection.ClientId + "&device_code=" + HttpUtility.UrlEncode(deviceCode);
			// Copy of the body with the client id replaced by a placeholder. Only this copy
			// reaches sentRequest, so the logged text never holds the real client id, while the
			// URL-encoded device code stays visible.
			string tmpBodyMask = "grant_type=device_code&client_id=<CLIENT_ID>&device_code=" + HttpUtility.UrlEncode(deviceCode);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Credentials travel in the form body, so the Authentication object stays empty of
			// them.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			try
			{
				// POST with form encoding to the same token endpoint that RefreshToken uses.
				if (WebRequests.Request(tmpUrl, authentication, null, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// A token error reply is recognised by both OAuth markers and parsed into
					// TokenErrorResponse instead of GetTokenResponse.
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Fehleranwort
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = GetTokenResponse.GetTokenResponse.FromJson(response);
					}

					// Returns true only for a parsed token reply; an error body leaves
					// answerObject null.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Keeps the OAuth error details when Request reports failure, so a caller
						// can tell the error kinds apart by errorObject.
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Built after the try, so it is set even when an exception was swallowed. The result
			// reads like "POST: <server>/security/oauth/token ->
			// grant_type=device_code&client_id=<CLIENT_ID>&device_code=...".
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "POST: " + tmpUrl : "POST: " + tmpUrl + " -> " + tmpBodyMask;

			// The caller gets false both for a server error and for a swallowed exception;
			// errorObject is non-null only in the first case.
			return retVal;
		}


		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Authorization: Get new token by refreh token
		//-------------------------------------------------------

		public static bool RefreshToken(Definitions.HomeConnect.ConnectionConfig connection, out string response, out GetTokenResponse.GetTokenResponse answerObject, out TokenErrorResponse.TokenErrorResponse errorObject, out HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Exchanges connection.RefreshToken for a new token at the token endpoint. The refresh
			// token and client secret are URL-encoded into the form body, so characters such as
			// '+', '/' or '=' are sent percent-encoded.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";
			
			// Set true only when the reply parses into a GetTokenResponse.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/security/oauth/token";

			// Request-Body erstellen
			string tmpBody = "grant_type=refresh_token&refresh_token=" + HttpUtility.UrlEncode(connection.RefreshToken) + "&client_secret=" + HttpUtility.UrlEncode(connection.ClientSecret);
			// Both secrets are replaced by placeholders. The logged body is therefore fixed text
			// that reveals neither the refresh token nor the client secret.
			string tmpBodyMask = "grant_type=refresh_token&refresh_token=<REFRESH_TOKEN>&client_secret=<CLIENT_SECRET>";

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// The client secret in the body stands in for header authentication, so none is
			// configured here.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			try
			{
				// Sends a form-encoded POST with the same timeout scaling as the other calls.
				if (WebRequests.Request(tmpUrl, authentication, null, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.POST, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// Matches the OAuth markers, so a rejected refresh reply goes to
					// TokenErrorResponse.
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Fehleranwort
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = GetTokenResponse.GetTokenResponse.FromJson(response);
					}

					// A parsed token reply is the only way to true; what the caller stores from it
					// is up to the caller.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"error_description\""))
					{
						// Error bodies from a failed request are parsed the same way as in
						// GetToken.
						errorObject = TokenErrorResponse.TokenErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the masked body, e.g. "POST: <server>/security/oauth/token ->
			// grant_type=refresh_token&refresh_token=<REFRESH_TOKEN>&client_secret=<CLIENT_SECRET>".
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "POST: " + tmpUrl : "POST: " + tmpUrl + " -> " + tmpBodyMask;

			// Returns false for error replies, failed requests and swallowed exceptions alike.
			return retVal;
		}



		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Devices: Get all
		//-------------------------------------------------------

		public static bool GetAplliances(Definitions.HomeConnect.ConnectionConfig connection, out string response, out GetAppliancesResult.GetAppliancesResult answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Lists the appliances with a GET on /api/homeappliances. From here on every call
			// sends a Bearer header from connection.SessionToken. Errors are recognised by "error"
			// plus "description" instead of the OAuth "error_description".
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// True only when the reply parses into a GetAppliancesResult.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication stays NONE because the token goes into an explicit Authorization
			// header below.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// The header value is "Bearer " followed by SessionToken exactly as stored. Whatever
			// the server answers to an expired or empty token is handled by the error branches
			// below.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET with a null body, the extra header dictionary and the usual scaled timeout.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// An API error reply needs both quoted names "error" and "description" in its
					// text to be routed to ErrorResponse.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = GetAppliancesResult.GetAppliancesResult.FromJson(response);
					}

					// An error reply leaves answerObject null, so the appliance list call then
					// returns false.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// A failed request whose body holds an API error still gives the caller a
						// parsed ErrorResponse.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// tmpBody is null here, so the first form applies and the text is just "GET: " plus
			// the URL.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the appliance list from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Get Programs
		//-------------------------------------------------------

		public static bool GetPrograms(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ProgramsResponse.ProgramsResponse answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Fetches the program list of one appliance. id is appended to the path without
			// encoding, e.g. id "X-1" gives <server>/api/homeappliances/X-1/programs.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Becomes true only with a parsed ProgramsResponse.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/programs";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Token-based access again goes through the header, not the Authentication object.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Each call builds its own header dictionary, so nothing is carried over between
			// calls.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET without a body against the per-appliance programs path.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// Uses the API error markers shared by all appliance calls.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = ProgramsResponse.ProgramsResponse.FromJson(response);
					}

					// A parsed ProgramsResponse is required for true.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses a failure body into ErrorResponse when it carries the API
						// markers.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// With the null body this logs "GET: " and the URL that includes id.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the programs from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Get available Programs
		//-------------------------------------------------------

		public static bool GetAvailableProgram(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out AvailablePrograms.AvailablePrograms answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Works like GetPrograms but on the programs/available path, and parses the reply as
			// AvailablePrograms.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// True only when AvailablePrograms parsing yields an object.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/programs/available";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication is left empty; the Bearer header added next carries the access.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// The header is built from SessionToken at call time, so a token refreshed between
			// calls is picked up.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET without a body; the appliance id in the URL selects the device.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// An error body is kept apart from the AvailablePrograms parse.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = AvailablePrograms.AvailablePrograms.FromJson(response);
					}

					// The error branch leaves answerObject null, giving false.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Captures the server's error description from a failed GET.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the GET and its URL without a body.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the list from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Get selected Programs
		//-------------------------------------------------------

		public static bool GetSelctedProgram(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ActiveProgram.SelectedOrActiveProgram answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Reads the currently selected program of one appliance. It shares the
			// SelectedOrActiveProgram result type with GetActiveProgram and differs only by the
			// "selected" path segment.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Stays false unless SelectedOrActiveProgram parsing succeeds.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/programs/selected";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// No header-free credentials are used; access depends on the Bearer header.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET on programs/selected with no body.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// An API error reply, for example when no program is selected, goes to
					// ErrorResponse if it carries both markers.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = ActiveProgram.SelectedOrActiveProgram.FromJson(response);
					}

					// A parsed selection object is required for success.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Failure bodies with both markers are parsed into the error object.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs "GET: " plus the programs/selected URL.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// A false result leaves answerObject null, so callers must check the return value
			// before reading it.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Get active Program
		//-------------------------------------------------------

		public static bool GetActiveProgram(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ActiveProgram.SelectedOrActiveProgram answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Reads the running program of one appliance from programs/active, parsed into the
			// same type GetSelctedProgram returns.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// True only after a successful parse of the active program.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/programs/active";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Access is granted through the header set next, not through Authentication.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// The same Bearer header rule as in the other appliance reads applies.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET on programs/active with no body.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// An error reply goes to ErrorResponse instead of the program parser.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = ActiveProgram.SelectedOrActiveProgram.FromJson(response);
					}

					// Success requires a parsed active program object.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses a failure body that carries the API error markers.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the GET on programs/active without a body.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the running program from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Status: Get Status
		//-------------------------------------------------------

		public static bool GetStatus(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out StatusResponse.StatusResponse answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Fetches the status values of one appliance from its /status path and parses them as
			// StatusResponse.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Becomes true only with a parsed StatusResponse.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/status";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// As in the other reads, credentials come from the header and not from Authentication.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from the stored session token.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET without a body on the status path.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// The API error markers decide whether the body is a status or an error.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = StatusResponse.StatusResponse.FromJson(response);
					}

					// A null StatusResponse, for example after an error reply, returns false.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Keeps the server's error description from a failed status request.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs "GET: " plus the status URL.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the status from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Settings: Get all
		//-------------------------------------------------------

		public static bool GetSettings(string id, Definitions.HomeConnect.ConnectionConfig connection, out string response, out SettingsResponse.SettingsResponse answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Reads all settings of one appliance from its /settings path and parses them as
			// SettingsResponse; SetSettings writes single entries back.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// True only when the settings reply parses.
			bool retVal = false;
			answerObject = null;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + id + "/settings";

			// Request-Body erstellen
			string tmpBody = null;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication stays NONE; the Bearer header does the work.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET without a body on the settings path.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.FORMPOST, out response, out statusCode, out error))
				{
					// Error replies with both markers are parsed as ErrorResponse instead.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = SettingsResponse.SettingsResponse.FromJson(response);
					}

					// Success requires a parsed SettingsResponse.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses the error body of a failed settings read.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs "GET: " plus the settings URL.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "GET: " + tmpUrl : "GET: " + tmpUrl + " -> " + tmpBody;

			// The caller reads the settings from answerObject only when this is true.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Settings: Set and Change
		//-------------------------------------------------------

		public static bool SetSettings(string deviceid, string settingKey, object value, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Changes one setting with a PUT whose JSON body is
			// {"data":{"key":settingKey,"value":value}}. There is no answer object, so success
			// depends on the status code instead of a parse.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Set true only on a 200 or 204 reply without error markers.
			bool retVal = false;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/settings/" + settingKey;

			// Body entsprechend des Datentyps des Wertes bauen
			string tmpValue = "";

			// value must not be null: GetType runs before the try, so a null value throws a
			// NullReferenceException straight to the caller. Only the exact types string and bool
			// get their own formatting.
			if (value.GetType() == typeof(string))
			{
				// A string is wrapped in double quotes, e.g. Off becomes "Off" in the JSON.
				tmpValue = String.Format("\"{0}\"", value);
			}
			else if (value.GetType() == typeof(bool))
			{
				// bool formats as "True" or "False" and is lowercased to the JSON literals true
				// and false.
				tmpValue = String.Format("{0}", value).ToLower();
			}
			else
			{
				// All other types are formatted with the invariant culture. For example, 1.5
				// becomes "1.5" whatever the current culture is.
				tmpValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);
			}

			// Request-Body erstellen
			string tmpBody = "{\"data\":{\"key\":\"<KEY>\",\"value\":<VALUE>}}";
			// Placeholders are filled by plain Replace, so the key is inserted verbatim. The value
			// goes in without added quotes because tmpValue already has any it needs, e.g. key K
			// and value 42 give {"data":{"key":"K","value":42}}.
			tmpBody = tmpBody.Replace("<KEY>", settingKey);
			// Numbers appear unquoted, e.g. 1.5 as 1.5, which keeps their JSON number type.
			tmpBody = tmpBody.Replace("<VALUE>", tmpValue);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication is unused; the header added below carries the token.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// PUT with QueryFormat.JSON, so the body above is passed as JSON and not as form
				// data.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// An error reply is parsed, and the else branch with its status check is
					// skipped, so the result stays false.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						if (statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.OK)
						{
							// Accepted for 204 No Content or 200 OK. An empty 204 body contains
							// neither marker, so it reaches this check and succeeds; any other
							// status reaching here returns false.
							retVal = true;
						}
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses the error body of a failed PUT when it carries both markers.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// The body is always set here, so the log carries the full JSON, setting value
			// included.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "PUT: " + tmpUrl : "PUT: " + tmpUrl + " -> " + tmpBody;

			// Callers get true only for an accepted change; errorObject explains most rejections.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Commands: Run Commands
		//-------------------------------------------------------

		public static bool Command(string deviceid, string key, object value, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Sends a command by PUT to /commands/<key>, using the same data/key/value body and
			// value formatting as SetSettings.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Only a 200 or 204 reply without error markers sets this.
			bool retVal = false;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/commands/" + key;

			// Body entsprechend des Datentyps des Wertes bauen
			string tmpValue = "";

			// value must not be null, since GetType is called outside the try. Strings are quoted
			// and bools lowercased.
			if (value.GetType() == typeof(string))
			{
				tmpValue = String.Format("\"{0}\"", value);
			}
			else if (value.GetType() == typeof(bool))
			{
				tmpValue = String.Format("{0}", value).ToLower();
			}
			else
			{
				// Other types use the invariant culture, so a double 0.5 stays "0.5" under any
				// current culture.
				tmpValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);
			}

			// Request-Body erstellen
			string tmpBody = "{\"data\":{\"key\":\"<KEY>\",\"value\":<VALUE>}}";
			// The command key goes both into the URL and into the body's key field.
			tmpBody = tmpBody.Replace("<KEY>", key);
			// Inserts the formatted value unquoted, e.g. true gives "value":true.
			tmpBody = tmpBody.Replace("<VALUE>", tmpValue);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// No Authentication credentials; the header carries the token.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// PUT with a JSON body and the scaled timeout.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// An error reply makes the status check below unreachable, so the command
					// reports false.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						if (statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.OK)
						{
							// 200 or 204 without markers counts as an executed command.
							retVal = true;
						}
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses a failure body into ErrorResponse.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the verb, URL and full JSON command body.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "PUT: " + tmpUrl : "PUT: " + tmpUrl + " -> " + tmpBody;

			// errorObject is non-null only when an error body with both markers came back.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Select Program
		//-------------------------------------------------------

		public static bool SelectProgram(string deviceid, string programKey, Dictionary<string, object> options, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Selects a program by PUT to programs/selected with a body that holds the program
			// key, e.g. {"data":{"key":"P"}}.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Becomes true only on 200 or 204 without error markers.
			bool retVal = false;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/programs/selected";

			// Request-Body erstellen
			string tmpBody = null;

			// Opens the data object and leaves it unclosed; the closing braces are appended below.
			tmpBody = "{\"data\":{\"key\":\"<KEY>\"";
			// Inserts programKey verbatim in place of the placeholder.
			tmpBody = tmpBody.Replace("<KEY>", programKey);

			string tmpOptions = "";

			// Closes the data object and the outer object to finish the JSON.
			tmpBody += tmpOptions + "}}";

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Credentials come from the header, not the Authentication object.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// PUT with the JSON body to programs/selected.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// Error bodies with both markers are parsed and the call returns false.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						if (statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.OK)
						{
							// Accepted selection: 200 or 204 without error markers.
							retVal = true;
						}
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Captures an error description from a failed selection.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the PUT with its JSON body.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "PUT: " + tmpUrl : "PUT: " + tmpUrl + " -> " + tmpBody;

			// The caller learns only accepted or not; no program object is returned.
			return retVal;

		}


		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Set Options for selected or active program
		//-------------------------------------------------------

		public static bool SetOption(string deviceid, string optionKey, object value, bool changeActiveProgram, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Changes one option of either the selected or the active program. changeActiveProgram
			// chooses the path segment and optionKey names the option.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Set true only on 200 or 204 without error markers.
			bool retVal = false;
			errorObject = null;

			// Defaults to the selected program's options.
			string selActPgr = "selected";

			if (changeActiveProgram)
			{
				// true switches to the running program, e.g.
				// .../programs/active/options/<optionKey>.
				selActPgr = "active";
			}

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/programs/" + selActPgr + "/options/" + optionKey;

			// Body entsprechend des Datentyps des Wertes bauen
			string tmpValue = "";

			// value must not be null, because GetType runs before the try. Strings are quoted.
			if (value.GetType() == typeof(string))
			{
				tmpValue = String.Format("\"{0}\"", value);
			}
			else if (value.GetType() == typeof(bool))
			{
				// bools become the JSON literals true and false.
				tmpValue = String.Format("{0}", value).ToLower();
			}
			else
			{
				// Numbers and other types use invariant formatting, so decimals keep a dot.
				tmpValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);
			}

			// Request-Body erstellen
			string tmpBody = "{\"data\":{\"key\":\"<KEY>\",\"value\":<VALUE>}}";
			// The option key appears both in the URL and in the body.
			tmpBody = tmpBody.Replace("<KEY>", optionKey);
			// Inserts the formatted value, e.g. 40 gives
			// {"data":{"key":"<optionKey>","value":40}}.
			tmpBody = tmpBody.Replace("<VALUE>", tmpValue);

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication is not used; the Bearer header carries access.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// PUT with the JSON body to the chosen options path.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, Definitions.WebRequestTypes.PUT, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// An error body skips the status check and leaves false.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						if (statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.OK)
						{
							// 200 or 204 without markers means the option was accepted.
							retVal = true;
						}
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses the error body from a failed option change.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logs the PUT, the selected or active URL and the body.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? "PUT: " + tmpUrl : "PUT: " + tmpUrl + " -> " + tmpBody;

			// Returns whether the option change was accepted.
			return retVal;

		}


		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Activate or deactivate selected program
		//-------------------------------------------------------

		public static bool StartStopProgram(string deviceid, string programKey, bool start, Dictionary<string, object> options, Definitions.HomeConnect.ConnectionConfig connection, out string response, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Starts a program with PUT to programs/active or stops the active one with DELETE to
			// the same path. start decides both the verb and whether a body is built.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// Set true only on 200 or 204 without error markers, for both verbs.
			bool retVal = false;
			errorObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/programs/active";

			// Request-Body erstellen
			string tmpBody = null;

			// PUT is the default; only start == false switches to DELETE.
			Definitions.WebRequestTypes wrType = Definitions.WebRequestTypes.PUT;

			if (!start)
			{
				// A stop sends no body, so tmpBody stays null and sentRequest later leaves out the
				// arrow part.
				wrType = Definitions.WebRequestTypes.DELETE;
			}
			else
			{
				// Opens the data object without closing it, so the options array can be appended
				// before the closing braces.
				tmpBody = "{\"data\":{\"key\":\"<KEY>\"";
				// Inserts programKey verbatim.
				tmpBody = tmpBody.Replace("<KEY>", programKey);

				// Stays empty when there are no options, so the body becomes just
				// {"data":{"key":"P"}}.
				string tmpOptions = "";
				// True until the first option is written. A comma goes before every later option,
				// so the list has no leading or trailing comma.
				bool lastAppendDotOptions = true;

				// DELETE kennt keine Optionen, nur die PUT
				if(wrType == Definitions.WebRequestTypes.PUT && options!=null && options.Count > 0)
				{
					// Written only for a non-null, non-empty dictionary; it starts the options
					// array inside the data object.
					tmpOptions = ",\"options\":[";

					// Options are written in the order the dictionary enumerates its keys.
					foreach (string key in options.Keys)
					{
						string tmpValue = "";

						// Same string, bool and invariant formatting as SetSettings. A null option
						// value throws from GetType, and since this runs before the try the
						// exception reaches the caller.
						if (options[key].GetType() == typeof(string))
						{
							tmpValue = String.Format("\"{0}\"", options[key]);
						}
						else if (options[key].GetType() == typeof(bool))
						{
							tmpValue = String.Format("{0}", options[key]).ToLower();
						}
						else
						{
							tmpValue = String.Format(CultureInfo.InvariantCulture, "{0}", options[key]);
						}

						// Skipped for the first option, adds a separator for each later one.
						if (!lastAppendDotOptions)
						{
							tmpOptions += ",";
						}
						// From now on every option gets a leading comma.
						lastAppendDotOptions = false;

						// Appends one option object with placeholders still in it.
						tmpOptions += "{\"key\":\"<OPTION_KEY>\",\"value\":<OPTION_VALUE>}";

						// Replace runs over the whole string, but earlier entries no longer
						// contain placeholders, so only the entry just appended is filled.
						tmpOptions = tmpOptions.Replace("<OPTION_KEY>", key);
						// Inserts the formatted value unquoted unless it is a string.
						tmpOptions = tmpOptions.Replace("<OPTION_VALUE>", tmpValue);
					}

					// tmpOptions already begins with the array opener here, so the closing bracket
					// is added. Example: {"A":1,"B":true} gives
					// ,"options":[{"key":"A","value":1},{"key":"B","value":true}].
					if (!String.IsNullOrEmpty(tmpOptions))
					{
						tmpOptions += "]";
					}
				}

				// Appends the options, if any, and closes the data and outer objects.
				tmpBody += tmpOptions + "}}";
			}

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication stays NONE; access depends on the header below.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken for both start and stop.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// wrType is passed through, so one request path serves both PUT and DELETE.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, tmpBody, connection.Timeout * 1000, wrType, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// An error body with both markers makes the start or stop return false.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						if (statusCode == HttpStatusCode.NoContent || statusCode == HttpStatusCode.OK)
						{
							// For both verbs, 200 or 204 without error markers counts as success.
							retVal = true;
						}
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Parses an error body from a failed start or stop.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// The verb name comes from wrType.ToString(), so a start logs "PUT: ..." with its body
			// and a stop logs "DELETE: ..." with none.
			sentRequest = String.IsNullOrEmpty(tmpBody) ? wrType.ToString() + ": " + tmpUrl : wrType.ToString() + ": " + tmpUrl + " -> " + tmpBody;

			// Returns whether the start or stop was accepted.
			return retVal;

		}

		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		//-------------------------------------------------------
		// Programs: Get available options of a program
		//-------------------------------------------------------
		public static bool GetAvailableOptions(string deviceid, string programKey, Definitions.HomeConnect.ConnectionConfig connection, out string response, out AvailableOptions.AvailableOptions answerObject, out ErrorResponse.ErrorResponse errorObject, out System.Net.HttpStatusCode statusCode, out string sentRequest, out string error)
		{
			// Reads the options a program offers on one appliance, with programKey appended after
			// programs/available. The reply is parsed as AvailableOptions.
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";

			// True only when AvailableOptions parsing yields an object.
			bool retVal = false;
			errorObject = null;
			answerObject = null;

			// Füge den Funktionsnamen entsprechend der API-Versionen an
			string tmpUrl = connection.Server + "/api/homeappliances/" + deviceid + "/programs/available/" + programKey;

			// Authentifizieren
			Definitions.Authentication authentication = new Definitions.Authentication();
			// Authentication stays NONE; the header carries the token.
			authentication.AuthenticationType = Definitions.AuthenticationTypes.NONE;

			// Zusätzliche Headers
			Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
			// Adds the Bearer header from SessionToken.
			tmpHeaders.Add("Authorization", "Bearer " + connection.SessionToken);

			try
			{
				// GET with null passed straight in as the body; there is no tmpBody variable in
				// this method.
				if (WebRequests.Request(tmpUrl, authentication, tmpHeaders, null, connection.Timeout * 1000, Definitions.WebRequestTypes.GET, Definitions.QueryFormat.JSON, out response, out statusCode, out error))
				{
					// The API error markers route the reply to ErrorResponse instead.
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Fehleranwort
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
					else
					{
						// Normale Antwort
						answerObject = AvailableOptions.AvailableOptions.FromJson(response);
					}

					// A parsed options object is required for true.
					if (answerObject != null)
					{
						retVal = true;
					}
				}
				else
				{
					// Fehleranwort
					if (response.Contains("\"error\"") && response.Contains("\"description\""))
					{
						// Keeps the error details of a failed options request.
						errorObject = ErrorResponse.ErrorResponse.FromJson(response);
					}
				}

			}
			catch { }

			// Logged without a body check because this GET never sends a body.
			sentRequest = "GET: " + tmpUrl;

			// The caller reads the options from answerObject only when this is true.
			return retVal;

		}

	}
}
