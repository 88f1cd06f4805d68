namespace Sydefen.Definitions.MqttCommon
{
    /// <summary>
    /// Names of the data points of the MQTT client's additional broker connections and of the
    /// topics of the MQTT client and broker.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of a topic: the topic ("#" for "/"), the name in brackets when it has
        /// one, and the suffix ("a/b", "x", "_Value" gives "a#b (x)_Value").
        /// </summary>
        public static string GetSpNameFromChannelName(string name, string topic, string suffix)
        {
            string spName = (topic ?? string.Empty).Replace("/", "#");
            if (!string.IsNullOrEmpty(name))
            {
                spName += " (" + name + ")";
            }
            return spName + suffix;
        }

        /// <summary>
        /// The data point of a field of the topic's payload profile (the field's path).
        /// </summary>
        public static string GetSpNameFromDeviceField(MqttChannelEntry channel, string fieldPath)
        {
            return GetSpNameFromChannelName(channel.Name, channel.Topic, "_" + fieldPath);
        }

        /// <summary>
        /// A data point of an additional connection: its name and the suffix.
        /// </summary>
        public static string GetAdditionalConnectionsSpName(string connectionName, string suffix)
        {
            return "Connection_" + connectionName + "_" + suffix;
        }
    }
}
