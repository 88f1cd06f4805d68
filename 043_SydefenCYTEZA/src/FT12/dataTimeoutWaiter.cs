/*
 * Lets one thread block until another hands over a byte array through setData. An
 * eventTimeoutThread sets the same event after the timeout to end the wait.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System.Threading;

    public class dataTimeoutWaiter
    {
        protected ManualResetEvent mre = new ManualResetEvent(false);

        private eventTimeoutThread timeoutWatcher;

        private byte[] bytes;

        public void setData(byte[] bytes)
        {
            this.bytes = bytes;
            this.mre.Set();
        }

        public byte[] getData()
        {
            return this.bytes;
        }

        /// <summary>
        /// Returns null on a timeout. The event is never reset, so once it has been set, later
        /// waits return at once.
        /// </summary>
        public byte[] waitForEvent(int timeoutMs)
        {
            this.timeoutWatcher = new eventTimeoutThread(this.mre, timeoutMs);
            Thread t = new Thread(new ThreadStart(this.timeoutWatcher.timeoutWatch));
            t.Start();
            this.mre.WaitOne();
            return this.bytes;
        }
    }
}
