/*
 * Bounds a WaitOne that has no timeout of its own. timeoutWatch, run on its own thread, sleeps for
 * the given time and then sets the event unless noMoreTimeOut was set first.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System.Threading;

    public class eventTimeoutThread
    {
        protected ManualResetEvent manualResetEvent;
        protected int timeInMs;
        public bool noMoreTimeOut;

        public eventTimeoutThread(ManualResetEvent are, int timeInMs)
        {
            this.manualResetEvent = are;
            this.timeInMs = timeInMs;
        }

        public void timeoutWatch()
        {
            Thread.Sleep(this.timeInMs);
            if (!this.noMoreTimeOut)
            {
                this.manualResetEvent.Set();
            }
        }
    }
}
