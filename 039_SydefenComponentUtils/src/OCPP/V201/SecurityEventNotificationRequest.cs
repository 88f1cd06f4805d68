using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A security event of the charging station.
    /// </summary>
    public class SecurityEventNotificationRequest : Core.RequestBase<SecurityEventNotificationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; set; }

        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("techInfo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TechInfo { get; set; }
    }
}
