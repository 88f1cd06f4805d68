using System.IO.Ports;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Turns the serial settings of a Modbus connection into the values of the serial port.
    /// </summary>
    public static class HelperFunctions
    {
        public static int GetBaudRate(BaudRates baudRate)
        {
            switch (baudRate)
            {
                case BaudRates.Baud2400: return 2400;
                case BaudRates.Baud4800: return 4800;
                case BaudRates.Baud9600: return 9600;
                case BaudRates.Baud38400: return 38400;
                case BaudRates.Baud57600: return 57600;
                case BaudRates.Baud115200: return 115200;
                default: return 19200;
            }
        }

        public static Parity GetParity(Parity parity)
        {
            return parity;
        }

        public static StopBits GetStopBits(StopBits stopBits)
        {
            return stopBits == StopBits.None ? StopBits.One : stopBits;
        }
    }
}
