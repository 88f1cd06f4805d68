/*
 * Reply to the charging limit notification. It has no payload beyond optional customData and is
 * built from the request it answers and a Core.Result.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class NotifyChargingLimitResponse : Core.ResponseBase<NotifyChargingLimitRequest, NotifyChargingLimitResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyChargingLimitResponse(NotifyChargingLimitRequest request, Core.Result result) : base(request, result) { }
    }
}
