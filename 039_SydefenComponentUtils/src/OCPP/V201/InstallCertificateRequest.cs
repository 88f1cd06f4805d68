/*
 * Request to install a certificate string for a given certificate use; both fields are required.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class InstallCertificateRequest : Core.RequestBase<InstallCertificateRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("certificateType", Required = Required.Always)]
        public InstallCertificateUse CertificateType { get; set; }

        /// <summary>
        /// Kept as a plain string. Nothing here parses or checks it.
        /// </summary>
        [JsonProperty("certificate", Required = Required.Always)]
        public string Certificate { get; set; }
    }
}
