namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// Names of the EVIS component's shared properties: the reader's name, "#" and the resource
    /// key of the output (the component strips the key and puts its text in its place).
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetScannerSpNameFromChannelName(string channelName, int address, string resKeySuffix)
        {
            return channelName + "#" + resKeySuffix;
        }
    }
}
