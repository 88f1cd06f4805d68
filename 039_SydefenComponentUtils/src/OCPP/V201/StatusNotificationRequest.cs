using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The status of a connector of an EVSE.
    /// </summary>
    public class StatusNotificationRequest : Core.RequestBase<StatusNotificationRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("connectorStatus", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ConnectorStatus ConnectorStatus { get; set; }

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }

        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }
    }
}
