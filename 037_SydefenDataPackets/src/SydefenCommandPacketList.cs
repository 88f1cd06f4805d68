/*
 * A named List of SydefenCommandPacket that adds no members of its own.
 */
using System.Collections.Generic;

namespace Sydefen.DataPackets
{
    public class SydefenCommandPacketList : List<SydefenCommandPacket>
    {
    }
}
