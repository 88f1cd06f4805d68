using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// The users of an EVIS component, by their ID.
    /// </summary>
    [Serializable]
    public class EVISUserList : SharedPropertyCandidateDictionary<EVISUser>
    {
    }
}
