using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The clients known to the MQTT broker, by their ID as text.
    /// </summary>
    [Serializable]
    public class MqttBrokerClientList : SharedPropertyCandidateDictionary<MqttBrokerClient>
    {
        /// <summary>
        /// Names the editor must not give to an entry (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
