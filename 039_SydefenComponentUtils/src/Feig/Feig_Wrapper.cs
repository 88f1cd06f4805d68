/*
 * Manages a set of RFID readers reached over TCP through the FEDM library. Init starts one
 * low-priority thread per configured reader; each thread connects its reader, starts the
 * notification listener, polls status and reconnects with growing delays when the link drops.
 * Readers and their modules sit in dictionaries keyed by IP, used both by the threads and by the
 * library callbacks, so notifications arriving in OnNewNotification can be matched to the module
 * whose table holds the data. Either one shared module listens on a common port, or every reader
 * module listens on its own port. Results reach callers through the four events, and Close flags
 * the threads, which then close and dispose their own modules.
 */
using System.Collections.Generic;
using Sydefen.Utils;
using System.Threading;
using System;
using FEDM.Core;
using FEDM.Core.Utility;
using System.Linq;

namespace Sydefen.ComponentUtils.Feig
{
	public class Feig_Wrapper : FEDM.Core.INotificationListener
	{
		/// <summary>
		/// Reader settings keyed by IP; ProcessNotification reads them to drop notifications from
		/// deactivated or just-started readers.
		/// </summary>
		private Dictionary<string, ReaderData> _readerData = new Dictionary<string, ReaderData>();
		/// <summary>
		/// One FEDM module per reader IP, shared between the thread that connected it and the
		/// notification and output calls that look it up.
		/// </summary>
		private Dictionary<string, ReaderModule> _readerModules = new Dictionary<string, ReaderModule>();
		/// <summary>
		/// Running reader threads by id; each thread removes its own entry when it exits.
		/// </summary>
		private Dictionary<Guid, Thread> _readerThreads = new Dictionary<Guid, Thread>();
		/// <summary>
		/// Ids of threads that should exit at their next loop pass; each thread removes its id
		/// after stopping.
		/// </summary>
		private List<Guid> _threadStopRequested = new List<Guid>();

		/// <summary>
		/// When set, this single module receives notifications for all readers, and no per-reader
		/// listener is started.
		/// </summary>
		ReaderModule _commonNotificationReader = null;

		/// <summary>
		/// TCP port that ConnectToReader uses for every reader; Init replaces it.
		/// </summary>
		uint _communicationPort = 10001;

		/// <summary>
		/// Global stop flag read by every reader thread; volatile so the threads see Close's write
		/// without a lock.
		/// </summary>
		volatile bool _stopRequested = false;

		public event DebugDelegate OnDebug;
		public event NotificationDelegate OnNotification;
		public event ReaderStatusDelegate OnReaderStatus;
		public event ReaderConnectionDelegate OnReaderConnection;

