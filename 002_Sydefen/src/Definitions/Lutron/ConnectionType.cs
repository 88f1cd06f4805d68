namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// How the Lutron processor is reached: plain TCP, TCP with the integration access point's
    /// login (LAP), SSH or a serial line.
    /// </summary>
    public enum ConnectionType
    {
        TcpRAW = 0,
        LAP = 1,
        SSH = 2,
        Serial = 3,
    }
}
