using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// The plotter's channels under their ID as text (the editor's keys); as a candidate list a
    /// channel is found by its ID.
    /// </summary>
    [Serializable]
    public class ChannelList : Dictionary<string, Channel>, ISharedPropertyCandidateList
    {
        public ChannelList()
        {
        }

        protected ChannelList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Names the editor refuses for a channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add(candidate.GetIdentifier().ToString(), (Channel)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove(candidate.GetIdentifier().ToString());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey(candidate.GetIdentifier().ToString());
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            Channel channel;
            return TryGetValue(candidate.GetIdentifier().ToString(), out channel) ? channel : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
