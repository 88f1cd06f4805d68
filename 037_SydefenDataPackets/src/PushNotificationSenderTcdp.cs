/*
 * Carries a PushNotificationSenderDataPacketType, a message id and the string ConfirmedBy; the two
 * constructors mirror the base class, and one of them forwards the PPCID.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class PushNotificationSenderTcdp : SydefenDataPacket
    {
        [DataMember]
        public PushNotificationSenderDataPacketType PacketType { get; set; }

        [DataMember]
        public string ConfirmedBy { get; set; }

        [DataMember]
        public string MessageId { get; set; }

        public PushNotificationSenderTcdp() : base()
        {
        }

        public PushNotificationSenderTcdp(PPCID eisid) : base(eisid)
        {
        }
    }
}
