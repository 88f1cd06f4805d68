using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.GetTokenResponse
{
    /// <summary>
    /// The tokens of an authorization or a token refresh; ExpiresIn in seconds.
    /// </summary>
    public partial class GetTokenResponse
    {
        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public long? ExpiresIn { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        public static GetTokenResponse FromJson(string json) => JsonConvert.DeserializeObject<GetTokenResponse>(json, ResponseSettings.Settings);
    }
}
