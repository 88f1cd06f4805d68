namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The baud rates a serial Modbus connection offers.
    /// </summary>
    public enum BaudRates
    {
        Baud2400,
        Baud4800,
        Baud9600,
        Baud19200,
        Baud38400,
        Baud57600,
        Baud115200,
        // The Modbus slave's connection editor's names.
        B2400 = Baud2400,
        B4800 = Baud4800,
        B9600 = Baud9600,
        B19200 = Baud19200,
        B38400 = Baud38400,
        B57600 = Baud57600,
        B115200 = Baud115200
    }
}
