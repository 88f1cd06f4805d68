/*
 * Request sending an EV charging schedule for an EVSE, anchored to a time base.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class NotifyEVChargingScheduleRequest : Core.RequestBase<NotifyEVChargingScheduleRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Required. Under default Newtonsoft settings it is written as an ISO 8601 string that
        /// includes the offset.
        /// </summary>
        [JsonProperty("timeBase", Required = Required.Always)]
        public DateTimeOffset TimeBase { get; set; }

        /// <summary>
        /// Starts as a new instance, so this required field is not written as null if left
        /// unassigned.
        /// </summary>
        [JsonProperty("chargingSchedule", Required = Required.Always)]
        public ChargingSchedule ChargingSchedule { get; set; } = new ChargingSchedule();

        [JsonProperty("evseId", Required = Required.Always)]
        public int EvseId { get; set; }
    }
}
