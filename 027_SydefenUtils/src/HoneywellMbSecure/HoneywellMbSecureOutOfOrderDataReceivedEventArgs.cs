using System;
namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// this class handles the event that is received when out of order data is received from the panel
    /// (not ack or room messages)
    /// the data is sent 1:1 and in decoded format to the user and logged
    /// </summary>
    public class HoneywellMbSecureOutOfOrderDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Raw bytes as received, carried next to their decoded text and the parsed events.
        /// </summary>
        public byte[] Content;
        public string DecodedMessage;
        public Sydefen.Utils.HoneywellMbSecure.EventMessages.EventsMessage Events;
    }
}
