namespace Sydefen.ComponentUtils.Casambi.NetworkState
{
    using Newtonsoft.Json;

    /// <summary>
    /// Answer of the Casambi REST API's NetworkState request.
    /// </summary>
    public class NetworkState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The network's dim level (0..1).
        /// </summary>
        [JsonProperty("dimLevel")]
        public double? DimLevel { get; set; }

        /// <summary>
        /// The network's units by their id.
        /// </summary>
        [JsonProperty("units")]
        public System.Collections.Generic.Dictionary<string, Unit> Units { get; set; } = new System.Collections.Generic.Dictionary<string, Unit>();

        public static NetworkState FromJson(string json) => JsonConvert.DeserializeObject<NetworkState>(json, UserStructure.Converter.Settings);
    }
}
