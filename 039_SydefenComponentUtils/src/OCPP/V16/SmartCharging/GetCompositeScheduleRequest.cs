namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Asks for the schedule that results from all profiles of a connector over the next duration seconds.</summary>
    public class GetCompositeScheduleRequest : RequestBase<GetCompositeScheduleRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        [JsonProperty("duration", Required = Required.Always)]
        public int Duration { get; set; }

        [JsonProperty("chargingRateUnit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public GetCompositeScheduleRequestChargingRateUnit? ChargingRateUnit { get; set; }
    }
}
