/*
 * Heartbeat request with no fields of its own; all it carries comes from RequestBase.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Runtime.Serialization;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class HeartbeatRequest : RequestBase<HeartbeatRequest>
    {
    }
}
