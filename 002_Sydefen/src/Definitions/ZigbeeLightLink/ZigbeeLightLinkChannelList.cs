using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZigbeeLightLink
{
    /// <summary>
    /// The lamps of a Zigbee Light Link component, keyed by their ID; the gateway the editor reads them from
    /// (not stored).
    /// </summary>
    [Serializable]
    public class ZigbeeLightLinkChannelList : SharedPropertyCandidateDictionary<ZigbeeLightLinkChannel>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
