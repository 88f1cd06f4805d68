using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Meter values of an EVSE outside of a transaction.
    /// </summary>
    public class MeterValuesRequest : Core.RequestBase<MeterValuesRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }

        /// <summary>
        /// The meter values as they came (timestamp and sampled values each).
        /// </summary>
        [JsonProperty("meterValue", Required = Required.Always)]
        public JArray MeterValue { get; set; } = new JArray();
    }
}
