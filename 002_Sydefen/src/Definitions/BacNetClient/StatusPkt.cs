using System;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The status packet of the BACnet client (its component imports the name; nothing of it
    /// is used yet).
    /// </summary>
    [Serializable]
    public class StatusPkt
    {
    }
}
