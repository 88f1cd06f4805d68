/*
 * Answers a reset request: accepted, rejected or scheduled for later.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ResetStatus
    {
        Accepted,

        Rejected,

        Scheduled
    }
}
