using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AudacAmp
{
    /// <summary>
    /// The outputs of an amplifier, by their ID.
    /// </summary>
    [Serializable]
    public class AudacAmpChannelList : Dictionary<int, AudacAmpChannel>, ISharedPropertyCandidateList
    {
        public AudacAmpChannelList()
        {
        }

        protected AudacAmpChannelList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((int)candidate.GetIdentifier(), (AudacAmpChannel)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((int)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey((int)candidate.GetIdentifier());
        }

        /// <summary>
        /// The entry with the candidate's identifier, or null.
        /// </summary>
        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            AudacAmpChannel entry;
            return TryGetValue((int)candidate.GetIdentifier(), out entry) ? entry : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
