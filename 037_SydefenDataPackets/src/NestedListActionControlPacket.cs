/*
 * Nested list packet carrying a single boolean State as a data member; the eisid given to the
 * second constructor goes straight to the NestedListPacket base.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class NestedListActionControlPacket : NestedListPacket
    {
        public NestedListActionControlPacket()
        {
        }

        public NestedListActionControlPacket(int eisid) : base(eisid)
        {

        }

        [DataMember]
        public bool State
        {
            get { return _State; }
            set { _State = value; }
        }
    	
        bool _State;
    }
}
