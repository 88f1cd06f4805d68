using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// The channels of a BACnet server component (also the file its channel editor exports).
    /// </summary>
    [Serializable]
    public class BacNetServerChannelList : SharedPropertyCandidateDictionary<BacNetServerChannel>
    {
        /// <summary>
        /// The device instance and object name of the server (the editor shows them with the
        /// channels).
        /// </summary>
        public uint DeviceInstanceID { get; set; }

        public string InstanceObjectName { get; set; } = string.Empty;

        /// <summary>
        /// Names the channel editor refuses for new channels.
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        [XmlIgnore]
        public Dictionary<BacnetObjectTypes, int> ObjectTypeIds { get; set; } = new Dictionary<BacnetObjectTypes, int>();

        [XmlIgnore]
        public Dictionary<long, string> Units { get; set; } = new Dictionary<long, string>();

        [XmlIgnore]
        public Dictionary<long, List<string>> MultiStateRepresentations { get; set; } = new Dictionary<long, List<string>>();
    }
}
