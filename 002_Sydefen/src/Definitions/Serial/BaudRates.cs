namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// The baud rates of a serial port. The value of each name is its rate in bit/s.
    /// </summary>
    public enum BaudRates
    {
        BaudRateAutodetect = 0,
        BaudRateHighspeed = 1,
        BaudRate2400 = 2400,
        BaudRate4800 = 4800,
        BaudRate9600 = 9600,
        BaudRate14400 = 14400,
        BaudRate19200 = 19200,
        BaudRate28800 = 28800,
        BaudRate38400 = 38400,
        BaudRate56000 = 56000,
        BaudRate57600 = 57600,
        BaudRate64000 = 64000,
        BaudRate115200 = 115200,
        BaudRate128000 = 128000
    }
}
