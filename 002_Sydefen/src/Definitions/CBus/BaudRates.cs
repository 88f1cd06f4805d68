namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// The baud rates of a serial C-Bus interface.
    /// </summary>
    public enum BaudRates
    {
        Baud_2400,
        Baud_4800,
        Baud_9600,
        Baud_19200,
        Baud_38400,
        Baud_57600,
        Baud_115200
    }
}
