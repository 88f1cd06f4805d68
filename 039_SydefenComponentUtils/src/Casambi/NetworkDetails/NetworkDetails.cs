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

        public static NetworkDetails FromJson(string json) => JsonConvert.DeserializeObject<NetworkDetails>(json, UserStructure.Converter.Settings);
    }
}
