/*
 * Says whether a certificate is to be installed or updated.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum CertificateAction
    {
        Install,
        Update
    }
}
