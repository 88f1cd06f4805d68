/*
 * Runs a loop on a thread-pool thread that acts every 2.5 seconds until stopped. While the layer's
 * BCU state is UNINITIALIZED it sends a reset, and once the state is INITIALIZED it sends a
 * keep-alive packet. In any other state that round does nothing.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System.Threading;
    using Sydefen.Driver.Usb;
    using Sydefen.Utils;

    public class FT12TryResetThread
    {
        private bool terminate;

        private LayerFT12 ft12Layer;

        public void Start(LayerFT12 ft12Layer)
        {
            this.ft12Layer = ft12Layer;
            WaitCallback waitCallback = new WaitCallback(this.run);
            ThreadPool.QueueUserWorkItem(waitCallback);
        }

        /// <summary>
        /// Start must have run first, since Stop uses the layer it stored. The loop checks
        /// terminate only after its current sleep, so it may run up to 2.5 s longer.
        /// </summary>
        public void Stop()
        {
            this.terminate = true;
            this.ft12Layer.somethingInIncomingQueue.Set();
        }

        protected void run(object o)
        {
            while (!this.terminate)
            {
                lock (this.ft12Layer.bcustateLock)
                {
                    if (this.ft12Layer.bcustate == LayerFT12.BCUState.UNINITIALIZED)
                    {
                        this.ft12Layer.outputReset();
                    }
                    else if (this.ft12Layer.bcustate == LayerFT12.BCUState.INITIALIZED)
                    {
                        this.ft12Layer.outputKeepAlivePacket();
                    }
                }

                Thread.Sleep(2500);
            }
        }
    }
}
