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

        /// <summary>
        /// Writes the channels to a CSV file as the channel editor imports them (';': ID, name,
        /// topic, coding, factor, QoS, retain, the full topic, publish, subscribe, profile, true
        /// and false text), with a header line; the full topic has the base topic in front when
        /// includeBaseTopic is set. False with the error's text when the file cannot be written.
        /// </summary>
        public static bool ExportCsv(string fileName, MqttClientChannelList channels, bool includeBaseTopic, string baseTopic, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
                lines.Add("ID;Name;Topic;CodingType;Factor;Qos;Retain;FullTopic;Publish;Subscribe;ProfileId;TrueString;FalseString");
                foreach (MqttClientChannel channel in channels.Values)
                {
                    string fullTopic = includeBaseTopic && !string.IsNullOrEmpty(baseTopic) ? baseTopic + "/" + channel.Topic : channel.Topic;
                    lines.Add(string.Join(";", channel.ID, channel.Name, channel.Topic, channel.CodingType, channel.Factor, (int)channel.Qos,
                        channel.Retain, fullTopic, channel.Publish, channel.Subscribe, channel.ProfileId, channel.TrueString, channel.FalseString));
                }
                System.IO.File.WriteAllLines(fileName, lines);
                return true;
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
    }
}
