using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Debugger
{
    /// <summary>
    /// The debugger's channels, keyed by their ID.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>, ICloneable
    {
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            ChannelList copy = new ChannelList();
            foreach (Channel channel in Values)
            {
                copy.Add((Channel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
