namespace Sydefen.Definitions.TTNv2
{
    /// <summary>
    /// Names of the data points of a TTN v2 device.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of the device: its name and the suffix (which starts with "_").
        /// </summary>
        public static string GetSpNameFromDevice(this TTNv2Channel channel, string suffix)
        {
            return channel.Name + suffix;
        }

        /// <summary>
        /// The data point of a field of the device's profile (the field's path).
        /// </summary>
        public static string GetSpNameFromDeviceField(this TTNv2Channel channel, string fieldPath)
        {
            return channel.Name + "_" + fieldPath;
        }
    }
}
