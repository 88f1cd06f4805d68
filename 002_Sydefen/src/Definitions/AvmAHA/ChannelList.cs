using Sydefen.Definitions.Common;
using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AvmAHA
{
    /// <summary>
    /// The devices of the home automation interface, by their ID as text.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The connection the devices are read from (the editor lists the router's devices
        /// through it).
        /// </summary>
        public ConnectionConfig _Connection { get; set; }
    }
}
