using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FTConnect
{
    /// <summary>
    /// The devices of a door controller, by name.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
        /// <summary>
        /// The connection the devices are read from (the editor lists the controller's devices
        /// through it).
        /// </summary>
        public FtConnection Connection { get; set; }
    }
}
