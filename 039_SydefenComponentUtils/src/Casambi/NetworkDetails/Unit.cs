namespace Sydefen.ComponentUtils.Casambi.NetworkDetails
{
    using Newtonsoft.Json;

    /// <summary>
    /// A unit of a network's details: its id, name, address, fixture, type and the group it is in
    /// (0: none).
    /// </summary>
    public class Unit
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("fixtureId")]
        public int FixtureId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("groupId")]
        public int GroupId { get; set; }
    }
}
