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
    }
}
