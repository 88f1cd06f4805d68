/*
 * Runs a ten-second timer that does nothing while the driver is deactivated. Otherwise it creates
 * the wrapper if none exists and calls SyncReader for each scanner whose address is not yet in
 * SyncedReader. TimerCheck_Start replaces any earlier timer. TimerCheck_Stop unsubscribes, stops
 * and drops it, and CleanUp calls it on complete shutdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Feig;

namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Sync and Check
		private bool SyncReader(FeigScanner reader, bool print, out string error)
		{
			error = "";
			bool synced = false;
			return synced;
		}

		private void UpdateSpIfchanged(string spName, object value)
		{
			bool changed = false;
			if (!this.LastSpValues.ContainsKey(spName))
			{
				changed = true;
				this.LastSpValues.Add(spName, value);
			}
			else if (!this.LastSpValues[spName].Equals(value))
			{
				changed = true;
				this.LastSpValues[spName] = value;
			}
			if (changed)
			{
				SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					sp.SendValue(value);
				}
			}
		}

		private void TimerCheck_Start()
		{
			if (this._TimerCheck != null)
				this.TimerCheck_Stop();
			this._TimerCheck = new System.Timers.Timer();
			this._TimerCheck.Interval = 10000;
			this._TimerCheck.Elapsed -= this._TimerCheck_Elapsed;
			this._TimerCheck.Elapsed += this._TimerCheck_Elapsed;
			this._TimerCheck.Start();
		}

		private void TimerCheck_Stop()
		{
			if (_TimerCheck != null)
			{
				this._TimerCheck.Elapsed -= this._TimerCheck_Elapsed;
				this._TimerCheck.Stop();
				this._TimerCheck = null;
			}
		}

		private void _TimerCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (!this._DriverActivated)
				return;
			this.CheckConnection();
		}
		/// <summary>
		/// InitFeig(false) runs only when no wrapper exists, and its failure silently ends this
		/// tick. Exceptions in the loop are swallowed so later ticks still run.
		/// </summary>
		private void CheckConnection()
		{
			if (!this._DriverActivated)
				return;
			if (this._Feig == null)
				if (!this.InitFeig(false))
					return;
			string dummy;
			List<FeigScanner> syncedNow = new List<FeigScanner>();

			try
			{
				List<string> readersAlreadySynced = this.GetActiveReaderAddresses(this.SyncedReader);
				foreach (FeigScanner readerChannel in this._Property_Scanner.Values)
				{
					if (!readersAlreadySynced.Contains(readerChannel.Address) && this.SyncReader(readerChannel, false, out dummy))
					{
						this.PrintMessageToDebugSp("Reader " + readerChannel.Name + " (" + readerChannel.Address + ") is now synced.", false, true);
						if (!syncedNow.Contains(readerChannel))
							syncedNow.Add(readerChannel);
					}
				}
			}
			catch
			{
				//ignore
			}
		}

		/// <summary>
		/// Returns the distinct addresses in list order.
		/// </summary>
		private List<string> GetActiveReaderAddresses(List<FeigScanner> readerList)
		{
			List<string> AdressList = new List<string>();
			foreach (FeigScanner channel in readerList)
			{
				if (!AdressList.Contains(channel.Address))
					AdressList.Add(channel.Address);
			}
			return AdressList;
		}
		#endregion
	}
}
