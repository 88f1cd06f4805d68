namespace Sydefen.Definitions.FTConnect
{
    /// <summary>
    /// Names of the shared properties of the door controller's devices.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The shared property of a channel for one of its functions: the channel's name, "#" and
        /// the function's resource key (the component finds the channel again by the part before
        /// the "#").
        /// </summary>
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }
    }
}
