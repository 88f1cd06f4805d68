namespace Sydefen.Resources
{
    /// <summary>
    /// Display names and help texts of the MQTT broker's properties, looked up in the PDRes table by
    /// the key plus ".Name" or ".Description" (for example "MqttBroker.Channels.Name").
    /// </summary>
    public static class MqttBrokerPropertyDescriptions
    {
        public static string GetPropertyName(string sKey)
        {
            return PDRes.GetString(sKey + ".Name");
        }

        public static string GetPropertyDescription(string sKey)
        {
            return PDRes.GetString(sKey + ".Description");
        }
    }
}
