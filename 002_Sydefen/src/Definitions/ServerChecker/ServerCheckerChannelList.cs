using Sydefen.Definitions.Common;
using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ServerChecker
{
    /// <summary>
    /// The servers of the server checker, by channel ID as text.
    /// </summary>
    [Serializable]
    public class ServerCheckerChannelList : SharedPropertyCandidateDictionary<ServerCheckerChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

    }
}
