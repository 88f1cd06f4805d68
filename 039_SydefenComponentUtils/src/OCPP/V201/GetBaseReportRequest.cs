/*
 * Request for a base report, keyed by a required request id and report base.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetBaseReportRequest : Core.RequestBase<GetBaseReportRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Marked required, but an int always has a value. An unset id is sent as 0.
        /// </summary>
        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("reportBase", Required = Required.Always)]
        public ReportBase ReportBase { get; set; }
    }
}
