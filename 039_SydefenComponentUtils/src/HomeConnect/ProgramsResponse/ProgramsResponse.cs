using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.ProgramsResponse
{
    /// <summary>
    /// Programs of an appliance: {"data": {"programs": [{"key", "constraints": {"available",
    /// "execution"}}]}}; execution is "none", "selectonly", "startonly" or "selectandstart".
    /// </summary>
    public partial class ProgramsResponse
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        public static ProgramsResponse FromJson(string json) => JsonConvert.DeserializeObject<ProgramsResponse>(json, ResponseSettings.Settings);
    }

    public partial class Data
    {
        [JsonProperty("programs")]
        public Program[] Programs { get; set; }
    }

    public partial class Program
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("constraints")]
        public Constraints Constraints { get; set; }
    }

    public partial class Constraints
    {
        [JsonProperty("available")]
        public bool? Available { get; set; }

        [JsonProperty("execution")]
        public string Execution { get; set; }
    }
}
