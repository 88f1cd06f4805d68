using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// The user groups of the FEIG access component, by their ID as text.
    /// </summary>
    [Serializable]
    public class GroupList : SharedPropertyCandidateDictionary<Group>
    {
    }
}
