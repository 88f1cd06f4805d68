using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// The users of an eKey component, by their ID.
    /// </summary>
    [Serializable]
    public class eKeyUserList : SharedPropertyCandidateDictionary<eKeyUser>
    {
    }
}
