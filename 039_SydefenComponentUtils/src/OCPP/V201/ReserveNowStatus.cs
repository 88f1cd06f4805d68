/*
 * Holds the same five answers, in the same order, as the 1.6 ReserveNowResponseStatus.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ReserveNowStatus
    {
        Accepted,

        Faulted,

        Occupied,

        Rejected,

        Unavailable
    }
}
