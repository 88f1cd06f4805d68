/*
 * Reads and writes a reply of two strings as CommandResponse_Old, mapping the JSON keys err and
 * msg to Error and Message. The class Converter exists in every response namespace, so FromJson
 * and ToJson name this namespace in full to pick its own settings.
 */
namespace Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response_Old
{
    using System;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class CommandResponse_Old
    {
        [JsonProperty("err")]
        public string Error { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }
    }

    public partial class CommandResponse_Old
    {
        /// <summary>
        /// A JSON literal null yields a null reference rather than an empty object.
        /// </summary>
        public static CommandResponse_Old FromJson(string json) => JsonConvert.DeserializeObject<CommandResponse_Old>(json, Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response_Old.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this CommandResponse_Old self) => JsonConvert.SerializeObject(self, Sydefen.ComponentUtils.FrogBlue.Responses.Command_Response_Old.Converter.Settings);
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
