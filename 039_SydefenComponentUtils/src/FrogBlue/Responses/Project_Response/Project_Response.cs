/*
 * Maps the stick's project reply onto ProjectResponse with Newtonsoft.Json, using the shared
 * Converter settings for both FromJson and the ToJson extension. Every field is a plain string
 * except netId, which arrives as JSON text; ParseStringConverter turns it into a long and writes
 * it back as text.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Project_Response
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class ProjectResponse
    {
        [JsonProperty("project")]
        public string Project { get; set; }

        [JsonProperty("frogLinkName")]
        public string FrogLinkName { get; set; }

        [JsonProperty("frogLinkRoom")]
        public string FrogLinkRoom { get; set; }

        [JsonProperty("frogLinkBuilding")]
        public string FrogLinkBuilding { get; set; }

        [JsonProperty("swVersion")]
        public string SwVersion { get; set; }

        [JsonProperty("config")]
        public string Config { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// netId is read as text and parsed, so "1234" becomes 1234. Text that is not a whole
        /// number throws, and GetProject in the wrapper catches that and reports failure.
        /// </summary>
        [JsonProperty("netId")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NetId { get; set; }

        public static ProjectResponse FromJson(string json) => JsonConvert.DeserializeObject<ProjectResponse>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Project_Response.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this ProjectResponse self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Project_Response.Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Ignoring metadata stops $id, $type and similar keys from getting special treatment, and
        /// DateParseHandling.None keeps date-like text as strings. The ISO converter reads dates
        /// without an offset as UTC.
        /// </summary>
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

    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null returns null before any parsing.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            if (Int64.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long)untypedValue;
            // Written as a string, so the output matches the quoted form that ReadJson expects.
            serializer.Serialize(writer, value.ToString());
            return;
        }

        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
