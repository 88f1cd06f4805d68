/*
 * Carries a scrolling text message: the text, a Double speed and a direction from the MarqueeText
 * definitions; nothing here enforces units or ranges.
 */
using System;
using Sydefen.Definitions.MarqueeText;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class MarqueeTextMessagePacket
    {
        [DataMember]
        public string               Text                 { get; set; }
        
        [DataMember]
        public Double               Speed                { get; set; }

        [DataMember]
        public Directions           Direction            { get; set; }
    }
}
