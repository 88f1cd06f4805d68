using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MakroPanel
{
    /// <summary>
    /// The channels of the macro panel, by the number as text, in the order they were added.
    /// </summary>
    [Serializable]
    public class MakroPanelChannelList : SharedPropertyCandidateDictionary<MakroPanelChannel>
    {
    }
}
