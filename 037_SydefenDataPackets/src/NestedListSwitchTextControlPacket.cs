/*
 * Nested list packet carrying a SwitchTextState and a DisplayValue string, both data members; the
 * eisid constructor hands its value to the NestedListPacket base.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class NestedListSwitchTextControlPacket : NestedListPacket
    {
    	SwitchTextState _State;
    	
        public NestedListSwitchTextControlPacket()
        {
        }

        public NestedListSwitchTextControlPacket(int eisid) : base(eisid)
        {

        }

        [DataMember]
        public SwitchTextState State
        {
            get { return _State; }
            set { _State = value; }
        }
        
        
        [DataMember]
        public string DisplayValue
        {
        	get;
        	set;
        }
    }
}
