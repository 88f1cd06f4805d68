namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// Names of the Koubachi component's shared properties: the channel's kind, its name and the
    /// suffix ("PLANT#Name#Suffix").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix, ChannelType channelType)
        {
            return channelType.ToString() + "#" + channelName + "#" + suffix;
        }
    }
}
