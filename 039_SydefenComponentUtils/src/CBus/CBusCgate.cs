/*
 * Keeps two line-based TCP text connections to a gateway server: one carries commands and their
 * replies, the other carries unsolicited lighting events. Open connects both and starts one
 * background reader thread per connection. Init then sends the project commands and starts a
 * periodic check timer. The reader threads turn received lines into event-argument objects, raise
 * OnMessageReceived or OnStatusReportReceived on their own threads, and stamp the time of the last
 * received line. The timer compares that stamp with its previous check, sends a noop after
 * silence, and updates the flag IsConnected reports; Close stops the threads through a shared flag
 * and by closing both sockets.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.CBus;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.ConstrainedExecution;
using System.Threading;

namespace Sydefen.ComponentUtils.CBus
{
	internal class CBusCgate : ICBusConnection
	{
		#region external events

		/// <summary>
		/// Raised on the control reader thread for each control-connection line whose first token
		/// is not "200", so handlers run off the caller's thread.
		/// </summary>
		public event CBusReceivedDelegate OnMessageReceived;
		/// <summary>
		/// Raised on the event reader thread, only for "lighting" lines whose subcommand and ramp
		/// duration are recognised.
		/// </summary>
		public event CBusStatusReportDelegate OnStatusReportReceived;

		#endregion

		#region members


		private volatile int _ConnectionCheckIntervall = 0;
		/// <summary>
		/// Tick count of the last received line, written by the reader threads and compared by the
		/// timer thread.
		/// </summary>
		private volatile int _LastReceivedTimestamp = 0;
		/// <summary>
		/// Tick count of the previous timer check; a value greater than _LastReceivedTimestamp
		/// means nothing arrived since that check.
		/// </summary>
		private volatile int _LastCheckedTimestamp = 0;
		/// <summary>
		/// Value returned by IsConnected; set by Init and refreshed by each timer tick.
		/// </summary>
		private volatile bool _connected = false;

		private System.Timers.Timer _ConnectionCheckTimer = null;

		private TcpClient _CGateControl = null;
		private TcpClient _CGateEvents = null;

		/// <summary>
		/// Set by Close and cleared by Open; both reader loops test it before reading each line.
		/// </summary>
		private bool _StopRequested = false;
		/// <summary>
		/// Close polls these two flags until both reader threads have left their loops.
		/// </summary>
		private bool _EventThreadRunning = false;
		private bool _ControlThreadRunning = false;
		private string _Project = "";

		/// <summary>
		/// Single writer on the control stream, shared by every send and request method.
		/// </summary>
		private StreamWriter _ControlWriter = null;
		private Thread _ControlReaderThread;
		private Thread _EventReaderThread;

		/// <summary>
		/// Pending verdict for the next timer tick: cleared when a noop is sent after silence, set
		/// again by any received line, then copied into _connected on the following tick.
		/// </summary>
		private volatile bool _connectedTmp = true;

		#endregion

		/// <summary>
		/// Checks the connection status of the CBus Connection
		/// </summary>
		public bool IsConnected()
		{
			// Stays false until Init succeeds; after that only the timer changes it, so without a
			// positive check interval it keeps Init's result.
			return _connected;
		}

		#region Thread Receiver

		/// <summary>
		/// Reads the event connection line by line until Close or end of stream; does nothing if no
		/// event client exists. Only lines whose first token is "lighting" are parsed; other lines
		/// are dropped without updating the receive stamp.
		/// </summary>
		private void EventReadThreadFunction()
		{
			if (_CGateEvents != null)
			{
				_EventThreadRunning = true;
				TcpClient client = _CGateEvents;
				using (NetworkStream stream1 = client.GetStream())
				{
					using (BufferedStream stream = new BufferedStream(stream1))
					{
						using (StreamReader reader = new StreamReader(stream))
						{
							byte[] data = new byte[client.ReceiveBufferSize];
							CBusStatusReportEventArgs eventArgs = new CBusStatusReportEventArgs();
							// A failing line (bad format) is logged and the loop continues. The
							// loop ends through _StopRequested or when the link is closed.
							while (!_StopRequested)
							{
								try
								{
									string receivedLine = reader.ReadLine();
									if (receivedLine == null)
										break;
									// Tokens are split on single spaces; for example "lighting on
									// //P/254/56/1" gives the subcommand at index 1 and the group
									// address at index 2.
									string[] receivedMsg = receivedLine.Split(" ".ToCharArray());
									if (receivedMsg[0].Equals("lighting"))
									{

										eventArgs = new CBusStatusReportEventArgs();
										// Splitting an address such as "//P/254/56/1" on "/" gives
										// six parts, so indexes 3, 4 and 5 yield network 254,
										// application 56 and group 1; a shorter address throws,
										// and the line is logged and skipped.
										string[] groupAddr = receivedMsg[2].Split("/".ToCharArray());
										eventArgs.network = Convert.ToByte(groupAddr[3]);
										eventArgs.application = Convert.ToByte(groupAddr[4]);

										byte currentGroup = Convert.ToByte(groupAddr[5]);

										bool bUnhandledOn = false;
										switch (receivedMsg[1])
										{
											case "on":
												eventArgs.command = 121;
												if (!eventArgs.groupValues.ContainsKey(currentGroup))
												{
													eventArgs.groupValues.Add(currentGroup, 255);
												}
												else
												{
													eventArgs.groupValues[currentGroup] = 255;
												}
												break;
											case "off":
												eventArgs.command = 1;
												if (!eventArgs.groupValues.ContainsKey(currentGroup))
													eventArgs.groupValues.Add(currentGroup, 0);
												else
													eventArgs.groupValues[currentGroup] = 0;

												break;
											case "terminateramp":
												eventArgs.command = 9;
												// The level follows as the fourth token in the form
												// "#level=N"; for example "#level=128" gives 128.
												if (!eventArgs.groupValues.ContainsKey(currentGroup))
													eventArgs.groupValues.Add(currentGroup, Convert.ToByte(receivedMsg[3].Replace("#level=", "")));
												else
													eventArgs.groupValues[currentGroup] = Convert.ToByte(receivedMsg[3].Replace("#level=", ""));

												break;
											case "ramp":
												// A ramp line carries the target level as the fourth
												// token and the duration as the fifth.
												if (!eventArgs.groupValues.ContainsKey(currentGroup))
													eventArgs.groupValues.Add(currentGroup, Convert.ToByte(receivedMsg[3]));
												else
													eventArgs.groupValues[currentGroup] = Convert.ToByte(receivedMsg[3]);
												// Each listed duration string maps to one fixed
												// command byte; any other value marks the line as
												// unhandled, so no event is raised.
												switch (receivedMsg[4])
												{
													case "0":
														eventArgs.command = 2;
														break;
													case "4":
														eventArgs.command = 10;
														break;
													case "8":
														eventArgs.command = 18;
														break;
													case "12":
														eventArgs.command = 26;
														break;
													case "20":
														eventArgs.command = 34;
														break;
													case "30":
														eventArgs.command = 42;
														break;
													case "40":
														eventArgs.command = 50;
														break;
													case "60":
														eventArgs.command = 58;
														break;
													case "90":
														eventArgs.command = 66;
														break;
													case "120":
														eventArgs.command = 74;
														break;
													case "180":
														eventArgs.command = 82;
														break;
													case "300":
														eventArgs.command = 90;
														break;
													case "420":
														eventArgs.command = 98;
														break;
													case "600":
														eventArgs.command = 106;
														break;
													case "900":
														eventArgs.command = 114;
														break;
													case "1020":
														eventArgs.command = 122;
														break;
													default:
														bUnhandledOn = true;
														break;
												}

												break;
											default:
												bUnhandledOn = true;
												break;
										}

										// Reached for every lighting line that parsed, even an
										// unhandled one, so it still counts as traffic for the
										// connection check.
										SetReceived();

										eventArgs.receivedString = receivedLine;
										if (OnStatusReportReceived != null && !bUnhandledOn)
											OnStatusReportReceived(eventArgs);

									}
								}
								catch (Exception ex)
								{
									// A parse or read error ends only this line; the loop then
									// tests _StopRequested again, which is how a read failing
									// after Close closed the socket ends the thread.
									SimpleTrace.Error("CBus - CGateWrapper Error:" + Environment.NewLine + ex.Message);
								}


							}
						}
					}
				}
				// Cleared only after the using blocks have disposed the streams, so Close's wait
				// also covers that disposal.
				_EventThreadRunning = false;
			}
		}

		/// <summary>
		/// Reads replies on the control connection until Close or end of stream. It requires both
		/// clients; if either is null the thread returns at once without setting its running flag.
		/// </summary>
		private void ControlReadThreadFunction()
		{
			if (_CGateEvents != null && _CGateControl != null)
			{
				_ControlThreadRunning = true;
				TcpClient gateClient = _CGateControl;
				using (NetworkStream stream1 = gateClient.GetStream())
				{
					using (BufferedStream gateReceivingStream = new BufferedStream(stream1))
					{
						using (StreamReader reader = new StreamReader(gateReceivingStream))
						{

							byte[] data = new byte[_CGateEvents.ReceiveBufferSize];
							CBusReceivedEventArgs eventArgs = new CBusReceivedEventArgs();
							while (!_StopRequested)
							{
								try
								{
									String receivedMsgLIne = reader.ReadLine();
									if (receivedMsgLIne == null)
										break;

									// Unlike the event reader, every control line is stamped as
									// received, so noop replies satisfy the connection check.
									SetReceived();
									eventArgs = new CBusReceivedEventArgs();
									eventArgs.receivedString = receivedMsgLIne;

									string[] receivedMsg = receivedMsgLIne.Split(" ".ToCharArray());
									// Only lines starting with "300" and having at least three
									// tokens are parsed; for example "300 //P/254/56/1: level=200"
									// gives group 1 once the colon is removed, and value 200.
									// Other lines carry only the raw string.
									if (receivedMsg[0].Equals("300") && receivedMsg.Length > 2)
									{
										string[] groupAddr = receivedMsg[1].Split("/".ToCharArray());
										if (groupAddr.Length > 5)
										{
											eventArgs.network = Convert.ToByte(groupAddr[3]);
											eventArgs.application = Convert.ToByte(groupAddr[4]);
											eventArgs.group = Convert.ToByte(groupAddr[5].Replace(":", ""));
											eventArgs.value = Convert.ToByte(receivedMsg[2].Replace("level=", ""));
										}
									}

									// Every line except those starting with "200" is forwarded,
									// including lines that were not parsed.
									if (!receivedMsg[0].Equals("200") && OnMessageReceived != null)
										OnMessageReceived(eventArgs);

								}
								catch (Exception ex)
								{
									SimpleTrace.Error("CBus - CGateWrapper Error:" + Environment.NewLine + ex.Message);
								}


							}
						}
					}
				}
				_ControlThreadRunning = false;
			}
		}
		/// <summary>
		/// Called by both reader threads; the fields are volatile so the timer thread sees the new
		/// values.
		/// </summary>
		private void SetReceived()
		{
			_LastReceivedTimestamp = Environment.TickCount;
			_connectedTmp = true;
		}

		#endregion

		#region CBusConnection Functions

		/// <summary>
		/// Expects exactly four parameters: host string, control port, event port and project name.
		/// Returns true only when both sockets report connected; any exception is logged and leads
		/// to false.
		/// </summary>
		public bool Open(object[] param)
		{
			if (param != null && param.Length == 4)
			{
				try
				{
					string host = (string)param[0];
					Int32 ctrlport = Convert.ToInt32(param[1]);
					Int32 evtport = Convert.ToInt32(param[2]);

					_Project = (string)param[3];

					// establish the communication control and event connection
					_CGateControl = new TcpClient(host, ctrlport);
					// The writer wraps the same network stream the control reader thread later
					// reads from; the two use opposite directions.
					_ControlWriter = new StreamWriter(new BufferedStream(_CGateControl.GetStream()));

					_CGateEvents = new TcpClient(host, evtport);
					// Cleared before the threads start, so the flag left set by an earlier Close
					// does not make the new threads exit at once.
					_StopRequested = false;
					_EventReaderThread = new Thread(new ThreadStart(EventReadThreadFunction));
					_EventReaderThread.IsBackground = true;
					_EventReaderThread.Start();
					_StopRequested = false;
					_ControlReaderThread = new Thread(new ThreadStart(ControlReadThreadFunction));
					_ControlReaderThread.IsBackground = true;
					_ControlReaderThread.Start();

				}
				catch (Exception ex)
				{
					SimpleTrace.Error("CBus - CGate Error:" + Environment.NewLine + ex.Message);
				}
			}

			// On a first Open that fails, the client that threw stays null, which yields false
			// here.
			if (_CGateControl == null || _CGateEvents == null)
			{
				return false;
			}

			return _CGateControl.Connected && _CGateEvents.Connected;
		}

		public void Close()
		{
			// The stop flag is set before the sockets close, so a reader woken by the close exits
			// instead of reading again.
			_StopRequested = true;
			if (_CGateEvents != null)
			{
				_CGateEvents.Close();
			}

			if (_CGateControl != null)
			{
				_CGateControl.Close();
			}

			// Stopping the timer here keeps it from firing after the sockets are closed.
			StopConnectionTimer();



			// Blocks the caller until both reader threads clear their running flags, checking
			// every 100 ms.
			while (_EventThreadRunning || _ControlThreadRunning)
			{
				Thread.Sleep(100);
			}

			if (_ControlWriter != null)
				_ControlWriter = null;

			if (_ControlReaderThread != null)
				_ControlWriter = null;

			if (_EventReaderThread != null)
				_ControlWriter = null;


		}

		#endregion

		#region CBus Functions 

		/// <summary>
		/// Sends the three project commands in order and flushes them together; on success it marks
		/// the link connected and starts the check timer. Returns false without writing if Open has
		/// not created the control writer.
		/// </summary>
		public bool Init(bool cyclicMonitoring, int timeout, int checkInterval)
		{
			_ConnectionCheckIntervall = checkInterval;

			if (_ControlWriter != null && _CGateControl != null)
			{
				try
				{
					// Carriage returns and line feeds are removed so the name cannot split into
					// extra command lines; null becomes an empty name.
					string project = (_Project ?? "").Replace("\r", "").Replace("\n", "");

					_ControlWriter.WriteLine("project load " + project);
					_ControlWriter.WriteLine("project use " + project);
					_ControlWriter.WriteLine("project start");
					_ControlWriter.Flush();
					// Starts a timer only when checkInterval is positive and none is running.
					StartConnectionCheckTimer(checkInterval);
					_connected = true;
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
					_connected = false;
				}

			}

			return _connected;
		}

		public bool SetMMI(bool enable)
		{
			// Always returns false without sending anything.
			return false;
		}

		/// <summary>
		/// Builds one line from command, address and optional level and duration. For example,
		/// network {254}, application 56, group 1 and level 128 with LIGHT_RAMP_4S give "ramp
		/// 254/56/1 128 4s". Only network[0] is used, so the array needs at least one element. A
		/// command not listed leaves cmdString empty, so nothing is written and false is returned.
		/// </summary>
		public bool SendLightingCommand(byte[] network, byte application, byte cmd, byte group, byte rampToValue)
		{
			if (network == null)
				return false;

			string cmdString = "";
			string addrString = network[0] + "/" + application + "/" + group;
			string snd = "";
			string rampOn = "";

			if (_ControlWriter != null && _CGateControl != null)
			{
				switch ((LightingCommands)cmd)
				{
					case LightingCommands.LIGHT_RAMP_OFF_NOW:
						{
							cmdString = "terminateramp ";

						}
						break;

					case LightingCommands.LIGHT_ON:
						{
							cmdString = "on ";

						}
						break;

					case LightingCommands.LIGHT_OFF:
						{
							cmdString = "off ";
						}
						break;



					case LightingCommands.LIGHT_RAMP_INSTANT:
						{
							cmdString = "ramp ";
							// LIGHT_RAMP_INSTANT sends the level with no duration token.
							rampOn = " " + rampToValue.ToString();
						}
						break;
					case LightingCommands.LIGHT_RAMP_10MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 10m";

						}
						break;
					case LightingCommands.LIGHT_RAMP_2MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 120s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_12S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 12s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_15MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 15m";

						}
						break;
					case LightingCommands.LIGHT_RAMP_17MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 17m";

						}
						break;
					case LightingCommands.LIGHT_RAMP_3MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 180s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_20S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 20s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_30S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 30s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_40S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 40s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_4S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 4s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_5MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 5m";

						}
						break;
					case LightingCommands.LIGHT_RAMP_60S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 60s";

						}
						break;
					case LightingCommands.LIGHT_RAMP_7MIN:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 7m";

						}
						break;
					case LightingCommands.LIGHT_RAMP_8S:
						{
							cmdString = "ramp ";
							rampOn = " " + rampToValue.ToString() + " 8s";

						}
						break;

				}


				// True is returned once the line is flushed; any answer from the gateway arrives
				// separately on the control reader thread.
				snd = cmdString + addrString + rampOn;
				if (!cmdString.Equals(""))
				{
					try
					{
						_ControlWriter.WriteLine(snd);
						_ControlWriter.Flush();
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
						return false;
					}

					return true;

				}
			}
			return false;
		}

		/// <summary>
		/// Works like SendLightingCommand. The event variants send 255, 0 or the given value; for
		/// example TRIGGER_SCENE with value 3 on network {254}, application 202, group 5 gives
		/// "trigger event 254/202/5 3". TRIGGER_IND_KILL sends no value.
		/// </summary>
		public bool SendTriggerCommand(byte[] network, byte application, byte cmd, byte group, byte value)
		{
			if (network == null)
				return false;

			string cmdString = "";
			string addrString = network[0] + "/" + application + "/" + group;
			string snd = "";
			string valueString = "";

			if (_ControlWriter != null && _CGateControl != null)
			{
				switch ((TriggerCommands)cmd)
				{
					case TriggerCommands.TRIGGER_IND_KILL:
						{
							cmdString = "trigger indicatorkill ";

						}
						break;
					case TriggerCommands.TRIGGER_EVENT_ON:
						{
							cmdString = "trigger event ";
							valueString = " 255";

						}
						break;
					case TriggerCommands.TRIGGER_EVENT_OFF:
						{
							cmdString = "trigger event ";
							valueString = " 0";

						}
						break;
					case TriggerCommands.TRIGGER_SCENE:
						{
							cmdString = "trigger event ";
							valueString = " " + value;

						}
						break;

				}


				snd = cmdString + addrString + valueString;
				if (!cmdString.Equals(""))
				{
					try
					{
						_ControlWriter.WriteLine(snd);
						_ControlWriter.Flush();
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
						return false;
					}
					return true;

				}
			}
			return false;
		}

		/// <summary>
		/// Only ENABLE_SET is recognised and writes, for example, "enable set 254/203/3 7" for
		/// value 7; any other command returns false without writing.
		/// </summary>
		public bool SendEnableCommand(byte[] network, byte application, byte cmd, byte group, byte value)
		{
			if (network == null)
				return false;

			string cmdString = "";
			string addrString = network[0] + "/" + application + "/" + group;
			string snd = "";
			string statusString = "";

			if (_ControlWriter != null && _CGateControl != null)
			{
				switch ((EnableCommands)cmd)
				{
					case EnableCommands.ENABLE_SET:
						{
							cmdString = "enable set ";
							statusString = " " + value;
						}
						break;

				}


				snd = cmdString + addrString + statusString;
				if (!cmdString.Equals(""))
				{
					try
					{
						_ControlWriter.WriteLine(snd);
						_ControlWriter.Flush();
					}
					catch (Exception ex)
					{
						SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
						return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Used by the timer after a silent interval; any reply read on the control connection
		/// refreshes the receive stamp. Write errors are logged, not thrown, so a dead link shows
		/// up at a later tick instead.
		/// </summary>
		public void SendNoop()
		{
			try
			{
				if (_ControlWriter != null && _CGateControl != null)
				{
					_ControlWriter.WriteLine("noop");
					_ControlWriter.Flush();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
			}
		}

		/// <summary>
		/// Asks for the level of one group, for example "get 254/56/1 level". Nothing is returned
		/// here; any answer arrives as a line on the control connection and is handled by the
		/// control reader thread.
		/// </summary>
		public void RequestLevel(byte[] network, byte application, byte start_group)
		{
			if (network == null)
				return;

			string cmdString = "";
			string addrString = network[0] + "/" + application + "/" + start_group;
			string snd = "";

			if (_ControlWriter != null && _CGateControl != null)
			{
				try
				{
					cmdString = "get " + addrString + " level";
					snd = cmdString;
					_ControlWriter.WriteLine(snd);
					_ControlWriter.Flush();
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
				}
			}
		}

		#endregion

		#region Connection Check Handling

		/// <summary>
		/// Interval is in milliseconds, as System.Timers.Timer expects; a second call while a timer
		/// exists does nothing.
		/// </summary>
		private void StartConnectionCheckTimer(int interval)
		{
			if (interval > 0 && _ConnectionCheckTimer == null)
			{
				_ConnectionCheckTimer = new System.Timers.Timer();
				_ConnectionCheckTimer.Interval = interval;
				_ConnectionCheckTimer.Elapsed += _ConnectionCheckTimer_Elapsed;
				_ConnectionCheckTimer.Start();
			}
		}

		/// <summary>
		/// Unhooks the handler and nulls the field, which the handler checks so that it does not
		/// restart a stopped timer.
		/// </summary>
		private void StopConnectionTimer()
		{
			if (_ConnectionCheckTimer != null)
			{
				_ConnectionCheckTimer.Elapsed -= _ConnectionCheckTimer_Elapsed;
				_ConnectionCheckTimer.Stop();
				_ConnectionCheckTimer = null;
			}
		}


		/// <summary>
		/// Needs two silent intervals to report a loss. With a 1000 ms interval and a last line at
		/// 500: the tick at 1000 sees an older check stamp and reports connected; the tick at 2000
		/// finds nothing new, sends a noop and clears the pending flag; the tick at 3000 sets
		/// _connected false unless a reply arrived.
		/// </summary>
		private void _ConnectionCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (_ConnectionCheckTimer != null)
			{

				_connected = _connectedTmp;
				// The timer is stopped while the handler runs and restarted at the end, so a slow
				// handler cannot overlap the next Elapsed.
				_ConnectionCheckTimer.Stop();


				if (_LastCheckedTimestamp > _LastReceivedTimestamp)
				{
					SendNoop();
					_connectedTmp = false;
				}
				else
				{
					_connected = true;
				}

				_LastCheckedTimestamp = Environment.TickCount;
			}

			// Checked again because Close may have stopped and nulled the timer in the meantime;
			// the restart is then skipped.
			if (_ConnectionCheckTimer != null)
				_ConnectionCheckTimer.Start();

		}
		#endregion

		/// <summary>
		/// Returns true once "get cbus networks" is flushed; any reply comes back on the control
		/// reader thread.
		/// </summary>
		public bool RequestCbusStatus()
		{

			if (_ControlWriter != null && _CGateControl != null)
			{
				try
				{


					_ControlWriter.WriteLine("get cbus networks");
					_ControlWriter.Flush();

					return true;


				}
				catch (Exception ex)
				{
					SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
				}
			}

			return false;

		}

		/// <summary>
		/// Writes "tree" followed by the network number, for example "tree 254", and reports only
		/// whether the write succeeded.
		/// </summary>
		private bool tree(int network)
		{

			if (_ControlWriter != null && _CGateControl != null)
			{
				try
				{
					_ControlWriter.WriteLine("tree " + network);
					_ControlWriter.Flush();

					return true;


				}
				catch (Exception ex)
				{
					SimpleTrace.Error("C-Bus - CGate Wrapper: Error writing to CGate" + Environment.NewLine + ex.Message);
				}
			}

			return false;

		}
	}
}
