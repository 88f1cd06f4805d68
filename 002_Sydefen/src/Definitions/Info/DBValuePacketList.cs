using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    [System.Serializable]
    public class DBValuePacketList : List<DBValuePacket>
    {
    }
}
