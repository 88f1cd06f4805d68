namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{
    using global::Newtonsoft.Json;

    /// <summary>Cancels a reservation by its id.</summary>
    public class CancelReservationRequest : RequestBase<CancelReservationRequest>
    {
        [JsonProperty("reservationId", Required = Required.Always)]
        public int ReservationId { get; set; }
    }
}
