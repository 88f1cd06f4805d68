namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Sent by a charge point after start-up with its vendor, model and versions.</summary>
    public class BootNotificationRequest : RequestBase<BootNotificationRequest>
    {
        [JsonProperty("chargePointVendor", Required = Required.Always)]
        public string ChargePointVendor { get; set; }

        [JsonProperty("chargePointModel", Required = Required.Always)]
        public string ChargePointModel { get; set; }

        [JsonProperty("chargePointSerialNumber", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ChargePointSerialNumber { get; set; }

        [JsonProperty("chargeBoxSerialNumber", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ChargeBoxSerialNumber { get; set; }

        [JsonProperty("firmwareVersion", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FirmwareVersion { get; set; }

        [JsonProperty("iccid", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Iccid { get; set; }

        [JsonProperty("imsi", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Imsi { get; set; }

        [JsonProperty("meterType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MeterType { get; set; }

        [JsonProperty("meterSerialNumber", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MeterSerialNumber { get; set; }
    }
}
