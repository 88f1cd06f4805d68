using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// The garden devices of a Gardena component, by channel ID, with the connection the editor
    /// signs in with to import them and the names other channels already use.
    /// </summary>
    [Serializable]
    public class GardenaChannelList : SharedPropertyCandidateDictionary<GardenaChannel>
    {
        [XmlIgnore]
        public ConnectionConfig ConnectionConfig { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
