/*
 * Nested list command pairing a ColorShowEditorActionRequests action with an untyped Parameter;
 * both are data members, and the eisid constructor passes its value to the NestedListPacket base.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.ColorShow;

namespace Sydefen.DataPackets
{
    //Funktioniert leider nur mit known Types
    [DataContract]
    public class NestedListColorShowControlCommand : NestedListPacket
    {
        public NestedListColorShowControlCommand()
        {
        }

        public NestedListColorShowControlCommand(int eisid) : base(eisid)
        {

        }

        [DataMember]
        public ColorShowEditorActionRequests Action
        {
            get; set;
        }    
        
        [DataMember]
        public object Parameter
        {
            get; set;
        }
    }
}
