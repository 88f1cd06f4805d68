 using Sydefen.Definitions; 
 using System.Windows; 

namespace Sydefen.DataPackets 
{ 
    /// <summary> 
    /// Specifies the Request as Data Packet Types. 
    /// </summary> 
    public enum PushNotificationSenderDataPacketType 
    { 
        /// <summary>
        /// The only request type is confirming a message.
        /// </summary>
        MessageConfirmation, 
    } 
}
