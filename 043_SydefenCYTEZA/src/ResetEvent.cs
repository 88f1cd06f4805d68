/*
 * Wraps AutoResetEvent and ManualResetEvent behind ResetEventInterface. The auto event releases
 * one waiter and then resets itself, while the manual event stays signaled until Reset is called.
 */
using System.Threading;

namespace Sydefen.CYTEZA
{
	public class ResetEventAuto : ResetEventInterface
	{
		AutoResetEvent ev;
		public ResetEventAuto(bool initialSignal)
		{
			ev = new AutoResetEvent(initialSignal);
		}

		public bool Set()
		{
			return ev.Set();
		}
		public bool Reset()
		{
			return ev.Reset();
		}
		public bool Wait(int timeoutInMilisecs)
		{
			// Returns false on timeout. Passing true exits the synchronization context before the
			// wait.
			return ev.WaitOne(timeoutInMilisecs, true);
		}

		public void Close()
		{
			ev.Close();
		}

	}
	public class ResetEventManual : ResetEventInterface
	{
		ManualResetEvent ev;
		public ResetEventManual(bool initialSignal)
		{
			ev = new ManualResetEvent(initialSignal);
		}

		public bool Set()
		{
			return ev.Set();
		}
		public bool Reset()
		{
			return ev.Reset();
		}
		public bool Wait(int timeoutInMilisecs)
		{
			return ev.WaitOne(timeoutInMilisecs, true);
		}

		public void Close()
		{
			ev.Close();
		}
	}
}
