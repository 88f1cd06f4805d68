using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The DALI devices of a DALI component, keyed by their ID, the highest device ID given so
    /// far (the editor numbers new devices from it).
    /// </summary>
    [Serializable]
    public class DaliChannelList : SharedPropertyCandidateDictionary<DaliChannel>
    {
        public uint MaxDeviceId { get; set; }

        /// <summary>
        /// Names the editor refuses for a device (names of the component's other shared
        /// properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
