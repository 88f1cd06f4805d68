using System.Collections;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// A component's list of candidates. Entries are found by their identifier
    /// (ISharedPropertyCandidate.GetIdentifier), so an entry of an older copy of the list finds its
    /// counterpart in a newer one.
    /// </summary>
    public interface ISharedPropertyCandidateList
    {
        void AddCandidate(ISharedPropertyCandidate candidate);

        void RemoveCandidate(ISharedPropertyCandidate candidate);

        /// <summary>
        /// True when the list holds an entry with the candidate's identifier.
        /// </summary>
        bool Contains(ISharedPropertyCandidate candidate);

        /// <summary>
        /// The list's entry with the candidate's identifier.
        /// </summary>
        ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate);

        /// <summary>
        /// Enumerates the entries (as ISharedPropertyCandidate).
        /// </summary>
        IEnumerator GetSharedPropertyCandidateListEnumerator();
    }
}
