/*
 * Drives an IRTrans server as a connection component: it sends IR commands when a channel's shared
 * property is written, and it publishes matching received IR codes as channel values. InitIRTrans
 * opens the server connection and starts a 5-second timer that polls device status and reconnects.
 * CleanUp stops the timer and then closes the connection, and both run on background tasks started
 * by startup, TurnOff, SimulationOff, Dispose or the SpDriverOnOff point. Outgoing commands go
 * through a queue drained by a worker task, with sends and status polls serialized on
 * lockIrObject. Channel list edits run through IRTransChannelSharedPropertyCandidateListTrimmer
 * under lockOutputList, the same lock IRReceived holds while matching channels.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IRTrans;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using IRTrans.NET;

namespace Sydefen.ComponentProvider.Components.IRTrans
{
	/// <summary>
	/// One queued send: the remote, command and address passed to IRSend, copied from a channel
	/// when its point is written.
	/// </summary>
	internal class CommandRequest
	{
		public string Remote = "";

		public string Command = "";

		public uint Address = 0u;
	}
	public class IRTransComponent : SydefenComponent
	{
		/// <summary>
		/// Serializes getDeviceStatus and IRSend calls on the server; InitIRTrans replaces it with
		/// a fresh object.
		/// </summary>
		private object lockIrObject = new object();

		private IRTransServer _IRTransServer;

		private System.Timers.Timer _CyclicCheckAndReconnectTimer = null;

		private bool _Connected = false;

		private bool _StopRequested = false;

		/// <summary>
		/// True while the timer handler runs, so StopConnectionTimer can wait for it before
		/// disposing the timer.
		/// </summary>
		private bool _TimerRunning = false;

		/// <summary>
		/// Runtime on/off state: it gates channel writes and decides whether startup and
		/// SpDriverOnOff edges open or close the connection.
		/// </summary>
		private bool _DriverOn = true;

		private ConcurrentQueue<CommandRequest> _CommandQueue = new ConcurrentQueue<CommandRequest>();

		private object lockOutputList = new object();

		private SharedProperty _SPOutConnectionState;

		private SharedProperty _SPOutLastReceived;

		private SharedProperty _SPInOutDriverOnOff;

		/// <summary>
		/// Set when a worker is started and cleared when that worker finds the queue empty, so
		/// AddCommandRequest starts a worker only when none is flagged as running.
		/// </summary>
		private volatile bool _CommandTaskRunning = false;

		public bool _Property_DriverOnOff
		{
			get
			{
				return (bool)GetValue("DriverOnOff");
			}
			set
			{
				SetValue("DriverOnOff", value);
			}
		}

		public IRTransChannelList _Property_Channels
		{
			get
			{
				return (IRTransChannelList)GetValue("Channels");
			}
			set
			{
				SetValue("Channels", value);
			}
		}

		public string _Property_Server
		{
			get
			{
				return (string)GetValue("Server");
			}
			set
			{
				SetValue("Server", value);
			}
		}

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			AddProperty("Channels", typeof(IRTransChannelList), 8, new IRTransChannelList());
			AddProperty("Server", typeof(string), 0, "localhost");
			AddProperty("DriverOnOff", typeof(bool), 0, true);
			// ConnectionState and LastReceived are output points. SpDriverOnOff accepts bool or
			// DataPointBooleanValue writes and routes them to SPHandler_DriverOnOff.
			_SPOutConnectionState = base.SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool), null, true);
			_SPOutLastReceived = base.SharedProperties.AddSharedProperty(GetID, "LastReceived", typeof(string), null, true);
			_SPInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[2]
			{
				typeof(bool),
				typeof(DataPointBooleanValue)
			}, SPHandler_DriverOnOff, null, true, true);
		}

		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			// The base class gets the first claim; only properties it does not handle reach the
			// switch, and unknown names return its false.
			bool flag = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!flag)
			{
				switch (sInternalPropertyName)
				{
				case "DriverOnOff":
					flag = TriggerDriverOnOff(value, ref errorMessage);
					break;
				case "Channels":
					flag = TriggerChannels(value, ref errorMessage);
					break;
				case "Server":
					flag = TriggerServer(value, ref errorMessage);
					break;
				}
			}
			return flag;
		}

		public override void AfterLoad()
		{
			base.AfterLoad();
			// Relinks each loaded channel to the SPID of the point named after it; a channel
			// without such a point keeps its SPID.
			foreach (IRTransChannel value in _Property_Channels.Values)
			{
				SharedProperty sharedPropertyByInternalName = base.SharedProperties.GetSharedPropertyByInternalName(value.Name);
				if (sharedPropertyByInternalName != null)
				{
					value.SPID = sharedPropertyByInternalName.SPID;
				}
			}
			_DriverOn = _Property_DriverOnOff;
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			// False is published first, so the point reads false until the background InitIRTrans
			// sends the real outcome.
			_SPOutConnectionState.SendValue(new DataPointBooleanValue(myValue: false));
			if (_DriverOn)
			{
				Task.Factory.StartNew(delegate
				{
					InitIRTrans();
				});
			}
			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
		}

		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			foreach (IRTransChannel value in _Property_Channels.Values)
			{
				// One point per channel, all routed to SPHandler_ChannelReceived, which tells the
				// channels apart by point name.
				base.SharedProperties.AddSharedProperty(GetID, value.Name, value.GetTypeSending(), value.GetTypeReceiving(), SPHandler_ChannelReceived, null);
			}
		}

		public override void TurnOn()
		{
			base.TurnOn();
			_DriverOn = _Property_DriverOnOff;
		}

		public override void TurnOff()
		{
			// Cleanup can wait up to about 5 seconds for the timer handler, so it runs on a task
			// and TurnOff does not block.
			Task.Factory.StartNew(delegate
			{
				CleanUp();
			});
			_DriverOn = _Property_DriverOnOff;
			base.TurnOff();
		}

		public override void SimulationOff()
		{
			Task.Factory.StartNew(delegate
			{
				CleanUp();
			});
			base.SimulationOff();
		}

		public override void Dispose()
		{
			Task.Factory.StartNew(delegate
			{
				CleanUp();
			});
			base.Dispose();
		}

		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + base.Name);
			int tickCount = Environment.TickCount;
			try
			{
				// The timer is stopped before closing so its handler cannot reopen the connection
				// that is about to be closed.
				StopConnectionTimer();
				CloseConnection();
			}
			catch (Exception ex)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + ex.Message);
			}
			SimpleTrace.Info("Component CleanUp done: " + base.Name + " -> " + (Environment.TickCount - tickCount) + "ms");
		}

		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return IRTransConnectionComponentInfoCreator.Create(this, lst);
		}

		private bool InitIRTrans()
		{
			SimpleTrace.Info("Component Init started: " + base.Name);
			int tickCount = Environment.TickCount;
			try
			{
				// A fresh lock, queue and worker flag drop any commands left from an earlier
				// session.
				lockIrObject = new object();
				_CommandQueue = new ConcurrentQueue<CommandRequest>();
				_CommandTaskRunning = false;
				CloseConnection();
				// Closing first makes a repeated init start with no server. If the open fails, the
				// timer started below keeps retrying every 5000 ms.
				_Connected = OpenConnection();
				StopConnectionTimer();
				StartConnectionTimer();
				_SPOutConnectionState.SendValue(_Connected);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + ex.Message);
			}
			SimpleTrace.Info("Component Init done: " + base.Name + " -> " + (Environment.TickCount - tickCount) + "ms");
			return _Connected;
		}

		private void StartConnectionTimer()
		{
			_StopRequested = false;
			if (_CyclicCheckAndReconnectTimer != null)
			{
				StopConnectionTimer();
			}
			_CyclicCheckAndReconnectTimer = new System.Timers.Timer();
			_CyclicCheckAndReconnectTimer.Interval = 5000.0;
			_CyclicCheckAndReconnectTimer.Elapsed += _CyclicCheckAndReconnectTimer_Elapsed;
			_CyclicCheckAndReconnectTimer.Start();
		}

		private void StopConnectionTimer()
		{
			_StopRequested = true;
			if (_CyclicCheckAndReconnectTimer != null)
			{
				int tickCount = Environment.TickCount;
				// Polls every 10 ms while the handler runs, and gives up once TimeFunctions
				// reports 5000 ms since the start tick.
				while (_TimerRunning)
				{
					Thread.Sleep(10);
					if (TimeFunctions.IsTimeoutEllapsed(tickCount, 5000))
					{
						break;
					}
				}
				_CyclicCheckAndReconnectTimer.Elapsed -= _CyclicCheckAndReconnectTimer_Elapsed;
				_CyclicCheckAndReconnectTimer.Stop();
				_CyclicCheckAndReconnectTimer.Dispose();
				_CyclicCheckAndReconnectTimer = null;
			}
		}

		private bool OpenConnection()
		{
			bool flag = false;
			if (_IRTransServer != null)
			{
				CloseConnection();
			}
			try
			{
				// A new server object is built from the Server property on every open. The
				// connection counts as open only if the status check below succeeds; otherwise
				// IsConnected has already closed and cleared the server.
				_IRTransServer = new IRTransServer(_Property_Server);
				if (_IRTransServer != null)
				{
					_IRTransServer.IRReceive += IRReceived;
					_IRTransServer.ConnectionLost += _IRTransServer_ConnectionLost;
					_IRTransServer.StartAsnycReceiver();
					flag = IsConnected();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("IRTrans Open Connection Error: " + ex.Message);
			}
			return flag;
		}

		private void CloseConnection()
		{
			if (_IRTransServer != null)
			{
				_IRTransServer.IRReceive -= IRReceived;
				_IRTransServer.ConnectionLost -= _IRTransServer_ConnectionLost;
				_IRTransServer.StopAsyncReceiver();
				_IRTransServer.Dispose();
				_IRTransServer = null;
			}
		}

		private bool IsConnected()
		{
			bool flag = false;
			if (_IRTransServer != null)
			{
				object deviceStatus = null;
				lock (lockIrObject)
				{
					try
					{
						// A non-null device status means connected, and any exception here counts
						// as not connected. On failure the server is closed and set to null, and
						// RequestSendTaskFunction then discards queued commands.
						deviceStatus = _IRTransServer.getDeviceStatus();
						flag = deviceStatus != null;
					}
					catch
					{
					}
				}
				if (!flag)
				{
					CloseConnection();
				}
			}
			return flag;
		}

		private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// The timer stays stopped while the handler works, so a slow reconnect cannot overlap
			// the next tick.
			_TimerRunning = true;
			_CyclicCheckAndReconnectTimer.Stop();
			bool flag = _Connected;
			bool flag2 = IsConnected();
			bool flag3 = flag2;
			if (!flag2)
			{
				flag3 = OpenConnection();
			}
			// Only changes are published. Example: the component was connected, the status check
			// fails and the reopen succeeds, giving flag=true, flag2=false, flag3=true; neither
			// branch runs and nothing is sent. If it was disconnected and the reopen succeeds,
			// true is sent.
			if (!flag && flag3)
			{
				_Connected = true;
				_SPOutConnectionState.SendValue(_Connected);
			}
			else if (flag && !flag2 && !flag3)
			{
				_Connected = false;
				_SPOutConnectionState.SendValue(_Connected);
			}
			if (!_StopRequested)
			{
				_CyclicCheckAndReconnectTimer.Start();
			}
			_TimerRunning = false;
		}

		private void _IRTransServer_ConnectionLost(object sender, EventArgs e)
		{
			// This only marks the state. Because _Connected is now false, the next timer tick that
			// finds the server reachable, or reopens it, sends true again.
			_Connected = false;
			_SPOutConnectionState.SendValue(_Connected);
		}

		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Non-boolean writes are ignored, and only an edge acts: off to on starts
				// InitIRTrans, while on to off publishes false and starts CleanUp. Writing the
				// current state just stores it.
				if (SydefenValueChecker.IsBoolean(value))
				{
					bool flag = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					if (flag && !_DriverOn)
					{
						Task.Factory.StartNew(delegate
						{
							InitIRTrans();
						});
					}
					else if (!flag && _DriverOn)
					{
						_SPOutConnectionState.SendValue(new DataPointBooleanValue(myValue: false));
						Task.Factory.StartNew(delegate
						{
							CleanUp();
						});
					}
					_DriverOn = flag;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("IRTRANS SPHandler_DriverOnOff() Exception: " + ex.Message);
			}
		}

		private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// The written value itself is not used: a write only triggers the channel's fixed
			// command. Writes are dropped while the driver is off or disconnected, and the first
			// channel whose name equals the point's name wins.
			if (!_DriverOn || !_Connected)
			{
				return;
			}
			foreach (IRTransChannel value2 in _Property_Channels.Values)
			{
				if (sharedProperty.Name.Equals(value2.Name))
				{
					CommandRequest command = new CommandRequest
					{
						Remote = value2.Remote,
						Command = value2.Command,
						Address = value2.Address
					};
					AddCommandRequest(command);
					break;
				}
			}
		}

		private void AddCommandRequest(CommandRequest command)
		{
			_CommandQueue.Enqueue(command);
			StartRequestTask();
		}

		private void StartRequestTask()
		{
			if (!_CommandTaskRunning)
			{
				_CommandTaskRunning = true;
				Task.Factory.StartNew(RequestSendTaskFunction);
			}
		}

		private void RequestSendTaskFunction()
		{
			_CommandTaskRunning = true;
			try
			{
				CommandRequest result;
				while (_CommandQueue.TryDequeue(out result))
				{
					// Once the server is gone or disconnected, everything still queued is
					// discarded rather than sent later.
					if (_IRTransServer == null || !_Connected)
					{
						while (_CommandQueue.TryDequeue(out result))
						{
						}
						continue;
					}
					// Held during the send so it is serialized with the status poll in
					// IsConnected.
					lock (lockIrObject)
					{
						try
						{
							NETWORKSTATUS nETWORKSTATUS = _IRTransServer.IRSend(result.Remote, result.Command, result.Address);
						}
						catch (Exception ex)
						{
							SimpleTrace.Error("IRTrans RequestSendTaskFunction() Exception: " + ex.Message);
						}
					}
				}
			}
			catch (Exception ex2)
			{
				SimpleTrace.Error("IRTrans RequestSendTaskFunction() Exception: " + ex2.Message);
			}
			_CommandTaskRunning = false;
		}

		public bool TriggerChannels(object Value, ref string ErrorMessage)
		{
			bool flag = false;
			try
			{
				// Trim edits the live channel list in place rather than replacing it. A failed
				// cast sets ErrorMessage and returns false; an exception inside Trim is only
				// logged by SetDynamicSharedProperties, which returns false.
				IRTransChannelList newList = (IRTransChannelList)Value;
				return SetDynamicSharedProperties(newList);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
				return flag;
			}
		}

		public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool flag = false;
			try
			{
				// Stores the setting and the runtime flag but neither opens nor closes the
				// connection; that is left to startup, shutdown and the SpDriverOnOff point.
				_Property_DriverOnOff = (bool)Value;
				_DriverOn = _Property_DriverOnOff;
				return true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
				return flag;
			}
		}

		public bool TriggerServer(object Value, ref string ErrorMessage)
		{
			bool flag = false;
			try
			{
				_Property_Server = Convert.ToString(Value);
				return true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
				return flag;
			}
		}

		private bool SetDynamicSharedProperties(IRTransChannelList newList)
		{
			bool result = true;
			try
			{
				lock (lockOutputList)
				{
					IRTransChannelSharedPropertyCandidateListTrimmer.Trim(GetID, base.SharedProperties, SPHandler_ChannelReceived, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				result = false;
			}
			return result;
		}

		private void IRReceived(object sender, EventArgs e, NETWORKRECV recv)
		{
			// Codes the server could not resolve to a remote and command are reported with their
			// raw data only.
			if (recv.remote == "" && recv.command == "")
			{
				_SPOutLastReceived.SendValue(DateTime.Now.ToLongTimeString() + " - unknown command (" + recv.data + ")");
			}
			else
			{
				_SPOutLastReceived.SendValue(DateTime.Now.ToLongTimeString() + " (A|R|C) - " + recv.adress + " | " + recv.remote + " | " + recv.command);
			}
			lock (lockOutputList)
			{
				foreach (IRTransChannel value in _Property_Channels.Values)
				{
					// Remote and command are compared trimmed and case-insensitive, and the
					// address exactly. Only channels with Receive set fire, and every matching
					// channel sends its configured Value, not just the first.
					if (!(value.Remote.Trim().ToUpper() != recv.remote.Trim().ToUpper()) && !(value.Command.Trim().ToUpper() != recv.command.Trim().ToUpper()) && value.Address == recv.adress && value.Receive)
					{
						SharedProperty sharedPropertyByInternalName = base.SharedProperties.GetSharedPropertyByInternalName(value.Name);
						sharedPropertyByInternalName?.SendValue(value.Value);
					}
				}
			}
		}

		public override bool IsConnection()
		{
			return true;
		}
	}
}
