namespace Sydefen.ComponentUtils.Casambi.NetworkState
{
    using Newtonsoft.Json;

    /// <summary>
    /// The fields of a unit that a network state's unit and a "unitChanged" message both carry:
    /// its id, address, name, fixture, type and group, whether it is online and on, its dim level
    /// (0..1) and active scene. Each adds its controls in its own shape.
    /// </summary>
    public abstract class UnitBase
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("position")]
        public long? Position { get; set; }

        [JsonProperty("fixtureId")]
        public long? FixtureId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("groupId")]
        public long? GroupId { get; set; }

        [JsonProperty("priority")]
        public long? Priority { get; set; }

        [JsonProperty("condition")]
        public double? Condition { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("activeSceneId")]
        public long? ActiveSceneId { get; set; }

        [JsonProperty("dimLevel")]
        public double? DimLevel { get; set; }

        [JsonProperty("online")]
        public bool? Online { get; set; }

        [JsonProperty("on")]
        public bool? On { get; set; }
    }
}
