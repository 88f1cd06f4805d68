using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A part of the monitoring report asked for under the request id.
    /// </summary>
    public class NotifyMonitoringReportRequest : Core.RequestBase<NotifyMonitoringReportRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("tbc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Tbc { get; set; }

        [JsonProperty("seqNo", Required = Required.Always)]
        public int SeqNo { get; set; }

        [JsonProperty("generatedAt", Required = Required.Always)]
        public DateTimeOffset GeneratedAt { get; set; }

        /// <summary>
        /// The monitors as they came.
        /// </summary>
        [JsonProperty("monitor", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public JArray Monitor { get; set; }
    }
}
