using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The named disable configurations of the OCPP component.
    /// </summary>
    [Serializable]
    public class OCPPDisableConfigurationList : SharedPropertyCandidateDictionary<OCPPDisableConfiguration>
    {
    }
}
