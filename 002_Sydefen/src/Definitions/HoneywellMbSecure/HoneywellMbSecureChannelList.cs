using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.HoneywellMbSecure
{
    /// <summary>
    /// The panel objects of the MB-Secure component, by their name.
    /// </summary>
    [Serializable]
    public class HoneywellMbSecureChannelList : SharedPropertyCandidateDictionary<HoneywellMbSecureChannel>
    {
    }
}
