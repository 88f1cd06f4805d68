namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// How the serial component reaches its device: a local COM port (Serial, also written ComPort)
    /// or the serial connector of a Global Cache gateway.
    /// </summary>
    public enum Driver
    {
        Serial = 0,
        ComPort = 0,
        GlobalCache = 1
    }
}
