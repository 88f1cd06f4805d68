/*
 * Request reporting charging needs for an EVSE, with an optional cap on schedule tuples.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class NotifyEVChargingNeedsRequest : Core.RequestBase<NotifyEVChargingNeedsRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Pre-created, so this required object is never written as null when the caller leaves it
        /// unset.
        /// </summary>
        [JsonProperty("chargingNeeds", Required = Required.Always)]
        public ChargingNeeds ChargingNeeds { get; set; } = new ChargingNeeds();
        
        /// <summary>
        /// Not required on read. As an int it is always written, and the value is 0 when unset.
        /// </summary>
        [JsonProperty("maxScheduleTuples", Required = Required.Default)]
        public int MaxScheduleTuples { get; set; }

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }
    }
}
