using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// The appliances of a Torrito component, by channel ID, with the connection the editor signs in
    /// with to import them and the names other channels already use.
    /// </summary>
    [Serializable]
    public class TorritoChannelList : SharedPropertyCandidateDictionary<TorritoChannel>
    {
        [XmlIgnore]
        public ConnectionConfig ConnectionConfig { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
