/*
 * Answers an OCPP 2.0.1 reservation cancel with Accepted or Rejected.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum CancelReservationStatus
    {
        Accepted,

        Rejected
    }
}
