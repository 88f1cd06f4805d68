using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// The topics of the MQTT client component, by their ID as text; the editor gets the
    /// component's payload profiles with them.
    /// </summary>
    [Serializable]
    public class MqttClientChannelList : SharedPropertyCandidateDictionary<MqttClientChannel>
    {
        /// <summary>
        /// The component's payload profiles (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public DeviceProfileList _Profiles;

        /// <summary>
        /// The component's connection (for the editor's imports; not stored with the list).
        /// </summary>
        [XmlIgnore]
        public MqttClientConnectionConfig Connection;

        /// <summary>
        /// The component's base topic and whether the channel names are put behind the topics
        /// (for the editor, not stored with the list).
        /// </summary>
        [XmlIgnore]
        public string TopicBase;

        [XmlIgnore]
        public bool AddNameToTopic;

        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
