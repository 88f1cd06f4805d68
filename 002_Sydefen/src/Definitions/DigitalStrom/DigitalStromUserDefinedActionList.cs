using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The user-defined actions of the dSS the component calls, with what the editor needs to read them from the dSS.
    /// </summary>
    [Serializable]
    public class DigitalStromUserDefinedActionList : SharedPropertyCandidateDictionary<DigitalStromUserDefinedAction>
    {
        public DigitalStromServerData ServerData { get; set; } = new DigitalStromServerData();
    }
}
