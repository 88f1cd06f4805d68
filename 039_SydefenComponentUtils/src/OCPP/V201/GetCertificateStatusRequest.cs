/*
 * Request carrying required OCSP request data for a certificate status check.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetCertificateStatusRequest : Core.RequestBase<GetCertificateStatusRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Created up front, so this required field is not written as null if it is left
        /// unassigned.
        /// </summary>
        [JsonProperty("ocspRequestData", Required = Required.Always)]
        public OCSPRequestData OcspRequestData { get; set; } = new OCSPRequestData();
    }
}
