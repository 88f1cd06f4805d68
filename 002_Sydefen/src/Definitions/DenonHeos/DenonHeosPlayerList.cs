using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The players of a HEOS component, by player id.
    /// </summary>
    [Serializable]
    public class DenonHeosPlayerList : SharedPropertyCandidateDictionary<DenonHeosPlayer>
    {
    }
}
