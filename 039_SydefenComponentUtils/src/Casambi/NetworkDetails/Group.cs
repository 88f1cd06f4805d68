namespace Sydefen.ComponentUtils.Casambi.NetworkDetails
{
    using Newtonsoft.Json;

    /// <summary>
    /// A group of a network's details: its id and name.
    /// </summary>
    public class Group
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
