namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// Names of the shared properties of a C-Bus channel.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The channel's name followed by the suffix ("Hall#ON/OFF").
        /// </summary>
        public static string GetSpName(string channelName, string suffix)
        {
            return channelName + suffix;
        }

        /// <summary>
        /// A tag (scene) of a channel: "Hall#Tags_Evening(3)"; its status point ends in
        /// " SuffixStatus". The component finds the channel before "#Tags" and the tag number in
        /// the last brackets.
        /// </summary>
        public static string GetTagSpName(string channelName, byte tag, string tagName, bool status)
        {
            return channelName + "#Tags_" + tagName + "(" + tag + ")" + (status ? " SuffixStatus" : string.Empty);
        }
    }
}
