/*
 * Defines a serializable command packet with no payload, identified only by the ID given to its
 * constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.FaultmangerDisplayPackets
{
    [DataContractAttribute()]
    public class FaultManagerViewRefreshCommandPacket : SydefenCommandPacket
    {
        public FaultManagerViewRefreshCommandPacket(PPCID eisid)
        {
            this.ID = eisid;
        }
    }
}
