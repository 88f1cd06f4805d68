/*
 * Answers a cache clear request with Accepted or Rejected.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ClearCacheStatus
    {
        Accepted,

        Rejected
    }
}
