/*
 * Turns the JSON body returned when a new token is requested into an object with one auth_token
 * value, and back again. Both directions use the shared Converter.Settings, and a missing or null
 * auth_token leaves AuthToken null.
 */
namespace Sydefen.ComponentUtils.Nanoleaf.AuthorizeResponse
{
    using System;

    using System.Globalization;
    using Newtonsoft.Json;

    public class AuthorizeResponse
    {
        [JsonProperty("auth_token", NullValueHandling = NullValueHandling.Ignore)]
        public string AuthToken { get; set; }
        public static AuthorizeResponse FromJson(string json) => JsonConvert.DeserializeObject<AuthorizeResponse>(json, Converter.Settings);



    }
    public static class Serialize
    {
        public static string ToJson(this AuthorizeResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }
    internal static class Converter
    {
        /// <summary>
        /// With these settings, keys such as $type are read as ordinary data and date-like strings
        /// stay strings; no property here is a DateTime, so the ISO converter never acts.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal },
            }
        };
    }
}
