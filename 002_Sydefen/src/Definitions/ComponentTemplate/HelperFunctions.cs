namespace Sydefen.Definitions.ComponentTemplate
{
    /// <summary>
    /// Names of the shared properties of a channel of the component template.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }
    }
}
