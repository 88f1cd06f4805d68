/*
 * Serializable door-phone state: microphone and speaker levels as floats, the phone line state as
 * text and whether the settings dialog is open.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class DoorPhoneStatePacket
    {
        [DataMember]
        public float MicroPhoneLevel { get; set; }
        [DataMember]
        public float SpeakerLevel { get; set; }
        [DataMember]
        public string PhoneLineState { get; set; }
        [DataMember]
        public bool IsSettingsDialogOpen { get; set; }
    }
}
