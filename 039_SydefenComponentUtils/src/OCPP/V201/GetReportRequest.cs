using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Asks for a report of the device model components that meet the criteria.
    /// </summary>
    public class GetReportRequest : Core.RequestBase<GetReportRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestId", Required = Required.Always)]
        public int RequestId { get; set; }

        [JsonProperty("componentCriteria", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(StringEnumConverter))]
        public ICollection<ComponentCriterion> ComponentCriteria { get; set; }
    }
}
