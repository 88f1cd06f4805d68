using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Asks for a report of the monitors that meet the criteria.
    /// </summary>
    public class GetMonitoringReportRequest : Core.RequestBase<GetMonitoringReportRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("monitoringCriteria", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(StringEnumConverter))]
        public ICollection<MonitoringCriterion> MonitoringCriteria { get; set; }
    }
}
