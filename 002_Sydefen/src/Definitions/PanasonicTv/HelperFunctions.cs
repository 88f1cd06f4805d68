namespace Sydefen.Definitions.PanasonicTv
{
    /// <summary>
    /// Names of the value inputs of an HbbTV page with more than one value.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The input of value number index (1 ... Count) of the page.
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, int index)
        {
            return channelName + "[" + index + "]";
        }
    }
}
