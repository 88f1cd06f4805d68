using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The topics of the MQTT broker component, by their ID as text; the editor gets the
    /// broker's clients and payload profiles with them.
    /// </summary>
    [Serializable]
    public class MqttBrokerChannelList : SharedPropertyCandidateDictionary<MqttBrokerChannel>
    {
        /// <summary>
        /// The broker's clients (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public MqttBrokerClientList Clients;

        /// <summary>
        /// The broker's payload profiles (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public DeviceProfileList _Profiles;

        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
