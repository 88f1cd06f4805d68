using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.RemoteTerminal
{
    /// <summary>
    /// The commands of a remote terminal component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class RemoteTerminalChannelList : SharedPropertyCandidateDictionary<RemoteTerminalChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            RemoteTerminalChannelList copy = new RemoteTerminalChannelList();
            foreach (RemoteTerminalChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (RemoteTerminalChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
