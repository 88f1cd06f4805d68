namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// Baud rates of the EVIS reader bus (the value is the rate).
    /// </summary>
    public enum BaudRates
    {
        BAUD9600 = 9600,
        BAUD19200 = 19200,
        BAUD38400 = 38400,
        BAUD57600 = 57600,
        BAUD115200 = 115200
    }
}
