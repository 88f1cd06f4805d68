using Newtonsoft.Json;
using Sydefen.ComponentUtils.HomeConnect.StatusResponse;

namespace Sydefen.ComponentUtils.HomeConnect.Event
{
    /// <summary>
    /// The data of an event of the event stream: {"items": [{"key", "value", "unit",
    /// "timestamp", "uri", "level", "handling"}]}.
    /// </summary>
    public partial class Event
    {
        [JsonProperty("items")]
        public Item[] Items { get; set; }

        public static Event FromJson(string json) => JsonConvert.DeserializeObject<Event>(json, ResponseSettings.Settings);
    }

    public partial class Item
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public Value Value { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("timestamp")]
        public long? Timestamp { get; set; }

        [JsonProperty("uri")]
        public string Uri { get; set; }

        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("handling")]
        public string Handling { get; set; }
    }
}
