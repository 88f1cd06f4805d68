/*
 * Names the certificate kinds whose IDs can be requested, including the V2G chain.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum GetCertificateIdUse
    {
        V2GRootCertificate,
        MORootCertificate,
        CSMSRootCertificate,
        V2GCertificateChain,
        ManufacturerRootCertificate
    }
}
