/*
 * Defines packets for the items of a nested list. A base packet carries a NestedListId, and a
 * switch button packet and a dimmer controller packet derive from it. A list type is serialized as
 * a collection of base packets. The derived constructors pass their eisid argument on as the
 * NestedListId.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [CollectionDataContract]
    public class NestedListPacketList : List<NestedListPacket>
    {
    }

    [DataContract]
    public class NestedListPacket
    {
        /// <summary>
        /// Starts at -1, not 0, for a packet built without an id.
        /// </summary>
        private int _NestedListId = -1;
        [DataMember]
        public int NestedListId
        {
            get { return _NestedListId; }
            set { _NestedListId = value; }
        }
        public NestedListPacket()
        {
        }

        public NestedListPacket(int NestedListId )
        {
            _NestedListId = NestedListId;
        }
    }

    [DataContract]
    public class NestedListSwitchButtonPacket : NestedListPacket
    {
        public NestedListSwitchButtonPacket()
            : base()
        {
        }

        public NestedListSwitchButtonPacket(int eisid):base(eisid)
        {
        }
        
        /// <summary>
        /// ButtonStateReceived and ButtonState travel as separate flags next to ButtonSwitch, just
        /// as StatusInputReceived travels next to StatusInput in the dimmer packet.
        /// </summary>
        [DataMember]
        public bool ButtonStateReceived { get; set; }

        [DataMember]
        public bool ButtonState { get; set; }

        [DataMember]
        public bool ButtonSwitch { get; set; }
    }

    [DataContract]
    public class NestedListDimmerControllerPacket : NestedListPacket
    {
        public NestedListDimmerControllerPacket()
            : base()
        {
        }

        public NestedListDimmerControllerPacket(int eisid)
            : base(eisid)
        {
        }

        [DataMember]
        public bool StatusInputReceived { get; set; }
        
        [DataMember]
        public double StatusInput { get; set; }

        [DataMember]
        public double Value { get; set; }
    }
}
