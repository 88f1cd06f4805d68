/*
 * Mutable record for one outgoing payload; by default it awaits an acknowledgement, allows three
 * retries and starts as unsuccessful.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System.Threading;

    public class queuedDataPacket
    {
        public bool informAboutAck = false;
        public AutoResetEvent waiter;
        public byte[] payload;
        public bool successfull = false;
        public bool ackAwaited = true;
        public int numberOfRetries = 3;
    }
}
