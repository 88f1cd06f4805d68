namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    /// <summary>Charging schedule structure defines a list of charging periods, as used in: GetCompositeSchedule.conf and ChargingProfile.</summary>
    public class ChargingSchedule
    {
        /// <summary>Duration of the charging schedule in seconds. If the duration is left empty, the last period will continue indefinitely or until end of the transaction in case startSchedule is absent.</summary>
        [JsonProperty("duration", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Duration { get; set; }

        /// <summary>Starting point of an absolute schedule. If absent the schedule will be relative to start of charging.</summary>
        [JsonProperty("startSchedule", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? StartSchedule { get; set; }

        /// <summary>The unit of measure Limit is expressed in.</summary>
        [JsonProperty("chargingRateUnit", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ChargingScheduleChargingRateUnit ChargingRateUnit { get; set; }

        /// <summary>Minimum charging rate supported by the electric vehicle. The unit of measure is defined by the chargingRateUnit. This parameter is intended to be used by a local smart charging algorithm to optimize the power allocation for in the case a charging process is inefficient at lower charging rates. Accepts at most one digit fraction (e.g. 8.1)</summary>
        [JsonProperty("minChargingRate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? MinChargingRate { get; set; }

        /// <summary>
        /// Starts empty rather than null because the key is required, and Json.NET throws when
        /// asked to write null here. Nothing sorts or checks the periods, so they go out in the
        /// order added. For example, periods with StartPeriod 0 and 1800 give two limits, the first
        /// covering the opening 30 minutes.
        /// </summary>
        [JsonProperty("chargingSchedulePeriod", Required = Required.Always)]
        public ICollection<ChargingSchedulePeriod> ChargingSchedulePeriod { get; set; } = new System.Collections.ObjectModel.Collection<ChargingSchedulePeriod>();
    }
}
