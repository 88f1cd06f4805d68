using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// The channels of a Casambi component (sites, networks, groups, units, scenes and the units'
    /// functions), keyed by their ID as text; the connection the editor reads them with (not stored).
    /// </summary>
    [Serializable]
    public class CasambiChannelList : SharedPropertyCandidateDictionary<CasambiChannel>
    {
        [XmlIgnore]
        public ConnectionConfig _connection;

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
