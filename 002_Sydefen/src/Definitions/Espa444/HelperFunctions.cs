namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Names of the shared properties of the ESPA components' channels: a folder, the channel's
    /// name (or group number) and the resource key of the function, joined by "#":
    /// "SpFolderSender#name#key", "SpFolderAlarmReceiver#SpFolderChannels#name#key",
    /// "SpFolderAlarmReceiver#SpFolderGroups#group#key" (the components translate the folders and
    /// keys for display).
    /// </summary>
    public static class HelperFunctions
    {
        private const string SenderFolder = "SpFolderSender#";
        private const string ReceiverChannelFolder = "SpFolderAlarmReceiver#SpFolderChannels#";
        private const string ReceiverGroupFolder = "SpFolderAlarmReceiver#SpFolderGroups#";

        public static string GetSpNameFromChannelName_AlarmSender(string channelName, string resKeySuffix)
        {
            return SenderFolder + channelName + "#" + resKeySuffix;
        }

        public static string GetSpNameFromChannelName_AlarmReceiver(string channelName, string resKeySuffix)
        {
            return ReceiverChannelFolder + channelName + "#" + resKeySuffix;
        }

        public static string GetSpNameFromGroup_AlarmReceiver(int group, string resKeySuffix)
        {
            return ReceiverGroupFolder + group + "#" + resKeySuffix;
        }

        public static string GetChannelNameFromSpName_AlarmSender(string spName)
        {
            return ChannelPart(spName, SenderFolder);
        }

        public static string GetChannelNameFromSpName_AlarmReceiver(string spName)
        {
            return ChannelPart(spName, ReceiverChannelFolder);
        }

        /// <summary>
        /// The part between the folder and the last "#"; the name itself when it has no folder.
        /// </summary>
        private static string ChannelPart(string spName, string folder)
        {
            string rest = spName.StartsWith(folder) ? spName.Substring(folder.Length) : spName;
            int last = rest.LastIndexOf('#');
            return last < 0 ? rest : rest.Substring(0, last);
        }
    }
}
