using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eSankey
{
    /// <summary>
    /// The channels of the eSankey chart.
    /// </summary>
    [Serializable]
    public class eSankeyChannelList : SharedPropertyCandidateDictionary<eSankeyChannel>
    {
    }
}
