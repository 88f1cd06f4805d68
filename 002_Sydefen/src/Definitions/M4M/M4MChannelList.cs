using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.M4M
{
    /// <summary>
    /// The meters of an M4M component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class M4MChannelList : SharedPropertyCandidateDictionary<M4MChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            M4MChannelList copy = new M4MChannelList();
            foreach (M4MChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (M4MChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
