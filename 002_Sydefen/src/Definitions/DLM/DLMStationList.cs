using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DLM
{
    /// <summary>
    /// The charging stations of the load management, by their ID.
    /// </summary>
    [Serializable]
    public class DLMStationList : SharedPropertyCandidateDictionary<DLMStation>
    {
    }
}
