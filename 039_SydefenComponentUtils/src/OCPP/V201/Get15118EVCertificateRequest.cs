/*
 * Request wrapping an EXI request string with its ISO 15118 schema version and a certificate
 * action.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class Get15118EVCertificateRequest : Core.RequestBase<Get15118EVCertificateRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }
        /// <summary>
        /// This and the next two properties use Required.Always, so reading or writing any of them
        /// as missing or null throws.
        /// </summary>
        [JsonProperty("iso15118SchemaVersion", Required = Required.Always)]
        public string Iso15118SchemaVersion { get; set; }
        [JsonProperty("action", Required = Required.Always)]
        public CertificateAction Action { get; set; }
        [JsonProperty("exiRequest", Required = Required.Always)]
        public string ExiRequest { get; set; }
    }
}
