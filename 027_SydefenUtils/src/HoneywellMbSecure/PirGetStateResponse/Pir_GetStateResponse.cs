namespace Sydefen.Utils.HoneywellMbSecure.PirGetStateResponse
{
    using Newtonsoft.Json;

    /// <summary>
    /// States of the PIRs (motion detectors) asked for (GET /ISOM/DeviceMgmt/PIRs/state?q=(id=LIST(...))).
    /// </summary>
    public partial class Pir_GetStateResponse
    {
        [JsonProperty("state")]
        public StateElement[] State { get; set; }

        public static Pir_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<Pir_GetStateResponse>(json, Converter.Settings);
    }

    public partial class StateElement
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(FluffyParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("releaseState")]
        public DetectorStateClass ReleaseState { get; set; }

        [JsonProperty("omitState")]
        public DetectorStateClass OmitState { get; set; }

        [JsonProperty("bypassState")]
        public DetectorStateClass BypassState { get; set; }

        [JsonProperty("tamperState")]
        public DetectorStateClass TamperState { get; set; }

        /// <summary>
        /// The detector's trouble state ("normal" or a trouble), read as ActiveTroubles as the
        /// component names it.
        /// </summary>
        [JsonProperty("troubleState")]
        public DetectorStateClass ActiveTroubles { get; set; }
    }

    public partial class DetectorStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }
}
