using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// A charging schedule: its periods in a rate unit, from its start for its duration.
    /// </summary>
    public class ChargingSchedule
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("id", Required = Required.Always)]
        public int Id { get; set; }

        [JsonProperty("startSchedule", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? StartSchedule { get; set; }

        [JsonProperty("duration", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Duration { get; set; }

        [JsonProperty("chargingRateUnit", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChargingRateUnit ChargingRateUnit { get; set; }

        [JsonProperty("chargingSchedulePeriod", Required = Required.Always)]
        public ICollection<ChargingSchedulePeriod> ChargingSchedulePeriod { get; set; } = new Collection<ChargingSchedulePeriod>();

        [JsonProperty("minChargingRate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public decimal? MinChargingRate { get; set; }
    }
}
