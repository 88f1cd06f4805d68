/*
 * Answers a charging profile query with Accepted or NoProfiles.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetChargingProfileStatus
    {
        Accepted,

        NoProfiles
    }
}
