namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to ChangeAvailabilityRequest.</summary>
    public class ChangeAvailabilityResponse : ResponseBase<ChangeAvailabilityRequest, ChangeAvailabilityResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChangeAvailabilityResponseStatus Status { get; set; }

        public ChangeAvailabilityResponse(ChangeAvailabilityRequest request, Result result) : base(request, result)
        {
        }

        public ChangeAvailabilityResponse()
        {
        }
    }
}
