using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.DeviceAuthorizationResponse
{
    /// <summary>
    /// The start of a device authorization: the code the component asks the token for, the code
    /// the user enters at the verification address, how long they are valid and how often (in
    /// seconds) the token may be asked for.
    /// </summary>
    public partial class DeviceAuthorizationResponse
    {
        [JsonProperty("device_code")]
        public string DeviceCode { get; set; }

        [JsonProperty("user_code")]
        public string UserCode { get; set; }

        [JsonProperty("verification_uri")]
        public Uri VerificationUri { get; set; }

        [JsonProperty("verification_uri_complete")]
        public Uri VerificationUriComplete { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonProperty("interval")]
        public long Interval { get; set; }

        public static DeviceAuthorizationResponse FromJson(string json) => JsonConvert.DeserializeObject<DeviceAuthorizationResponse>(json, ResponseSettings.Settings);
    }
}
