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
		/// Once set, stopped is never cleared, so after the first stopWaiting no later timeout of
		/// this instance fires.
		/// </summary>
		private bool stopped;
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
		/// The timeout value is passed to the pool callback but not waited on; the handler runs as
		/// soon as the work item is scheduled unless stopped was already set.
		/// </summary>
		public void startWaiting(int TimeoutInMs)
		{
			WaitCallback wc = new WaitCallback (waitForTimeout);
			ThreadPool.QueueUserWorkItem(wc, TimeoutInMs);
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
			int nTimeout = (int)timeout;
			// The handler runs while holding the lock, so stopWaiting blocks until the handler
			// returns; an exception in handler skips Monitor.Exit.
			Monitor.Enter(pseudoObjectForBoolLocking);
			{
				if(this.stopped==false)
				{
					handler();
				}
			}
			Monitor.Exit(pseudoObjectForBoolLocking);
		}
	}
}
