/*
 * Holds a status message whose keys, such as source, output, on, pos, slats and p0 to p2, are all
 * optional. Every field except on is declared as string, so any numeric meaning is left to the
 * caller. FromJson and ToJson convert in both directions with one shared settings object.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.StatusMessage
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class StatusMessage
    {
        [JsonProperty("newMsg")]
        public string NewMsg { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("output")]
        public string Output { get; set; }

        /// <summary>
        /// Nullable, so a message without an on key reads as null rather than false.
        /// </summary>
        [JsonProperty("on")]
        public bool? On { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("pos")]
        public string Position { get; set; }

        [JsonProperty("slats")]
        public string Slats { get; set; }

        [JsonProperty("p0")]
        public string Parameter0 { get; set; }

        [JsonProperty("p1")]
        public string Parameter1 { get; set; }

        [JsonProperty("p2")]
        public string Parameter2 { get; set; }
    }

    public partial class StatusMessage
    {
        public static StatusMessage FromJson(string json) => JsonConvert.DeserializeObject<StatusMessage>(json, Sydefen.ComponentUtils.FrogBlue.Responses.StatusMessage.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this StatusMessage self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.StatusMessage.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None keeps date-like text as a string, and
        /// MetadataPropertyHandling.Ignore treats keys such as $type as ordinary properties.
        /// </summary>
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
