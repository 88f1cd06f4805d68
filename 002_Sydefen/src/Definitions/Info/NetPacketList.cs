using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The net joins of a project as the solution files store them.
    /// </summary>
    [Serializable]
    public class NetPacketList : List<NetSPPacket>
    {
    }
}
