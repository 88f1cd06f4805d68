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
        Baud115200
    }
}
