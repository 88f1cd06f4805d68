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
        /// The connection the devices are read from (the editor lists the router's devices
        /// through it).
        /// </summary>
        public ConnectionConfig _Connection { get; set; }
    }
}
