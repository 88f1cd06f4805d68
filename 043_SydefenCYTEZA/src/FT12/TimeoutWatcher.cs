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
			// A late check of stopped can still Set the event; TimeOutWaiter gives each wait its
			// own event, so no later WaitOne sees that signal.
			if (!stopped)
			{
				timeout = true;
				autoResetEvent.Set();
			}
		}
	}
}