		/// <summary>
		/// A reader whose IP already appeared earlier in scannerData makes the dictionary Add
		/// throw. The catch skips it, so no thread is started for that duplicate.
		/// </summary>
		public bool Init(List<ReaderData> scannerData, int updateDelayMiliseconds, int reconnectDelaySeconds, bool connectToReader, bool notifyWithAck, uint communicationPort, out string error, out List<ReaderData> failedReaders, int commonNotificationPort = 0)
		{
			_communicationPort = communicationPort;

			_stopRequested = false;

			bool result = true;

			error = "";
			failedReaders = new List<ReaderData>();

			//init common notification task if we have a port for the notification
			if (commonNotificationPort != 0)
			{
				try
				{
					_commonNotificationReader = new ReaderModule();
					// Table sized to 2048 entries, the same size OnNewNotification uses for its
					// copy buffer.
					_commonNotificationReader.IBrmTable.SetSize(2048);
					_commonNotificationReader.IAsync.StartNotificationTask(commonNotificationPort, this, notifyWithAck);
				}
				catch (Exception)
				{
					// A failure here aborts Init before any reader thread is started.
					error = "Error initializing the common notifictation reader";
					return false;
				}
			}

			//for each reader the program should connect to: start a seperate thread
			_readerData = new Dictionary<string, ReaderData>();
			_readerModules = new Dictionary<string, ReaderModule>();
			lock (_readerThreads)
			{
				foreach (ReaderData rd in scannerData)
				{
					try
					{
						//add the reader to a global list for fast access later on
						_readerData.Add(rd.ip, rd);

						Thread t = new Thread(new ParameterizedThreadStart(ReaderThreadFunction));
						t.Priority = ThreadPriority.Lowest;

						Guid id = Guid.NewGuid();

						//set thread params
						ReaderThreadParameter p = new ReaderThreadParameter();
						p.guid = id;
						p.connectToReader = connectToReader;
						// Per-reader listeners start only when no common notification port is
						// given, so a reader never gets both.
						p.startNotificationTask = commonNotificationPort == 0;
						p.notifyWithAck = notifyWithAck;
						p.readerData = rd;
						p.pollingDelay = updateDelayMiliseconds;
						// Seconds are converted to milliseconds here (for example, 5 becomes
						// 5000); this is the starting value of the thread's backoff.
						p.reconnectDelay = reconnectDelaySeconds * 1000;

						t.Start(p);

						_readerThreads.Add(id, t);
					}
					catch
					{
						continue;
					}
				}
			}

			//done
			return result;
		}

		/// <summary>
		/// stops all reader threads
		/// </summary>
		public void Close()
		{
			//signal all threads to stop
			_stopRequested = true;

			//send the stop request to all threads that are still running
			lock (_readerThreads)
			{
				try
				{
					// Threads are not joined. Each one sees _stopRequested within about 100 ms of
					// its wait, then closes its own module and removes its entry.
					foreach (Guid g in _readerThreads.Keys)
					{
						if (!_threadStopRequested.Contains(g))
							_threadStopRequested.Add(g);
					}
				}
				catch { }
			}

			//remove all stored modules and data
			_readerModules.Clear();
			_readerData.Clear();

			//stop the common notification reader if it is running
			if (_commonNotificationReader != null)
				_commonNotificationReader.IAsync.Stop();
			_commonNotificationReader = null;

		}

		/// <summary>
		/// connects to the module configured in the readerData object
		/// </summary>
		private bool ConnectReader(ReaderData readerData, bool connectToReader, bool startNotificationTask, bool notifyWithAck, out ReaderModule reader)
		{
			string error = "";

			bool result = true;

			bool connectSuccess = false;
			bool listenTaskSuccess = false;

			reader = null;

			try
			{
				// An existing module for the same IP is reused, so a reconnect keeps the instance
				// that notification and output lookups already find; the freshly created one is
				// then discarded.
				reader = new ReaderModule();
				lock (_readerModules)
				{
					try
					{ 
						if (_readerModules.ContainsKey(readerData.ip))
						{
							reader = _readerModules[readerData.ip];
						}
						else
						{
							_readerModules.Add(readerData.ip, reader);
						}
					
					} catch
					{
						//ignore errors
					}
				}
				reader.IBrmTable.SetSize(2048);

				// Connect and listen each get two attempts. A failure in either makes the method
				// return false, which the thread treats as not connected and answers with backoff.
				if (connectToReader)
				{
					connectSuccess = ConnectToReader(readerData, reader, 2);
					if (!connectSuccess)
						result = false;
				}

				if (startNotificationTask)
				{
					listenTaskSuccess = StartNotificationTask(readerData, reader, notifyWithAck, 2);
					if (!listenTaskSuccess)
						result = false;

				}
			} catch (Exception ex)
			{
				// The exception text only ends up in the debug message below.
				error = ex.Message;
			}

			if (result)
			{
				SendDebug(string.Format("Successfully initializeed reader {0} ({1}). Connected={2} / Listening={3}. {4}", readerData.Name, readerData.ip, connectSuccess, listenTaskSuccess, error), false);
			}
			else
			{
				SendDebug(string.Format("Error initializing reader {0} ({1}). Connected={2} / Listening={3}. {4}", readerData.Name, readerData.ip, connectSuccess, listenTaskSuccess, error), false);
			}

			return result;
		}

