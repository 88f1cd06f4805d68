/*
 * Answers a certificate install: accepted, rejected or failed.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{    
    public enum InstallCertificateStatus
    {
        Accepted,
        Rejected,
        Failed
    }
}
