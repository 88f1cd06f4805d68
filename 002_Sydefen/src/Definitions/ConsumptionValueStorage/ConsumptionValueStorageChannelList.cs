using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// The input channels of the consumption value storage, by channel ID. A channel's name is its
    /// path in the channel tree ("group#subgroup#channel").
    /// </summary>
    [Serializable]
    public class ConsumptionValueStorageChannelList : SharedPropertyCandidateDictionary<ConsumptionValueStorageChannel>
    {
    }
}