		private bool ConnectToReader(ReaderData readerData, ReaderModule reader, int noOfRetries)
		{
			bool disconnectBeforeReconnect = false;
			int tryNo = 0;

			try
			{
				// Any existing link is dropped first so ConnectTCP starts from a closed port;
				// errors while doing so are ignored.
				if (reader.IPort.IsConnected() || readerData.connected)
				{
					reader.IPort.DisConnect();
				}
			}
			catch {}

			// With noOfRetries 2 this makes at most two attempts with no pause between them; after
			// a failed attempt, the next one disconnects first.
			do
			{
				//Connect to reader module
				try
				{
					readerData.connected = false;
					if (disconnectBeforeReconnect)
					{
						reader.IPort.DisConnect();
					}
					reader.IPort.ConnectTCP(readerData.ip, (uint)_communicationPort);
					readerData.connected = true;
				}
				catch (Exception)
				{
					disconnectBeforeReconnect = true;
				}

				if (readerData.connected)
					break;

				tryNo += 1;
			} while (tryNo < noOfRetries);

			return readerData.connected;
		}

		private bool StartNotificationTask(ReaderData readerData, ReaderModule reader, bool notifyWithAck, int noOfRetries)
		{
			bool disconnectBeforeReconnect = false;
			int tryNo = 0;

			//stop the notification task if running
			try
			{
				// A listener already running for this reader is stopped before restarting, in the
				// same way ConnectToReader drops an existing link.
				if (readerData.listening)
				{
					reader.IAsync.Stop();
				}
			}
			catch {}

			//retry to start notification task
			do
			{
				//start the notification task
				try
				{
					readerData.listening = false;
					if (disconnectBeforeReconnect)
					{
						reader.IAsync.Stop();
					}
					reader.IAsync.StartNotificationTask(readerData.notificationPort, this, notifyWithAck);
					readerData.listening = true;
				}
				catch (Exception)
				{
					disconnectBeforeReconnect = true;
				}

				if (readerData.listening)
					break;

				tryNo += 1;
			} while (tryNo < noOfRetries);

			if (readerData.listening)
			{
				// Keep-alive is configured only after the listener started successfully.
				reader.IAsync.SetKeepAlivePara(true, 60, 3, 10);
				// This start time lets ProcessNotification ignore notifications during the first 5
				// seconds.
				readerData.startedTimestamp = DateTime.Now;
			}
			else
				SendDebug("Error starting assync notification task for reader " + readerData.Name + " (" + readerData.ip + ").", false);

			return readerData.listening;
		}

		/// <summary>
		/// Runs only for a reader flagged connected. If the port reports not connected, it clears
		/// the flag but still raises OnReaderStatus with status and error left at -1. Returns true
		/// when the event step finished without an exception.
		/// </summary>
		private bool CheckStatus(ReaderModule reader, ReaderData rd)
		{
			bool result = false;

			if ((reader != null) && (rd != null) && (rd.connected))
			{
				try
				{
					bool isConnected = reader.IPort.IsConnected();
					int status = -1;
					string statusText = "";
					int lastError = -1;
					uint input = 0;
					bool success2 = false;

					if (isConnected)
					{
						//read status and last error
						status = reader.GetLastStatus();
						statusText = reader.GetStatusText(status);
						lastError = reader.GetLastError();

						// GetInput returning 0 marks the input bits as valid. The low four bits
						// are the four input levels and the next four are their change flags; for
						// example, 0x21 gives Input1 true and Input2Changed true.
						success2 = reader.GetInput(ref input) == 0;
					} else
					{
						rd.connected = false;
					}

					//signal new status event
					if (OnReaderStatus != null)
						OnReaderStatus(new ReaderStatusEventArgs()
						{
							readerData = rd,
							LastError = lastError,
							Status = status,
							StatusText = statusText,
							InputsValid = success2,
							Input1 = ((input & 0x1) == 1),
							Input2 = ((input & 0x2) == 2),
							Input3 = ((input & 0x4) == 4),
							Input4 = ((input & 0x8) == 8),
							Input1Changed = ((input & 0x10) == 0x10),
							Input2Changed = ((input & 0x20) == 0x20),
							Input3Changed = ((input & 0x40) == 0x40),
							Input4Changed = ((input & 0x80) == 0x80)
						});
					
					result = true;
				}
				catch (FeException)
				{
					//connection error happened
					rd.connected = false;
				}
				catch (Exception e)
				{
					var test = e.GetType();
					// Any other exception also marks the reader disconnected, so its thread
					// reconnects on the next pass.
					rd.connected = false;
				}
			}

			return result;
		}

