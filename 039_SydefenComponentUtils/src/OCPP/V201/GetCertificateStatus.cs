/*
 * Answers a certificate request with Accepted or Failed.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetCertificateStatus
    {
        Accepted,

        Failed
    }
}
