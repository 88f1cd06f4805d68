using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// The users, rooms and sources of a Voxnet component, by channel ID, with the connection the
    /// editor reads them from the server with and the names other channels already use.
    /// </summary>
    [Serializable]
    public class VoxnetResourceItemList : SharedPropertyCandidateDictionary<VoxnetResourceItem>
    {
        [XmlIgnore]
        public VoxnetConnection Connection { get; set; }

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
