using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// The data of an OCSP request for a certificate: its hashes, serial number and the responder url.
    /// </summary>
    public class OCSPRequestData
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

        [JsonProperty("responderURL", Required = Required.Always)]
        public string ResponderURL { get; set; }
    }
}
