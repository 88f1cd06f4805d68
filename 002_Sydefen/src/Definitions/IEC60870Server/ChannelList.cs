using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// The information objects of an IEC 60870-5 outstation, found by their ID as text.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            ChannelList copy = new ChannelList();
            foreach (Channel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (Channel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
