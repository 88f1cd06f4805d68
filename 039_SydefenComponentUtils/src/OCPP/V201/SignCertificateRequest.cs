/*
 * Request carrying a Csr string and a CertificateSigningUse value; the base records its creation
 * time.
 */
using Sydefen.ComponentUtils.OCPP.V201.Core;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class SignCertificateRequest : RequestBase<SignCertificateRequest>
    {
        public CustomData CustomData { get; }

        public string Csr { get; set; }

        public CertificateSigningUse Certificate { get; set; }
    }
}
