/*
 * Command packet with no members of its own; its constructor only stores the given PPCID in the
 * inherited ID.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class ConsumptionValueTriggerReloadCommandPacket : SydefenCommandPacket
    {
        public ConsumptionValueTriggerReloadCommandPacket(PPCID eisid)
        {
            ID = eisid;
        }
    }
}
