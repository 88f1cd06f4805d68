using Sydefen.Definitions.Serial;

namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// Names of the shared properties of a channel and the serial settings of a 101 outstation.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The internal name of a shared property of the channel: the channel's name, an
        /// underscore and the suffix ("Ch1_Value", "Ch1_SpNameSuffixTimestamp"); with an index,
        /// the index follows the suffix ("Ch1_SpNameSuffixBinaryOutput5").
        /// </summary>
        public static string GetSpNameFromChannelName(Channel channel, string suffix, int index = -1)
        {
            string name = channel.Name + "_" + suffix;
            return index < 0 ? name : name + index;
        }

        /// <summary>
        /// The rate in bit/s; 9600 for the rates a serial port cannot be set to.
        /// </summary>
        public static int GetBaudRate(BaudRates baudRate)
        {
            return (int)baudRate >= 2400 ? (int)baudRate : 9600;
        }
    }
}
