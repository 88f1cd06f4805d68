namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Sets a connector (0 = the whole charge point) operative or inoperative.</summary>
    public class ChangeAvailabilityRequest : RequestBase<ChangeAvailabilityRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        [JsonProperty("type", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChangeAvailabilityRequestType Type { get; set; }
    }
}
