namespace Sydefen.Definitions.LightwareMx2
{
    /// <summary>
    /// How the Lightware matrix switcher component talks to the device: the classic ASCII
    /// protocol (LW2) or LW3, both over TCP.
    /// </summary>
    public enum Protocol
    {
        ClassicAsciiOverTcp,
        LW3OverTcp
    }
}
