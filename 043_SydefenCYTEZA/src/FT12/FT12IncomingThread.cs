using System;
using System.Threading;

using Sydefen.Definitions;

namespace Sydefen.CYTEZA.FT12
{
#if REPEATED_DEFINITIONS // VariableLengthFrameHandler is built from ILayerFT12.cs
    public delegate void VariableLengthFrameHandler(System.Collections.ArrayList bytes);
#endif


	public class FT12IncomingThread
	{
		private bool terminate;
		private LayerFT12 ft12Layer;

		
		public void Start(LayerFT12 ft12Layer)
		{
			this.ft12Layer = ft12Layer;
			WaitCallback rp = new WaitCallback(this.run);
			ThreadPool.QueueUserWorkItem(rp, null);
		}

		public void Stop()
		{
			terminate = true;
            ft12Layer.somethingInIncomingQueue.Set();
		}

		protected void run(Object o)
		{
			while (!terminate)
			{
                ft12Layer.somethingInIncomingQueue.WaitOne();

                lock (ft12Layer.incomingQueue)
                    if (ft12Layer.incomingQueue.Count == 0)
                    {
                        ft12Layer.somethingInIncomingQueue.Reset();
                        continue;
                    }

                // Peek and Dequeue run outside the lock; only this thread removes items, so the
                // frame handed out is the one removed afterwards.
                System.Collections.ArrayList frame = (System.Collections.ArrayList)ft12Layer.incomingQueue.Peek();
                // Subscribers run on this pool thread, and a slow handler delays every later
                // incoming frame.
                ft12Layer.ExecuteVariableLengthFrameEvent(frame);
                ft12Layer.incomingQueue.Dequeue();
            }
		}
	}
}
