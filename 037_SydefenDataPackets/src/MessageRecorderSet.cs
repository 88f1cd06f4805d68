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
        /// Public fields marked DataMember so the data contract serializer keeps them.
        /// </summary>
        [DataMember] public string MessageTitle;
        [DataMember] public int Status;
        [DataMember] public int MessageType;
        [DataMember] public DateTime MessageRecordingTime;
        [DataMember] public byte[] Data;
        [DataMember] public string FileName;
        /// <summary>
        /// Tells what the recorder did with this entry; MRActionTime records when that happened.
        /// </summary>
        [DataMember] public MessageRecorderAction MRAction;
        [DataMember] public DateTime ReceivedTimeByMessageRecorder;
        [DataMember] public DateTime MRActionTime;
        [DataMember] public AttachmentWithContent[] Attachments;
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
