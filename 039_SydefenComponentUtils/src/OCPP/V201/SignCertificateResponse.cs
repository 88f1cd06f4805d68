/*
 * Reply to a sign-certificate request with a generic status and status info.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SignCertificateResponse : ResponseBase<SignCertificateRequest, SignCertificateResponse>
    {
        public CustomData CustomData { get; }

        public GenericStatus Status { get; set; }

        public StatusInfo StatusInfo { get; set; }

        /// <summary>
        /// Forwards the request and Result to the base unchanged.
        /// </summary>
        public SignCertificateResponse(SignCertificateRequest request, Result result)
            : base(request, result) { }
    }
}
