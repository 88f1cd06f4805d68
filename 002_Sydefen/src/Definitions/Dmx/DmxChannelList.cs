using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Dmx
{
    /// <summary>
    /// The channels of a DMX component.
    /// </summary>
    [Serializable]
    public class DmxChannelList : SharedPropertyCandidateDictionary<DmxChannel>
    {
    }
}
