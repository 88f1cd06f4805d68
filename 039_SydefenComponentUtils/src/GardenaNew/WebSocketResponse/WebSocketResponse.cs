namespace Sydefen.ComponentUtils.GardenaNew.WebSocketResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

#if REPEATED_DEFINITIONS // repeated in WebSocketResponse.DataAndConverter.cs, which is built with this file
    public partial class WebSocketResponse
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    public partial class Data
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("attributes")]
        public Attributes Attributes { get; set; }
    }

#endif
    public partial class Attributes
    {
        /// <summary>
        /// Kept as a string, so an unparseable expiry never breaks deserialization.
        /// </summary>
        [JsonProperty("validUntil")]
        public string ValidUntil { get; set; }

#if REPEATED_DEFINITIONS // repeated in WebSocketResponse.DataAndConverter.cs, which is built with this file
        /// <summary>
        /// Websocket address to connect to for live updates of the location.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
#endif

        [JsonProperty("connectorSessionId")]
        public string ConnectorSessionId { get; set; }
    }

#if REPEATED_DEFINITIONS // repeated in WebSocketResponse.DataAndConverter.cs, which is built with this file
    public partial class WebSocketResponse
    {
        public static WebSocketResponse FromJson(string json) => JsonConvert.DeserializeObject<WebSocketResponse>(json, Converter.Settings);
    }
#endif
}
