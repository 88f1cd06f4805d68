namespace Sydefen.ComponentUtils.Casambi.UnitState
{
    using Newtonsoft.Json;

    /// <summary>
    /// Answer of the Casambi REST API's UnitState request.
    /// </summary>
    public class UnitState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The unit's controls (rows of controls).
        /// </summary>
        [JsonProperty("controls")]
        public Control[][] Controls { get; set; }

        public static UnitState FromJson(string json) => JsonConvert.DeserializeObject<UnitState>(json, UserStructure.Converter.Settings);
    }
}
