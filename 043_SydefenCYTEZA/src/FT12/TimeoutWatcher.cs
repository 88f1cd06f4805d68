using System.Threading;


namespace Sydefen.CYTEZA.FT12
{
	public class TimeoutWatcher
	{
		public bool stopped = false;
		public bool timeout = false;

		protected AutoResetEvent autoResetEvent;
		protected int timeInMs;
		public TimeoutWatcher(AutoResetEvent are, int timeInMs)
		{
			this.autoResetEvent = are;
			this.timeInMs = timeInMs;
		}	
	
	
		public void timeoutWatch()
		{
			Thread.Sleep(timeInMs);
			// If the event was already signalled, a late check of stopped can still Set it,
			// leaving a stale signal for the next WaitOne.
			if (!stopped)
			{
				timeout = true;
				autoResetEvent.Set();
			}
		}
	}
}
