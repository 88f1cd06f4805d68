namespace Sydefen.Definitions.eSankey
{
    /// <summary>
    /// Names of the eSankey component's data points.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The data point of a channel: the channel's name and the suffix that tells which of its
        /// values it carries. Creation, renaming and removal all use this rule.
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }
    }
}
