namespace Sydefen.ComponentUtils.GardenaNew.TokenResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class TokenResponse
    {
#if REPEATED_DEFINITIONS // repeated in TokenResponse.TokensAndConverter.cs, which is built with this file
        /// <summary>
        /// Include keeps a JSON null as null, so the AccessToken null check detects a missing
        /// token.
        /// </summary>
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Include)]
        public string AccessToken { get; set; }

        /// <summary>
        /// Present with the password and refresh grants; RefreshSessionToken needs it stored on the
        /// connection.
        /// </summary>
        [JsonProperty("refresh_token", NullValueHandling = NullValueHandling.Ignore)]
        public string RefreshToken { get; set; }

        [JsonProperty("scope", NullValueHandling = NullValueHandling.Ignore)]
        public string Scope { get; set; }

#endif
        [JsonProperty("husqvarna_group_id", NullValueHandling = NullValueHandling.Ignore)]
        public string HusqvarnaGroupId { get; set; }
#if REPEATED_DEFINITIONS // repeated in TokenResponse.TokensAndConverter.cs, which is built with this file

        /// <summary>
        /// Lifetime in seconds; a null value here fails deserialization because the type is long.
        /// </summary>
        [JsonProperty("expires_in", NullValueHandling = NullValueHandling.Include)]
        public long ExpiresIn { get; set; }

        [JsonProperty("token_type", NullValueHandling = NullValueHandling.Include)]
        public string TokenType { get; set; }

        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Include)]
        public string UserId { get; set; }

        [JsonProperty("provider", NullValueHandling = NullValueHandling.Include)]
        public string Provider { get; set; }
#endif
    }

#if REPEATED_DEFINITIONS // repeated in TokenResponse.TokensAndConverter.cs, which is built with this file
    public partial class TokenResponse
    {
        public static TokenResponse FromJson(string json) => JsonConvert.DeserializeObject<TokenResponse>(json, Converter.Settings);
    }
#endif

  
}
