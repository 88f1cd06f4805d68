namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::System.CodeDom.Compiler;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>Charging schedule period structure defines the charging rate limit during a schedule period.</summary>
    public class ChargingSchedulePeriod
    {
        /// <summary>Start of the period, in seconds from the start of schedule. The value of StartPeriod also defines the stop time of the previous period.</summary>
        [JsonProperty("startPeriod", Required = Required.Always)]
        public int StartPeriod { get; set; }

        /// <summary>Charging rate limit during the schedule period, in the applicable chargingRateUnit, for example in Amperes (A) or Watts (W). Accepts at most one digit fraction (e.g. 8.1).</summary>
        [JsonProperty("limit", Required = Required.Always)]
        public double Limit { get; set; }

        /// <summary>The number of phases that can be used for charging. If a number of phases is needed, numberPhases=3 will be assumed unless another number is given.</summary>
        [JsonProperty("numberPhases", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? NumberPhases { get; set; }
    }
}
