using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The user-defined states of the dSS the component sets, with what the editor needs to read them from the dSS.
    /// </summary>
    [Serializable]
    public class DigitalStromUserDefinedStateList : SharedPropertyCandidateDictionary<DigitalStromUserDefinedState>
    {
        public DigitalStromServerData ServerData { get; set; } = new DigitalStromServerData();
    }
}
