using System.Collections;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// Lets foreach walk the enumerator of a candidate list
    /// (GetSharedPropertyCandidateListEnumerator), as the TTN v2 profile trimmer does.
    /// </summary>
    public static class EnumeratorExtensions
    {
        public static IEnumerator GetEnumerator(this IEnumerator enumerator)
        {
            return enumerator;
        }
    }
}
