/*
 * Answers a network profile change: accepted, rejected or failed.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum SetNetworkProfileStatus
    {
        Accepted,

        Rejected,

        Failed
    }
}
