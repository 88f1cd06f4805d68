using Sydefen.Component.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.ComponentUtils;
using System;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Dali;
using System.Collections.Generic;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils;
using System.Timers;
using Sydefen.Definitions.Communication;
using Sydefen.ComponentUtils.Communication;
using Sydefen.Definitions.Results;
using System.Linq;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.Tools;
using Sydefen.Utils.EMailTools;
using Sydefen.Component.Utils;
using Sydefen.Component.Utils.Results;

namespace Sydefen.ComponentProvider.Components.Dali
{
	public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
	{
#if REPEATED_DEFINITIONS // an older form of the properties and fields that DaliComponent.cs and DaliComponent.BatchLogAndDisplayData.cs hold
		#region Property and Properties handling
		public EmailAccountData _PropertyEmailAccountSettings { get; set; }
		public string _PropertyEmailSendTo { get; set; }
		public string _PropertyEmailSendCc { get; set; }
		public string _PropertyEmailSendBcc { get; set; }
		public DaliChannelList _PropertyChannels { get; set; }
		public ushort _PropertyInterGroupDelay { get; set; }
		public ushort _PropertyIntraGroupDelay { get; set; }
		public int _PropertyStateRequestInterval { get; set; } = 0;    //request the current device state from all devices in given interval [0 - off; min]
		public MailEncoding _Property_EmailEncoding { get; set; }
		#endregion

		#region Member variabels
		#region -> Testing & Simulation
		private bool DebugSimulateTestResponses = false;
		private System.Timers.Timer DebugTestResponseSimulatorTimer;

		private bool DebugDischargeStateMessages = false;
		private System.Timers.Timer DebugStateMessageSimulatorTimer;
		#endregion

		#region -> Cyclic operation related
		bool _RequestStatusIndependenOfRunningState = false;   //if true, the request cycle status for all devices always, also when the deviec is doing an other test activity

		const int TimeoutBatStateRequest = 60 * 1000;

		private volatile bool _stopRequested = false;
		private System.Timers.Timer _cyclicLocalHistoryCleanupTimer;
		private System.Timers.Timer _testTimeoutTimer;
		private System.Timers.Timer _partialDurationTestStopTimer;

		private ushort _interGroupDelay = 0;    //time between two commands of the timer list (sec)
		private ushort _intraGroupDelay = 0;    //time between two commands for the same device, but for different tests (sec)

		bool _errorSummaryEmergencyLight = false;
		bool _errorSummaryEmergencyLightConverter = false;
		bool _errorSummaryEmergencySign = false;
		bool _colectiveNotivicationsActive = false;
		#endregion

		#region -> Batch processing
		System.Timers.Timer _batchProcessingNextTestTimer;
		System.Timers.Timer _customListProcessingNextTestTimer;
		#endregion

		#region -> Running values handling
		System.Timers.Timer _operatingTimeIncrementTimer;
		System.Timers.Timer _cyclicStatusRequestTimer;
		#endregion

		#region -> Email handling
		ISmtpClient _smtpClient;
		#endregion

		#region ->shared properties
		SharedProperty _spOutCurrentFunctionalTest;
		SharedProperty _spOutCurrentDurationTest;
		SharedProperty _spOutCurrentPartialDurationTest;
		SharedProperty _spOutCurrentBatCheck;

		SharedProperty _spOutViewNotification;
		SharedProperty _spOutAccousticNotification;
		SharedProperty _spOutErrorEmergencyLight;
		SharedProperty _spOutErrorEmergencyLightConverter;
		SharedProperty _spOutErrorEmergencySign;
		SharedProperty _spOutErrorDaliLight;
		SharedProperty _spOutTestFinishedResultLog;

		SharedProperty _spOutFunctionalTestBatchActive;
		SharedProperty _spOutDurationTestBatchActive;
		SharedProperty _spOutPartialDurationTestBatchActive;
		SharedProperty _spOutBatCheckBatchActive;

		#endregion

		#region -> Cyclic operating time tesks
		private volatile bool _PenetrationOn = false;
		#endregion

		#region -> Cyclic Status requests
		/// <summary>
		/// It is possible that there is only one cyclic request timer. So the next request
		/// timer event could be invoked if the devices from the channel list are still not
		/// all requested. Especially if there is a high amount of devices in the list.
		/// The maximum settable interval is about 15 minutes for 40 devices.
		/// To avoid us e running threads, all channels are requested asynchonously. So this 
		/// variabele shows some kind of busy state, that the requests are still running.
		/// If so, the next request cycle is skipped.
		/// </summary>
		private volatile bool cyclicRequestsRunning = false;
		#endregion

		#region -> Delayed DataToManager Handling
		/// <summary>
		/// We get the error, that the c++ results cant be receives by the ComponentManager and the reason seems to be,
		/// that we start DaliComponent.BusRequest() in an own thread.
		/// However, this causes problems, for example getting dali status, while the channel is running a diff test ...
		/// To reduce them, we try to use an timer to give the DaliManager or whatever calls BusRequest() the possibilty to perform its
		/// operation. We don't know how, but in such cases, it works (after more tests). So in the case of the timeout
		/// we have to reset the results value there.
		/// </summary>
		System.Timers.Timer delayedSendDataToManagerTimer;
		#endregion

		#region -> Simulated test timeouts
		int DebugSimulateTestResponseDischargeTimeSeconds = 0;
		int DebugSimulateTestResponseFunctionTimeSeconds = 0;
		int DebugSimulateTestResponseBatteryTimeSeconds = 0;
		#endregion

		#region -> Error Notification Handling
		private List<string> _sendToAdresses = new List<string>();
		private List<string> _sendCcAdresses = new List<string>();
		private List<string> _sendBccAdresses = new List<string>();
		#endregion

		#region -> Batch processing of multiple devices and groups
		private DaliTestCommands _currentBatchProcessing = DaliTestCommands.Invalid;
		private List<byte> _batchProcessingGroupsToTest = null;
		private List<string> _batchProcessingDevicesToTest = null;
		private object _lockBatchProcessingLists = null;
		#endregion

		#region -> Database syncrhonization handling
		DaliDatabaseAccessLayer _db;
		private SortedList<long, DaliDBRecord> _testResultHistory = new SortedList<long, DaliDBRecord>();
		private object _lockHistory = null;
		private object _lockDb = null;
		private object batchRunCheckLock;
		private Dictionary<string, int> LastDebugStateMessageTimestamps = new Dictionary<string, int>();
		private object _lockBatchInfos;
		#endregion

		#region -> Delayed results sending handling

		// even with dealay and timer, we sometimes get the Error, that the standard test result could not be transfered
		// to the manager -> probably send access collisions instead of synchronization collision -> so wrap the readings in lock() and try again
		private object DelayedDataToManagerData_LOCK;
		#endregion
		#endregion
#endif

		#region Init + CleanUp
		/// <summary>
		/// Stops every timer this component owns, detaches its handlers, disposes the mail client
		/// and stops the database consumer threads. An exception part way through is only traced,
		/// so the timers after the failing step stay attached.
		/// </summary>
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			int ticks = Environment.TickCount;

			// Both flags are cleared or set before any timer is touched, so a handler that is
			// already running sees the stop request.
			_PenetrationOn = false;
			_stopRequested = true;

			try
			{ // -> Dispose all running timers to release memory properly

				if (this.delayedSendDataToManagerTimer != null)
				{
					this.delayedSendDataToManagerTimer.Elapsed -= new ElapsedEventHandler(_delayedSendDataToManager_Elapsed);
					this.delayedSendDataToManagerTimer.Enabled = false;
					this.delayedSendDataToManagerTimer = null;
				}

				if (DebugStateMessageSimulatorTimer != null)
				{
					DebugStateMessageSimulatorTimer.Elapsed -= new ElapsedEventHandler(DebugStateMessageSimulatorTimer_Elapsed);
					DebugStateMessageSimulatorTimer.Stop();
					DebugStateMessageSimulatorTimer = null;
				}

				if (DebugTestResponseSimulatorTimer != null)
				{
					DebugTestResponseSimulatorTimer.Elapsed -= new ElapsedEventHandler(DebugTestResponseSimulatorTimer_Elapsed);
					DebugTestResponseSimulatorTimer.Stop();
					DebugTestResponseSimulatorTimer = null;
				}

				if (_batchProcessingNextTestTimer != null)
				{
					_batchProcessingNextTestTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_NextTestTimer);
					_batchProcessingNextTestTimer.Stop();
					_batchProcessingNextTestTimer = null;
				}

				if (_customListProcessingNextTestTimer != null)
				{
					_customListProcessingNextTestTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_NextCustomListTestTimer);
					_customListProcessingNextTestTimer.Stop();
					_customListProcessingNextTestTimer = null;
				}

