using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PowerShade
{
    /// <summary>
    /// The shades of a gateway, by their ID as text. The component hands the channel editor the
    /// groups and the gateway's address with the list (it scans the gateway for shades).
    /// </summary>
    [Serializable]
    public class PowerShadeChannelList : SharedPropertyCandidateDictionary<PowerShadeChannel>
    {
        [XmlIgnore]
        public GroupList Groups { get; set; } = new GroupList();

        [XmlIgnore]
        public string LocalIp { get; set; }

        [XmlIgnore]
        public string RemoteIp { get; set; }

        [XmlIgnore]
        public int RemotePort { get; set; }

        /// <summary>
        /// Names the channel editor refuses for a channel (names already taken elsewhere).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
