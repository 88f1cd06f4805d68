using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The clients known to the MQTT broker, by their ID as text.
    /// </summary>
    [Serializable]
    public class MqttBrokerClientList : SharedPropertyCandidateDictionary<MqttBrokerClient>
    {
    }
}
