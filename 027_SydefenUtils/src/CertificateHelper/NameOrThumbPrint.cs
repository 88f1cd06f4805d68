namespace Sydefen.Utils.CertificateHelper
{
    /// <summary>
    /// Selects whether a certificate lookup matches on name or on thumbprint.
    /// </summary>
    public enum NameOrThumbPrint
    {
        ByName = 0x0,
        ByThumbprint = 0x1
    }
}
