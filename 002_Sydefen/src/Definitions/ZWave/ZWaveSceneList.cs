using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The scenes of a Z-Wave component, keyed by their identifier as text.
    /// </summary>
    [Serializable]
    public class ZWaveSceneList : SharedPropertyCandidateDictionary<ZWaveScene>
    {
    }
}
