namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// Turns the baud rate setting into the rate of the serial port and back; names the shared
    /// properties of the commands.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The internal name of a command's shared property: in the folder "Commands" (joined by
        /// "#", the component takes the command's name from behind it) or without it, then the
        /// command's name, then the suffix after a dot where one is given ("Commands#Cmd1",
        /// "Commands#Cmd1.Suffix_Response").
        /// </summary>
        public static string GetCommandSpNameFromChannelName(string name, bool inFolder, string suffix)
        {
            return (inFolder ? "Commands#" : "") + name + (string.IsNullOrEmpty(suffix) ? "" : "." + suffix);
        }

        /// <summary>
        /// Each named rate is its value in bit/s; autodetect opens the port at 9600, high speed at
        /// the highest rate named.
        /// </summary>
        public static int GetBaudRate(BaudRates baudRate)
        {
            switch (baudRate)
            {
                case BaudRates.BaudRateAutodetect: return 9600;
                case BaudRates.BaudRateHighspeed: return (int)BaudRates.BaudRate128000;
                default: return (int)baudRate;
            }
        }

        /// <summary>
        /// A rate that has no name gives 9600.
        /// </summary>
        public static BaudRates GetBaudRate(int baudRate)
        {
            return System.Enum.IsDefined(typeof(BaudRates), baudRate) ? (BaudRates)baudRate : BaudRates.BaudRate9600;
        }
    }
}
