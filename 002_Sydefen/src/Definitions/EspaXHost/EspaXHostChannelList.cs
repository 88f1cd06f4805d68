using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The calls of the ESPA-X host, by their ID as text; the editor gets with them the names it
    /// may not give (not stored with the list).
    /// </summary>
    [Serializable]
    public class EspaXHostChannelList : SharedPropertyCandidateDictionary<EspaXHostChannel>
    {
        [XmlIgnore]
        public StringList UnallowedNames;
    }
}
