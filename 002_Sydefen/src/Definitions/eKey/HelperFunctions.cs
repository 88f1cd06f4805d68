namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// Names of the eKey component's shared properties: "scanner#suffix" for a scanner's keys,
    /// relays and inputs, "scanner#User#number#suffix" for a user's fingers.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }

        public static string GetUserSpNameFromChannelName(string channelName, string userFolder, int userId, string resKeySuffix)
        {
            return channelName + "#" + userFolder + "#" + userId + "#" + resKeySuffix;
        }
    }
}
