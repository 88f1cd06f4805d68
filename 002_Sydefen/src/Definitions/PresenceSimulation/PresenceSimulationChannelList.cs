using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PresenceSimulation
{
    /// <summary>
    /// The channels of the presence simulation, by ID as text.
    /// </summary>
    [Serializable]
    public class PresenceSimulationChannelList : SharedPropertyCandidateDictionary<PresenceSimulationChannel>
    {
    }
}
