using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The groups of a HEOS component, by group id.
    /// </summary>
    [Serializable]
    public class DenonHeosGroupList : SharedPropertyCandidateDictionary<DenonHeosGroup>
    {
    }
}
