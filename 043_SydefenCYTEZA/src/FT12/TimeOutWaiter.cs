using System.Threading;

namespace Sydefen.CYTEZA.FT12
{
	/// <summary>
	/// A time time waiter takes an AutoResetEvent that should be set,
	/// and then is able to wait for a given time and detect wether this event was fired
	/// by someone else or wether it was a timeout.
	/// Remember there can be only one Set()-call and one WaitOne() at a time in a TimeOutWaiter.
	/// </summary>
	public class TimeOutWaiter
	{
        protected AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// set the AutoResetEvent reset event to signal - has basically the same effect on the host system as calling Set on an AutoResetEvent
        /// instance. Just to be applied to the underlying instant.
        /// </summary>
        public void Set()
		{
			autoResetEvent.Set();
		}

		/// <summary>
		/// The caller blocks until Set is called or the watcher thread fires after timeoutMs; the
		/// return value is true only on a timeout.
		/// </summary>
		public bool WaitOne(int timeoutMs)
		{
			AutoResetEvent watcherEvent = new AutoResetEvent(false);
			TimeoutWatcher timeWatcher = new TimeoutWatcher(watcherEvent, timeoutMs);
			// Starts a new thread on every wait; the watcher thread sleeps for the full timeout
			// even after an early Set.
			Thread tatWatcher = new Thread(new ThreadStart(timeWatcher.timeoutWatch));
			tatWatcher.Start();
			bool timedOut = WaitHandle.WaitAny(new WaitHandle[] { autoResetEvent, watcherEvent }) == 1;
			if (timeWatcher != null)
				timeWatcher.stopped = true;
			return timedOut;
		}
	}
}
