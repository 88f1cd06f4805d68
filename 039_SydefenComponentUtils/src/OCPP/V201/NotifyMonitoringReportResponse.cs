using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the monitoring report notification; it declares no field but optional customData
    /// and hands the request and result to the base.
    /// </summary>
    public class NotifyMonitoringReportResponse : Core.ResponseBase<NotifyMonitoringReportRequest, NotifyMonitoringReportResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        public NotifyMonitoringReportResponse(NotifyMonitoringReportRequest request, Core.Result result) : base(request, result) { }
    }
}
