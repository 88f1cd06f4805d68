/*
 * Reply to the cost-update request; it declares just optional customData and hands the request and
 * result to the shared response base.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class CostUpdatedResponse : Core.ResponseBase<CostUpdatedRequest, CostUpdatedResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public CostUpdatedResponse(CostUpdatedRequest request, Core.Result result) : base(request, result) { }
    }
}
