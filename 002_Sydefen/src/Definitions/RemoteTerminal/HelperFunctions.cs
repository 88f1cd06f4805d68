namespace Sydefen.Definitions.RemoteTerminal
{
    /// <summary>
    /// Names of the shared properties of a remote terminal command.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The channel's name, an underscore and the suffix ("Reboot_SpNameSuffixCommandTrigger").
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "_" + suffix;
        }
    }
}
