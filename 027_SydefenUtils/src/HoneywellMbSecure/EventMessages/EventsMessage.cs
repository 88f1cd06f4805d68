namespace Sydefen.Utils.HoneywellMbSecure.EventMessages
{
    using Newtonsoft.Json;

    /// <summary>
    /// The events the panel pushes on the event stream it was registered for (a POST to
    /// /ISOM/EventMgmt/EventStreams/1/...): {"eventList":[{"id":..,"eventType":"/isom/.../{id}/{state}.{subState}"},..]}.
    /// </summary>
    public partial class EventsMessage
    {
        [JsonProperty("eventList")]
        public EventList[] EventList { get; set; }

        public static EventsMessage FromJson(string json) => JsonConvert.DeserializeObject<EventsMessage>(json, Converter.Settings);
    }

    public partial class EventList
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("eventType")]
        public string EventType { get; set; }
    }
}
