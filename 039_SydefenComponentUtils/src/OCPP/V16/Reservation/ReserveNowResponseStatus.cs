/*
 * Answers a reservation request, naming the reason when the connector cannot be reserved.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Reservation
{    
    public enum ReserveNowResponseStatus
    {
        Accepted,
          
        Faulted,

        Occupied,

        Rejected,

        Unavailable
    }
}
