using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.ErrorResponse
{
    /// <summary>
    /// The answer of the service to a request it refuses: {"error": {"key", "description"}}.
    /// </summary>
    public partial class ErrorResponse
    {
        [JsonProperty("error")]
        public Error Error { get; set; }

        public static ErrorResponse FromJson(string json) => JsonConvert.DeserializeObject<ErrorResponse>(json, ResponseSettings.Settings);
    }

    public partial class Error
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
