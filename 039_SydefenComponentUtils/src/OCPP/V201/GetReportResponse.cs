using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply to the report request. It uses the same device-model status type as the other report
    /// replies, plus optional status details and customData.
    /// </summary>
    public class GetReportResponse : Core.ResponseBase<GetReportRequest, GetReportResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public GenericDeviceModelStatus Status { get; set; }

        /// <summary>
        /// Dropped from the output when null, so a bare status reply has no statusInfo key.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }

        public GetReportResponse(GetReportRequest request, Core.Result result) : base(request, result) { }
    }
}
