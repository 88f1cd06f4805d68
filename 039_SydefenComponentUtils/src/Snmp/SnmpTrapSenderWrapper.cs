/*
 * Creates one of two SNMP trap sender implementations, sends one alert trap as soon as it is
 * initialised and then repeats it on a heartbeat timer. Each timer tick stops the timer, sends,
 * and restarts it only while no stop is requested, so a new tick is not scheduled while a send is
 * running. Close sets the stop flag, waits out a running tick, disposes the timer and then closes
 * the sender.
 */
using System;
using Sydefen.Definitions.Snmp;
using Sydefen.Definitions.SnmpAgent;

namespace Sydefen.ComponentUtils.Snmp
{
	public class SnmpTrapSenderWrapper
	{
		ISnmpTrapSender TrapSender;
		volatile bool StopRequested;
		volatile bool HeartbeatTimerWorking;
		public bool CyclicUpdate;
		public bool ManualChannelReadRequested;
		System.Timers.Timer _HeartbeatTimer;
		Implementation Implementation;
		int HeartbeatInterval;

		public event DebugEventReceivedDelegate OnDebug;

		public SnmpTrapSenderWrapper(Implementation implementation, int heartbeatIntervall)
		{
			this.Implementation = implementation;
			this.HeartbeatInterval = heartbeatIntervall;
		}

		public bool Init(string agentIp, int agentPort, string managerIp, int managerPort, string enterpriseOid, ProjectInfo projectInfo, SnmpVersionAndSecurityInfo versionAndSecurityInfo, out string info, string community = " public")
		{
			bool ret = false;
			info = "";
			this.StopRequested = false;

			try
			{
				if(Implementation == Implementation.Dart)
				{
					TrapSender = new Dart.DartSnmpTrapSenderImplementation(enterpriseOid, projectInfo, versionAndSecurityInfo);
				}
				else if(Implementation == Implementation.SharpSnmp)
				{
					TrapSender = new SharpSnmp.SharpSnmpTrapSenderImplementation(enterpriseOid, projectInfo, versionAndSecurityInfo);
				}

				TrapSender.OnDebug += Manager_OnDebug;

				TrapSender.Init(agentIp, agentPort, managerIp, managerPort, community, out info);

				this.SendInfo();

				StartHeartbeatTimer();

				info += "Init done.";
			}
			catch(Exception e)
			{
				info += "Init failed: " + e.Message;
			}
			return ret;
		}

		private void Manager_OnDebug(DebugEventArgs Args)
		{
			OnDebug?.Invoke(Args);
		}

		public void Close()
		{
			this.StopRequested = true;
			try
			{
				StopHeartbeatTimer();
				TrapSender?.Close();
			}
			catch { }
		}

		#region HeartbeatTimer
		private void StartHeartbeatTimer()
		{
			if(_HeartbeatTimer != null)
			{
				StopHeartbeatTimer();
			}
			// The interval is in seconds, so 60 gives 60000 ms; zero or a negative value starts no
			// timer and leaves only the trap sent during Init.
			if(HeartbeatInterval > 0)
			{
				_HeartbeatTimer = new System.Timers.Timer();
				_HeartbeatTimer.Interval = HeartbeatInterval * 1000d;
				_HeartbeatTimer.Elapsed += new System.Timers.ElapsedEventHandler(_HeartbeatTimer_Elapsed);
				_HeartbeatTimer.Start();
			}
		}
		private void StopHeartbeatTimer()
		{
			if(_HeartbeatTimer != null)
			{
				// Waits in 10 ms steps so that a running tick finishes its restart check before
				// the timer is detached, stopped and set to null.
				while(this.HeartbeatTimerWorking)
				{
					System.Threading.Thread.Sleep(10);
				}
				_HeartbeatTimer.Elapsed -= _HeartbeatTimer_Elapsed;
				_HeartbeatTimer.Stop();
				_HeartbeatTimer.Dispose();
				_HeartbeatTimer = null;
			}
		}
		private void _HeartbeatTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			HeartbeatTimerWorking = true;
			_HeartbeatTimer.Stop();

			try
			{
				SendInfo();
			}
			finally
			{
				// Because the timer was stopped at the start of the tick, the next interval counts
				// from the end of this send, and a send that throws still restarts it.
				if(!StopRequested)
				{
					_HeartbeatTimer.Start();
				}

				HeartbeatTimerWorking = false;
			}
		}
		#endregion HeartbeatTimer

		private void SendAlert(object o)
		{
			string text = o.ToString();
		}

		private void SendInfo()
		{
			this.TrapSender.SendTrap(TrapTypes.alert);
		}

		public void SendChannelValueTrap(SnmpTrapInfo trapInfo)
		{
			this.TrapSender.SendChannelValueTrap(trapInfo);
		}
	}
}
