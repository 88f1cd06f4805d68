using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// The mowers of a Husqvarna component, by channel ID, with the connection the editor signs in
    /// with to import them and the names other channels already use.
    /// </summary>
    [Serializable]
    public class HusqvarnaChannelList : SharedPropertyCandidateDictionary<HusqvarnaChannel>
    {
        [XmlIgnore]
        public HusqvarnaConnectionConfig ConnectionConfig { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
