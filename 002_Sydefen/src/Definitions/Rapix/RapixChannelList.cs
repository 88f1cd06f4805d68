using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// The zones and scenes of a Rapix component, keyed by their ID; the controller the editor reads them from
    /// (not stored).
    /// </summary>
    [Serializable]
    public class RapixChannelList : SharedPropertyCandidateDictionary<RapixChannel>
    {
        [XmlIgnore]
        public RapixServerData ServerData { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
