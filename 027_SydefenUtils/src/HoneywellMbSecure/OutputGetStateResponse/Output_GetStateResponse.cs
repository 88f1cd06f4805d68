namespace Sydefen.Utils.HoneywellMbSecure.OutputGetStateResponse
{
    using Newtonsoft.Json;

    /// <summary>
    /// States of the outputs asked for (GET /ISOM/DeviceMgmt/Outputs/state?q=(id=LIST(...))).
    /// </summary>
    public partial class Output_GetStateResponse
    {
        [JsonProperty("state")]
        public StateElement[] State { get; set; }

        public static Output_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<Output_GetStateResponse>(json, Converter.Settings);
    }

    public partial class StateElement
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(FluffyParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("releaseState")]
        public OutputStateClass ReleaseState { get; set; }
    }

    public partial class OutputStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }
}
