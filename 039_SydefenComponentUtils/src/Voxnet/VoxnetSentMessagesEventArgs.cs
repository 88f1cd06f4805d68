/*
 * Event argument carrying the text of one sent message.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    using System;
    public class VoxnetSentMessagesEventArgs : EventArgs {
        public string sentMessage;
    }
}
