namespace Sydefen.ComponentProvider.Descriptions.MqttClient
{
    /// <summary>
    /// The range the MQTT client's descriptions give the delay (seconds after the connection) during
    /// which received messages are ignored. The component keeps it as a 16-bit number. It stands in
    /// the descriptions' namespace, where the MQTT broker's and other definitions' MiscValues do not
    /// meet it.
    /// </summary>
    public static class MiscValues
    {
        public const int StartupIgnoreDuration_Min = 0;

        public const int StartupIgnoreDuration_Max = short.MaxValue;
    }
}
