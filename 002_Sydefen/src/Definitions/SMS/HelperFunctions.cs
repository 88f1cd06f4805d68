namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// Names of the SMS component's dynamic shared properties: in the folder "channels" or
    /// "recipients" (joined by "#", which the component's display names translate), the channel's
    /// name, or the recipient's name with its ID, then the suffix after a dot
    /// ("channels#Alarm.SpSuffixMessage", "recipients#Anna(3).LocationUrl").
    /// </summary>
    public static class HelperFunctions
    {
        private const string ChannelFolder = "channels#";
        private const string RecipientFolder = "recipients#";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return ChannelFolder + channelName + "." + suffix;
        }

        public static string GetSpNameFromRecipientName(string recipientName, int id, string suffix)
        {
            return RecipientFolder + recipientName + "(" + id + ")." + suffix;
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
