using System.Resources;
using System.Threading;

using Sydefen.Definitions;
using Sydefen.CYTEZA.FT12;

namespace Sydefen.CYTEZA.FT12
{
	/// <summary>
	/// Summary description for LayerSerialTimeoutThread.
	/// </summary>
	public class LayerSerialTimeoutThread
	{
		private static string ELT_LayerSerialDesktop_LayerSerialTimeoutThread_224_0_arghhhh_dotnet;

		private LayerSerialDesktop.GenericTimeoutHandler handler;
		/// <summary>
		/// Set by stopWaiting and cleared again by startWaiting.
		/// </summary>
		private bool stopped;
		/// <summary>
		/// Counts the waits started; only the latest one may fire, so a wait still sleeping from
		/// before a stopWaiting does not end a later one early.
		/// </summary>
		private int waitNumber;
		private string pseudoObjectForBoolLocking=ELT_LayerSerialDesktop_LayerSerialTimeoutThread_224_0_arghhhh_dotnet;

		static LayerSerialTimeoutThread()
		{
			ELT_LayerSerialDesktop_LayerSerialTimeoutThread_224_0_arghhhh_dotnet = "dotnet";
			InitStaticStrings();
		}

		private static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.DriverEIBDesktop", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(rm, "ELT_LayerSerialDesktop_LayerSerialTimeoutThread_224_0_arghhhh_dotnet", ref ELT_LayerSerialDesktop_LayerSerialTimeoutThread_224_0_arghhhh_dotnet);
		}

		public LayerSerialTimeoutThread(LayerSerialDesktop.GenericTimeoutHandler handler)
		{
			this.handler=handler;
		}

		/// <summary>
		/// The timeout value and the wait's number are passed to the pool callback, which waits for
		/// the timeout; the handler then runs unless stopped was set or a later wait started in the
		/// meantime.
		/// </summary>
		public void startWaiting(int TimeoutInMs)
		{
			lock(pseudoObjectForBoolLocking)
			{
				this.stopped = false;
				this.waitNumber++;
				WaitCallback wc = new WaitCallback (waitForTimeout);
				ThreadPool.QueueUserWorkItem(wc, new int[] { TimeoutInMs, this.waitNumber });
			}
		}

		public void stopWaiting()
		{
			lock(pseudoObjectForBoolLocking)
			{
				this.stopped = true;
			}
		}

		public void waitForTimeout(object timeout)
		{
			int nTimeout = ((int[])timeout)[0];
			Thread.Sleep(nTimeout);
			// The handler runs while holding the lock, so stopWaiting blocks until the handler
			// returns; an exception in handler skips Monitor.Exit.
			Monitor.Enter(pseudoObjectForBoolLocking);
			{
				if(this.stopped==false && ((int[])timeout)[1]==this.waitNumber)
				{
					handler();
				}
			}
			Monitor.Exit(pseudoObjectForBoolLocking);
		}
	}
}
