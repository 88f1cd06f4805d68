using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// One period of a charging schedule: from its start (seconds after the schedule's start) the limit applies.
    /// </summary>
    public class ChargingSchedulePeriod
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("startPeriod", Required = Required.Always)]
        public int StartPeriod { get; set; }

        [JsonProperty("limit", Required = Required.Always)]
        public decimal Limit { get; set; }

        [JsonProperty("numberPhases", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? NumberPhases { get; set; }

        [JsonProperty("phaseToUse", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseToUse { get; set; }
    }
}
