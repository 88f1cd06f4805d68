namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to SetChargingProfileRequest.</summary>
    public class SetChargingProfileResponse : ResponseBase<SetChargingProfileRequest, SetChargingProfileResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SetChargingProfileResponseStatus Status { get; set; }

        public SetChargingProfileResponse(SetChargingProfileRequest request, Result result) : base(request, result)
        {
        }

        public SetChargingProfileResponse()
        {
        }
    }
}
