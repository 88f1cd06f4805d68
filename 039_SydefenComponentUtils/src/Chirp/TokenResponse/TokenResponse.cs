/*
 * JSON model for a login reply whose 'jwt' field is read into Token, which ChirpWrapper.GetToken
 * copies onto the shared connection.
 */
using System;

using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Chirp.TokenResponse
{
    public class TokenResponse
    {
        [JsonProperty("jwt")]
        public string Token { get; set; }

		/// <summary>
		/// Deserializes with the settings of another namespace's TokenResponse.Converter, not with
		/// the Converter declared below.
		/// </summary>
		public static TokenResponse FromJson(string json)
		{
			return JsonConvert.DeserializeObject<TokenResponse>(json, GardenaNew.TokenResponse.Converter.Settings);
		}

	}

    public static class Serialize
    {
        public static string ToJson(this TokenResponse self)
		{
			// Serializes with those same settings from the other namespace.
			return JsonConvert.SerializeObject(self, GardenaNew.TokenResponse.Converter.Settings);
		}

    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
