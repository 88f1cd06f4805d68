using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The channels of a BACnet client component (also the file its channel editor exports).
    /// </summary>
    [Serializable]
    public class BacNetClientChannelList : SharedPropertyCandidateDictionary<BacNetClientChannel>
    {
    }
}
