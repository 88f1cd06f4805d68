using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// An external limit on charging (e.g. from the grid operator) that the charging station learnt of.
    /// </summary>
    public class NotifyChargingLimitRequest : Core.RequestBase<NotifyChargingLimitRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("evseId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? EvseId { get; set; }

        [JsonProperty("chargingSchedule", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<ChargingSchedule> ChargingSchedule { get; set; }
    }
}
