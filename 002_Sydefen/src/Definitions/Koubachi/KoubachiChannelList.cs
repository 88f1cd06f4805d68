using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// The devices and plants of a Koubachi component, keyed by their ID; the login the editor
    /// reads them with (not stored).
    /// </summary>
    [Serializable]
    public class KoubachiChannelList : SharedPropertyCandidateDictionary<KoubachiChannel>
    {
        [XmlIgnore]
        public KoubachiLoginData LoginData { get; set; }
    }
}
