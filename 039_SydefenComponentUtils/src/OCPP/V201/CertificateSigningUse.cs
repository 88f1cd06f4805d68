using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Indicates the type of certficate that is to be signed. When omitted the certificate is to be used for both the 15118 connection (if implemented) and the Charging Station to CSMS connection.
    /// </summary>
    public enum CertificateSigningUse
    {
        /// <summary>
        /// Leaving the value out, rather than choosing a member, means the certificate covers both
        /// uses named in the summary.
        /// </summary>
        ChargingStationCertificate,

        V2GCertificate
    }
}
