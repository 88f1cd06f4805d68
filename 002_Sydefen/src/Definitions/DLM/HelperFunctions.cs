namespace Sydefen.Definitions.DLM
{
    /// <summary>
    /// Names of the shared properties of a station of the load management: the station's name,
    /// "#" and the suffix of the data point.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }

        /// <summary>
        /// The station's name of a shared property name: all before the last "#" (the whole name
        /// when it has none).
        /// </summary>
        public static string GetChannelNameFromSpName(string spName)
        {
            int index = spName.LastIndexOf('#');
            return index < 0 ? spName : spName.Substring(0, index);
        }
    }
}
