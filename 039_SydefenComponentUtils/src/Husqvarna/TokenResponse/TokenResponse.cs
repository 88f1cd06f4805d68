/*
 * Maps the JSON reply of the OAuth2 token endpoint onto a typed object and back. FromJson and
 * ToJson both use one shared settings object. The wrapper reads AccessToken, RefreshToken and
 * ExpiresIn, taking ExpiresIn as seconds.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Husqvarna.TokenResponse
{
    public class TokenResponse
    {
        [JsonProperty( "access_token" )]
        public string AccessToken { get; set; }

        [JsonProperty( "scope" )]
        public string Scope { get; set; }

        [JsonProperty( "expires_in" )]
        public long ExpiresIn { get; set; }

        [JsonProperty( "refresh_token" )]
        public string RefreshToken { get; set; }

        [JsonProperty( "provider" )]
        public string Provider { get; set; }

        [JsonProperty( "user_id" )]
        public string UserId { get; set; }

        [JsonProperty( "token_type" )]
        public string TokenType { get; set; }

        /// <summary>
        /// A JSON null body gives a null result, which the callers in Functions check before
        /// reading AccessToken.
        /// </summary>
        public static TokenResponse FromJson( string json ) => JsonConvert.DeserializeObject<TokenResponse>( json, Converter.Settings );
    }

    public static class Serialize
    {
        public static string ToJson( this TokenResponse self ) => JsonConvert.SerializeObject( self, Converter.Settings );
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata properties such as $type get no special meaning. DateParseHandling.None keeps
        /// date-like strings as plain strings.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
