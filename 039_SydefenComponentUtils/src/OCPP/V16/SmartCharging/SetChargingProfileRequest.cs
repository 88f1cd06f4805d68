namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::Newtonsoft.Json;

    /// <summary>Installs a charging profile on a connector.</summary>
    public class SetChargingProfileRequest : RequestBase<SetChargingProfileRequest>
    {
        [JsonProperty("connectorId", Required = Required.Always)]
        public int ConnectorId { get; set; }

        [JsonProperty("csChargingProfiles", Required = Required.Always)]
        public CsChargingProfiles CsChargingProfiles { get; set; } = new CsChargingProfiles();
    }
}
