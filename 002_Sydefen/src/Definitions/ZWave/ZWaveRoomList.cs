using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The rooms of a Z-Wave component, keyed by their identifier as text.
    /// </summary>
    [Serializable]
    public class ZWaveRoomList : SharedPropertyCandidateDictionary<ZWaveRoom>
    {
    }
}
