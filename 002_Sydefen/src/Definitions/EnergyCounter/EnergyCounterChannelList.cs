using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// The measured channels of the energy counter, by their ID.
    /// </summary>
    [Serializable]
    public class EnergyCounterChannelList : SharedPropertyCandidateDictionary<EnergyCounterChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The component's main power lines, set by the component (not stored with the list).
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public MainPowerChannelList _MainPowerChannelList;
    }
}
