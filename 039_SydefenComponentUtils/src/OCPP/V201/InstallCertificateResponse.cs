/*
 * Reply to the certificate install request. It holds a required install status, optional status
 * details and optional customData, and is bound to its request through the base.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class InstallCertificateResponse : Core.ResponseBase<InstallCertificateRequest, InstallCertificateResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("status", Required = Required.Always)]
        public InstallCertificateStatus Status { get; set; }

        /// <summary>
        /// Omitted when null. No Required setting, so a missing key reads back as null.
        /// </summary>
        [JsonProperty("statusInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StatusInfo StatusInfo { get; set; }
    
        public InstallCertificateResponse(InstallCertificateRequest request, Core.Result result) : base(request, result) { }
    }
}
