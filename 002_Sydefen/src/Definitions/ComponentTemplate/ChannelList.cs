using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ComponentTemplate
{
    /// <summary>
    /// The channels of the component template, by their ID as text.
    /// </summary>
    [Serializable]
    public class ChannelList : SharedPropertyCandidateDictionary<Channel>
    {
    }
}
