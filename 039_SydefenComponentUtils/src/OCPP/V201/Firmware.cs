using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Where and when to fetch and install a firmware, with its signature.
    /// </summary>
    public class Firmware
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("location", Required = Required.Always)]
        public string Location { get; set; }

        [JsonProperty("retrieveDateTime", Required = Required.Always)]
        public DateTimeOffset RetrieveDateTime { get; set; }

        [JsonProperty("installDateTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? InstallDateTime { get; set; }

        [JsonProperty("signingCertificate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SigningCertificate { get; set; }

        [JsonProperty("signature", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Signature { get; set; }
    }
}
