using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// The zones of a Voxnet component, by channel ID, with the names other channels already use.
    /// </summary>
    [Serializable]
    public class VoxnetZoneList : SharedPropertyCandidateDictionary<VoxnetZone>
    {
        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
