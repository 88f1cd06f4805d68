namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// Names of the data points of the garden devices: the device's name and the suffix, joined by
    /// "#" ("Sensor1#Battery_Level"); the time of a value ends in "_TimeStamp". The device type
    /// does not enter the name.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string channelName, string suffix, DeviceType deviceType)
        {
            return channelName + "#" + suffix;
        }

        public static string GetSpTimestampNameFromChannelName(string channelName, string suffix, DeviceType deviceType)
        {
            return GetSpNameFromChannelName(channelName, suffix + "_TimeStamp", deviceType);
        }
    }
}
