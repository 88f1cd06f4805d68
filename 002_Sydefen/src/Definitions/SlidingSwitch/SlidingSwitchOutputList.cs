using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SlidingSwitch
{
    /// <summary>
    /// The positions of the sliding switch, by name, in the order of the positions.
    /// </summary>
    [Serializable]
    public class SlidingSwitchOutputList : SharedPropertyCandidateDictionary<SlidingSwitchOutput>
    {
    }
}
