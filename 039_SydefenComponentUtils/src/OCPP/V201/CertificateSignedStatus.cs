/*
 * Answers a signed certificate delivery with Accepted or Rejected.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum CertificateSignedStatus
    {
        Accepted,

        Rejected,
    }
}
