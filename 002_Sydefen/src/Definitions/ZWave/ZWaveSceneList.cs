using System;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The scenes of a Z-Wave component, keyed by their identifier as text; the Home Center the editor reads
    /// them from (not stored).
    /// </summary>
    [Serializable]
    public class ZWaveSceneList : SharedPropertyCandidateDictionary<ZWaveScene>
    {
        [XmlIgnore]
        public ConnectionConfig Connection { get; set; }
    }
}
