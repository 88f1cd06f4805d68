/*
 * Request carrying one required certificate hash block and optional customData, written by
 * Newtonsoft under the JSON keys named on each property.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class DeleteCertificateRequest : Core.RequestBase<DeleteCertificateRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Starts as a new instance, so serializing with Required.Always does not throw over a null
        /// value when the caller never assigns one.
        /// </summary>
        [JsonProperty("certificateHashData", Required = Required.Always)]
        public CertificateHashData CertificateHashData { get; set; } = new CertificateHashData();
    }
}
