namespace Sydefen.Definitions.FrogBlue
{
    /// <summary>
    /// Baud rates of the FrogBlue stick's serial port. The wrapper names them baud_..., the
    /// component and the editor BAUDRATE_...BPS: both names stand for the same value.
    /// </summary>
    public enum BaudRates
    {
        baud_2400,
        baud_4800,
        baud_9600,
        baud_19200,
        baud_38400,
        baud_57600,
        baud_115200,
        BAUDRATE_2400BPS = baud_2400,
        BAUDRATE_4800BPS = baud_4800,
        BAUDRATE_9600BPS = baud_9600,
        BAUDRATE_19200BPS = baud_19200,
        BAUDRATE_38400BPS = baud_38400,
        BAUDRATE_57600BPS = baud_57600,
        BAUDRATE_115200BPS = baud_115200
    }
}
