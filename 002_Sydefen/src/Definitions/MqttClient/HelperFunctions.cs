namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// Names of the data points of the MQTT client's channels.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of a channel: its topic ("#" for "/"), the name in brackets when it has
        /// one, and the suffix ("a/b", "x", "_Value" gives "a#b (x)_Value").
        /// </summary>
        public static string GetSpNameFromChannelName(string name, string topic, string suffix)
        {
            return MqttCommon.HelperFunctions.GetSpNameFromChannelName(name, topic, suffix);
        }

        /// <summary>
        /// The data point of a field of the channel's payload profile (the field's path).
        /// </summary>
        public static string GetSpNameFromDeviceField(this MqttClientChannel channel, string fieldPath)
        {
            return MqttCommon.HelperFunctions.GetSpNameFromDeviceField(channel, fieldPath);
        }
    }
}
