/*
 * Reply to the meter values request; it declares just optional customData and forwards the request
 * and result to the response base.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class MeterValuesResponse : Core.ResponseBase<MeterValuesRequest, MeterValuesResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public MeterValuesResponse(MeterValuesRequest request, Core.Result result) : base(request, result) { }
    }
}
