using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The channels of a BACnet client component (also the file its channel editor exports),
    /// with the communication settings and discovery timeout the editor used and the tables the
    /// component hands to the editor: object type ids, unit texts and multi-state texts.
    /// </summary>
    [Serializable]
    public class BacNetClientChannelList : SharedPropertyCandidateDictionary<BacNetClientChannel>, ICloneable
    {
        public BacNetCommunicationSettings BacNetCommunicationSettings { get; set; } = new BacNetCommunicationSettings();

        public int DiscoverTimeoutS { get; set; } = 5;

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

        /// <summary>
        /// A copy of the list with copies of its channels (under the same keys).
        /// </summary>
        public object Clone()
        {
            BacNetClientChannelList copy = new BacNetClientChannelList();
            foreach (string key in Keys)
                copy.Add(key, (BacNetClientChannel)this[key].Clone());
            copy.BacNetCommunicationSettings = BacNetCommunicationSettings;
            copy.DiscoverTimeoutS = DiscoverTimeoutS;
            copy.UnallowedNames = UnallowedNames;
            copy.ObjectTypeIds = ObjectTypeIds;
            copy.Units = Units;
            copy.MultiStateRepresentations = MultiStateRepresentations;
            return copy;
        }
    }
}