		/// <summary>
		/// polling thread that keeps checking the reader connection and reconnects if necessary
		/// </summary>
		public void ReaderThreadFunction(object param)
		{
			int delay = 0;

			// Any other parameter type makes the thread exit at once without touching shared
			// state.
			if (param.GetType() == typeof(ReaderThreadParameter))
			{
				ReaderModule reader = null;

				ReaderThreadParameter p = (ReaderThreadParameter)param;
				ReaderData rd = p.readerData;
				// Starting disconnected forces a connect attempt on the first pass.
				rd.connected = false;

				int reconnectDelay = p.reconnectDelay;
				// Null until the first active pass, so that pass always raises OnReaderConnection.
				bool? lastConnected = null;

				while (!_stopRequested)
				{
					lock (_threadStopRequested)
					{
						try
						{
							// Per-thread stop request from Close, checked once per loop pass; the
							// wait below checks only the global flag.
							if (_threadStopRequested.Contains(p.guid))
								break;
						}
						catch { }
					}

					//set delay
					delay = p.reconnectDelay;

					//perform work
					try
					{
						//processing only if reader is not deactivated
						if (!rd.deactivated)
						{
							//check if reader is connected...if not: try to connect
							if (!rd.connected)
							{
								// reader receives the module from ConnectReader, which may be a
								// reused instance for the same IP.
								rd.connected = ConnectReader(rd, p.connectToReader, p.startNotificationTask, p.notifyWithAck, out reader);

								//check for reader status and signal event
								if (!rd.connected)
								{
									//connection error: increase next reconnect delay
									p.reconnectDelay *= 2;
									// The wait uses delay, read before doubling. With a 5 s start,
									// successive failures wait 5, 10, 20 s and so on, and the
									// stored value is capped at 600000 ms (10 minutes). A success
									// restores the start value.
									p.reconnectDelay = Math.Min(p.reconnectDelay, 600000);
								}
								else
								{
									p.reconnectDelay = reconnectDelay;
								}
							}

							//check if still/newly connected
							if (rd.connected)
							{
								CheckStatus(reader, rd);
								// While connected, the thread waits the polling delay instead of
								// the reconnect delay.
								delay = p.pollingDelay;
							}

							//connection status has changed
							if (lastConnected != rd.connected)
							{
								lastConnected = rd.connected;
								if (OnReaderConnection != null)
									OnReaderConnection(new ReaderConnectionEventArgs() { readerData = rd });
							}
						} else
						{
							//check if we have to shutdown a running connection to a deactivated reader
							if (lastConnected != null)
							{
								// A deactivated reader is stopped and disconnected once.
								// lastConnected becomes false so later passes skip this, and no
								// connection event is raised here.
								if ((bool)lastConnected)
								{
									try
									{
										reader.IAsync.Stop();
										reader.IPort.DisConnect();
									} catch { }
									lastConnected = false;
									rd.connected = false;
									rd.listening = false;
								}
							}
						}
					}
					catch (Exception e)
					{
						// Exceptions are reported and the loop continues, so one failing pass does
						// not end the thread.
						SendDebug("ReaderThreadFunction() Exception during thread loop: " + e.Message, false);
					}

					//wait for next poll
					int tickCountLoopStart = Environment.TickCount;
					// Waits in 100 ms slices so a global stop is noticed quickly even during a
					// long backoff.
					while (!TimeFunctions.IsTimeoutEllapsed(tickCountLoopStart, delay))
					{
						Thread.Sleep(100);
						if (_stopRequested)
							break;
					}
				}

				#region Thread stop
				//signal connection closed to outside
				bool wasListening = rd.listening;
				// Listeners always get a final disconnected event before cleanup.
				rd.connected = false;
				rd.listening = false;
				if (OnReaderConnection != null)
					OnReaderConnection(new ReaderConnectionEventArgs() { readerData = rd});

				//close connection
				if ((rd != null) && (wasListening) && (reader != null))
				{
					reader.IAsync.Stop();
				}
				if (reader != null)
				{
					if (reader.IPort.IsConnected())
						reader.IPort.DisConnect();
					// The thread disposes its module itself; Close only clears the dictionaries.
					reader.Dispose();
				}

				//remove thread from global list to keep thread list clean
				lock (_readerThreads)
				{
					try
					{
						if (_readerThreads.ContainsKey(p.guid))
							_readerThreads.Remove(p.guid);
					}
					catch { }
				}

				//remove the guid for this thread from the stop request list
				lock (_threadStopRequested)
				{
					try
					{
						if (_threadStopRequested.Contains(p.guid))
							_threadStopRequested.Remove(p.guid);
					}
					catch { }
				}
				#endregion
			}
		}

