using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// The device object properties of a BACnet server component, by name.
    /// </summary>
    [Serializable]
    public class BacNetServerPropertyList : SharedPropertyCandidateDictionary<BacNetServerProperty>
    {
    }
}
