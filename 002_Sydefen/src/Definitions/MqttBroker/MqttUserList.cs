using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The users of the MQTT broker, by their ID as text; the editor gets the broker's clients
    /// with them.
    /// </summary>
    [Serializable]
    public class MqttUserList : SharedPropertyCandidateDictionary<MqttUser>
    {
        /// <summary>
        /// The broker's clients (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public MqttBrokerClientList Clients;
    }
}
