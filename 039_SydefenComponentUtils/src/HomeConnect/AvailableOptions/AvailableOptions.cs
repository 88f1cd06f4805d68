using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.AvailableOptions
{
    /// <summary>
    /// The options of a program: {"data": {"key", "options": [{"key", "type", "unit",
    /// "constraints": {"min", "max", "stepsize", "default"}}]}}.
    /// </summary>
    public partial class AvailableOptions
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        public static AvailableOptions FromJson(string json) => JsonConvert.DeserializeObject<AvailableOptions>(json, ResponseSettings.Settings);
    }

    public partial class Data
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("options")]
        public Option[] Options { get; set; }
    }

    public partial class Option
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("constraints")]
        public Constraints Constraints { get; set; }
    }

    public partial class Constraints
    {
        [JsonProperty("min")]
        public double? Min { get; set; }

        [JsonProperty("max")]
        public double? Max { get; set; }

        [JsonProperty("stepsize")]
        public double? StepSize { get; set; }

        [JsonProperty("default")]
        public object Default { get; set; }
    }
}
