namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// Names of the energy counter's shared properties: a channel's, a main power line's or a
    /// group's name, "#" and the suffix of the data point.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }

        public static string GetSpNameFromMainPower(string mainPowerName, string suffix)
        {
            return mainPowerName + "#" + suffix;
        }

        public static string GetSpNameFromGroup(string groupName, string suffix)
        {
            return groupName + "#" + suffix;
        }

        /// <summary>
        /// The channel's name of a shared property name made with GetSpNameFromChannelName and
        /// the suffix.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            string end = "#" + suffix;
            return spName.EndsWith(end) ? spName.Substring(0, spName.Length - end.Length) : spName;
        }
    }
}
