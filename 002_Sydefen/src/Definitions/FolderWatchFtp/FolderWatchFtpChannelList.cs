using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FolderWatchFtp
{
    /// <summary>
    /// The watched folders by their ID.
    /// </summary>
    [Serializable]
    public class FolderWatchFtpChannelList : Dictionary<int, FolderWatchFtpChannel>, ISharedPropertyCandidateList
    {
        public FolderWatchFtpChannelList()
        {
        }

        protected FolderWatchFtpChannelList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((int)candidate.GetIdentifier(), (FolderWatchFtpChannel)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((int)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey((int)candidate.GetIdentifier());
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            FolderWatchFtpChannel channel;
            return TryGetValue((int)candidate.GetIdentifier(), out channel) ? channel : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
