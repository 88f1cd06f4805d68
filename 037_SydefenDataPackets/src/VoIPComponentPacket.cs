/*
 * Data packet carrying a VoIP configuration file name; its only constructor requires a PPCID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class VoIPComponentPacket : SydefenDataPacket
    {
        [DataMember]
        public string ConfigFileName { get; set; }

        public VoIPComponentPacket(PPCID eisid) : base(eisid)
        {
        }
    }
}
