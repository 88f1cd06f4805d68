/*
 * Answers a charging needs notice: accepted, rejected or processing.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum NotifyEVChargingNeedsStatus
    {
        Accepted,

        Rejected,

        Processing
    }
}
