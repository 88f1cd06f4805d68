using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Clage
{
    /// <summary>
    /// The water heaters of the Clage component.
    /// </summary>
    [Serializable]
    public class ClageChannelList : SharedPropertyCandidateDictionary<ClageChannel>
    {
    }
}