		//general event method to signal debug messages
		private void SendDebug(string message, bool verbose)
		{
			if (OnDebug == null)
				return;

			OnDebug(new DebugEventArgs() {Message = message, Verbose = verbose });
		}

		/// <summary>
		/// processes diagnosis data for debugging
		/// </summary>
		public void ProcessReaderDiag(int error, string diagData, string remoteIP, uint portNr)
		{
			if (!string.IsNullOrEmpty(diagData))
				SendDebug("Notification KeepAlive->IP = " + remoteIP + ":" + portNr.ToString() + "-- > Diag: " + diagData, true);

		}

		/// <summary>
		/// The arrays are read in parallel from index 0 to recSets-1, and each record is raised as
		/// its own OnNotification event. IPs missing from _readerData skip the filter and are
		/// forwarded.
		/// </summary>
		public void ProcessNotification(int recSets, byte[] type, string[] serialNumber, string[] dataBlock, string[] date, string[] time, byte[] antennaNr, Dictionary<Byte, IBrmTableGroup.BrmTableItem.RssiItem>[] dicRSSI, byte[] input, byte[] state, string ip, uint port, string[] mac)
		{
			//filter notifications from deactivated readers and shortly after the notification task started
			if (_readerData.ContainsKey(ip))
			{
				ReaderData r = _readerData[ip];
				if (r.deactivated)
					return;

				// Drops everything in the first 5 seconds after the listener started, as stamped
				// by StartNotificationTask.
				if ((DateTime.Now - r.startedTimestamp).TotalSeconds < 5)
				{
					return;
				}
			}

			for (int i = 0; i < recSets; i++)
			{
				Notification n = new Notification();

				n.antennaNr = antennaNr[i];
				n.dataBlock = dataBlock[i];
				n.date = date[i];
				n.dicRSSI = dicRSSI[i];
				n.input = input[i];
				n.ip = ip;
				n.port = port;
				n.serialNumber = serialNumber[i];
				n.state = state[i];
				n.time = time[i];
				n.type = type[i];
				n.mac = mac[i];

				if (OnNotification != null)
					OnNotification(new NotificationEventArgs() { Notification = n });
			
			}
		}

