namespace Sydefen.ComponentProvider.Components.FaultManager
{
    /// <summary>
    /// Names of the shared properties of the fault manager's messages: the folder (alarm input,
    /// view notification, confirmation, disable), "#" and the message's name, e.g.
    /// "SpFolderDisable#Pump1".
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string folder)
        {
            return folder + "#" + channelName;
        }

        /// <summary>
        /// The message's name in a shared property name: the part after the first "#" (the
        /// folder before it is not compared); null for a name without "#".
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string folder)
        {
            int idx = spName == null ? -1 : spName.IndexOf('#');
            return idx < 0 ? null : spName.Substring(idx + 1);
        }
    }
}
