using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The text of a display message in its format and language.
    /// </summary>
    public class MessageContent
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("format", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessageFormat Format { get; set; }

        [JsonProperty("language", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Language { get; set; }

        [JsonProperty("content", Required = Required.Always)]
        public string Content { get; set; }
    }
}
