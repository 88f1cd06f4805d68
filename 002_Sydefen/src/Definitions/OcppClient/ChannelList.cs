using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// The OCPP client's channels keyed by their ID as text, with the names the channel editor
    /// may not give (taken by other data points of the component).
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
                copy.Add(Convert.ToString(channel.GetIdentifier()), (Channel)channel.Clone());
            }
            copy.UnallowedNames = new StringList();
            if (UnallowedNames != null)
            {
                copy.UnallowedNames.AddRange(UnallowedNames);
            }
            return copy;
        }
    }
}
