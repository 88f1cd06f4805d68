using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PanasonicTv
{
    /// <summary>
    /// The HbbTV pages of the component, by name.
    /// </summary>
    [Serializable]
    public class PanasonicHbbtvChannelList : SharedPropertyCandidateDictionary<PanasonicHbbtvChannel>
    {
    }
}
