namespace Sydefen.Definitions.Wallbe
{
    /// <summary>
    /// Names of the shared properties of a Wallbe charging station: the channel's name, "#" and
    /// the suffix of the data point.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix)
        {
            return channelName + "#" + suffix;
        }
    }
}
