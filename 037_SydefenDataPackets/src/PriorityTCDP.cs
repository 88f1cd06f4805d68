/*
 * Data packet that wraps another SydefenDataPacket in RealDataPacket along with a DispatcherGuid
 * string. Because it is itself a SydefenDataPacket, it can go wherever one is expected.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class PriorityTCDP : SydefenDataPacket
    {
        private String _DispatcherGuid;
        private SydefenDataPacket _RealDataPacket;

        public PriorityTCDP()
        {
        }

        public PriorityTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public String DispatcherGuid
        {
            get { return _DispatcherGuid; }
            set { _DispatcherGuid = value; }
        }

        /// <summary>
        /// Stored by reference, so the wrapped packet is not copied.
        /// </summary>
        [DataMember]
        public SydefenDataPacket RealDataPacket
        {
            get { return _RealDataPacket; }
            set { _RealDataPacket = value; }
        }
    }
}
