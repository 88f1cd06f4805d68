using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet for a blind control in a nested list; the three flags below together describe one
    /// button press.
    /// </summary>
    [DataContract]
    public class NestedListJalousieControlPacket : NestedListPacket
    {
        public NestedListJalousieControlPacket()
        {
        }

        /// <summary>
        /// The id is handed to the base packet, which the copy logic elsewhere reads back as
        /// NestedListId.
        /// </summary>
        public NestedListJalousieControlPacket(int eisid) : base(eisid)
        {

        }

        /// <summary>
        /// Lesen, ob Kurzbetätigung ist
        /// </summary>
        [DataMember]
        public bool ShortHit
        {
            get; set;
        }

        /// <summary>
        /// Lesen, ob Stop gedrückt ist
        /// </summary>
        [DataMember]
        public bool Stop
        {
            get; set;
        }

        /// <summary>
        /// Lesen, ob auf oder ab gedrückt ist
        /// </summary>
        [DataMember]
        public bool UpDown
        {
            get; set;
        }
    }
}
