using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// The channels of the load management by ID (a renamed channel stays one).
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
    }
}
