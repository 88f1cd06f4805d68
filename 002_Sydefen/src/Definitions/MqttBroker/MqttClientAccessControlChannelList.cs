using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The access rules of the MQTT broker, by their ID as text; the editor gets the broker's
    /// users with them.
    /// </summary>
    [Serializable]
    public class MqttClientAccessControlChannelList : SharedPropertyCandidateDictionary<MqttClientAccessControlChannel>
    {
        /// <summary>
        /// The broker's users (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public MqttUserList Users;
    }
}
