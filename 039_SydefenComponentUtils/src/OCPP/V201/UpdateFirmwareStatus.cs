/*
 * Answers a firmware update request, including refusals over invalid or revoked certificates.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum UpdateFirmwareStatus
    {
        Accepted,

        Rejected,

        AcceptedCanceled,

        InvalidCertificate,

        RevokedCertificate
    }
}
