/*
 * Request that declares no field but optional customData; sending the type is the whole message.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class HeartbeatRequest : Core.RequestBase<HeartbeatRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }
    }
}
