using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BoseVolumeCheck
{
    /// <summary>
    /// The channels of a volume check, by their ID.
    /// </summary>
    [Serializable]
    public class BoseVolumeCheckChannelList : Dictionary<string, BoseVolumeCheckChannel>, ISharedPropertyCandidateList
    {
        public BoseVolumeCheckChannelList()
        {
        }

        protected BoseVolumeCheckChannelList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((string)candidate.GetIdentifier(), (BoseVolumeCheckChannel)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((string)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey((string)candidate.GetIdentifier());
        }

        /// <summary>
        /// The entry with the candidate's identifier, or null.
        /// </summary>
        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            BoseVolumeCheckChannel entry;
            return TryGetValue((string)candidate.GetIdentifier(), out entry) ? entry : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
