/*
 * Answers a remote start or stop request with Accepted or Rejected.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum RequestStartStopStatus
    {
        Accepted,

        Rejected
    }
}
