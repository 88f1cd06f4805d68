using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The devices of a BACnet client component.
    /// </summary>
    [Serializable]
    public class BacNetClientDeviceList : SharedPropertyCandidateDictionary<BacNetClientDevice>
    {
    }
}
