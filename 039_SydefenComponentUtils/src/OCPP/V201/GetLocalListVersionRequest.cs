/*
 * Request that declares no field beyond optional customData; the type itself names the query.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetLocalListVersionRequest : Core.RequestBase<GetLocalListVersionRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }
    }
}
