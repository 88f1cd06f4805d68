using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SlidingSwitch
{
    /// <summary>
    /// The inputs of the sliding switch's positions, by name.
    /// </summary>
    [Serializable]
    public class SlidingSwitchInputList : SharedPropertyCandidateDictionary<SlidingSwitchInput>
    {
    }
}
