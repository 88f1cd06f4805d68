using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Events of the device model, in numbered parts.
    /// </summary>
    public class NotifyEventRequest : Core.RequestBase<NotifyEventRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("generatedAt", Required = Required.Always)]
        public DateTimeOffset GeneratedAt { get; set; }

        [JsonProperty("tbc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Tbc { get; set; }

        [JsonProperty("seqNo", Required = Required.Always)]
        public int SeqNo { get; set; }

        /// <summary>
        /// The events as they came.
        /// </summary>
        [JsonProperty("eventData", Required = Required.Always)]
        public JArray EventData { get; set; } = new JArray();
    }
}
