using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.IRTrans
{
    /// <summary>
    /// The channels of the IRTrans component, by the number as text, in the order they were
    /// added.
    /// </summary>
    [Serializable]
    public class IRTransChannelList : SharedPropertyCandidateDictionary<IRTransChannel>
    {
    }
}
