using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// The endpoints of the REST client, by ID as text, with the component's profile lists and
    /// connection (the editor's channel form shows the profiles and tries the endpoints).
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
        [XmlIgnore]
        public DeviceProfileList ParameterProfiles { get; set; }

        [XmlIgnore]
        public DeviceProfileList ResponseProfiles { get; set; }

        [XmlIgnore]
        public Connection Connection { get; set; }

        /// <summary>
        /// Names a new channel must not take (the editor's channel form keeps them with the list).
        /// </summary>
        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