				if (_operatingTimeIncrementTimer != null)
				{
					_operatingTimeIncrementTimer.Stop();
					_operatingTimeIncrementTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_OperatingTimeIncrementTimer);
					_operatingTimeIncrementTimer = null;
				}

				if (_cyclicStatusRequestTimer != null)
				{
					_cyclicStatusRequestTimer.Stop();
					_cyclicStatusRequestTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_CyclicStatusRequest);
					_cyclicStatusRequestTimer = null;
				}

				if (_partialDurationTestStopTimer != null)
				{
					_partialDurationTestStopTimer.Stop();
					_partialDurationTestStopTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_PartialDurationTestStopTimer);
					_partialDurationTestStopTimer = null;
				}

				if (_testTimeoutTimer != null)
				{
					_testTimeoutTimer.Stop();
					_testTimeoutTimer.Elapsed -= new ElapsedEventHandler(TimerElapsed_TestTimeoutTimer);
					_testTimeoutTimer = null;
				}

				// InitSmtpClient may never have run if init failed early, hence the
				// null-conditional calls.
				_smtpClient?.Dispose();
				_db?.StopConsumerThreads();
			}
			catch (Exception ex)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
			}

			SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - ticks));
		}

		/// <summary>
		/// Creates the locks, resets runtime state of all channels and outputs, starts the timers,
		/// restores history and runtime values and sets up mail. Any exception is only traced, and
		/// every step after the failing one is skipped.
		/// </summary>
		private void InitDali()
		{
			SimpleTrace.Info("Component Init started: " + Name);
			int ticks = Environment.TickCount;

			// The lock objects are created first because the timers started below can fire and use
			// them right away.
			batchRunCheckLock = new object();

			_lockBatchInfos = new object();
			_lockBatchProcessingLists = new object();
			_lockDb = new object();
			_lockHistory = new object();

			DelayedDataToManagerData_LOCK = new object();

			try
			{
				#region -> Init Simulations

				#region -> Testing & Simulation

				if (DebugDischargeStateMessages)
				{
					DebugStateMessageSimulatorTimer = new System.Timers.Timer();
					DebugStateMessageSimulatorTimer.Elapsed -= new ElapsedEventHandler(DebugStateMessageSimulatorTimer_Elapsed);
					DebugStateMessageSimulatorTimer.Elapsed += new ElapsedEventHandler(DebugStateMessageSimulatorTimer_Elapsed);
					// IntraGroupDelay is in seconds, so 5 gives 5000 ms. A value of 0 would be
					// rejected by System.Timers.Timer, which needs an interval above zero.
					DebugStateMessageSimulatorTimer.Interval = _PropertyIntraGroupDelay * 1000;
					DebugStateMessageSimulatorTimer.Start();
				}

				if (DebugSimulateTestResponses)
				{
					DebugTestResponseSimulatorTimer = new System.Timers.Timer();
					DebugTestResponseSimulatorTimer.Elapsed -= new ElapsedEventHandler(DebugTestResponseSimulatorTimer_Elapsed);
					DebugTestResponseSimulatorTimer.Elapsed += new ElapsedEventHandler(DebugTestResponseSimulatorTimer_Elapsed);
					// Fires every 10 seconds.
					DebugTestResponseSimulatorTimer.Interval = 1 * 10000;
					DebugTestResponseSimulatorTimer.Start();
				}
				#endregion

				#endregion

				#region -> Init Channels
				// No test can still be running right after start, so the state left from the
				// previous session is cleared on every channel before the timers begin to look at
				// it.
				foreach (DaliChannel item in _PropertyChannels.Values)
				{//reset current test state
					item.CurrentTestRunning = DaliTestCommands.Invalid;
					item.FailureBatteryError = null;
					item.FailureBatteryInsufficient = null;
					item.FailureCircuitError = null;
					item.FailureDurationTestFailed = null;
					item.FailureDurationTestNotStarted = null;
					item.FailureEmergencyLightingError = null;
					item.FailureFunctionTestFailed = null;
					item.FailureFunctionTestNotStarted = null;
					item.IsRunningTest = false;
					item.TestStartTimeStamp = 0;
					item.TestStartTimeStampDT = DateTime.MinValue;
					item.LastOverallTestPassed = null;
					item.PartialDurationTestStartTimestamp = 0;
					item.DurationTestStartTimestamp = 0;
					item.TestWasStartedByBatchJob = false;
					item.PartialDurationTestState = PartialDurationTestStates.IDLE;
				}
				#endregion

				#region -> Init member variables
				_errorSummaryEmergencyLightConverter = false;
				_errorSummaryEmergencyLight = false;
				_errorSummaryEmergencySign = false;
				_colectiveNotivicationsActive = false;

				_interGroupDelay = _PropertyInterGroupDelay;
				_intraGroupDelay = _PropertyIntraGroupDelay;

				_stopRequested = false;
				#endregion

				#region -> Start Timers
				#region -> BatchProcessing Timer Init
				_batchProcessingNextTestTimerInit();
				#endregion

				#region -> local history cleanup timer
				_cyclicLocalHistoryCleanupTimer = new System.Timers.Timer()
				{
					Interval = TimeSpan.FromMinutes(1).TotalMilliseconds
				};
				_cyclicLocalHistoryCleanupTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed_CyclicLocalHistoryCleanup);
				_cyclicLocalHistoryCleanupTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed_CyclicLocalHistoryCleanup);
				_cyclicLocalHistoryCleanupTimer.Start();
				#endregion

				#region -> state request timer
				// An interval of 0 turns cyclic state requests off, and no timer object is
				// created. Any code that uses _cyclicStatusRequestTimer must handle null.
				if (_PropertyStateRequestInterval > 0)
				{
					_cyclicStatusRequestTimer = new System.Timers.Timer()
					{
						Interval = _PropertyStateRequestInterval * 1000 * 60
					};
					_cyclicStatusRequestTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed_CyclicStatusRequest);
					_cyclicStatusRequestTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed_CyclicStatusRequest);
					_cyclicStatusRequestTimer.Start();
				}
				#endregion

				#region -> Operating time timer
				// Each tick adds one minute to every channel's OperatingTime, so this interval
				// must stay at one minute.
				_operatingTimeIncrementTimer = new System.Timers.Timer()
				{
					Interval = TimeSpan.FromMinutes(1).TotalMilliseconds
				};
				_operatingTimeIncrementTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed_OperatingTimeIncrementTimer);
				_operatingTimeIncrementTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed_OperatingTimeIncrementTimer);
				_operatingTimeIncrementTimer.Start();
				#endregion

				#region -> Dali test timeout handling + configuration
				_testTimeoutTimer = new System.Timers.Timer()
				{
					Interval = TimeSpan.FromSeconds(1).TotalMilliseconds
				};
				_testTimeoutTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed_TestTimeoutTimer);
				_testTimeoutTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed_TestTimeoutTimer);
				_testTimeoutTimer.Start();
				#endregion
				#endregion

				#region -> Read states from previous session
				// Restores the test records of the previous session into _testResultHistory.
				ReadHistory();
				#endregion

				#region -> Dali component history handling for component config DB
				_partialDurationTestStopTimer = new System.Timers.Timer()
				{
					Interval = TimeSpan.FromMinutes(1).TotalMilliseconds
				};
				_partialDurationTestStopTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed_PartialDurationTestStopTimer);
				_partialDurationTestStopTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed_PartialDurationTestStopTimer);
				_partialDurationTestStopTimer.Start();
				#endregion

				#region -> Multiple and group batch processing
				_lockBatchProcessingLists = new object();
				_batchProcessingDevicesToTest = new List<string>();
				_batchProcessingGroupsToTest = new List<byte>();
				#endregion

				#region -> Read and send operating times to the individual device dispalys

				// Stored operating times are loaded first, so the displays get the saved value.
				// The false argument sends it without adding a minute.
				RuntimeValuesLoad();

				SendOperationTimeToAllDaliDeviceDisplays(false);

				#endregion

				#region -> Reset SP's

				// All outputs are forced to their idle values, because the channel states were
				// just reset and nothing may show a test still running.
				ResetAllSPs();
				foreach (DaliChannel loop in _PropertyChannels.Values)
				{
					SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(loop.GetName() + "#DeviceOperatingTime");
					if (sp == null)
						continue;

					// Stays zero if the conversion below throws, so the output is still written.
					TimeSpan timespan = new TimeSpan(0);
					try
					{
						// OperatingTime counts minutes and a TimeSpan tick is 100 ns, so one
						// minute is 60 * 1000 * 1000 * 10 = 600,000,000 ticks. For example, 90
						// minutes gives 54,000,000,000 ticks, which is 1 h 30 min.
						timespan = new TimeSpan(loop.OperatingTime * 60 /*sec*/ * 1000 /*ms*/ * 1000 /*µs*/ * 10 /*ns*/); //hours are not supported
					}
					catch
					{
					}

					sp.SendValue(timespan);
				}

				#endregion

				#region --> Mail-Settings

				// Entries are split on ';'. Only entries that contain '@' are kept, and they are
				// not trimmed. A null property throws here, and the outer catch then skips the
				// rest of the mail setup, including InitSmtpClient.
				string[] sendToAdresses = _PropertyEmailSendTo.Split(';');
				// The lists are never cleared, so a repeated init adds only addresses that are not
				// in them yet.
				foreach (string s in sendToAdresses.Where(s => s.Contains("@")).Where(s => !_sendToAdresses.Contains(s)))
				{
					_sendToAdresses.Add(s);
				}

				string[] sendCcAdresses = _PropertyEmailSendCc.Split(';');
				foreach (string s in sendCcAdresses.Where(s => s.Contains("@")).Where(s => !_sendCcAdresses.Contains(s)))
				{
					_sendCcAdresses.Add(s);
				}

				string[] sendBccAdresses = _PropertyEmailSendBcc.Split(';');
				foreach (string s in sendBccAdresses.Where(s => s.Contains("@")).Where(s => !_sendBccAdresses.Contains(s)))
				{
					_sendBccAdresses.Add(s);
				}

				InitSmtpClient();

				#endregion

			}
			catch (Exception e)
			{
				SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
			}

			SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - ticks));
		}

		/// <summary>
		/// Keeps one record per gateway and device in the dictionary, the one with the latest
		/// finished time. Exceptions are traced and the record is then ignored.
		/// </summary>
		private void CheckNewestRecord(DaliDBRecord record, ref Dictionary<string, DbRecordWithID> dictionary,
																			long dbId)
		{
			try
			{
				// A device is identified by gateway plus device id, so equal device ids on
				// different gateways are kept apart.
				string key = record.Gateway + "_" + record.DeviceId.ToString();

				if (dictionary.ContainsKey(key))
				{
					//check time
					DateTime currentFinishedTime = DateTime.MinValue;
					// A record without a result counts as DateTime.MinValue, so any finished
					// record replaces it.
					if (dictionary[key].record.Result != null)
					{
						var val1 = dictionary[key].record.Result.FinishedTimeStamp;
						currentFinishedTime = dictionary[key].record.Result.FinishedTimeStamp;
					}

					DateTime checkFinishedTime = DateTime.MinValue;
					if (record.Result != null)
					{
						var val2 = record.Result.FinishedTimeStamp;
						checkFinishedTime = record.Result.FinishedTimeStamp;
					}

					// A record for a test that was stopped but did not time out never replaces a
					// stored record. It is only kept when it is the first record for its key.
					bool testStoppedByOther = record.Result != null && record.Result.TestStopped && !record.Result.TestTimedOut;

					// On equal finished times the record stored first stays.
					if (!testStoppedByOther &&
						 currentFinishedTime < checkFinishedTime)
					{
						dictionary[key].record = record;
						dictionary[key].id = dbId;
					}
				}
				else
				{
					DbRecordWithID addItem = new DbRecordWithID()
					{
						id = dbId,
						record = record
					};

					dictionary.Add(key, addItem);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error("Dali Exception CheckNewestRecord(): " + e.Message);
			}
		}

		/// <summary>
		/// Runs every minute. It rebuilds _testResultHistory so that it holds all unfinished
		/// records plus, for each test type, only the newest finished record per device. Older
		/// finished records are dropped.
		/// </summary>
		private void TimerElapsed_CyclicLocalHistoryCleanup(Object sender, ElapsedEventArgs e)
		{
			SortedList<long, DaliDBRecord> cleanList = new SortedList<long, DaliDBRecord>();

			Dictionary<string, DbRecordWithID> _batteryList = new Dictionary<string, DbRecordWithID>();
			Dictionary<string, DbRecordWithID> _dischargeList = new Dictionary<string, DbRecordWithID>();
			Dictionary<string, DbRecordWithID> _durationList = new Dictionary<string, DbRecordWithID>();
			Dictionary<string, DbRecordWithID> _functionalList = new Dictionary<string, DbRecordWithID>();

			// The whole rebuild and the swap below run under _lockHistory, so readers that take
			// the same lock never see a partly built list.
			lock (_lockHistory)
			{
				try
				{
					foreach (var item in _testResultHistory)
					{
						try
						{
							DaliDBRecord record = item.Value;
							long dbId = item.Key;

							// Records of any test type not listed here are not copied into
							// cleanList, so the cleanup removes them.
							switch (item.Value.TestType)
							{
								case DaliTestCommands.BATTERY:
									// A record without a result, or one with no finished time,
									// belongs to a test still in progress. All such records are
									// kept.
									if (record.Result == null ||
										record.Result.FinishedTimeStamp == DateTime.MinValue)
									{
										cleanList.Add(dbId, record);
									}
									else
									{
										CheckNewestRecord(record, ref _batteryList, dbId);
									}
									break;
								case DaliTestCommands.FUNCTIONAL:
									if (record.Result == null ||
										record.Result.FinishedTimeStamp == DateTime.MinValue)
									{
										cleanList.Add(dbId, record);
									}
									else
									{
										CheckNewestRecord(record, ref _functionalList, dbId);
									}
									break;
								case DaliTestCommands.DISCHARGE:
									if (record.Result == null ||
										record.Result.FinishedTimeStamp == DateTime.MinValue)
									{
										cleanList.Add(dbId, record);
									}
									else
									{
										CheckNewestRecord(record, ref _dischargeList, dbId);
									}
									break;
								// Partial duration results are grouped in _durationList.
								case DaliTestCommands.PARTIAL_DURATION:
									if (record.Result == null ||
										record.Result.FinishedTimeStamp == DateTime.MinValue)
									{
										cleanList.Add(dbId, record);
									}
									else
									{
										CheckNewestRecord(record, ref _durationList, dbId);
									}
									break;
							}
						}
						catch (Exception ex)
						{
							SimpleTrace.Error("Dali TimerElapsed_CyclicLocalHistoryCleanup() loop exception: " + ex.Message);
						}
					}

					// Every record goes into exactly one branch above, and the ids come from the
					// unique keys of the history, so these Adds cannot collide.
					foreach (string key in _batteryList.Keys)
					{
						cleanList.Add(_batteryList[key].id, _batteryList[key].record);
					}
					foreach (string key in _functionalList.Keys)
					{
						cleanList.Add(_functionalList[key].id, _functionalList[key].record);
					}
					foreach (string key in _dischargeList.Keys)
					{
						cleanList.Add(_dischargeList[key].id, _dischargeList[key].record);
					}
					foreach (string key in _durationList.Keys)
					{
						cleanList.Add(_durationList[key].id, _durationList[key].record);
					}

					// The collection is swapped, not edited, so a failure earlier in the rebuild
					// leaves the old history in place.
					_testResultHistory = cleanList;
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("Dali TimerElapsed_CyclicLocalHistoryCleanup() exception: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Debug only. It feeds a simulated response into ProcessResponse for every channel whose
		/// running test has been active longer than its configured simulated duration.
		/// </summary>
		private void DebugTestResponseSimulatorTimer_Elapsed(Object sender, ElapsedEventArgs e)
		{
			if (DebugSimulateTestResponses)
			{
				foreach (DaliChannel item in _PropertyChannels.Values)
				{
					if (!item.IsRunningTest)
						continue;

					switch (item.CurrentTestRunning)
					{
						case DaliTestCommands.BATTERY:
							// The setting is in seconds and is multiplied by 1000 for
							// milliseconds. A value of 0 answers on the first tick after the test
							// starts.
							if (!TimeFunctions.IsTimeoutEllapsed(item.TestStartTimeStamp, DebugSimulateTestResponseBatteryTimeSeconds * 1000))
								continue;


							// The device address minus one is ORed into the low bits of the
							// simulated response word.
							uint testStateDataB = 0x7F001000 | (uint)(item.Address - 1);
							ProcessResponse(testStateDataB, DateTime.Now, item);

							SimpleTrace.Info("channel " + item.GetName() + " send bat state result");
							break;
						case DaliTestCommands.FUNCTIONAL:
							if (!TimeFunctions.IsTimeoutEllapsed(item.TestStartTimeStamp, DebugSimulateTestResponseFunctionTimeSeconds * 1000))
								continue;


							uint testStateDataF = 0x7F000100 | (uint)(item.Address - 1);
							ProcessResponse(testStateDataF, DateTime.Now, item);

							SimpleTrace.Info("channel " + item.GetName() + " send function test result");
							break;

						case DaliTestCommands.DISCHARGE:
							if (!TimeFunctions.IsTimeoutEllapsed(item.TestStartTimeStamp, DebugSimulateTestResponseDischargeTimeSeconds * 1000))
								continue;


							uint testStateData = 0x5A000400 | (uint)(item.Address - 1);
							ProcessResponse(testStateData, DateTime.Now, item);

							SimpleTrace.Info("channel " + item.GetName() + " send discharge result");
							break;
						// No response is simulated for partial duration tests.
						case DaliTestCommands.PARTIAL_DURATION:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Debug only. While a discharge test runs, it sends a simulated test state for the channel
		/// at most once per TimeoutBatStateRequest, which is 60 s.
		/// </summary>
		private void DebugStateMessageSimulatorTimer_Elapsed(Object sender, ElapsedEventArgs e)
		{
			if (DebugDischargeStateMessages)
			{
				foreach (DaliChannel item in _PropertyChannels.Values)
				{
					if (!item.IsRunningTest)
						continue;

					if (item.CurrentTestRunning != DaliTestCommands.DISCHARGE)
						continue;

					// A channel that has not been seen yet starts with timestamp 0, so it gets its
					// first message right away. The dictionary is keyed by channel name.
					if (!LastDebugStateMessageTimestamps.ContainsKey(item.GetName()))
					{
						LastDebugStateMessageTimestamps.Add(item.GetName(), 0);
					}

					int timestamp = LastDebugStateMessageTimestamps[item.GetName()];

					if (!TimeFunctions.IsTimeoutEllapsed(timestamp, TimeoutBatStateRequest))
					{
						continue;
					}

					ushort receivedTestState = (ushort)(0x3300 | (item.Address - 1));

					ProcessTestStateReceived(receivedTestState, item, DateTime.Now);

					// The time is taken after processing, so the next message comes at least 60 s
					// after this one finished.
					LastDebugStateMessageTimestamps[item.GetName()] = Environment.TickCount;
				}
			}
		}

		/// <summary>
		/// Replaces any previous client. The old one is disposed before the new one is created and
		/// its handlers are attached.
		/// </summary>
		public void InitSmtpClient()
		{
			SmtpSettings smtpSettings = new SmtpSettings(
				_PropertyEmailAccountSettings.SMTP_Server,
				_PropertyEmailAccountSettings.SMTP_Port,
				_PropertyEmailAccountSettings.SMTP_Auth,
				_PropertyEmailAccountSettings.SMTP_SSL,
				_PropertyEmailAccountSettings.SMTP_FetchMailBeforeSend,
				_PropertyEmailAccountSettings.EMail_Address,
				_PropertyEmailAccountSettings.YourName,
				_PropertyEmailAccountSettings.SMTP_User,
				_PropertyEmailAccountSettings.SMTP_Password,
				_PropertyEmailAccountSettings.SMTP_SendDelay,
				false);

			_smtpClient?.Dispose();
			_smtpClient = new SmtpClientImplementation_AegisImplizitMail();
			_smtpClient.Init(smtpSettings, 10, _Property_EmailEncoding);
			_smtpClient.OnSmtpError += new SmtpInfoDelegate(_SmtpClient_OnSmtpError);
			_smtpClient.OnSmtpInfo += new SmtpInfoDelegate(_SmtpClient_OnSmtpInfo);
		}

		void _SmtpClient_OnSmtpInfo(MailerInfoEventArgs args)
		{
			PrintDebugMessage("MailInfo: " + args.message);
		}

		void _SmtpClient_OnSmtpError(MailerInfoEventArgs args)
		{
			PrintDebugMessage("MailError: " + args.message);
		}

		/// <summary>
		/// Besides the outputs, this also clears _currentBatchProcessing, so no batch counts as
		/// active after the call.
		/// </summary>
		private void ResetAllSPs()
		{
			_currentBatchProcessing = DaliTestCommands.Invalid;

			_spOutCurrentFunctionalTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
			_spOutCurrentDurationTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
			_spOutCurrentPartialDurationTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
			_spOutCurrentBatCheck.SendValue(PDRes.GetString("Dali.NoTestRunning"));

			_spOutFunctionalTestBatchActive.SendValue(false);
			_spOutDurationTestBatchActive.SendValue(false);
			_spOutPartialDurationTestBatchActive.SendValue(false);
			_spOutBatCheckBatchActive.SendValue(false);

			_spOutAccousticNotification.SendValue(false);
			_spOutErrorEmergencyLight.SendValue(false);
			_spOutErrorEmergencyLightConverter.SendValue(false);
			_spOutErrorEmergencySign.SendValue(false);
			_spOutErrorDaliLight.SendValue(false);

			_spOutTestFinishedResultLog.SendValue("");
			_spOutViewNotification.SendValue(false);

			// Per-device outputs are optional. A channel without a given output is simply skipped.
			foreach (DaliChannel item in _PropertyChannels.Values)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DevicePerformingBattCheck");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DevicePerformingDurationTest");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DevicePerformingFunctionalTest");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DevicePerformingPartialDurationTest");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceLastTestOk");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultBatteryDefect");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultDefect");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultDurationFailed");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultDurationTestNotStartedInTime");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultDurationToLow");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultFunctionalFailed");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultFunctionalTestNotStartedInTime");
				if (sp != null)
				{
					sp.SendValue(false);
				}

				sp = SharedProperties.GetSharedPropertyByInternalName(item.GetName() + "#DeviceResultLampDefect");
				if (sp != null)
				{
					sp.SendValue(false);
				}
			}
		}

		/// <summary>
		/// Stores the operating times before incrementing them, so the stored value lags the
		/// displayed value by one minute until the next tick.
		/// </summary>
		private void TimerElapsed_OperatingTimeIncrementTimer(object sender, ElapsedEventArgs e)
		{
			RuntimeValuesStore(RuntimeValueToStore.OperatingTimes);

			SendOperationTimeToAllDaliDeviceDisplays(true);
		}

		/// <summary>
		/// With bWithIncrement set, every channel gains one minute. An exception on one channel is
		/// swallowed, so the other channels are still updated.
		/// </summary>
		private void SendOperationTimeToAllDaliDeviceDisplays(bool bWithIncrement)
		{
			foreach (DaliChannel channel in _PropertyChannels.Values)
			{
				try
				{
					if (bWithIncrement)
					{
						channel.OperatingTime++;
					}

					SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceOperatingTime");
					TimeSpan timespan = new TimeSpan(channel.OperatingTime * 60 /*sec*/ * 1000 /*ms*/ * 1000 /*µs*/ * 10 /*ns*/); //hours are not supported
					if (sp != null)
					{
						sp.SendValue(timespan);
					}

					SendOperationTimeTDeviceDisplay(channel);
				}
				catch
				{
				}
			}
		}

		private void TimerElapsed_CyclicStatusRequest(Object sender, ElapsedEventArgs e)
		{
			// The request cycle for all channels runs asynchronously and can take longer than the
			// interval. While a cycle is still busy, this tick is dropped instead of starting a
			// second one.
			if (cyclicRequestsRunning)
			{
				PrintDebugMessage("Cyclic state requets still running - skip this timer event. Please set state request interval and state request delay " +
														"so, that all devices can beprocessed within the interval.");
				return;
			}

			try
			{
				RequestCurrentStates(_RequestStatusIndependenOfRunningState);
			}
			catch
			{ }
		}
		#endregion
	}
}