		/// <summary>
		/// Library callback for a new notification. It picks the common module if one exists,
		/// otherwise the module registered for the sender's IP, then turns that module's table
		/// entries into the parallel arrays that ProcessNotification expects.
		/// </summary>
		public void OnNewNotification(int iError, string IP, uint PortNr)
		{
			int index;
			// Fixed at 2048 to match the table size set on every module.
			IBrmTableGroup.BrmTableItem[] brmItems = new FEDM.Core.IBrmTableGroup.BrmTableItem[2048];
			ReaderModule r = _commonNotificationReader;

			try
			{
				SendDebug("Notification received from ip " + IP, false);
				if (r == null)
				{
					lock (_readerModules)
					{
						try
						{
							if (_readerModules.ContainsKey(IP))
							{
								r = _readerModules[IP];
							}
							else
							{
								SendDebug("Notification received from ip " + IP + " but don't have that ip in the readers list.", false);
								// Senders with no registered module are reported and ignored.
								return;
							}
						}
						catch
						{
							//ignore errors
						}
					}
				}
			}
			catch (FeException iFeEx)
			{
				SendDebug("OnNewNotification from  " + IP + ":" + PortNr.ToString() + " -> Exception: " + iFeEx.Message, false);
			}

			//process only if reader module was found
			if (r == null)
			{
				SendDebug("OnNewNotification from  " + IP + ":" + PortNr.ToString() + " -> Reader Module not found.", false);
				return;
			}

			if (r.IBrmTable.GetLength() > 0)
			{
				for (uint i = 0; i < r.IBrmTable.GetLength(); ++i)
				{
					brmItems[i] = r.IBrmTable.GetItemByIndex((uint)i);
				}
			}

			// invalid item list
			if (brmItems == null)
			{
				SendDebug("no brmItems found.", false);
			}
			else
			{
				string[] serialNumber = new string[brmItems.Length];		//IDD of tag
				string[] dataBlock = new string[brmItems.Length];			//datablock
				string[] date = new string[brmItems.Length];				//date
				string[] time = new string[brmItems.Length];				//time
				string[] mac = new string[brmItems.Length];					//mac address
				
				byte[] type = new byte[brmItems.Length];					//notification type
				byte[] antennaNr = new byte[brmItems.Length];				//number of notifying antenna
				byte[] input = new byte[brmItems.Length];					//state of trigger input
				byte[] state = new byte[brmItems.Length];					//state of triggered input

				Dictionary<byte, IBrmTableGroup.BrmTableItem.RssiItem>[] dicRSSI = new Dictionary<byte, IBrmTableGroup.BrmTableItem.RssiItem>[brmItems.Length];

				// Only the first GetLength entries are filled; a sector that is not valid leaves
				// its array slot null or 0.
				for (index = 0; index < r.IBrmTable.GetLength(); index++)
				{
					// if IDD BRM protocol is valid ,get type and IDD
					if (brmItems[index].sectorIDD.isValid)
					{
						serialNumber[index] = brmItems[index].sectorIDD.GetIDD();
						type[index] = (byte)brmItems[index].sectorIDD.trType;
					}

					// get the data block
					if (brmItems[index].sectorDB.isValid)
					{
						string strTemp = FEDM.Core.Utility.HexConvert.ByteArrayToHexString(brmItems[index].sectorDB.rxDB);

						// Using += on the null entry yields the hex text followed by CR LF and two
						// tabs.
						dataBlock[index] += strTemp + "\r\n\t\t";
					}

					// get the date and the time
					if (brmItems[index].sectorTime.isDateValid)
					{
						date[index] = brmItems[index].sectorTime.GetDate();
					}
					if (brmItems[index].sectorTime.isTimerValid)
					{
						time[index] = brmItems[index].sectorTime.GetTime();
					}

					// get the antenna number 
					if (brmItems[index].sectorAnt.isValid)
					{
						antennaNr[index] = brmItems[index].sectorAnt.antNo;
					}

					// get the rssi
					if (brmItems[index].sectorRssi.isValid)
					{
						dicRSSI[index] = brmItems[index].sectorRssi.GetRSSI();
					}

					// get input and state
					if (brmItems[index].sectorInput.isValid)
					{
						input[index] = brmItems[index].sectorInput.input;
						state[index] = brmItems[index].sectorInput.state;
					}
					else
					{
						// 0xFF in both arrays stands for a record without an input sector.
						input[index] = 0xFF;
						state[index] = 0xFF;
					}


					// get mac 
					if (brmItems[index].sectorMac.isValid)
					{
						// Each MAC byte becomes two upper-case hex digits joined by dashes; for
						// example, bytes 0x00, 0x1A, 0xFF give 00-1A-FF.
						mac[index] = string.Join("-", brmItems[index].sectorMac.macAddr.Select(z => z.ToString("X2")).ToArray());
					}
				}

				// recSets is the table length, so only the filled entries are forwarded.
				ProcessNotification(r.IBrmTable.GetLength(), type, serialNumber, dataBlock, date, time, antennaNr, dicRSSI, input, state, IP, (uint)PortNr, mac);
			}
		}

