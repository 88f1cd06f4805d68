namespace Sydefen.ComponentUtils.Casambi.NetworksStructure
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// One network of the network session's answer, which maps network ids to networks.
    /// </summary>
    public class Network
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        public static Dictionary<string, Network> FromJson(string json) => JsonConvert.DeserializeObject<Dictionary<string, Network>>(json, UserStructure.Converter.Settings);
    }
}
