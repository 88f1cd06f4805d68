/*
 * Wraps one SydefenCommandPacket with a DateTime timestamp for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class SydefenAppCommandPacket
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public SydefenCommandPacket CommandPacket { get; set; }
    }
}
