/*
 * Answers an installed certificate query with Accepted or NotFound.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetInstalledCertificateStatus
    {
        Accepted,

        NotFound
    }
}
