namespace Sydefen.Definitions.Mailer
{
    /// <summary>
    /// Names of the shared properties of the emailer's filter token channels.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The shared property of a channel for one of its outputs: the channel's name, "#" and
        /// the output's resource key.
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }
    }
}
