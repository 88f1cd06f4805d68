using System;

namespace Sydefen.Definitions.PowerShade
{
    /// <summary>
    /// Names of the shared properties of the shades and groups: the name, "#" and the function's
    /// resource key; group points start with "groups#" (the component translates that prefix).
    /// </summary>
    public static class HelperFunctions
    {
        private const string GroupPrefix = "groups#";

        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }

        public static string GetSpNameFromGroupName(string groupName, string resKeySuffix)
        {
            return GroupPrefix + groupName + "#" + resKeySuffix;
        }

        /// <summary>
        /// The part before the last "#".
        /// </summary>
        public static string GetChannelNameFromSpName(string spName)
        {
            int lastHash = spName.LastIndexOf("#", StringComparison.Ordinal);
            return lastHash < 0 ? spName : spName.Substring(0, lastHash);
        }

        public static string GetGroupNameFromSpName(string spName)
        {
            string name = GetChannelNameFromSpName(spName);
            return name.StartsWith(GroupPrefix, StringComparison.Ordinal) ? name.Substring(GroupPrefix.Length) : name;
        }
    }
}
