namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Reply to CancelReservationRequest.</summary>
    public class CancelReservationResponse : ResponseBase<CancelReservationRequest, CancelReservationResponse>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public CancelReservationResponseStatus Status { get; set; }

        public CancelReservationResponse(CancelReservationRequest request, Result result) : base(request, result)
        {
        }

        public CancelReservationResponse()
        {
        }
    }
}
