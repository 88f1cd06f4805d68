using System;
using MQTTnet.Protocol;

namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// The message the broker publishes for the client when the client drops off.
    /// </summary>
    [Serializable]
    public class MqttClientLastWill : ICloneable
    {
        public string Topic { get; set; } = string.Empty;

        public string Payload { get; set; } = string.Empty;

        public MqttQualityOfServiceLevel QoS { get; set; } = MqttQualityOfServiceLevel.AtMostOnce;

        public bool Retain { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
