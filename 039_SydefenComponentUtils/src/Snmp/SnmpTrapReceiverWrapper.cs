/*
 * Creates one of two SNMP trap receiver implementations, passes it the listening address, port and
 * channel list, and re-raises its debug and trap events to its own subscribers.
 */
using System;
using Sydefen.Definitions.Snmp;

namespace Sydefen.ComponentUtils.Snmp
{
	public class SnmpTrapReceiverWrapper
	{
		ISnmpTrapReceiver TrapReceiver;
		Settings Settings;
		Implementation Implementation;

		public event DebugEventReceivedDelegate OnDebug;
		public event TrapReceivedDelegate OnTrapReceived;

		public SnmpTrapReceiverWrapper(Implementation implementation)
		{
			this.Implementation = implementation;
		}
		/// <summary>
		/// On a first call, an implementation value other than the two handled leaves TrapReceiver
		/// null, so the first subscription throws and info ends with Init failed.
		/// </summary>
		public bool Init(string managerIp, int managerPort, SnmpTrapReceiverChannelList channels, string authoritativeEngineId, out string info)
		{
			bool ret = false;
			info = "";
			try
			{
				if(Implementation == Implementation.Dart)
				{
					TrapReceiver = new Dart.DartSnmpTrapReceiverImplementation(authoritativeEngineId);
				}
				else if(Implementation == Implementation.SharpSnmp)
				{
					TrapReceiver = new SharpSnmp.SharpSnmpTrapReceiverImplementation(authoritativeEngineId);
				}
				
				TrapReceiver.OnDebug += Manager_OnDebug;
				TrapReceiver.OnTrapReceived += TrapReceiver_OnTrapReceived;

				TrapReceiver.Init(managerIp, managerPort, channels, out info);
				info += "Init done.";
			}
			catch(Exception e)
			{
				info += "Init failed: " + e.Message;
			}
			return ret;
		}

		private void TrapReceiver_OnTrapReceived(TrapReceivedEventArgs Args)
		{
			OnTrapReceived?.Invoke(Args);
		}

		private void Manager_OnDebug(DebugEventArgs Args)
		{
			OnDebug?.Invoke(Args);
		}

		public void Close()
		{
			// There is no null check here, so Close expects a receiver created by Init.
			this.TrapReceiver.Close();
		}
	}
}
