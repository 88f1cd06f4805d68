using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TeslaEnergy
{
    /// <summary>
    /// The Tesla energy devices of the component, by name.
    /// </summary>
    [Serializable]
    public class TeslaEnergyChannelList : SharedPropertyCandidateDictionary<TeslaEnergyChannel>
    {
    }
}
