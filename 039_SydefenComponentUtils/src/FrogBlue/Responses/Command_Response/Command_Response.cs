/*
 * Maps a JSON command reply with the keys newMsg, type and the numeric parameters p0 to p2 onto
 * CommandResponse. FromJson reads it and the ToJson extension writes it back, both through the
 * Converter.Settings of this namespace, so a reply read and then re-written keeps the same JSON
 * names.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class CommandResponse
    {
        [JsonProperty("newMsg")]
        public string NewMsg { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// p0 to p2 are read as whole numbers into long. A key missing from the JSON leaves its
        /// value at 0, unlike the string parameters of StatusMessage, which stay null.
        /// </summary>
        [JsonProperty("p0")]
        public long P0 { get; set; }

        [JsonProperty("p1")]
        public long P1 { get; set; }

        [JsonProperty("p2")]
        public long P2 { get; set; }
    }

    public partial class CommandResponse
    {
        public static CommandResponse FromJson(string json) => JsonConvert.DeserializeObject<CommandResponse>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this CommandResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response.Converter.Settings);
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
