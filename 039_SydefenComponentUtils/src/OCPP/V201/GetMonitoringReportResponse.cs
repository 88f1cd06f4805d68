using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the monitoring report request. It holds a required device-model status, optional
    /// status details and optional customData, and passes the request and result to the base.
    /// </summary>
    public class GetMonitoringReportResponse : Core.ResponseBase<GetMonitoringReportRequest, GetMonitoringReportResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public GenericDeviceModelStatus Status { get; set; }

        /// <summary>
        /// Written only when not null. A missing key reads back as null.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }

        public GetMonitoringReportResponse(GetMonitoringReportRequest request, Core.Result result) : base(request, result) { }
    }
}
