using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The answer of the vehicle data request: {"response": {...}}.
    /// </summary>
    public class VehicleDataResponse
    {
        [JsonProperty("response")]
        public Response Response { get; set; }

        public static VehicleDataResponse FromJson(string json) => JsonConvert.DeserializeObject<VehicleDataResponse>(json, Converter.Settings);
    }
}
