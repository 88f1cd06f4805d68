namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Clears the charging profiles that match every criterion given; criteria left null are not sent.</summary>
    public class ClearChargingProfileRequest : RequestBase<ClearChargingProfileRequest>
    {
        [JsonProperty("id", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Id { get; set; }

        [JsonProperty("connectorId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? ConnectorId { get; set; }

        [JsonProperty("chargingProfilePurpose", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ClearChargingProfileRequestChargingProfilePurpose? ChargingProfilePurpose { get; set; }

        [JsonProperty("stackLevel", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? StackLevel { get; set; }
    }
}
