using System; 
 using System.Runtime.Serialization; 
 using System.Windows; 

namespace Sydefen.DataPackets 
{ 
    /// <summary> 
    /// struct for saving message 
    /// </summary> 
    [DataContract] 
    [Serializable] 
    public struct MsgEntryStruct 
    { 
        /// <summary>
        /// Public fields without DataMember; whether they serialize depends on the serializer used.
        /// </summary>
        public string MessageTitle;
        public int Status;
        public int MessageType;
        public DateTime MessageRecordingTime;
        public byte[] Data;
        public string FileName;
        /// <summary>
        /// Tells what the recorder did with this entry; MRActionTime records when that happened.
        /// </summary>
        public MessageRecorderAction MRAction;
        public DateTime ReceivedTimeByMessageRecorder;
        public DateTime MRActionTime;
        public AttachmentWithContent[] Attachments;
    }

    /// <summary> 
    /// specify the message recoder's act. 
    /// </summary> 
    [DataContract] 
    public enum MessageRecorderAction 
    { 
        /// <summary>
        /// Members take implicit values, so inserting one shifts every later value.
        /// </summary>
        [EnumMember] 
        NEW,           //new message Packet 
        [EnumMember] 
        DELETE,        //delete a message Packet 
        [EnumMember] 
        STATECHANGED,  //change a message Packet's state 
        [EnumMember] 
        ALL,
        [EnumMember] 
        NONE, 
    } 
}
