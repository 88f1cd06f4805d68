using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// The free@home channel tree of the component, by ID; the component hands the editor its
    /// connection (not stored). Whether the editor hides functions without datapoints is kept.
    /// </summary>
    [Serializable]
    public class FreeAtHomeChannelList : SharedPropertyCandidateDictionary<FreeAtHomeChannel>
    {
        [XmlIgnore]
        public ConnectionConfig _connection;

        public bool _hideEmptyfunctions;

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
