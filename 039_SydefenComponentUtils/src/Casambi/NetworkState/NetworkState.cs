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

        public static NetworkState FromJson(string json) => JsonConvert.DeserializeObject<NetworkState>(json, UserStructure.Converter.Settings);
    }
}
