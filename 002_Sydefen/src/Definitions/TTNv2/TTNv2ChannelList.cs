using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TTNv2
{
    /// <summary>
    /// The devices of the TTN v2 component, by their ID as text; the editor gets the device
    /// profiles with them.
    /// </summary>
    [Serializable]
    public class TTNv2ChannelList : SharedPropertyCandidateDictionary<TTNv2Channel>
    {
        /// <summary>
        /// The component's device profiles, handed to the editor (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public DeviceProfileList _DeviceProfiles;

        /// <summary>
        /// Names the editor must not give to a device (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
