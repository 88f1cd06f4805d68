using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the report notification; it declares just optional customData and forwards the
    /// request and result to the base.
    /// </summary>
    public class NotifyReportResponse : Core.ResponseBase<NotifyReportRequest, NotifyReportResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyReportResponse(NotifyReportRequest request, Core.Result result) : base(request, result) { }
    }
}
