/*
 * Answers a charging profile request with Accepted or Rejected.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ChargingProfileStatus
    {
        Accepted,

        Rejected
    }
}
