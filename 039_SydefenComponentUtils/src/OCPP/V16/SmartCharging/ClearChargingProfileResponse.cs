namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to ClearChargingProfileRequest.</summary>
    public class ClearChargingProfileResponse : ResponseBase<ClearChargingProfileRequest, ClearChargingProfileResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ClearChargingProfileResponseStatus Status { get; set; }

        public ClearChargingProfileResponse(ClearChargingProfileRequest request, Result result) : base(request, result)
        {
        }

        public ClearChargingProfileResponse()
        {
        }
    }
}
