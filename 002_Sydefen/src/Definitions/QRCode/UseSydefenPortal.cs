namespace Sydefen.Definitions.QRCode
{
    /// <summary>
    /// Whether a client reaches the server through the portal: as it finds, always, or never.
    /// </summary>
    public enum UseSydefenPortal
    {
        auto,
        yes,
        no
    }
}
