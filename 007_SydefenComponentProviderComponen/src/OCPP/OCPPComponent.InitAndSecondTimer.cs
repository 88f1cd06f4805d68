/*
 * Initializes the OCPP central-system component and runs its timed work. InitOCPP runs under
 * initLock. It optionally exports and uploads a backup of the component, clears the station lists
 * and bridge subscriptions, and subscribes again to the charge station and charge history bridges.
 * It then prepares each channel marked for use in the project, builds the controller wrapper and
 * wires its events, and creates the history logger, the optional mailer and three cyclic timers.
 * The ramp-up timer steps each connector's maximum current toward its target. The second timer
 * resends the current maximum current before the channel's validity duration runs out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Component.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.HistoryLogging;
using Sydefen.Definitions.PPCMQTTServices;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.Runtime;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.HashTools;
using Sydefen.Utils.TimeTools;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	/// <summary>
	///	Implementation of an OCPP central system.
	///	Specification is available here: http://www.openchargealliance.org/implementers/download/
	/// </summary>
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{

		#region Private Methods - Init

		/// <summary>
		/// An exception anywhere after the backup step skips the rest of init, is written to debug
		/// and trace, and still lets the elapsed time be logged. initDone is set after the lock is
		/// released, whether init succeeded or not.
		/// </summary>
		private void InitOCPP()
		{
			lock (initLock)
			{
				stopRequested = false;

				SimpleTrace.Info("Component Init started: " + Name);
				// Start tick for the elapsed milliseconds logged at the end of init.
				int begin = Environment.TickCount;

				InitTimeStamp = DateTime.Now;

				incompleteTxCheckDone = false;

				// A new lock object is created at every init, so code that locks MeterValueLock
				// afterwards uses this instance.
				MeterValueLock = new object();

				try
				{
					//do backup
					if (_Property_ActivateBackup)
					{
						// Backup failures are caught here so that init goes on. The outcome is
						// only written to the debug output.
						try
						{
							// Only this component's ID is exported into this fixed file, and that
							// same file is then passed to UploadData.
							string backup = PathDef.SydefenServiceFolder + @"\OCPP\ocppComponent.ScadaComp";

							ComponentModel.Facade.ComponentModelFacade.Singleton.ExportComponents(backup, 
							new PPCIDList() 
							{ 
								ID 
							});

							PrintMessageToDebugSp("Component backup done.", false, false);

							string text;
							if (UploadData(backup, out text))
							{
								PrintMessageToDebugSp("Component upload done.", false, false);
							}
							else
							{
								PrintMessageToDebugSp("Component upload failed.", false, false);
							}
						}
						catch (Exception ex)
						{
							PrintMessageToDebugSp("Component upload exception: " + ex.Message + ".", false, false);

						}
					}

					// Each collection is emptied and published as a newline-joined string, so the
					// outputs show no entries after init. Exceptions are swallowed.
					lock (_connectedStations)
					{
						try
						{
							_connectedStations.Clear();
							SetSp(_spOutConnectedStations, string.Join("\r\n", _connectedStations), true, true);
						}
						catch 
						{
						}
					}

					lock (_unknownStations)
					{
						try
						{
							_unknownStations.Clear();
							SetSp(_spOutUnknownStations, string.Join("\r\n", _unknownStations), true, true);
						}
						catch
						{
						}
					}

					lock (_availableChargePoints)
					{
						try
						{
							_availableChargePoints.Clear();
							SetSp(_spOutUnknownStations, string.Join("\r\n", _availableChargePoints), true, true);
						}
						catch
						{
						}
					}

					lock (ChargeBridgeSubscriptions)
					{
						try
						{
							ChargeBridgeSubscriptions.Clear();
						}
						catch
						{
						}
					}

					// Once the subscriptions are cleared, a DataFeedPullSubscribe request goes to
					// the charge station bridge with an empty station and connector -1.
					SetSp(_spInOutChargePointBridge, new ChargeStationBridgeData(ChargeStationBridgeDataSender.OCPP, string.Empty, -1)
					{
						DataKey = ChargeStationBridgeDataKeys.DataFeedPullSubscribe
					}, true, false);

					lock (ChargeHistoryBridgeSubscriptions)
					{
						try
						{
							ChargeHistoryBridgeSubscriptions.Clear();
						}
						catch
						{
						}
					}

					// Same pattern for the history bridge, using the History_Subscribe key.
					SetSp(_spInOutChargeHistoryBridge, new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, string.Empty, false)
					{
						DataKey = ChargeHistoryBridgeDataKeys.History_Subscribe
					}, true, false);

					// Create a list with all OCPPChannels used in project. These channels will be used by the OCPP-Controller.
					List<OCPPChannel> channels = new List<OCPPChannel>(_mapSerialToChannel.Values);
					// The wrapper receives the values of _mapSerialToChannel. This loop only
					// prepares the channels in _Property_Channels whose UseInProject is true.
					foreach (OCPPChannel ch in _Property_Channels.Values)
					{
						if (ch.UseInProject == true)
						{
							// Extended Settings
							ch.ApplyExtendedSettings(ch.ExtendedSettings);
							// The channel's own extended settings are applied first. A preset file
							// then overrides them, unless the name is empty or "Manual". A missing
							// file is only reported. If deserialization fails, the error is traced
							// and the channel keeps its own settings.
							if (!string.IsNullOrEmpty(ch.PresetsFile) && ch.PresetsFile != "Manual")
							{
								string filename = PathDef.SydefenServiceFolder + @"\OCPP\ConfigFiles\" + ch.PresetsFile + ".presets";
								if (File.Exists(filename))
								{
									try
									{
										using (TextReader reader = new StreamReader(filename))
										{
											XmlSerializer deserializer = new XmlSerializer(typeof(Sydefen.Definitions.OCPP.OcppExtendedSettings));

											Sydefen.Definitions.OCPP.OcppExtendedSettings extendedSettings =
												(Sydefen.Definitions.OCPP.OcppExtendedSettings)deserializer.Deserialize(reader);

											ch.ApplyExtendedSettings(extendedSettings);
										}
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("OCPP Channel Editor - Error importing channels: " + ex.Message);
									}
								}
								else
								{
									PrintMessageToDebugSp(GetDebugHeader(ch) + ": Error loading preset file <" + filename + ">", true, false);
								}
							}

							// Each used channel's current name is stored under its StationId, and
							// the whole map is persisted after the loop.
							if (KnownStationsHistory.ContainsKey(ch.StationId))
							{
								KnownStationsHistory[ch.StationId] = ch.Name;
							}
							else
							{
								KnownStationsHistory.Add(ch.StationId, ch.Name);
							}

							if (ch.StationOnOff)
							{
								ch.WaitForConnectionStartTimestamp = DateTime.Now;
							}

							ch.DlmData = new ConcurrentDictionary<int, DLMStationData>();
							// Entries are keyed from 0 to NumberOfConenctors inclusive, so a
							// channel with 2 connectors gets keys 0, 1 and 2.
							for (int i = 0; i <= ch.NumberOfConenctors; i++)
							{
								ch.DlmData.TryAdd(i, new DLMStationData(DLMStationData.DlmDataSender.OCPP, ch.StationId, i));
							}

							ResetSps(ch, true);

							ch.Connected = false;
							ch.BackendConnected = false;

							// for the case that the channel has no StationID yet -> no ConfigFile
							if (!string.IsNullOrEmpty(ch.StationId))
							{
								// check if there is a configfile for heartbeat interval -> default value for cases there is no configfile yet.
								string basePath = PathDef.SydefenServiceFolder + @"\OCPP\ConfigFiles";
								// The default file name is the sanitized StationId plus ".cfg". A
								// non-empty ConfigFile replaces it, in the same folder.
								string filenameToCheck = System.IO.Path.Combine(basePath, Sydefen.Utils.StringFunctions.ReplaceCharactersNotAllowedInFileSystem(ch.StationId) + ".cfg");
								if (!string.IsNullOrEmpty(ch.ConfigFile))
								{
									filenameToCheck = System.IO.Path.Combine(basePath, ch.ConfigFile);
								}

								Dictionary<string, string> dictConfig = ReadConfiguration(ch,filenameToCheck);
								foreach (string key in dictConfig.Keys)
								{
									// Keys are matched ignoring case, and the first match ends the
									// loop. A value that is not an integer leaves
									// HeartbeatInterval unchanged.
									if (key.ToLower().Equals("HeartbeatInterval".ToLower()))
									{
										int intHeartbeatInterval;
										if (!int.TryParse(dictConfig[key], out intHeartbeatInterval))
										{
											break;
										}
										ch.HeartbeatInterval = intHeartbeatInterval;
										break;
									}
								}
							}

							// An ID of -1 or less clears BackendConfig. An ID that matches no
							// proxy backend leaves BackendConfig as it was.
							if (ch.ProxyBackendId > -1)
							{
								foreach (OCPPProxyConfig item in _Property_ProxyBackends.Values)
								{
									if (item.ID.Equals(ch.ProxyBackendId))
									{
										ch.BackendConfig = item;
										break;
									}
								}
							}
							else
							{
								ch.BackendConfig = null;
							}
						}
					}

					RuntimeValuesStore("KnownStationsHistory");

					//now create ocpp object and use these OCPP Channels
					_ocpp = new OCPPLocalControllerWrapper(_Property_Connection, channels);
					// Connect eventhandler for OCPPControllerDebug events.
					_ocpp.OnDebug += _occp_OnDebug;
					_ocpp.OnMessage += _occp_OnMessage;
					_ocpp.OnTransmission += _occp_OnTransmission;
					_ocpp.OnConnection += _occp_OnConnection;
					_ocpp.OnBackendConnection += _occp_OnBackendConnection;
					_ocpp.OnCommand += _ocpp_OnCommand;

					// Set before Init, so the controller already has this value when it starts.
					_ocpp.CloseAllConnectionsOnUnexpectedReconnect = _Property_CloseAllConnectionsOnUnexpectedReconnect;

					MqttInitialize();
					// Initialize OCPPController
					string message;
					// The result of Init only drives the running output and a debug message. The
					// logger, mailer and timers are created even after a failed Init.
					if (_ocpp.Init(out message))
					{
						PrintMessageToDebugSp("Init done.", false, false);
						_spOutRunning?.SendValue(true);
					}
					else
					{
						_spOutRunning?.SendValue(false);
						PrintMessageToDebugSp("Init failed: " + message, false, false);
					}

					_historyLogger = new ChargeStationHistoryLogger(HistorySubfolder);
					_historyLogger.OnDebug += _historyLogger_OnDebug;

					if (_Property_EnableMailer)
					{
						InitMailer();
					}

					_cyclicTimerProvider = new CyclicTimerProvider();
					// The three intervals are passed in the same unit: 1 for the second timer, 60
					// for the minute timer, and the configured ramp interval.
					_secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);
					_minuteTimerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);
					_rampUpTimerGuid = _cyclicTimerProvider.RegisterTimer(_Property_RampInterval, _rampupTimerCallback);
				}
				catch (Exception ex)
				{
					PrintMessageToDebugSp("Error initializing OCPP: " + ex.Message, false, false);
					SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
				}

				SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - begin) + "ms");
			}
			initDone = true;
		}

		/// <summary>
		/// Runs for each channel and connector from 1 upward, but only when ramping is enabled.
		/// Values are compared after rounding to one decimal. Example: max 6, increment 2, minimum
		/// start 6, target 10 gives 8, then 10. The next tick sees them as equal and takes the else
		/// branch. Starting from max 0 with increment 1 jumps straight to 6.
		/// </summary>
		private void _rampupTimerCallback(string obj)
		{
			foreach (OCPPChannel ch in _Property_Channels.Values)
			{
				for (int connector = 1; connector <= ch.NumberOfConenctors; connector++)
				{
					if (ch.ExtendedSettingsToUse.EnableRampming)
					{
						OCPPChannel.RampData rd = ch.GetRampData(connector);

						if (Math.Round(ch.GetMaxCurrent(connector), 1) < Math.Round(rd.TargetCurrent, 1))
						{
							double newCurrent = ch.GetMaxCurrent(connector) + ch.ExtendedSettingsToUse.RampIncrementPerTick;

							//ensure that, after reaching the minimum current for ocpp furhter increments are done with this value (before - the current was increased by ~1A per time)

							if (newCurrent < ch.MinimumRampStartCurrent)
							{
								newCurrent = ch.MinimumRampStartCurrent;
							}

							if (newCurrent > rd.TargetCurrent)
							{
								newCurrent = rd.TargetCurrent;
							}

							// critical in case the OCPP sends a change request in same moment as the ramp up
							rd.LastRampUpateTimestamp = DateTime.Now;

							// The new value is clamped to the range from MinimumRampStartCurrent
							// to TargetCurrent.
							SetMaxCurrent(ch, connector, GetConnection(ch), newCurrent, "_rampupTimerCallback", out string _, true, false, false, false);
						}
						//calculate new values for dlm if ramping is ongoing
						else if (ch.CurrentBufferedDuringRampupL1.HasValue ||
								 ch.CurrentBufferedDuringRampupL2.HasValue ||
								 ch.CurrentBufferedDuringRampupL3.HasValue)
						{
							ch.SetMeassurement(connector, 0, 14, 3, ch.CurrentBufferedDuringRampupL1);
							ch.SetMeassurement(connector, 1, 14, 3, ch.CurrentBufferedDuringRampupL2);
							ch.SetMeassurement(connector, 2, 14, 3, ch.CurrentBufferedDuringRampupL3);

							ch.CurrentBufferedDuringRampupL1 = null;
							ch.CurrentBufferedDuringRampupL2 = null;
							ch.CurrentBufferedDuringRampupL3 = null;

							UpdateDlmData(ch);
						}
					}
				}
			}
		}

		/// <summary>
		/// When a connection closes, the station's buffered start and stop transactions are emptied
		/// under their own lock. The now-empty list is stored as a runtime value keyed by the
		/// station name.
		/// </summary>
		private void _ocpp_OnCommand(CommandEventArgs Args)
		{
			if (Args.Command == Commands.ConnectionClosed)
			{
				if (Args.station != null)
				{
					lock (Args.station.BufferedStartStopTransactions)
					{
						Args.station.BufferedStartStopTransactions.Clear();
					}

					base.SetRTValue("BufferedStartStopTransactionMessages_" + Args.station.Name, Args.station.BufferedStartStopTransactions);
				}
			}
		}

		private void _historyLogger_OnDebug(ChargeStationHistoryLogger.DebugEventArgs Args)
		{
			PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly);
		}

		/// <summary>
		/// The admin list is split on ';', and only entries containing '@' are kept, without
		/// duplicates. Example: "a@x;;b@y;a@x" gives a@x and b@y. The entries are not trimmed.
		/// </summary>
		private void InitMailer()
		{
			_mailer = new ChargeStationMailer(_PropertyEmailAccountSettings,
				_Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative,
				 IdTags, HistorySubfolder);
			_mailer.OnDebug += _mailer_OnDebug;
			_mailer.Init();
			_mailer.SendToAdresses.Clear();
			var adresses = _Property_SendMailsConfiguration.MailAddresses_Admin.Split(';');
			foreach (var adress in adresses.Where(s => s.Contains("@")).Where(s => !_mailer.SendToAdresses.Contains(s)))
			{
				_mailer.SendToAdresses.Add(adress);
			}
		}

		private void _mailer_OnDebug(ChargeStationMailer.DebugEventArgs Args)
		{
			PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly);
		}

		#endregion Private Methods - Init

		#region Private Methods - time sensitive code

		//timer callback for continuously second timer.
		private void _secondTimerCallback(string obj)
		{
			//send out maxcurrent onyl really all X seconds (refresh-pakets) to make sure 
			//the charge station does not stop after validity time (default: 30s)
			foreach (OCPPChannel ch in _Property_Channels.Values)
			{
				// Runs once per timer tick. A Duration of 0 or less turns refreshes off for the
				// channel. Once more than Duration seconds have passed, the timestamp is reset
				// before the connectors are walked, so at most one refresh round happens per
				// period.
				if (ch.ExtendedSettings.Duration > 0)
				{
					if ((DateTime.Now - ch.LastTxRefreshTimestamp).TotalSeconds > ch.ExtendedSettings.Duration)
					{
						ch.LastTxRefreshTimestamp = DateTime.Now;
						for (int connector = 1; connector <= ch.NumberOfConenctors; connector++)
						{
							// A connector is skipped only when it is both not charging and
							// disabled. Otherwise its current maximum is sent again unchanged.
							if (!ConnectorIsActuallyCharging(ch, connector) && ch.GetEnabled(connector) == false)
								continue;

							SetMaxCurrent(ch, connector, GetConnection(ch), ch.GetMaxCurrent(connector), "ValidilityRefresh", out string _, false, true, true, true); //refresh without throwing error -> to prevent swapping back to default values if another thread has got new data
						}
					}
				}
			}
		}
		#endregion Private Methods - time sensitive code
	}
}
