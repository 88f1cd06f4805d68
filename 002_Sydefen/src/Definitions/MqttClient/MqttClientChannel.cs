using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// A topic the MQTT client publishes or subscribes: how its value is coded in the payload,
    /// the factor numbers are divided by when sent (multiplied when received), and the texts a
    /// boolean is sent as.
    /// </summary>
    [Serializable]
    public class MqttClientChannel : SharedPropertyCandidateEntry
    {
        public string Topic { get; set; } = string.Empty;

        public CodingTypes CodingType { get; set; } = CodingTypes.STringUTF8;

        public double Factor { get; set; } = 1.0;

        public string TrueString { get; set; } = "true";

        public string FalseString { get; set; } = "false";

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttClientChannel other = (MqttClientChannel)isc;
            Name = other.Name;
            Topic = other.Topic;
            CodingType = other.CodingType;
            Factor = other.Factor;
            TrueString = other.TrueString;
            FalseString = other.FalseString;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
