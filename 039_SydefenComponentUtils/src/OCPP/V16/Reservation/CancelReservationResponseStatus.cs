/*
 * Answers a reservation cancel request with Accepted or Rejected.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{    
    public enum CancelReservationResponseStatus
    {
        Accepted,

        Rejected
    }
}
