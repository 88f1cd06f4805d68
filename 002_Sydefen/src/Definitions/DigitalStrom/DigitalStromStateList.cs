using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The system states of the dSS the component sets, by their name.
    /// </summary>
    [Serializable]
    public class DigitalStromStateList : SharedPropertyCandidateDictionary<DigitalStromState>
    {
    }
}
