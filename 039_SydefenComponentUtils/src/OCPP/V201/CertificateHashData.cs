using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Identifies a certificate by the hashes of its issuer and its serial number.
    /// </summary>
    public class CertificateHashData
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("hashAlgorithm", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public HashAlgorithm HashAlgorithm { get; set; }

        [JsonProperty("issuerNameHash", Required = Required.Always)]
        public string IssuerNameHash { get; set; }

        [JsonProperty("issuerKeyHash", Required = Required.Always)]
        public string IssuerKeyHash { get; set; }

        [JsonProperty("serialNumber", Required = Required.Always)]
        public string SerialNumber { get; set; }
    }
}
