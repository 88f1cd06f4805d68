/*
 * Drains the output queue of a LayerFT12 on a thread-pool thread, one packet at a time: it writes
 * each packet, then waits up to 300 ms per attempt for acknowledgement. A signalled wait counts as
 * acknowledged, raising ACKEvent and waking any caller blocked in syncedOutputFrame; if every
 * attempt times out, it raises NoACKEvent instead. Stop sets the flag and wakes the wait so the
 * loop can exit.
 */
using System;
using System.Threading;

namespace Sydefen.CYTEZA.FT12
{
	public class FT12OutputThread
	{
		private bool terminate;
		private LayerFT12 ft12Layer;
		
		public void Start(LayerFT12 ft12Layer)
		{
			this.ft12Layer = ft12Layer;
			WaitCallback waiter = new WaitCallback(this.run);
			ThreadPool.QueueUserWorkItem(waiter, null);
		}

		public void Stop()
		{
			terminate = true;
            ft12Layer.somethingInOutputQueue.Set();
		}

		protected void run(Object o)
		{
			while (!terminate)
			{
                    ft12Layer.somethingInOutputQueue.WaitOne();
                    lock(ft12Layer.outputQueue)
                        if (ft12Layer.outputQueue.Count == 0)
                        {
                            ft12Layer.somethingInOutputQueue.Reset();
                            continue;
                        }
                    
                queuedDataPacket packet;
                lock (ft12Layer.outputQueue)
                {
                    // The queue may have been cleared (a broken link, Stop) since it was seen filled.
                    if (ft12Layer.outputQueue.Count == 0)
                        continue;
                    packet = (queuedDataPacket)ft12Layer.outputQueue.Dequeue();
                }
                
				int i;
				bool timeout = false ;
				// The loop makes numberOfRetries + 1 attempts; with numberOfRetries 2, three
				// writes happen before giving up.
				for (i = 0; i <= packet.numberOfRetries; i++)
				{
					// Reset before writing so a leftover signal is not taken as this packet's
					// reply.
					ft12Layer.ackOrTimeoutReceived.Reset();
					ft12Layer.write(packet.payload);
					ft12Layer.timeout = true;
                    if (!ft12Layer.ackOrTimeoutReceived.Wait(300))
                    {
                        timeout = true;	// == ONLY TIMEOUT	
                    }
					else
					{
						if (packet.informAboutAck)
						{
							packet.successfull = true;
							packet.waiter.Set();
						}
						ft12Layer.ACKEvent();
						timeout = false ;
						break;
					}
				} 
				if (timeout)
				{
					if (packet.informAboutAck)
					{
						packet.successfull = false;
						packet.waiter.Set();
					}
					ft12Layer.NoACKEvent();
				}
			}		
		}
	}
}
