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

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            return this[(string)candidate.GetIdentifier()];
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
