using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A message shown on the display of the charging station, with its priority, state and time window.
    /// </summary>
    public class MessageInfo
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("id", Required = Required.Always)]
        public int Id { get; set; }

        [JsonProperty("priority", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessagePriority Priority { get; set; }

        [JsonProperty("state", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessageState? State { get; set; }

        [JsonProperty("startDateTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? StartDateTime { get; set; }

        [JsonProperty("endDateTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EndDateTime { get; set; }

        [JsonProperty("transactionId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TransactionId { get; set; }

        [JsonProperty("message", Required = Required.Always)]
        public MessageContent Message { get; set; } = new MessageContent();
    }
}
