using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// The devices of the Chirp component, by their ID as text; the editor gets the component's
    /// connection and device profiles with them.
    /// </summary>
    [Serializable]
    public class ChirpDeviceList : SharedPropertyCandidateDictionary<ChirpDevice>
    {
        /// <summary>
        /// The component's connection (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public Connection Connection;

        /// <summary>
        /// The component's device profiles (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public DeviceProfileList Profiles;

        /// <summary>
        /// Names the editor must not give to a device (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
