using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// The users of the FEIG access component, by their ID as text; the editor gets with them the
    /// readers and groups they refer to (not stored with the list).
    /// </summary>
    [Serializable]
    public class UserList : SharedPropertyCandidateDictionary<User>
    {
        [XmlIgnore]
        public FeigScannerList Scanner;

        [XmlIgnore]
        public GroupList Groups;
    }
}
