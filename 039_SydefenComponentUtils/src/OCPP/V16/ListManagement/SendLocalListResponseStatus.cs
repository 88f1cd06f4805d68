/*
 * Answers a local list update: accepted, failed, not supported or version mismatch.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    public enum SendLocalListResponseStatus
    {
        Accepted,

        Failed,

        NotSupported,

        VersionMismatch
    }
}
