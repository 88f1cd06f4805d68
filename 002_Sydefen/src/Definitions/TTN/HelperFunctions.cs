namespace Sydefen.Definitions.TTN
{
    /// <summary>
    /// Names of the shared properties of a TTN channel: the channel's name, its topic and the
    /// kind ("_Value", "_Payload", "_Timestamp", ...), each part after a '#' (the data point
    /// list shows the kind, the part after the last '#', in words).
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string topic, string suffix)
        {
            return channelName + "#" + topic + "#" + suffix;
        }
    }
}
