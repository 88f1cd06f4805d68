/*
 * Nested list packet wrapping a ColorShowPacket as its only data member; the field starts with a
 * new ColorShowPacket, so Data is not null on a freshly constructed packet until something assigns
 * null.
 */
using System.Runtime.Serialization;


namespace Sydefen.DataPackets
{
    [DataContract]
    public class NestedListColorShowControlDataPacket : NestedListPacket
    {
    	ColorShowPacket _Data = new ColorShowPacket();
    	
        public NestedListColorShowControlDataPacket()
        {
        }

        public NestedListColorShowControlDataPacket(int eisid) : base(eisid)
        {

        }

        [DataMember]
        public ColorShowPacket Data
        {
            get { return _Data; }
            set { _Data = value; } 
        }
    }
}