		/// <summary>
		/// Listener callback that only emits a verbose debug message.
		/// </summary>
		public void OnNewInput(int error, byte input, string remoteIP, uint portNr)
		{
			SendDebug("OnNewInput() not implemented...", true);
		}

		/// <summary>
		/// Listener callback that only emits a verbose debug message.
		/// </summary>
		public void OnNewPeopleCounterEvent(int error, uint counter1, uint counter2, uint counter3, uint counter4, string remoteIP, uint portNr, uint busAddress)
		{
			SendDebug("OnNewPeopleCounterEvent() not implemented...", true);
		}

		/// <summary>
		/// Passes the report text on; an empty report produces no debug message.
		/// </summary>
		public void OnNewReaderDiagnostic(int error, IInfoGroup.ReaderDiagnostic diagnosticData, string remoteIP, uint portNr)
		{
			ProcessReaderDiag(error, diagnosticData.GetReport(), remoteIP, portNr);
		}

		/// <summary>
		/// Only sets the flag. The reader's thread disconnects it on its next pass, and
		/// ProcessNotification drops its notifications. Unknown addresses are ignored.
		/// </summary>
		public void DeactivateReader(string address, bool deactivate)
		{
			if (_readerData.ContainsKey(address))
			{
				_readerData[address].deactivated = deactivate;
			}
		}

		/// <summary>
		/// Looks up the module by reader IP and sends one output setting. Returns false with a
		/// message when the address is unknown or the library call throws.
		/// </summary>
		public bool SetOutput(string readerAddress,  OutputTypes type, OutputIndex index, OutputState state, UInt16 timeIn100Ms, out string error)
		{
			bool result = false;
			error = "";

			if (_readerModules.ContainsKey(readerAddress))
			{
				ReaderModule reader = null;
				lock (_readerModules)
				{
					try
					{
						reader = _readerModules[readerAddress];
					}
					catch
					{
						//ignore errors
					}
				}

				if (reader != null)
				{
					//create the setting entry
					try
					{
						OutputSetting[] outputConfiguration = new OutputSetting[1];
						// Enum values are narrowed to bytes and the duration, counted in 100 ms
						// units, is widened to 32 bits; for example, timeIn100Ms 20 means 2
						// seconds.
						OutputSetting output = new OutputSetting((byte)index, (byte)type, (byte)state, (byte)0, (UInt32)timeIn100Ms);
						outputConfiguration[0] = output;
						reader.SetOutput(outputConfiguration);
						result = true;
					}
					catch
					{
						error = string.Format("Error set output {0}/{1} of reader {2}", type, index, readerAddress);
					}
				}
			}
			else
			{
				error = "Reader with the address " + readerAddress + " not found in the internal list";
			}

			return result;
		}
	}
}
