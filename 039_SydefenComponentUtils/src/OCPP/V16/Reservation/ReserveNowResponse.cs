namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to ReserveNowRequest.</summary>
    public class ReserveNowResponse : ResponseBase<ReserveNowRequest, ReserveNowResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ReserveNowResponseStatus Status { get; set; }

        public ReserveNowResponse(ReserveNowRequest request, Result result) : base(request, result)
        {
        }

        public ReserveNowResponse()
        {
        }
    }
}
