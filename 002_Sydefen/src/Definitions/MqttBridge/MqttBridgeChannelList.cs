using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBridge
{
    /// <summary>
    /// The topics of the MQTT bridge, by their ID as text.
    /// </summary>
    [Serializable]
    public class MqttBridgeChannelList : SharedPropertyCandidateDictionary<MqttBridgeChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
