using System; using System.Text.Json.Serialization;

using Sydefen.Utils;
using Sydefen.Definitions.RestClient;

using Sydefen.Definitions.Common;

namespace Sydefen.ComponentUtils.RestClient
{
    public class ErrorResponse
    {
        [JsonPropertyName("error")]
        public string Error { get; set; }

        [JsonPropertyName("error_description")]
        public string ErrorDescription { get; set; }
    }

    public class DeviceAuthorizationResponse
    {
        [JsonPropertyName("device_code")]
        public string DeviceCode { get; set; }

        /// <summary>
        /// Seconds until the device code expires; interval is the minimum wait in seconds between
        /// token polls.
        /// </summary>
        [JsonPropertyName("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonPropertyName("interval")]
        public long Interval { get; set; }

        [JsonPropertyName("user_code")]
        public string UserCode { get; set; }

        [JsonPropertyName("verification_uri")]
        public Uri VerificationUri { get; set; }

        [JsonPropertyName("verification_uri_complete")]
        public Uri VerificationUriComplete { get; set; }
    }

}
