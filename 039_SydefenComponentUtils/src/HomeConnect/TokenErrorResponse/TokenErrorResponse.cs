/*
 * Maps a token error reply with error and error_description fields to TokenErrorResponse and back.
 * Both directions use Converter.Settings.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse
{
    public partial class TokenErrorResponse
    {
        [Newtonsoft.Json.JsonProperty("error")]
        public string? Error { get; set; }

        [Newtonsoft.Json.JsonProperty("error_description")]
        public string? ErrorDescription { get; set; }
        
    }

    public partial class TokenErrorResponse
    {
        /// <summary>
        /// Either property stays null when it is missing from the JSON, and a JSON null input
        /// returns null.
        /// </summary>
        public static TokenErrorResponse FromJson(string json) => JsonConvert.DeserializeObject<TokenErrorResponse>(json, Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this TokenErrorResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse.Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            }
        };
    }

}
