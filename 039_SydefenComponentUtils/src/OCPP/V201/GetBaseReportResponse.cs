/*
 * Reply to the base report request. It holds a required device-model status, optional status
 * details and optional customData.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetBaseReportResponse : Core.ResponseBase<GetBaseReportRequest, GetBaseReportResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Required.Always, so a reply read without a status key throws.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        public GenericDeviceModelStatus Status { get; set; }

        /// <summary>
        /// Left out of the output when null. Since there is no Required setting, a missing key
        /// reads back as null.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }

        public GetBaseReportResponse(GetBaseReportRequest request, Core.Result result) : base(request, result) { }
    }
}
