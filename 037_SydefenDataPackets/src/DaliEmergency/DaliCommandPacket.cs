/*
 * Defines a serializable command packet for DALI emergency lighting that names a command type and
 * its target, by channel group and by channel device ID.
 */
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.IDs;
using System.Data;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.DaliEmergency
{
    [DataContractAttribute()]
    public class DaliCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public DaliCommandType CommandType { get; set; }
        /// <summary>
        /// Nullable, so a sender can leave the group unset, which stays distinct from group 0.
        /// </summary>
        [DataMemberAttribute()]
        public byte? ChannelGroup { get; set; }
        [DataMemberAttribute()]
        public uint ChannelDeviceID { get; set; }

        public DaliCommandPacket() { }
        public DaliCommandPacket(PPCID eisid) => ID = eisid;
    }
}
