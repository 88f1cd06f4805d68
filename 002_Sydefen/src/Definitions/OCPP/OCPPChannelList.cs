using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The charge points of the OCPP component.
    /// </summary>
    [Serializable]
    public class OCPPChannelList : SharedPropertyCandidateDictionary<OCPPChannel>
    {
    }
}
