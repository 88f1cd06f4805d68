using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttCommon
{
    /// <summary>
    /// The additional broker connections of an MQTT client, by their ID as text.
    /// </summary>
    [Serializable]
    public class MqttConnectionChannelList : SharedPropertyCandidateDictionary<MqttConnectionChannel>
    {
        /// <summary>
        /// Names the editor must not give to a connection (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
