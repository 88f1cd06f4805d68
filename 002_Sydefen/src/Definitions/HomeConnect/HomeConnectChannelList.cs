using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// The appliances of the Home Connect component, by their ID as text; the editor gets the
    /// component's connection with them.
    /// </summary>
    [Serializable]
    public class HomeConnectChannelList : SharedPropertyCandidateDictionary<HomeConnectChannel>
    {
        /// <summary>
        /// The component's connection (not stored with the list).
        /// </summary>
        [XmlIgnore]
        public ConnectionConfig ConnectionConfig;

        /// <summary>
        /// Names the editor must not give to an appliance (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
