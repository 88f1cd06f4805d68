namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// Names of the push notification sender's per-channel shared properties: in the folder
    /// "channels" (joined by "#"), the channel's name, then the suffix after a dot
    /// ("channels#Alarm.SpSuffixMessage").
    /// </summary>
    public static class HelperFunctions
    {
        private const string ChannelFolder = "channels#";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return ChannelFolder + channelName + "." + suffix;
        }

        /// <summary>
        /// The channel's name in a name GetSpNameFromChannelName made with the suffix; a name
        /// made otherwise comes back as it is.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string name = spName ?? string.Empty;
            if (name.StartsWith(ChannelFolder))
            {
                name = name.Substring(ChannelFolder.Length);
            }
            if (name.EndsWith("." + suffix))
            {
                name = name.Substring(0, name.Length - suffix.Length - 1);
            }
            return name;
        }
    }
}
