/*
 * Answers a local list update; unlike the 1.6 enum, it has no NotSupported member.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum SendLocalListStatus
    {
        Accepted,

        Failed,

        VersionMismatch
    }
}
