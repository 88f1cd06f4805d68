using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// The meters of an M2M component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class M2MChannelList : SharedPropertyCandidateDictionary<M2MChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            M2MChannelList copy = new M2MChannelList();
            foreach (M2MChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (M2MChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
