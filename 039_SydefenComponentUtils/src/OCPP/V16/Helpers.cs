/*
 * Turns V16 request and response objects into OCPP-J frame strings. A request becomes [2, id,
 * action, payload] and a response becomes [3, id, payload]. Both payloads are serialized with the
 * shared camelCase settings built below.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Sydefen.ComponentUtils.OCPP.V16
{
	public static class Helpers
	{
		public static string ComposeRequestMessage(IRequest request, out string messageId)
		{
			JsonSerializerSettings settings = GetSerializerSettings();
			// Format N gives 32 hex digits without hyphens, and the out parameter hands the caller
			// the same id the frame carries.
			messageId = Guid.NewGuid().ToString("N");

			// Overwrites the request's default id so the object and the frame agree.
			request.MessageId = messageId;

			// A type named ResetRequest yields the action Reset, because every occurrence of
			// Request is removed.
			string actionName = request.GetType().Name.Replace("Request", "");
			string message = JsonConvert.SerializeObject(request, settings);

			string output = $"[{2},\"{messageId}\",\"{actionName}\",{message}]";

			return output;
		}

		public static string ComposeResponseMessage(IResponse response)
		{
            if (response == null)
                return "";
			string messageId = response.MessageId;

			JsonSerializerSettings settings = GetSerializerSettings();

			string payload = JsonConvert.SerializeObject(response, Formatting.None, settings);

			string output = $"[{3},\"{messageId}\",{payload}]";

            return output;
        }

        internal static JsonSerializerSettings GetSerializerSettings()
        {
            var contractResolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            };
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = contractResolver
            };
			return settings;
        }


    }
}
