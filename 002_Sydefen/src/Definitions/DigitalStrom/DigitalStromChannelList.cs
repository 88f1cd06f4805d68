using System;
using System.Collections.Generic;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The channels of the digitalSTROM component by their ID, with the dSS's meters ("dSUID;name")
    /// and what the editor needs to read the dSS.
    /// </summary>
    [Serializable]
    public class DigitalStromChannelList : SharedPropertyCandidateDictionary<DigitalStromChannel>
    {
        public DigitalStromServerData ServerData { get; set; } = new DigitalStromServerData();

        public List<string> Meters { get; set; } = new List<string>();

        /// <summary>
        /// Names a channel may not take (the component's other data points).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
