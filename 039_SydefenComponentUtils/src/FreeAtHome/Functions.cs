using Sydefen.ComponentUtils.FreeAtHome.WebsocketEvent;
using Sydefen.ComponentUtils.FreeAtHome.Structure;
using Sydefen.Definitions;
using Sydefen.Definitions.FreeAtHome;
using System;
using System.Timers;
using System.Net;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.ComponentUtils.FreeAtHome
{
	public static class Functions
	{
		public static bool GetStructure(ConnectionConfig connection, out string response, out Structure.Structure structure, out string error, out HttpStatusCode statusCode)
		{
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";
			bool ret = false;

			structure = null;

			Dictionary<string, string> header = null;
			string request = connection.Server + "/fhapi/v1/api/rest/configuration";
			if (!request.StartsWith("http"))
				request = "http://" + request;
			Authentication authentication = new Authentication { AuthenticationType = AuthenticationTypes.Basic, User = connection.User, Password = connection.Password };
			string data = null;
			// Seconds to milliseconds: 5 becomes 5000.
			int timeout = connection.Timeout * 1000;


			if (WebRequests.Request(request, authentication, header, data, timeout, WebRequestTypes.GET, default(QueryFormat), out response, out statusCode, out error))
			{
				structure = Structure.Structure.Parse(response);
				// True only when the request succeeded and the body parsed as a JSON object.
				ret = structure != null;
			}

			return ret;
		}

		public static bool SetDatapoint(ConnectionConfig connection, string sysappId, string deviceId, string channelId, string datapointId, string value, out string response, out string error, out HttpStatusCode statusCode)
		{
			statusCode = HttpStatusCode.OK;
			error = "";
			response = "";
			bool ret = false;

			Dictionary<string, string> header = null;
			// E.g. sysapp "S1", device "D1", channel "ch1" and datapoint "dp1" give
			// ".../datapoint/S1/D1.ch1.dp1".
			string request = connection.Server + "/fhapi/v1/api/rest/datapoint/" + sysappId + "/" + deviceId + "." + channelId + "." + datapointId ;
			if (!request.StartsWith("http"))
				request = "http://" + request;
			Authentication authentication = new Authentication { AuthenticationType = AuthenticationTypes.Basic, User = connection.User, Password = connection.Password };
			// The value is sent as the raw request body.
			string data = value;
			int timeout = connection.Timeout * 1000;


			if (WebRequests.Request(request, authentication, header, data, timeout, WebRequestTypes.PUT, QueryFormat.Authentication, out response, out statusCode, out error))
			{
				// Success is recognised only by this literal text, with or without a space after
				// the colon; other formatting returns false even when the HTTP call succeeded.
				ret = response.Contains("\"result\": \"OK\"") || response.Contains("\"result\":\"OK\"");
			}

			return ret;
		}
	}
}
