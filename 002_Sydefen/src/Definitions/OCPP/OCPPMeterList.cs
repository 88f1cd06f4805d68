using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The energy meters of the OCPP component.
    /// </summary>
    [Serializable]
    public class OCPPMeterList : SharedPropertyCandidateDictionary<OCPPMeter>
    {
    }
}
