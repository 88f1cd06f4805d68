using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Rapix
{
    /// <summary>
    /// The flags of a Rapix component, keyed by their ID; the controller the editor reads them from
    /// (not stored).
    /// </summary>
    [Serializable]
    public class RapixFlagChannelList : SharedPropertyCandidateDictionary<RapixFlagChannel>
    {
        [XmlIgnore]
        public RapixServerData ServerData { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
