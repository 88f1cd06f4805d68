namespace Sydefen.ComponentUtils.Casambi.NetworkDetails
{
    using Newtonsoft.Json;

    /// <summary>
    /// Answer of the Casambi REST API's NetworkDetails request.
    /// </summary>
    public class NetworkDetails
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The network's units, groups and scenes by their id.
        /// </summary>
        [JsonProperty("units")]
        public System.Collections.Generic.Dictionary<string, Unit> Units { get; set; } = new System.Collections.Generic.Dictionary<string, Unit>();

        [JsonProperty("groups")]
        public System.Collections.Generic.Dictionary<string, Group> Groups { get; set; } = new System.Collections.Generic.Dictionary<string, Group>();

        [JsonProperty("scenes")]
        public System.Collections.Generic.Dictionary<string, Scene> Scenes { get; set; } = new System.Collections.Generic.Dictionary<string, Scene>();

        public static NetworkDetails FromJson(string json) => JsonConvert.DeserializeObject<NetworkDetails>(json, UserStructure.Converter.Settings);
    }
}
