using Newtonsoft.Json;
using Sydefen.ComponentUtils.HomeConnect.StatusResponse;

namespace Sydefen.ComponentUtils.HomeConnect.ActiveProgram
{
    /// <summary>
    /// The selected or the running program of an appliance: {"data": {"key", "options": [{"key",
    /// "value", "unit"}]}}.
    /// </summary>
    public partial class SelectedOrActiveProgram
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        public static SelectedOrActiveProgram FromJson(string json) => JsonConvert.DeserializeObject<SelectedOrActiveProgram>(json, ResponseSettings.Settings);
    }

    public partial class Data
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("options")]
        public Option[] Options { get; set; }
    }

    public partial class Option
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public Value Value { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }
    }
}
