using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PowerShade
{
    /// <summary>
    /// The shade groups of a gateway, by their ID as text.
    /// </summary>
    [Serializable]
    public class GroupList : SharedPropertyCandidateDictionary<Group>
    {
    }
}
