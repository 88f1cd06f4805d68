using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// The channels of a BACnet server component (also the file its channel editor exports).
    /// </summary>
    [Serializable]
    public class BacNetServerChannelList : SharedPropertyCandidateDictionary<BacNetServerChannel>
    {
    }
}
