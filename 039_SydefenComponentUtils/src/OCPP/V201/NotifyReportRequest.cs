using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A part of the device model report asked for under the request id.
    /// </summary>
    public class NotifyReportRequest : Core.RequestBase<NotifyReportRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("generatedAt", Required = Required.Always)]
        public DateTimeOffset GeneratedAt { get; set; }

        [JsonProperty("tbc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Tbc { get; set; }

        [JsonProperty("seqNo", Required = Required.Always)]
        public int SeqNo { get; set; }

        /// <summary>
        /// The reported variables as they came.
        /// </summary>
        [JsonProperty("reportData", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public JArray ReportData { get; set; }
    }
}
