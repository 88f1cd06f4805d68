using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The devices of a Z-Wave component, keyed by their identifier as text; the Home Center the editor reads
    /// them from (not stored).
    /// </summary>
    [Serializable]
    public class ZWaveDeviceList : SharedPropertyCandidateDictionary<ZWaveDevice>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }

        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
