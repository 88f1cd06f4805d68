/*
 * Data packet carrying a program parameter string with a ParameterChanged flag; it has a
 * parameterless constructor and a PPCID constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class StartProgramPacket : SydefenDataPacket
    {
        [DataMember]
        public bool ParameterChanged { get; set; }

        [DataMember]
        public string Parameter { get; set; }

        public StartProgramPacket()
        {
        }

        public StartProgramPacket(PPCID eisid) : base(eisid)
        {
        }
    }
}
