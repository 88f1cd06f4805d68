using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The sections of a Z-Wave component, keyed by their identifier as text.
    /// </summary>
    [Serializable]
    public class ZWaveSectionList : SharedPropertyCandidateDictionary<ZWaveSection>
    {
    }
}
