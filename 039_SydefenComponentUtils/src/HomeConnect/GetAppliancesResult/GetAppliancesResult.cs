using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.GetAppliancesResult
{
    /// <summary>
    /// The appliances paired with the account: {"data": {"homeappliances": [...]}}.
    /// </summary>
    public partial class GetAppliancesResult
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        public static GetAppliancesResult FromJson(string json) => JsonConvert.DeserializeObject<GetAppliancesResult>(json, ResponseSettings.Settings);
    }

    public partial class Data
    {
        [JsonProperty("homeappliances")]
        public Homeappliance[] Homeappliances { get; set; }
    }

    /// <summary>
    /// An appliance: its ID (haId), name, type, brand, model (vib), E-number and whether it is
    /// online.
    /// </summary>
    public partial class Homeappliance
    {
        [JsonProperty("haId")]
        public string HaId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("brand")]
        public string Brand { get; set; }

        [JsonProperty("vib")]
        public string Vib { get; set; }

        [JsonProperty("enumber")]
        public string Enumber { get; set; }

        [JsonProperty("connected")]
        public bool Connected { get; set; }
    }
}
