namespace Sydefen.Definitions.AzureIotHubService
{
    /// <summary>
    /// Names of the data points of the IoT hub service component's devices and commands.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of a device (its raw messages): its name and the suffix.
        /// </summary>
        public static string GetSpNameFromChannelName(string name, string suffix)
        {
            return name + suffix;
        }

        /// <summary>
        /// A value of a device's messages: the device, the data folder, the element's full name and
        /// the suffix.
        /// </summary>
        public static string GetDeviceValueSpNameFromChannelName(string name, string fqn, string suffix)
        {
            return name + "#Folder_Data#" + fqn + suffix;
        }

        /// <summary>
        /// The input of a command for a device: the device, the command folder and the command.
        /// </summary>
        public static string GetSpNameFromCommand(string deviceName, string commandName)
        {
            return deviceName + "#Folder_Commands#" + commandName;
        }
    }
}
