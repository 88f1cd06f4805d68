/*
 * Chooses one of two SNMP manager implementations, re-raises its info, connection, debug and
 * update events to its own subscribers, and drives channel reads from a low-priority background
 * thread. Init builds and initialises the manager, clears each node's last request timestamp and
 * starts the thread. The thread acts on the CyclicUpdate and ManualChannelReadRequested flags that
 * callers set, and it reports the countdown to the next cyclic read through OnInfo. Close stops
 * the thread before closing the manager.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;

namespace Sydefen.ComponentUtils.Snmp
{
	public class SnmpManagerWrapper
	{
		ISnmpManager Manager;
		SnmpVersionAndSecurityInfo VersionAndSecurityInfo;
		SnmpMibNodeList Nodes;
		Dictionary<string, string> ChannelMap;

		// to get cyclic updates
		private volatile bool _StopRequested = false;
		private System.Threading.Thread _UpdateThread;
		private volatile bool _UpdateThreadWorking = false;
		public bool CyclicUpdate;
		public bool ManualChannelReadRequested;
		private Settings Settings;

		public event InfoEventReceivedDelegate OnInfo;
		public event ConnectionEventReceivedDelegate OnConnection;
		public event DebugEventReceivedDelegate OnDebug;
		public event UpdateSpEventReceivedDelegate OnUpdateSp;

		/// <summary>
		/// Constructor, sets the SNMP mibs to be used. 
		/// </summary>
		/// <param name="nodes">List with all SNMP MIB nodes for this SNMP agent/device</param>
		/// <param name="channelMap">Dictionary with string to string entries. The key is the name of the channel as it is used at the Mibs and writing, the value is a user frindly name.</param>
		/// <param name="versionAndSecurityInfo">SNMP version and security information for usage with a V3 agent.</param>
		/// <param name="settings">Settings for cyclic updates</param>
		public SnmpManagerWrapper(SnmpMibNodeList nodes, Dictionary<string, string> channelMap, SnmpVersionAndSecurityInfo versionAndSecurityInfo, Settings settings)
		{
			this.Nodes = nodes;
			this.ChannelMap = channelMap;
			this.VersionAndSecurityInfo = versionAndSecurityInfo;
			this.Settings = settings;
		}

		/// <summary>
		/// An implementation value other than the two handled leaves Manager unset on a first call,
		/// so the first subscription throws and info ends with Init failed plus the exception
		/// message.
		/// </summary>
		public bool Init(Sydefen.Definitions.Snmp.Implementation implementation, string agentIp, int agentPort, string readCommunity, string writecommunity, out string info)
		{
			bool ret = false;
			info = "";
			try
			{
				if(implementation == Implementation.Dart)
				{
					Manager = new Dart.DartSnmpManagerImplementation(this.Nodes, this.ChannelMap, VersionAndSecurityInfo, this.Settings);
				}
				else if(implementation == Implementation.SharpSnmp)
				{
					Manager = new SharpSnmp.SharpSnmpManagerImplementation(this.Nodes, this.ChannelMap, VersionAndSecurityInfo, this.Settings);
				}

				Manager.OnInfo += Manager_OnInfo;
				Manager.OnDebug += Manager_OnDebug;
				Manager.OnConnection += Manager_OnConnection;
				Manager.OnUpdateSp += Manager_OnUpdateSp;
				Manager.Init(agentIp, agentPort, readCommunity, writecommunity, this.Nodes.Mibs, out info);
				
				foreach(SnmpMibNode item in Nodes.Values)
				{
					item.ResetLastRequestTimestamp();
				}

				// The thread is started only when none exists, so a second Init keeps the running
				// thread, which reads the Manager field on each pass and so uses the new manager;
				// Close sets the field to null, so a later Init starts a new thread.
				if(_UpdateThread == null)
				{
					_StopRequested = false;
					_UpdateThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateThreadFunction));
					_UpdateThread.Priority = System.Threading.ThreadPriority.Lowest;
					_UpdateThread.Start();
				}

				info += "Init done.";
			}
			catch(Exception e)
			{
				info += "Init failed: " + e.Message;
			}
			return ret;
		}

		private void Manager_OnUpdateSp(UpdatespEventArgs Args)
		{
			OnUpdateSp?.Invoke(Args);
		}

		private void Manager_OnConnection(ConnectionEventArgs Args)
		{
			OnConnection?.Invoke(Args);
		}

		private void Manager_OnDebug(DebugEventArgs Args)
		{
			OnDebug?.Invoke(Args);
		}

		private void Manager_OnInfo(InfoEventArgs Args)
		{
			OnInfo?.Invoke(Args);
		}

		public void Close()
		{
			this._StopRequested = true;
			try
			{
				int startTick = Environment.TickCount;
				// Polls every 100 ms for up to 2000 ms until the update thread is between passes;
				// if it is still mid-pass after that, the thread is aborted.
				while(_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(startTick, 2000))
				{
					System.Threading.Thread.Sleep(100);
				}
				if(this._UpdateThreadWorking)
				{
					_UpdateThread?.Abort();
				}
			}
			catch { }
			_UpdateThread = null;

			Manager?.Close();
		}

		public void UpdateThreadFunction()
		{
			int lastInfoUpdateTick = Int32.MinValue;
			bool firstUpdate = true;
			int firstUpdateTick = Environment.TickCount;
			while(!_StopRequested)
			{
				_UpdateThreadWorking = true;
				try
				{
					// A read happens when the cycle is due and CyclicUpdate is on, or whenever a
					// manual read is requested, whatever CyclicUpdate says.
					if((this.CyclicUpdate && firstUpdate) || this.ManualChannelReadRequested)
					{
						if(!Manager.IsConnected())
						{
							// After a connection check the loop waits one second before testing
							// the connection again, and it skips the read if the connection is
							// still down.
							Manager.CheckConnection();
							System.Threading.Thread.Sleep(1000);
						}
						if(Manager.IsConnected())
						{
							Manager.UpdateChannels(this.ManualChannelReadRequested);
						}
						this.ManualChannelReadRequested = false;

						// Restarting the cycle clock here means a manual read also pushes the next
						// cyclic read a full delay away.
						firstUpdateTick = Environment.TickCount;
						firstUpdate = false;
					}
				}
				catch(Exception ex)
				{
					DebugEventArgs args = new DebugEventArgs();
					args.Message = $"Exception during the update loop: {ex.Message}";
					OnDebug?.Invoke(args);
				}

				// Once CyclicUpdateDelay seconds have passed since the last read, the next pass
				// may read again and NextUpdate 0 is raised; while CyclicUpdate stays false the
				// clock is not reset, so NextUpdate 0 repeats on each pass of about 100 ms.
				if(TimeFunctions.IsTimeoutEllapsed(firstUpdateTick, this.Settings.CyclicUpdateDelay * 1000))
				{
					firstUpdate = true;
					//invoke info and show next update time
					InfoEventArgs args = new InfoEventArgs();
					args.NextUpdate = 0;
					OnInfo?.Invoke(args);
				}
				else
				{
					if(TimeFunctions.IsTimeoutEllapsed(lastInfoUpdateTick, 1000))
					{
						// For example, with a delay of 30 s and 12.7 s since the last read, floor
						// gives 12 and NextUpdate is 18; this is raised at most once per second.
						int timeEllapsed = (int)Math.Floor((Environment.TickCount - firstUpdateTick) / 1000d);
						int remainingTime = this.Settings.CyclicUpdateDelay - timeEllapsed;
						InfoEventArgs args = new InfoEventArgs();
						args.NextUpdate = remainingTime;
						OnInfo?.Invoke(args);
						lastInfoUpdateTick = Environment.TickCount;
					}
				}

				_UpdateThreadWorking = false;
				System.Threading.Thread.Sleep(100);
			}
			DebugEventArgs newargs = new DebugEventArgs();
			newargs.Message = "Update thread finished.";
			OnDebug?.Invoke(newargs);
		}

		public void WriteNode(SnmpMibNode node, object value, int tableIndex = -1)
		{
			// The tableIndex argument is passed on to the manager.
			Manager.WriteNode(node, value, tableIndex);
		}
	}
}
