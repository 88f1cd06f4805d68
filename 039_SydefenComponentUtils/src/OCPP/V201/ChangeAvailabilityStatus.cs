/*
 * Answers an availability change: accepted, rejected, or scheduled for later.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum ChangeAvailabilityStatus
    {
        Accepted,

        Rejected,

        Scheduled
    }
}
