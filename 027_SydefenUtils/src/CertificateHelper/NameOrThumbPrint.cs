namespace Sydefen.Utils.CertificateHelper
{
    /// <summary>
    /// Selects whether a certificate lookup matches on name or on thumbprint.
    /// </summary>
    public enum NameOrThumbPrint
    {
        ByName = 0x0,
        ByThumbprint = 0x1,
        // the CIM component's name of finding a certificate by its subject name
        CertificateSubjectName = ByName,
        // the Veldaza and ProCyteza components' names
        Name = ByName,
        THUMBPRINT = ByThumbprint
    }
}
