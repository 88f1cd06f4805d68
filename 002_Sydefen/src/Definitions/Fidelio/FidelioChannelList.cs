using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// The rooms of a Fidelio component, keyed by their ID.
    /// </summary>
    [Serializable]
    public class FidelioChannelList : SharedPropertyCandidateDictionary<FidelioChannel>
    {
    }
}
