namespace Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Asks the charge point to send a message now; the connector is left out when not set.</summary>
    public class TriggerMessageRequest : RequestBase<TriggerMessageRequest>
    {
        [JsonProperty("requestedMessage", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public TriggerMessageRequestRequestedMessage RequestedMessage { get; set; }

        [JsonProperty("connectorId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? ConnectorId { get; set; }
    }
}
