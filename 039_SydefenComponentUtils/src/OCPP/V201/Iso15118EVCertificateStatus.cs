/*
 * Answers an ISO 15118 EV certificate request with Accepted or Failed.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Iso15118EVCertificateStatus
    {
        Accepted,

        Failed
    }
}
