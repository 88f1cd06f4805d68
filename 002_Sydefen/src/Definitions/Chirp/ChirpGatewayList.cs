using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// The gateways of the Chirp component, by their ID as text; the editor gets the component's
    /// connection with them.
    /// </summary>
    [Serializable]
    public class ChirpGatewayList : SharedPropertyCandidateDictionary<ChirpGateway>
    {
        /// <summary>
        /// The component's connection (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public Connection Connection;

        /// <summary>
        /// Names the editor must not give to a gateway (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
