/*
 * Names the installable root certificate kinds; unlike GetCertificateIdUse, it has no chain
 * member.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum InstallCertificateUse
    {
        V2GRootCertificate,
        MORootCertificate,
        CSMSRootCertificate,
        ManufacturerRootCertificate
    }
}
