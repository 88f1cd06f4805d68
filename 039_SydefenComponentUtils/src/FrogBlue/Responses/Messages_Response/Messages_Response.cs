/*
 * Wraps a JSON object whose messages key holds a list of strings, read by FromJson and written by
 * ToJson with this namespace's Converter settings.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Messages_Response
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class MessagesResponse
    {
        /// <summary>
        /// Stays null when the key is absent, while an empty JSON array gives an array of length 0,
        /// so callers must tell the two apart.
        /// </summary>
        [JsonProperty("messages")]
        public string[] Messages { get; set; }
    }

    public partial class MessagesResponse
    {
        public static MessagesResponse FromJson(string json) => JsonConvert.DeserializeObject<MessagesResponse>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Messages_Response.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this MessagesResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Messages_Response.Converter.Settings);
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
            }
        };
    }
}
