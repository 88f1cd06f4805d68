namespace Sydefen.Utils.HoneywellMbSecure.SmokeDetectorGetStateResponse
{
    using Newtonsoft.Json;

    /// <summary>
    /// States of the smoke detectors asked for (GET /ISOM/DeviceMgmt/SmokeDetectors/state?q=(id=LIST(...))).
    /// </summary>
    public partial class SmokeDetector_GetStateResponse
    {
        [JsonProperty("state")]
        public StateElement[] State { get; set; }

        public static SmokeDetector_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<SmokeDetector_GetStateResponse>(json, Converter.Settings);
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

        [JsonProperty("testState")]
        public DetectorStateClass TestState { get; set; }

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
