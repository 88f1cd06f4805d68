/*
 * Answers a certificate delete request: accepted, failed or not found.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum DeleteCertificateStatus
    {
        Accepted,

        Failed,

        NotFound
    }
}
