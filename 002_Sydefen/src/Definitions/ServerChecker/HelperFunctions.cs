namespace Sydefen.Definitions.ServerChecker
{
    /// <summary>
    /// Names of the shared properties of a server checker channel: the channel's name and the
    /// kind of the property ("DynSpCheck", "DynSpResult", ...), joined by a dot.
    /// </summary>
    public static class HelperFunctions
    {
        private const string Separator = ".";

        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + Separator + suffix;
        }

        /// <summary>
        /// The channel's name in a shared property name made by GetSpNameFromChannelName; a name
        /// without the suffix is returned as it is.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string ending = Separator + suffix;
            if (spName != null && spName.EndsWith(ending))
            {
                return spName.Substring(0, spName.Length - ending.Length);
            }
            return spName;
        }
    }
}
