/*
 * Builds monthly summary data and consumption plots from the charge history, and reacts to charge
 * point and backend connection changes of the OCPP component. CreateSumarizeFiles collects
 * station, user and meter totals for one calendar month through GetFilteredHistory. It also
 * gathers transactions that lack a start or finish time, then hands everything to the history
 * logger in one call. The connection handler keeps the serial-to-connection map and the connected,
 * unknown, available and charging lists in step, and publishes them and the derived counts as
 * shared properties. On connect it either triggers a boot notification or calls InitializeStation,
 * which does its request/response work on a background task. Connection change mails pass through
 * CheckSendOrDelayConnectionMailNotification, which buffers bursts per station inside a time
 * window.
 */
using Sydefen.Utils.Database.OCPP;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Sydefen.Definitions.Common;
using Sydefen.Utils.OCPP;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.ComponentUtils.OCPP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Definitions.ChargeStationBridge;
using System.Reflection.Emit;
using Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger;
using Sydefen.ComponentUtils.OCPP.V16;
using System.Security.Policy;
using System.Runtime.Remoting.Messaging;
using Sydefen.Definitions.ChargeHistoryBridge;
using Deprecated;
using System.Security.Cryptography;
using Sydefen.ComponentUtils.OCPP.V201.Boot;
using ControlObjectBuilder;
using Sydefen.ComponentUtils.OCPP.V16.Transactions;
using Sydefen.ComponentUtils.OCPP.V201.Transactions;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;
using AuthorizationStatus = Sydefen.ComponentUtils.OCPP.V16.Core.AuthorizationStatus;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	/// <summary>
	/// This component is intended to handle the communication with OCPP Charge Points.
	/// </summary>
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		#region sps
        private List<int> GetLastPeriodMonths()
        {
            // Only month numbers are returned, never a year, so the caller must pick the year
            // itself; in January lastMonth is 12, which belongs to the previous year.
            int currentMonth = DateTime.Now.Month;
            int lastMonth = DateTime.Now.AddMonths(-1).Month;
            // Stays null for any interval value not handled below, so callers get null rather than
            // an empty list.
            List<int> months = null;
            switch (_Property_SendMailsConfiguration.SendSummary_Interval)
            {
                // The previous calendar month, e.g. current month 5 gives { 4 }.
                case MonthIntervals.SingleMonth:
                    months = new List<int>() { lastMonth };
                    break;
                // The previous quarter relative to today: months 1 to 3 give the last quarter of
                // the year before, and month 8 falls in the third quarter and gives { 4, 5, 6 }.
                case MonthIntervals.MonthQuarter:
                    if (currentMonth <= 3)
                    {
                        months = new List<int>() { 10, 11, 12 };
                    }
                    else if (currentMonth <= 6)
                    {
                        months = new List<int>() { 1, 2, 3 };
                    }
                    else if (currentMonth <= 9)
                    {
                        months = new List<int>() { 4, 5, 6 };
                    }
                    else if (currentMonth <= 12)
                    {
                        months = new List<int>() { 7, 8, 9 };
                    }
                    break;
                // The previous half-year: in months 1 to 6 the second half of the prior year is
                // returned, otherwise the first half of the current one.
                case MonthIntervals.MonthHalfYear:
                    if (currentMonth <= 6)
                    {
                        months = new List<int>() { 7, 8, 9, 10, 11, 12 };
                    }
                    else if (currentMonth <= 12)
                    {
                        months = new List<int>() { 1, 2, 3, 4, 5, 6 };
                    }
                    break;
                // Unlike the other cases, this is the full set of twelve months and does not
                // depend on the current month.
                case MonthIntervals.MonthYear:
                    months = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                    break;
                default:
                    break;
            }
            return months;
        }
		//---------------------------------------------------------------------
		private void CreateAllConsumptionPlots()
		{
			try
			{
				// Each user and each station gets its own try block, so one failing plot does not
				// stop the plots for the remaining ids.
				foreach (string id in IdTags.Keys)
				{
					try
					{
						string filePath;
						// For DaysOfMonth and MonthsOfYear both values of the second flag are
						// generated, for Years only false, giving five plots per id; the out path
						// is not used here.
						GenerateConsumptionPlot_User(id, false, ConsumptionPlotType.DaysOfMonth, out filePath, true);
						GenerateConsumptionPlot_User(id, true, ConsumptionPlotType.DaysOfMonth, out filePath, true);
						GenerateConsumptionPlot_User(id, false, ConsumptionPlotType.MonthsOfYear, out filePath, true);
						GenerateConsumptionPlot_User(id, true, ConsumptionPlotType.MonthsOfYear, out filePath, true);
						GenerateConsumptionPlot_User(id, false, ConsumptionPlotType.Years, out filePath, true);
					}
					catch (Exception e)
					{
						PrintMessageToDebugSp("(Plots) CreateAllConsumptionPlots() Exception for user " + id + ": " + e.Message, false, false, 1);
					}
				}
				foreach (OCPPChannel station in _Property_Channels.Values)
				{
					try
					{
						// Channels without a station id are skipped because their plots could not
						// be tied to a station.
						if (station.StationId == "") { continue; }
						GenerateConsumptionPlot_Station(station.StationId, station.Name, false, ConsumptionPlotType.DaysOfMonth, true);
						GenerateConsumptionPlot_Station(station.StationId, station.Name, true, ConsumptionPlotType.DaysOfMonth, true);
						GenerateConsumptionPlot_Station(station.StationId, station.Name, false, ConsumptionPlotType.MonthsOfYear, true);
						GenerateConsumptionPlot_Station(station.StationId, station.Name, true, ConsumptionPlotType.MonthsOfYear, true);
						GenerateConsumptionPlot_Station(station.StationId, station.Name, false, ConsumptionPlotType.Years, true);
					}
					catch (Exception e)
					{
						PrintMessageToDebugSp("(Plots) CreateAllConsumptionPlots() Exception for station " + station.StationId + ": " + e.Message, false, false, 1);
					}
				}
			}
			catch (Exception e)
			{
				PrintMessageToDebugSp("(Plots) CreateAllConsumptionPlots() Exception: " + e.Message, false, false, 1);
			}
		}
		//---------------------------------------------------------------------
		private void UpdateMeterData(OCPPMeter meter)
		{
			// The delta stays null when the meter has no valid reading (negative) or reads lower
			// than at the last period start; e.g. last 100 and current 130 send 30, current 90
			// sends null.
			double? currentPeriodMeterDelta = null;
			if ((meter.CurrentMeterValue >= 0) && (meter.CurrentMeterValue >= meter.LastPeriodMeterValue))
			{
				currentPeriodMeterDelta = meter.CurrentMeterValue - meter.LastPeriodMeterValue;
			}

			// The shared property is looked up by a name derived from the meter name; if none
			// exists the ?. skips the send.
			SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterConsumptionCurrentPeriod"))?.SendValue(currentPeriodMeterDelta);
		}
        //---------------------------------------------------------------------
		private bool CreateSumarizeFiles(int year, int month, bool includeMeter, List<string> ids = null)
		{
            // Set to true as soon as any station, user or meter produced summary data, and
            // returned to the caller.
            bool missingData = false;

            // Starting from the extreme values, the comparisons below always pick dtStart and
            // dtEnd, so the range runs from the first of the month to the first of the next month.
            DateTime start = DateTime.MaxValue;
            DateTime end = DateTime.MinValue;

			DateTime dtStart = new DateTime(year, month, 1);
			DateTime dtEnd = dtStart.AddMonths(1);
            if (dtStart < start)
            {
				start = dtStart;
            }
            if (dtEnd > end)
            {
				end = dtEnd;
            }


            #region station data
            Dictionary<string, ChargeStationHistoryLogger.SumarizeData> sumarizeFileChargeStations = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
            // Without a caller-supplied list, the ids are the stations the database has records
            // for within the month.
            if (ids == null)
            {
                ids = _DB.GetStationIds(dtStart, dtEnd);
            }
            // Known stations are appended even without records in the database; a caller-supplied
            // list is extended in place.
            foreach (string knownStationIds in KnownStationsHistory.Keys)
            {
                if (!ids.Contains(knownStationIds))
                {
                    ids.Add(knownStationIds);
                }
            }
            // Keyed by record timestamp so the incomplete transactions of all stations end up in
            // time order in one list.
            SortedList<DateTime, ChargeStationHistoryLogger.IncompleteTransactionData> transactionIncompleteData = new SortedList<DateTime, ChargeStationHistoryLogger.IncompleteTransactionData>();
            foreach (string id in ids)
            {
                SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> data, all;
                // The second argument true selects station history; data is the record set inside
                // the month, all the full history, both passed on to the summary.
                data = this.GetFilteredHistory(id, true, start, end, out all);
                ChargeStationHistoryLogger.SumarizeData stationData = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(start, end, data, all);

                // A null summary means nothing to report for this id; any non-null summary counts
                // as data even if it is not written below.
                if (stationData != null)
                {
                    missingData = true;
                    if (string.IsNullOrEmpty(stationData.Name) && KnownStationsHistory.ContainsKey(id))
                    {
                        stationData.Name = KnownStationsHistory[id];
                    }
                    // A station is written when it transferred energy; with zero or negative
                    // energy it is written only if it is a configured channel used in the project.
                    bool hasDataForIdIncludedInProject = stationData.TransferedAndLogged.HasValue && (stationData.TransferedAndLogged > 0);
                    // With a null TransferedAndLogged this lifted comparison is false, so such a
                    // station is not checked against the channels and is left out.
                    if (stationData.TransferedAndLogged <= 0)
                    {
                        foreach (OCPPChannel station in _Property_Channels.Values)
                        {
                            if (station.UseInProject && (station.StationId == id))
                            {
                                hasDataForIdIncludedInProject = true;
                                break;
                            }
                        }
                    }
                    if (hasDataForIdIncludedInProject)
                    {
                        sumarizeFileChargeStations.Add(id, stationData);
                    }
                }

                #region incomplete transactions
                try
                {
                    // Runs for every id, whether or not a summary was created, because incomplete
                    // records are collected from the filtered month data.
                    foreach (DateTime timeStamp in data.Keys)
                    {
                        try
                        {
                            // Only records with both a start and a finish time are complete; all
                            // others become incomplete-transaction entries.
                            if ((data[timeStamp].FinishedTimestamp != DateTime.MinValue) && (data[timeStamp].StartedTimestamp != DateTime.MinValue))
                            {
                                continue;
                            }
                            ChargeStationHistoryLogger.IncompleteTransactionData incompleteData = new ChargeStationHistoryLogger.IncompleteTransactionData()
                            {
                                historyRecord = data[timeStamp],
                                ongoingTransaction = false,
                            };
                            // If the station is currently mapped to a channel that still holds the
                            // transaction, the entry is marked ongoing with the energy transferred
                            // so far.
                            if (_mapSerialToChannel.ContainsKey(id))
                            {
                                OCPPChannel channel = _mapSerialToChannel[id];
                                TransactionData transactionData = channel.GetTransactionDataByTransactionId(data[timeStamp].TransactionId);
                                if (transactionData != null)
                                {
                                    incompleteData.ongoingTransaction = true;
                                    incompleteData.currentEnergy = transactionData.MeterTransfered;
                                }
                            }

                            // Two incomplete records with the same timestamp from different ids
                            // are both kept: a taken key is moved on by one tick.
                            DateTime incompleteKey = timeStamp;
                            while (transactionIncompleteData.ContainsKey(incompleteKey))
                            {
                                incompleteKey = incompleteKey.AddTicks(1);
                            }
                            transactionIncompleteData.Add(incompleteKey, incompleteData);

                        }
                        catch(Exception ex)
                        {
                            PrintMessageToDebugSp(string.Format("(SumarizeFiles) Exception processing incomplete transactions file (data timestamp={0}): ", timeStamp) + ex.Message, false, false, 1);
                        }
                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("(SumarizeFiles) Exception creating incomplete transactions file: " + e.Message, false, false, 1);
                }
                #endregion
			}
			#endregion

			#region user data
			// Users come from the IdTags keys only, so the ContainsKey check below always finds
			// the tag and copies its configured name.
			Dictionary<string, ChargeStationHistoryLogger.SumarizeData> sumarizeFileUsers = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
			foreach (string id in IdTags.Keys)
			{
				try
				{
                    SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> data, all;
                    // The second argument false selects the user history for this id tag instead
                    // of a station history.
                    data = this.GetFilteredHistory(id, false, start, end, out all);
                    ChargeStationHistoryLogger.SumarizeData userData = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(start, end, data, all);

                    if (userData != null)
					{
						missingData = true;
						if (IdTags.ContainsKey(id))
						{
							userData.Name = IdTags[id].Name;
						}
						else
						{
							userData.Name = "";
						}
						sumarizeFileUsers.Add(id, userData);
					}
				}
				catch (Exception e)
				{
					PrintMessageToDebugSp("(SumarizeFiles) Exception creating user data (idtag=" + id + "): " + e.Message, false, false, 1);
				}
			}
			#endregion

			#region meter data
			Dictionary<string, ChargeStationHistoryLogger.SumarizeData> sumarizeFileMeters = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
			// Meter totals are only added when the caller asks for them, and only for meters
			// marked for logging that have a valid (non-negative) reading.
			if (includeMeter)
			{
				foreach (OCPPMeter meter in _Property_Meters.Values)
				{
					try
					{
						if ((meter.IncludeInLog) && (meter.CurrentMeterValue >= 0))
						{
							ChargeStationHistoryLogger.SumarizeData meterData = new ChargeStationHistoryLogger.SumarizeData();
							// Readings are scaled by 1000 and truncated to whole numbers, e.g.
							// 12.3456 becomes 12345.
							meterData.Start = (long?)(meter.LastPeriodMeterValue * 1000);
							meterData.End = (long?)(meter.CurrentMeterValue * 1000);
							// Transferred is the difference of the scaled readings, e.g. start
							// 100000 and end 130500 give 30500.
							meterData.Transfered = meterData.End - meterData.Start;
							meterData.Name = meter.Name;
							missingData = true;
							sumarizeFileMeters.Add(meter.Name, meterData);
						}
					}
					catch (Exception e)
					{
						PrintMessageToDebugSp("(SumarizeFiles) Exception creating meter data (meter=" + meter.Name + "): " + e.Message, false, false, 1);
					}
				}
			}
			#endregion

			#region sumarize summary
			// These bounds only feed the header text; the record filtering above used the
			// exclusive end dtEnd.
			DateTime startDay = new DateTime(year, month, 1);
			DateTime endDay = DateTime.MinValue;
			// Month 12 rolls over to January of the next year, because new DateTime(year, 13, 1)
			// would throw.
			if (month < 12) { endDay = new DateTime(year, month + 1, 1); } else { endDay = new DateTime(year + 1, 1, 1); }
			// Stepping back one day gives the last day of the month, so February yields day 28 or
			// 29.
			endDay = endDay.AddDays(-1);

			// The header lists the month's first and last day in dd.MM.yyyy form; with no history
			// logger nothing is saved but the result is still returned.
			_historyLogger?.SaveSummaryFiles(year, month, "Identifier;Name;" + startDay.ToString("dd.MM.yyyy") + ";" + endDay.ToString("dd.MM.yyyy") + ";kWh;Year;Month", sumarizeFileChargeStations, sumarizeFileUsers, sumarizeFileMeters, transactionIncompleteData);
			#endregion

            return missingData;
		}
		//---------------------------------------------------------------------
		private SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> GetFilteredHistory(string id, bool isStationId, DateTime start, DateTime end, out SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> allData)
		{
			// Always returns a list, possibly empty, even when the history lookup fails or returns
			// null.
			SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> retData = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();
            #region get data
            // allData is handed back to the caller unfiltered and may be null.
            allData = GetHistory(id, isStationId);
            try
			{
				if ((allData != null) && (allData.Count > 0))
				{
					foreach (DateTime time in allData.Keys)
					{
						// Both bounds are inclusive, so a record stamped exactly at end (the first
						// of the next month) is also included.
						if ((time >= start) && (time <= end) && (!retData.ContainsKey(time)))
						{
							retData.Add(time, allData[time]);
						}
					}
				}
			}
			catch (Exception e)
			{
				// On an exception the entries added so far are returned.
				PrintMessageToDebugSp("GetFilteredHistory() Exception " + e.Message, false, false, 1);
			}
			
			#endregion

			return retData;
		}
		#endregion

		#region EventHandler

		private void _occp_OnBackendConnection(ConnectionEventArgs Args)
		{
			// Events without a channel carry nothing to publish and are ignored.
			if ((Args.Connection != null) && (Args.Connection.channel != null))
			{
				// BackendConnected is compared with true so that a null state is published as
				// false.
				SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(Args.Connection.channel.Name, "SpNameSuffixBackendConnected")), (Args.Connection.channel.BackendConnected == true), true, true);
				
				SendDataToChargePointBridge(Args.Connection.channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.STATION_BACKEND_CONNECTED, (Args.Connection.channel.BackendConnected == true));
				
				PrintMessageToDebugSp(string.Format("{0} (Communication) Backend Connection state changed to {1}. Reason = {2}", GetDebugHeader(Args.Connection), Args.Connection.channel.BackendConnected == true, Args.Reason), addToHistory: false, toLogFile: false, Verbosity: 1);
			}
		}

		/// <summary>
		/// Event handler which is called when there are changes of the connection states.
		/// </summary>
		/// <param name="Args"></param>
		private void _occp_OnConnection(ConnectionEventArgs Args)
		{
			// Events arriving after a stop request are dropped before the lock is taken.
			if (stopRequested) { return; }
			if ((Args == null) || (Args.Connection == null)) { return; }
			// All connection events are serialized on this lock, except while a connected station
			// waits for its start delay (Monitor.Wait gives the lock up meanwhile); the nested locks on
			// the station lists are always taken inside it, which keeps the lock order fixed.
			lock (_mapSerialToWebsocketConnection)
			{
				try
				{
					// A connection without a channel belongs to a serial that matches no
					// configured station, so it is only listed as unknown.
					if (Args.Connection.channel == null)
					{
						//doku: known station -> in Dictionary channels
						//doku: unknown station -> only in WS-Connectionlist -> new station is connected
						PrintMessageToDebugSp(GetDebugHeader(Args.Connection) + " (Communication) Connection state changed with no channel given (Serial is " + Args.Connection.Serial + "). Reason = " + Args.Reason, addToHistory: false, toLogFile: false, Verbosity: 1);
						// The unknown list is published as one line per serial and only re-sent
						// when a new serial was added.
						lock (_unknownStations)
						{
							try
							{
								if (!_unknownStations.Contains(Args.Connection.Serial))
								{
									_unknownStations.Add(Args.Connection.Serial);
									SetSp(_spOutUnknownStations, String.Join("\r\n", _unknownStations), true, true);
								}
							}
							catch { }
						}
					}
					else
					{
						// The channel counts as this connection's station only when the ids match
						// ignoring case; otherwise the serial is treated as an unknown station
						// below.
						if (Args.Connection.channel.StationId.ToUpper().Equals(Args.Connection.Serial.ToUpper()))
						{
							//doku: fill map from serial to websocket connection
							if (!_mapSerialToWebsocketConnection.ContainsKey(Args.Connection.Serial))
							{
								// The newest connection object for a serial always replaces an
								// older one.
								_mapSerialToWebsocketConnection.Add(Args.Connection.Serial, Args.Connection);
							}
							else
							{
								_mapSerialToWebsocketConnection[Args.Connection.Serial] = Args.Connection;
							}

							OCPPChannel station = Args.Connection.channel;
							// The connection map is updated before this check, so stations that
							// are not used in the project or are switched off are still mapped but
							// get no further handling.
							if ((station == null) || (!station.UseInProject) || (!station.StationOnOff)) { return; }

							PrintMessageToDebugSp(GetDebugHeader(Args.Connection) + " (Communication) Connection state changed to " + (station.Connected ? "CONNECTED" : "DISCONNECTED") + ". Reason = " + Args.Reason, addToHistory: false, toLogFile: false, Verbosity: 1);
							
							// A disconnect seen while not stopping sets the flag that later allows
							// the reconnect mail.
							if ((!station.Connected) && (!stopRequested))
							{
								station.WasUnexpectlyDisconnected = true;
								// Mails are sent only when connection error notices to the service
								// addresses are enabled.
								if (_Property_SendMailsConfiguration.SendSummaryToService_ConnectionError)
								{
									CheckSendOrDelayConnectionMailNotification(station, "Connection unexpectedly closed for station " + station.Name + " (" + station.StationId + ")", "Station " + station.Name + " (" + station.StationId + ") disconnected (" + Args.Reason + ")");
								}
							}
							// The reconnect mail is sent only after an unexpected disconnect; the
							// flag is cleared on every connect.
							if (station.Connected)
							{
								if (station.WasUnexpectlyDisconnected && _Property_SendMailsConfiguration.SendSummaryToService_ConnectionError)
								{
									CheckSendOrDelayConnectionMailNotification(station, "Connection re-established for station " + station.Name + " (" + station.StationId + ")", "Station " + station.Name + " (" + station.StationId + ") reconnected.");
								}
								station.WasUnexpectlyDisconnected = false;
							}
							if (station.Connected)
							{
								// The connected list is published as one line per station id after
								// every connect, even if the station was already listed.
								lock (_connectedStations)
								{
									try
									{
										if (!_connectedStations.ContainsKey(station.StationId))
										{
											_connectedStations.Add(station.StationId, station);
										}
										
										SetSp(_spOutConnectedStations, String.Join("\r\n", _connectedStations.Keys), true, true);
									}
									catch { }
								}
								// A station that connects with a configured channel is no longer
								// unknown, so any earlier entry for its id is removed.
								lock (_unknownStations)
								{
									try
									{
										if (_unknownStations.Contains(station.StationId))
										{
											_unknownStations.Remove(station.StationId);
											SetSp(_spOutUnknownStations, String.Join("\r\n", _unknownStations), true, true);
										}
									}
									catch { }
								}
								//doku: wait, so that all other initialization is completed
								Monitor.Wait(_mapSerialToWebsocketConnection, station.ExtendedSettingsToUse.StartDelay);
								// The component may have been stopped while the lock was given up.
								if (stopRequested) { return; }
								//doku: initialize the station with default values
								station.DefaultProfile(0);
								// Before this point the handler waits up to the station's start
								// delay, giving up the lock meanwhile; the default profile is then
								// applied to the station level (0) and to every connector up to
								// NumberOfConenctors.
								for (int conIndex = 0; conIndex <= station.NumberOfConenctors; conIndex++)
								{
									station.DefaultProfile(conIndex);
								}
								// With WaitForBootReqest the station is initialized later in
								// response to its boot notification; a BootNotification trigger is
								// sent only if requesting it on connection is enabled, otherwise
								// nothing is sent here.
								if (station.ExtendedSettingsToUse.WaitForBootReqest)
								{
									if (station.ExtendedSettingsToUse.RequestBootAndStatusMessagesOnConnection)
									{
										TriggerMessage(Args.Connection, null, TriggerMessageRequestRequestedMessage.BootNotification);
									}
								}
								else
								{
									// Without waiting for a boot request the station is
									// initialized right away; InitializeStation returns at once
									// and works on a task.
									InitializeStation(Args.Connection);
								}
							}
							else
							{
								// A null station state is sent to the bridge on disconnect, and
								// with all: false only part of the station's shared properties are
								// reset.
								SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.STATION_STATE, null);
								ResetSps(station, all: false);
								lock (_connectedStations)
								{
									try
									{
										if (_connectedStations.ContainsKey(station.StationId))
										{
											_connectedStations.Remove(station.StationId);
										}
										SetSp(_spOutConnectedStations, String.Join("\r\n", _connectedStations.Keys), true, true);
									}
									catch { }
								}
								// Connector identifiers have the form StationId_CON followed by
								// the connector number, e.g. "ABC_CON2", matching the entries of
								// the available and charging lists.
								for (int conc = 1; conc <= station.NumberOfConenctors; conc++)
								{
									string concIdentifier = String.Format("{0}_CON{1}", station.StationId, conc);
									lock (_availableChargePoints)
									{
										try
										{
											if (_availableChargePoints.Contains(concIdentifier))
											{
												_availableChargePoints.Remove(concIdentifier);
											}
											SetSp(_spOutAvailableStations, String.Join("\r\n", _availableChargePoints), true, true);
										}
										catch { }
									}
									lock (_chargingChargePoints)
									{
										try
										{
											if (_chargingChargePoints.Contains(concIdentifier))
											{
												_chargingChargePoints.Remove(concIdentifier);
											}
											SetSp(_spOutChargingStations, String.Join("\r\n", _chargingChargePoints), true, true);
										}
										catch { }
									}
								}
								// Index 0 is included here because DLM data may also be kept for
								// the station as a whole.
								for (int conc = 0; conc <= station.NumberOfConenctors; conc++)
								{
									if (station.DlmData.ContainsKey(conc))
									{
										DLMStationData state = station.DlmData[conc];
										// Marking the DLM state not available and clearing its
										// parameter tells the load manager that this connector can
										// no longer be controlled.
										state.Command = DLMStationData.DlmDataCommand.NotAvailable;
										state.Parameter = null;
										state.IsAvailable = false;
										// A copy is published so the shared property does not hold
										// the object that is changed in place here.
										SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDlm", conc)), state.Copy(), true, false);
									}
								}
							}
							// This and the following values are published for connects and
							// disconnects alike.
							SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixConnected")), station.Connected, true, true);

							SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.CHARGE_POINT_CONNECTED, station.Connected);
							SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.STATION_BACKEND_CONNECTED, (station.BackendConnected == true));
							
							// Counts are recalculated from the lists after each change instead of
							// being adjusted step by step.
							SetSp(_spOutStationCountTotal, GetTotalStationCount(), true, true);
							SetSp(_spOutStationCountOnline, _connectedStations.Count, true, true);
							SetSp(_spOutChargePointCountTotal, GetTotalChargePointCount(), true, true);
							SetSp(_spOutChargePointCountOnline, GetConnectorsCount(_connectedStations.Values), true, true);
							// Occupied is online connectors minus available ones, e.g. 2 connected
							// stations with 2 connectors each and 3 available give 1.
							SetSp(_spOutChargePointCountOccupied, GetConnectorsCount(_connectedStations.Values) - _availableChargePoints.Count, true, true);
							// Not available counts connectors of all configured stations, offline
							// ones included, e.g. 10 total and 3 available give 7.
							SetSp(_spOutChargePointCountTotalNotAvailable, GetTotalChargePointCount() - _availableChargePoints.Count, true, true);
							SetSp(_spOutChargePointCountCharging, _chargingChargePoints.Count, true, true);
							SetSp(_spOutChargePointCountAvailable, _availableChargePoints.Count, true, true);
						}
						else
						{
							//doku: station connected but not configured
							PrintMessageToDebugSp("(Communication) Unknown station with serial " + Args.Connection.Serial, addToHistory: false, toLogFile: true, Verbosity: 1);
							// Unlike the branch without a channel, this list is re-published even
							// when the serial was already known.
							lock (_unknownStations)
							{
								try
								{
									if (!_unknownStations.Contains(Args.Connection.Serial))
									{
										_unknownStations.Add(Args.Connection.Serial);
									}
									SetSp(_spOutUnknownStations, String.Join("\r\n", _unknownStations), true, true);
								}
								catch { }
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		#endregion

		#region private functions
		/// <summary>
		/// Sends a connection change mail to the service addresses. Within the configured mail window
		/// successive notifications are buffered and sent combined after a delay.
		/// </summary>
		private void CheckSendOrDelayConnectionMailNotification(OCPPChannel station, string subject, string message)
		{
			// With no previous mail inside the window the message goes out at once and nothing is
			// buffered.
			bool sendNow = true;
			string bufferHint = "";
			// ConnectionMailWindow is in minutes; the last immediate mail of this station opens
			// the window.
			if ((DateTime.Now - station.LastConnectionMailTimestamp).TotalMinutes < ConnectionMailWindow)
			{
				// The first event inside a window is still sent now, with a hint attached, and
				// starts the delay timer; later events while the buffer is not empty are only
				// buffered.
				if (station.BufferedConnectionChangedMailNotifications.Count == 0)
				{
					bufferHint = "\r\n\r\nSUCCESSIVE MAILS WILL BE BUFFERED AND SEND COMBINED AFTER A DELAY";
					// The interval is ConnectionMailWindow in minutes converted to milliseconds;
					// for a window of 5 this is 5 * 60 * 1000 = 300000 ms. The timer fires once
					// and is disposed in its callback.
					System.Timers.Timer delayTimer = new System.Timers.Timer(ConnectionMailWindow * 60 * 1000);
					delayTimer.AutoReset = false;
					// Example with a window of 5: a mail at t+2 min goes out with the hint and
					// starts the timer, an event at t+3 is buffered, and at t+7 both are sent as
					// one combined mail.
					delayTimer.Elapsed += (source, e) =>
					{
						delayTimer.Dispose();
						// A single entry is the message that was already sent at once, so it is
						// only cleared; two or more are combined, each prefixed with its
						// timestamp.
						if (station.BufferedConnectionChangedMailNotifications.Count > 1)
						{
							PrintMessageToDebugSp("(Mail) Send delayed/buffered connection change mail notifications", false, false, 1);
							string combinedMessage = "";
							lock (station.BufferedConnectionChangedMailNotifications)
							{
								foreach (KeyValuePair<DateTime, string> notification in station.BufferedConnectionChangedMailNotifications)
								{
									combinedMessage += string.Format("{0}: {1}\r\n", notification.Key, notification.Value);
								}
								station.BufferedConnectionChangedMailNotifications.Clear();
							}
							// The buffer is emptied inside the lock before sending, so events
							// arriving during the send start a new buffer.
							_mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Buffered conncetion change messages for station Station " + station.Name + " (" + station.StationId + ")", combinedMessage);
						}
						else
						{
							// The lone entry is dropped without a mail, which lets the next event
							// inside the window start a new timer.
							lock (station.BufferedConnectionChangedMailNotifications)
							{
								station.BufferedConnectionChangedMailNotifications.Clear();
							}
						}
					};
					delayTimer.Start();
				}
				else
				{
					// Buffered messages are sent only by the running timer; the station timestamp
					// is not updated for them.
					sendNow = false;
				}
				// Every message inside the window is buffered, including the one just sent at
				// once, so the combined mail repeats it.
				lock (station.BufferedConnectionChangedMailNotifications)
				{
					station.BufferedConnectionChangedMailNotifications.Add(new KeyValuePair<DateTime, string>(DateTime.Now, message));
				}
			}
			if (sendNow)
			{
				// Only immediate mails move the window start, so a burst keeps being measured from
				// the last mail that went out right away.
				station.LastConnectionMailTimestamp = DateTime.Now;
				_mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, subject, message + bufferHint);
			}
		}

		/// <summary>
		/// Initialize a station, that means
		/// - get serial numbers
		/// - read local authorization list
		/// - start configured transactions
		/// </summary>
		/// <param name="chargePoint"></param>
		private void InitializeStation(ChargePoint chargePoint, bool triggeredByBootNotification = false)
		{
			// The caller must pass a connection whose channel is set, because it is read here
			// without a check.
			OCPPChannel station = chargePoint.channel;
			// Stations in full transparent proxy mode are not initialized by this component.
			if (station.FullTransparentProxy) { PrintMessageToDebugSp("(InitializeStation) HandleRequest() skipped (FullTransparentProxy)", false, true, 1); return; }
			//doku: start new thread since this function sends requests to charging stations and waits for the response
			//doku: since this function is called the Events from the Sydefen too, it has to run in an own thread. 
			//doku: Otherwise all events from the Sydefen are blocked until this function has finished.
			#region init station
			Task.Factory.StartNew(() =>
			{
				#region station gets serial
				// Runs on a pool task, so the caller returns before any of the requests below has
				// been answered.
				if (chargePoint.channel.ExtendedSettingsToUse.RequestStationParameter)
				{
					string serial = chargePoint.GetSerial();
					// An empty reply keeps the serial stored before.
					if (serial != "") { chargePoint.channel.StationSerial = serial; }
				}
				#endregion
				#region get local authorization list if supported
				//doku: ask station to send local authorization list if supported
				if (chargePoint.channel.ExtendedSettingsToUse.GetAuthorizationListWaitTime > 0)
				{
					// A wait time of zero or less skips the local authorization list entirely.
					ConfigurationKeyValue config = chargePoint.GetConfiguration("LocalAuthListEnabled");
					// The list is read only when the station reports LocalAuthListEnabled as
					// "true", compared ignoring case; a missing key gives null and is treated as
					// disabled.
					if ((config == null) || (!config.Value.ToLower().Equals("true")))
					{
						PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (Parameter) Local authorization list disabled. Not supported of feature switched off.", libVerbosity: 1);
						// The transaction restart below still runs for stations without a local
						// authorization list.
					}
					else
					{
						// Only OCPP 1.6 stations are asked for the list; for other versions this
						// step does nothing.
						if (chargePoint.channel.Version == Sydefen.Definitions.OCPP.Version.V16)
						{
							// Result blocks the task thread until the list arrives or the
							// configured wait time is used up; a null result leaves IdTags
							// unchanged.
							AuthorizationListEntry[] entries = chargePoint.GetLocalAuthorizationList(true, chargePoint.channel.ExtendedSettingsToUse.GetAuthorizationListWaitTime).Result;
							if (entries != null)
							{
								foreach (AuthorizationListEntry entry in entries)
								{
									// Entries without an id tag are skipped, and unknown tags are
									// added to IdTags with just their tag value before their
									// status is applied.
									if (entry.idTag == null) { continue; }
									if (!IdTags.ContainsKey(entry.idTag))
									{
										IdTags.Add(entry.idTag, new IdTagData() { IdTag = entry.idTag });
									}
									IdTagData idTag = IdTags[entry.idTag];
									switch (entry.idTagInfo.status)
									{
										// A tag not yet locally accepted becomes accepted with its
										// own tag as account number and a cleared error; an
										// already accepted tag is left as it is.
										case AuthorizationStatus.Accepted:
											string accountNumber = entry.idTag;
											if (idTag.LocalAcceptStatum)
											{
												if (entry.idTag == idTag.AccountNumber)
												{
													accountNumber = idTag.AccountNumber;
												}
											}
											else
											{
												idTag.LocalAcceptStatum = true;
												idTag.AccountNumber = accountNumber;
												idTag.AuthErrorMessage = "";
											}
											PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (Security) Account " + entry.idTag + " activated locally" + (accountNumber != entry.idTag ? " under the account number " + idTag.AccountNumber : ""), libVerbosity: 1);
											break;
										// Invalid removes local acceptance, but only changes and
										// logs anything if the tag was accepted before.
										case AuthorizationStatus.Invalid:
											if (idTag.LocalAcceptStatum)
											{
												idTag.LocalAcceptStatum = false;
												idTag.AccountNumber = "";
												idTag.AuthErrorMessage = "";
												PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (Security) Account " + entry.idTag + " disabled locally", libVerbosity: 1);
											}
											break;
										// Any other status also removes local acceptance and keeps
										// the status name as error message, again only for
										// previously accepted tags.
										default:
											if (idTag.LocalAcceptStatum)
											{
												idTag.LocalAcceptStatum = false;
												idTag.AccountNumber = "";
												idTag.AuthErrorMessage = entry.idTagInfo.status.ToString();
												PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (Security) Account " + entry.idTag + " declined locally. Reason: " + idTag.AuthErrorMessage, libVerbosity: 1);
											}
											break;
									}
								}
							}
						}
					}
				}
				#endregion
				#region start transaction on connectors
				// A boot notification leads to an initialization without restarting transactions;
				// only initialization on connect restarts them.
				if (!triggeredByBootNotification)
				{
					// Connectors are numbered from 1; connector 0 is the station itself and never
					// carries a transaction.
					for (int concIndex = 1; concIndex <= chargePoint.channel.NumberOfConenctors; concIndex++)
					{
						// A connector qualifies if it still holds an id tag or a started
						// transaction from before the connection change.
						if ((!String.IsNullOrEmpty(chargePoint.channel.Connectors[concIndex].CurrentIdTag))
							|| (chargePoint.channel.Connectors[concIndex].TransactionStarted))
						{
							// StartTransaction reports success as a bool; on failure the
							// connector's id tag goes through authorization again instead.
							if (chargePoint.StartTransaction(chargePoint.channel.Connectors[concIndex]))
							{
								PrintMessageToDebugSp(GetDebugHeader(chargePoint, concIndex) + " started transaction", addToHistory: false, toLogFile: true, Verbosity: 1);
							}
							else
							{
								// The current id tag is passed for both tag arguments, with an
								// empty string as last argument.
								RequestAccessAuthorization(chargePoint, concIndex, chargePoint.channel.Connectors[concIndex].CurrentIdTag, chargePoint.channel.Connectors[concIndex].CurrentIdTag, ""); 
							}
						}
					}
				}
				#endregion
			});
			#endregion
		}
		#endregion
	}
}
