namespace Sydefen.Definitions.AvmAHA
{
    /// <summary>
    /// Names of the shared properties of the router's home automation devices.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The shared property of a device for one of its values: the device's name, "#" and the
        /// value's resource key.
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }

        public static string GetSpNameFromChannelName(Channel channel, string resKeySuffix)
        {
            return GetSpNameFromChannelName(channel.Name, resKeySuffix);
        }

        /// <summary>
        /// The shared property of one button (sub item, from 1) of a device; 0 is the device's own.
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix, int subitem)
        {
            return subitem == 0 ? GetSpNameFromChannelName(channelName, resKeySuffix) : channelName + "#" + subitem + "#" + resKeySuffix;
        }

        public static string GetSpNameFromChannelName(Channel channel, string resKeySuffix, int subitem)
        {
            return GetSpNameFromChannelName(channel.Name, resKeySuffix, subitem);
        }
    }
}
