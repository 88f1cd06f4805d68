/*
 * Handles an OCPP StopTransaction request from a charge point and then finalizes the matching
 * transaction. HandleRequestStopTransaction decides whether the message is forwarded to the
 * backend, buffered, or confirmed locally, then calls LogTransaction. LogTransaction merges the
 * in-memory transaction with any unfinished database record through PatchTransactionData, offsets
 * the meter stop value, and writes a history record. It then updates shared properties and
 * bridges, triggers plots, mails and backup uploads, resets measurements and sends a stop command
 * to the DLM. The consumption plot helpers generate and publish plots and store their paths per
 * station or idTag through SetConsumptionPlotInfo, while GetMeassurement and
 * GetCarSideMeassurement read individual values from meter samples.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Component.Communication.Facade.Interfaces;
using Sydefen.DataLib;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Facades;
using Sydefen.Layer.Communication.Definitions.TCP;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Sydefen.ComponentProvider.Components.DLMv2;
using System.Linq;
using Sydefen.ComponentModel.Base.Interfaces;
using ChargeStationMeassurement = Sydefen.Definitions.ChargeStationBridge.ChargeStationMeassurement;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
		//----------------------------------------------------------------------------------------
		#region Component

        #region private usage

        private object GetMeassurement(MeterValuesRequest request, SampledValuePhase phase, SampledValueMeasurand measurand, SampledValueLocation location)
        {
            // The en-US culture fixes '.' as the decimal separator whatever the system locale is.
            // With NumberStyles.Any, ',' is read as a thousands separator, so "1,234" parses as
            // 1234.
            CultureInfo cul = CultureInfo.GetCultureInfo("en-US");
            // Stays null when no sample matches, so callers can tell a value that was never
            // reported apart from a reported zero.
            object result = null;
            // A match breaks only the inner loop over samples. A later MeterValue that also
            // matches overwrites the result, so the last matching sample across all meter values
            // wins.
            foreach (MeterValue value in request.MeterValue)
            {
                foreach (SampledValue item in value.SampledValue)
                {
                    // A sample with no phase only matches a request for N. A sample
                    // with a phase only matches that exact phase.
                    if (item.Phase != phase && (item.Phase.HasValue || phase != SampledValuePhase.N))
                    {
                        continue;
                    }

                    // Both the measurand and the location must equal the requested ones. The phase
                    // has already been checked above.
                    if ((measurand == item.Measurand) && location == item.Location)
                    {
                        // When parsing fails, the rest of this MeterValue's samples are skipped
                        // and the result keeps any value found in an earlier MeterValue.
                        if (!double.TryParse(item.Value, NumberStyles.Any, cul, out double resValue))
                        {
                            break;
                        }

                        // Kilo units are scaled to base units, for example "7.4" in KW becomes
                        // 7400 (W) and "12.5" in KWh becomes 12500 (Wh). Any other unit, or no
                        // unit, is kept as parsed.
                        switch (item.Unit)
                        {
							// kilo units
                            case SampledValueUnit.KW:                                    
                            case SampledValueUnit.KWh:                                  
                            case SampledValueUnit.KVA:
                            case SampledValueUnit.Kvar:
                            case SampledValueUnit.Kvarh:
								// convert to base units
                                resValue *= 1000;
                                break;
                        }
                        // The double is returned boxed as object, or the method returns null when
                        // nothing matched.
                        result = resValue;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries the Cable location first, then EV, then Inlet, and falls through whenever a
        /// location gives null or zero. For example Cable 0, EV null and Inlet 230 return 230. If
        /// all three are null or zero, the Inlet result is returned as it came.
        /// </summary>
        private double? GetCarSideMeassurement(OCPPChannel channel, int connectorId, SampledValuePhase phase, SampledValueMeasurand meassurand, Type type)
        {
            // The unboxing cast to double? succeeds only if the channel returns a boxed double or
            // null.
            double? meassurement = (double?)channel.GetMeassurement(connectorId, (int)phase, (int)meassurand, (int)SampledValueLocation.Cable, type);
            if (meassurement == null || meassurement == 0)
            {
                meassurement = (double?)channel.GetMeassurement(connectorId, (int)phase, (int)meassurand, (int)SampledValueLocation.EV, type);
            }

            if (meassurement == null || meassurement == 0)
            {
                meassurement = (double?)channel.GetMeassurement(connectorId, (int)phase, (int)meassurand, (int)SampledValueLocation.Inlet, type);
            }

            return meassurement;
        }

		#region functions for realtime charge process data

        /// <summary>
        /// if transaction end is received from the charge point, 
        /// send transaction data to central system if connected 
        /// in any case log transactions
        /// </summary>
        private void HandleRequestStopTransaction(StopTransactionRequest request,
            OCPPChannel channel, ChargePoint chargePoint, string originalMessage)
        {            
            // The catch below discards every exception. A failure while forwarding or confirming
            // therefore skips the later steps, including LogTransaction, without any log entry.
            try
            {

                // chargePoint is checked first because the later error messages build their header
                // from it.
                if (chargePoint == null)
                {
                    PrintMessageToDebugSp("(HandleRequest) HandleRequestStopTransaction() error - chargePoint is null.", true);
                    return;
                }
                if (channel == null)
                {
                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) HandleRequestStopTransaction() error - channel is null.", true);
                    return;
                }
                if (request == null)
                {
                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) HandleRequestStopTransaction() error - request is null.", true);
                    return;
                }

				// Becomes true when this connector's transaction messages are not forwarded to the
				// backend. In that case the stop is handled locally.
				bool blockBackend = false;

				// If no transaction data exists for this id, the message is treated as forwardable
				// and blockBackend stays false.
				TransactionData txData = channel.GetTransactionDataByTransactionId(request.TransactionId);
				if(txData != null)
				{
					if(!channel.ForwardTxMessage(txData.ConnectorId))
					{
						blockBackend = true;
						channel.BlockTxMessages(txData.ConnectorId, false);
					}
				}

				if(blockBackend)
				{
					// When the message is blocked, it is buffered only while the backend is not
					// connected (any value other than true). With a connected backend, a blocked
					// stop is neither forwarded nor buffered.
					if(chargePoint.channel.BackendConnected != true)
					{
						chargePoint.channel.AddStartStopTransactionToBackendBuffer(originalMessage);
					}
				}
				else if(!channel.AuthorizeOnRequest)
				{
					// A meter value message held back by the reduced meter interval is sent first,
					// so the backend receives the last reading before the stop. The field is then
					// cleared so that message is not sent again.
					if(!string.IsNullOrEmpty(chargePoint.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall))
					{
						_ocpp.Backend_ForwardRequest(chargePoint, chargePoint.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall);
						chargePoint.channel.LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall = "";
					}

					// Forwarded whatever the backend connection state is. Only the confirmation
					// decision below looks at BackendConnected.
					_ocpp.Backend_ForwardRequest(chargePoint, originalMessage);
				}

				// send confirmation
				if (blockBackend || (!channel.AuthorizeOnRequest && (chargePoint.channel.BackendConnected == false)))
                {
                    // A local Accepted confirmation is sent only when the backend will not answer:
                    // the message was blocked, or it was forwarded without AuthorizeOnRequest
                    // while BackendConnected is false. With AuthorizeOnRequest set and no block,
                    // nothing is forwarded and nothing is confirmed here.
                    string errorMessage = "";
                    if (_ocpp.ConfirmStopTransaction(chargePoint, request, IdTagInfoStatus.Accepted, out errorMessage))
                    {
                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) StopTransaction confirmed.", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) Error sending StopTransaction confirmation: {errorMessage}", false, true);
                    }
                }

                if (request != null)
                {
                    // Drops the suspend-mail meter entry for the ended transaction, so the
                    // dictionary does not keep finished transactions.
                    if (LastSuspendMailMeter.ContainsKey(request.TransactionId))
                    {
                        LastSuspendMailMeter.Remove(request.TransactionId);
                    }
                }

                // Runs after the confirmation has been sent, so the reply to the charge point is
                // not delayed by database writes, plots, mails or uploads.
                LogTransaction(request, channel, chargePoint);
            }
            catch (Exception)
            {
            }

            // Sits outside the try so buffered start/stop messages are stored even if the steps
            // above threw. Locking the list serializes this with other code that locks it. An
            // empty buffer is not written here.
            lock (chargePoint.channel.BufferedStartStopTransactions)
            {
                try
                {
                    if (chargePoint.channel.BufferedStartStopTransactions.Count > 0)
                    {
                        SetRTValue("BufferedStartStopTransactionMessages_" + chargePoint.channel.Name, chargePoint.channel.BufferedStartStopTransactions);
                    }
                }
                catch
                {
                }
            }
        }
        
            
        private void LogTransaction(StopTransactionRequest stopTxRequest, OCPPChannel channel, ChargePoint chargePoint)
        {
            // Holds the name of the current step so that the exception messages show where
            // LogTransaction failed.
            string task = "";
            try
            {
                // Looked up before RemoveTransactionData below, which drops the connector's
                // transaction record.
                TransactionData transaction = channel.GetTransactionDataByTransactionId(stopTxRequest.TransactionId);
                #region first get meassured informations
               

                // Set only in the branch where the transaction is found. A transaction rebuilt
                // from scratch keeps false, so when _Property_OnlyLogValidTransactions is set it
                // is not written to the history files.
                bool isValid = false;
                #region if found in channel, complete it
                if (transaction != null)
                {
                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) - found corresponding transaction " + 
                        $"<{stopTxRequest.TransactionId}> with idTag=<{transaction.IdTag}> ({transaction.User}) started at {transaction.Started}", false, true);
                    // first get transaction id and remove from connector info
                    // this will make channel.GetTotalEnergy(transaction.ConnectorId) work                
                    task = "RemoveTransactionData";
                    channel.RemoveTransactionData(transaction.ConnectorId);

                    // then remove in list of currently running transactions
                    task = "MarkAsFinished";
                    channel.MarkAsFinished(transaction.TransactionId);

                    // then check meter start/end (if running transaction from DB exists)
                    // complete missing meassurement data, only if MeterStart has the 
                    // default value (got not the right one on transaction start)
                    // and only if transaction id matches
                    // and let overwrite invalid data
					long idInHistory = GetAndRemoveDbId(channel.StationId, transaction.ConnectorId, transaction.TransactionId);
					// Filled by DB_GetUnfinishedTransaction with the row id of the unfinished
					// record it found.
					long idInHistoryFromDb = 0;
                    TransactionData transactionFromDb = DB_GetUnfinishedTransaction(idInHistory, channel.StationId, stopTxRequest.TransactionId, out idInHistoryFromDb);

                    // Patches only when the database row is the one stored for this connector, or
                    // when no id was stored (-1). For example, a stored 42 with 42 from the
                    // database patches, while 42 with 57 keeps the in-memory data.
                    if (idInHistory == idInHistoryFromDb || idInHistory == -1)
                    {
                        PatchTransactionData(transaction, transactionFromDb);
                    }

                    try
                    {
                        task = "Patch MeterStop";

                        // Kept only so the log line can show the value before the offset.
                        int oldMeterStop = stopTxRequest.MeterStop;

                        // Without an integrated total energy meter, the station's MeterStop is
                        // offset by the accumulated total energy so the stored values are
                        // cumulative. For example 5000 Wh plus a total of 120000 Wh gives 125000
                        // Wh, logged as 125kWh (5kWh). The request object itself is changed.
                        if (!channel.ExtendedSettingsToUse.IntegratedTotalEnergyMeter)
                        {
                            stopTxRequest.MeterStop += channel.GetTotalEnergy(transaction.ConnectorId, true);
                        }

                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) (patched) meter end value is {stopTxRequest.MeterStop/1000.0}kWh ({oldMeterStop/1000.0}kWh)", false);
                        

                        // MeterEnd never decreases. A stop value of 125000 against a known
                        // MeterEnd of 125400 keeps 125400.
                        if (transaction.MeterEnd <= stopTxRequest.MeterStop)
                        {
                            transaction.MeterEnd = stopTxRequest.MeterStop;
                        }
                        else
                        {
                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) last known meter end value ({transaction.MeterEnd})Wh is greater than the value in the StopRequest ({stopTxRequest.MeterStop}Wh) - use the last known value)", false);
                        }

                        // Endet takes the station's timestamp, while EndetSelfMeassured records
                        // the local clock, converted with the local UTC offset.
                        transaction.Endet = stopTxRequest.Timestamp;
                        System.DateTimeOffset dateOffset = System.DateTime.Now;
                        transaction.EndetSelfMeassured = dateOffset;
                        #region update realtime data
                        task = "Update Transaction Info";
                        // Defaults to Charging, so that when no state is known (GetLastState below
                        // zero) the end values are still published.
                        StatusNotificationRequestStatus connectorStatus = StatusNotificationRequestStatus.Charging;

                        int state = channel.GetLastState(transaction.ConnectorId);
                        if (state >= 0)
                        {
                            try
                            {
                                // The stored int is taken as the enum's underlying value.
                                connectorStatus = (StatusNotificationRequestStatus)state;
                            }
                            catch
                            {

                            }
                        }
                        // Don't send values if connector shows Available indicating the charging station did already send Status notification 
                        // Available before the transaction stopped
                        if (connectorStatus != StatusNotificationRequestStatus.Available)
                        {
                            // The energy at the end is the reset-compensated value of the already
                            // offset MeterStop. The transferred energy goes both to the shared
                            // property and to the charge point bridge.
                            UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtEnd", transaction.ConnectorId), channel.GetResetCompensatedEnergy(transaction.ConnectorId, stopTxRequest.MeterStop), false);
                            UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyTransfered", transaction.ConnectorId), transaction.MeterTransfered, false);
                            SendDataToChargePointBridge(channel, transaction.ConnectorId, ChargeStationBridgeDataKeys.TransactionEnergyTransferred, transaction.MeterTransfered);
                        }
						// Only samples in Raw format are applied. They are always stored under the
						// Cable location with -1 as the last argument, whatever location the
						// sample carries.
						if(stopTxRequest.TransactionData != null)
						{
							foreach(var transactionData in stopTxRequest.TransactionData)
							{
								if(transactionData != null)
								{
									foreach(var sampledValue in transactionData.SampledValue)
									{
										if(sampledValue != null && sampledValue.Format == SampledValueFormat.Raw)
										{
											task = "UpdateMeassurementSp(" + sampledValue.Phase + ", " + sampledValue.Measurand + ", " + sampledValue.Value + ")";
											UpdateMeassurementSp(channel, transaction.ConnectorId, sampledValue.Phase, sampledValue.Measurand, sampledValue.Value, sampledValue.Unit, SampledValueLocation.Cable, -1);
										}
									}
								}
							}
						}
						#endregion

					}
                    catch (Exception e)
                    {
                        // Logs and carries on, so the history record below is still written when
                        // patching or the realtime updates failed.
                        PrintMessageToDebugSp(GetDebugHeader(chargePoint, transaction?.ConnectorId) + " (LogTransaction) Exception in LogTransaction() during task " + task + " (a):" + ExceptionHelper.GetaAllMessages(e), false, true);
                    }

                    // idInHistory may be -1 here, which means no stored database id.
                    OcppDBRecord historyRecord = new OcppDBRecord(channel.StationId,
                        channel.Name,
                        transaction.TransactionId,
                        transaction.IdTag,
                        transaction.User,
                        transaction.ConnectorId,
                        transaction.Started.HasValue ? transaction.Started.Value.LocalDateTime : DateTime.MinValue,
                        transaction.Endet.HasValue ? transaction.Endet.Value.LocalDateTime : DateTime.MinValue,
                        transaction.MeterStart,
                        transaction.MeterEnd,
                        transaction.MeterTransfered,
                        idInHistory);

                    task = "DbUpdateHistoryRecord";
                    // An existing row is updated only when an id is known. With -1 the update is
                    // not attempted, and when the update reports failure a new record is added.
                    if (idInHistory == -1 || !DbUpdateHistoryRecord(idInHistory, historyRecord))
                    {
                        task = "DbAddHistoryRecord";
                        DbAddHistoryRecord(historyRecord);
                    }

                    task = "SendDataToChargeHistoryBridge";
                    // The history bridge is notified once for the user (idTag, false) and once for
                    // the station (channel name, true).
                    SendDataToChargeHistoryBridge(transaction.IdTag, false);
                    SendDataToChargeHistoryBridge(channel.Name, true);

                    task = "UpdateTotalEnergy";
                    // Runs after the database write. The log line that follows reads
                    // GetTotalEnergy to show the new total.
                    UpdateTotalEnergy(channel, transaction);

                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) new (patched) total meter value is {channel.GetTotalEnergy(transaction.ConnectorId, true)/1000.0}kWh)", false);

                    try
                    {
                        // A transaction counts as valid only if both timestamps exist and are not
                        // DateTime.MinValue, and the id and all three meter values are zero or
                        // more.
                        isValid = transaction.Started.HasValue && transaction.Endet.HasValue
                            && transaction.Started.Value.DateTime != DateTime.MinValue
                            && transaction.Endet.Value.DateTime != DateTime.MinValue
                            && transaction.TransactionId >= 0
                            && transaction.MeterStart >= 0
                            && transaction.MeterEnd >= 0
                            && transaction.MeterTransfered >= 0;
                    }
                    catch (Exception e)
                    {
                        // If the check throws, the transaction is treated as valid so that its
                        // logging is not suppressed.
                        isValid = true;
                        PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " (LogTransaction) Exception checking valid TX: " + e.Message, false);
                    }
                }
                #endregion
                #region else create the transaction from scratch
                else
                {
                    // The station reported a transaction id this channel holds no data for, so the
                    // transaction is rebuilt from the request and the database.
                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (LogTransaction) - No transaction data found for transaction id (from request) {stopTxRequest.TransactionId}", false);

                    task = "Patch MeterStop";
                    // The offset is applied only to single-connector stations, where connector 1
                    // is the only candidate. Without transaction data the connector is otherwise
                    // unknown.
                    if (!channel.ExtendedSettingsToUse.IntegratedTotalEnergyMeter && channel.NumberOfConenctors == 1)
                    {
                        stopTxRequest.MeterStop += channel.GetTotalEnergy(1, true);
                    }

					task = "check TransactionAlreadyFinished";
					// A stop for an already finished transaction returns at once and skips
					// history, plots, mails and the DLM command. MeterStop may already have been
					// offset above.
					if (channel.TransactionAlreadyFinished(stopTxRequest.TransactionId))
                    {
                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, 0)} (LogTransaction) the transaction with ID {stopTxRequest.TransactionId} already was finished - maybe doublettes? (IdTag={stopTxRequest.IdTag} MeterEnd={stopTxRequest.MeterStop})", false);                        
                        return;
                    }
                    task = "MarkAsFinished";
                    // Marked finished before the record is built, so a repeat of the same stop is
                    // caught by the check above.
                    channel.MarkAsFinished(stopTxRequest.TransactionId);
					task = "Create Transaction";
					// PatchTransactionData never sets ConnectorId, so the rebuilt record keeps the
					// connector id given by the TransactionData constructor.
					transaction = new TransactionData();
                    transaction.TransactionId = stopTxRequest.TransactionId;
                    transaction.IdTag = stopTxRequest.IdTag;
                    if (stopTxRequest.IdTag != null)
                    {
                        // The user is looked up only when the request carries an idTag.
                        transaction.User = GetUser(transaction.IdTag);
                    }

                    long idInHistoryFromDB = 0;

                    // -1 is passed as the known history id because none is stored for a
                    // transaction that was not found.
                    TransactionData transactionFromDb = DB_GetUnfinishedTransaction(-1, channel.StationId, stopTxRequest.TransactionId, out idInHistoryFromDB);

                    // Unlike the branch above, the database data is applied here without comparing
                    // row ids, subject only to the checks inside PatchTransactionData.
                    PatchTransactionData(transaction, transactionFromDb);

                    // Taken straight from the request with no lower-value check, because there is
                    // no earlier meter end to compare with.
                    transaction.MeterEnd = stopTxRequest.MeterStop;
                    transaction.Endet = stopTxRequest.Timestamp;
                    System.DateTimeOffset dateOffset = System.DateTime.Now;
                    transaction.EndetSelfMeassured = dateOffset;

                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) - did not find corresponding transaction <{stopTxRequest.TransactionId}>. Created new trasaction data with id={transaction.IdTag} ({transaction.User}) started at {transaction.Started}", false, true);

                    // When an unfinished database row exists, it is updated by its own id, or a
                    // new record is added if the update fails. Otherwise a new record is added
                    // with history id 0.
                    if (transactionFromDb != null)
                    {
                        OcppDBRecord dbRecord = new OcppDBRecord(channel.StationId,
                            channel.Name,
                            transaction.TransactionId,
                            transaction.IdTag,
                            transaction.User,
                            transaction.ConnectorId,
                            transaction.Started.HasValue ? transaction.Started.Value.LocalDateTime : DateTime.MinValue,
                            transaction.Endet.HasValue ? transaction.Endet.Value.LocalDateTime : DateTime.MinValue,
                            transaction.MeterStart,
                            transaction.MeterEnd,
                            transaction.MeterTransfered,
                            idInHistoryFromDB);
                        
                       
                        task = "DbUpdateHistoryRecord";
                        if (idInHistoryFromDB == -1 || !DbUpdateHistoryRecord(idInHistoryFromDB, dbRecord))
                        {
                            task = "DbAddHistoryRecord";
                            DbAddHistoryRecord(dbRecord);
                        }
                    }
                    else
                    {
                        task = "DbAddHistoryRecord";
                        DbAddHistoryRecord(new OcppDBRecord(channel.StationId,
                            channel.Name,
                            transaction.TransactionId,
                            transaction.IdTag,
                            transaction.User,
                            transaction.ConnectorId,
                            transaction.Started.HasValue ? transaction.Started.Value.LocalDateTime : DateTime.MinValue,
                            transaction.Endet.HasValue ? transaction.Endet.Value.LocalDateTime : DateTime.MinValue,
                            transaction.MeterStart,
                            transaction.MeterEnd,
                            transaction.MeterTransfered,
                            0));
                    }
                    task = "UpdateTotalEnergy";
                    UpdateTotalEnergy(channel, transaction);

                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) new (patched) total meter value is {channel.GetTotalEnergy(transaction.ConnectorId, true)/1000.0}kWh", false);
                    

                }
                #endregion

                #endregion

                // After both branches, transaction is not null, because the only path without data
                // returned early.
                task = "SaveToHistoryFiles";
                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, transaction.ConnectorId)} (LogTransaction) Log session for idTag <{transaction.IdTag}> with {transaction.MeterTransfered/1000.0}kWh", false);
                // The history files are written when the valid-only filter is off, or when the
                // transaction passed the validity check.
                if ((!_Property_OnlyLogValidTransactions) || (isValid))
                {
                    // Skipped when no history logger exists.
                    _historyLogger?.SaveToHistoryFiles(GetHistoryHeader(), GetHistoryLine(transaction, channel.StationId), transaction, channel.StationId, GetDebugHeader(channel));
                }

                // These stay empty unless plots are generated, and the mail below then receives
                // empty strings.
                string statiomConsumptionPlot = "";
                string chargePowerPlot = "";

                if (_Property_GeneratePlots)
                {
                    // Only the path of the user's current-month plot is kept, for the mail. The
                    // month-of-year and year plots are generated and published, but their paths
                    // are discarded here.
                    GenerateConsumptionPlot_User(transaction.IdTag, false, OCPPComponent.ConsumptionPlotType.DaysOfMonth, out statiomConsumptionPlot);
                    GenerateConsumptionPlot_User(transaction.IdTag, false, OCPPComponent.ConsumptionPlotType.MonthsOfYear, out _);
                    GenerateConsumptionPlot_User(transaction.IdTag, false, OCPPComponent.ConsumptionPlotType.Years, out _);
                    GenerateConsumptionPlot_Station(channel.StationId, channel.Name, false, OCPPComponent.ConsumptionPlotType.DaysOfMonth);
                    GenerateConsumptionPlot_Station(channel.StationId, channel.Name, false, OCPPComponent.ConsumptionPlotType.MonthsOfYear);
                    GenerateConsumptionPlot_Station(channel.StationId, channel.Name, false, OCPPComponent.ConsumptionPlotType.Years);

                    // The charge power plot for the connector is published for HTTP and stored on
                    // the channel. It then goes to the bridge and to two shared properties, each
                    // skipped when the property lookup returns null.
                    if (GenerateChargePowerPlot(channel, transaction.ConnectorId, out chargePowerPlot, transaction.IdTag))
                    {
                        string chargePowerPlotHttp;
                        PublishImage(chargePowerPlot, out chargePowerPlotHttp);
                        channel.SetChargePowerPlot(transaction.ConnectorId, chargePowerPlot, chargePowerPlotHttp);
                        SendDataToChargePointBridge(channel, transaction.ConnectorId, ChargeStationBridgeDataKeys.ChargePowerPlot, chargePowerPlot);
                        SendDataToChargePointBridge(channel, transaction.ConnectorId, ChargeStationBridgeDataKeys.ChargePowerPlot_Http, chargePowerPlotHttp);

                        Sydefen.Component.Definitions.Communication.SharedProperty chargePowerPlotSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlot"));
                        // The first property gets the local plot. The next one gets the HTTP
                        // variant, requested with the extra true argument.
                        chargePowerPlotSp?.SendValue(channel.GetChargePowerPlot(ID, transaction.ConnectorId));

                        Sydefen.Component.Definitions.Communication.SharedProperty chargePowerPlotHttpSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlotHttp"));
                        chargePowerPlotHttpSp?.SendValue(channel.GetChargePowerPlot(ID, transaction.ConnectorId, true));
                    }
                }


                task = "SendMails";
                if (_Property_SendMailsConfiguration.SendToUsersAfterTxDone)
                {                    
                    // The mail receives the user's current-month plot through
                    // statiomConsumptionPlot together with the charge power plot. Both are empty
                    // when plots are disabled.
                    _mailer?.SendTransactionMailToUser(transaction, GetDebugHeader(channel), statiomConsumptionPlot, chargePowerPlot);
                }

                if (_Property_ActivateBackup)
                {
                    // Exceptions during backup are discarded. Each of the station, user and
                    // all-transactions CSV files is uploaded only if it exists, and each result is
                    // logged.
                    try
                    {
                        // upload files to server
                        List<string> historyFiles = new List<string>();
                        historyFiles.Add(ChargeStationHistoryLogger.GetHistoryFileName_Station(HistorySubfolder, channel.StationId, false));
                        historyFiles.Add(ChargeStationHistoryLogger.GetHistoryFileName_User(HistorySubfolder, transaction.User, transaction.IdTag));
                        historyFiles.Add(ChargeStationHistoryLogger.GetHistoryFileName_AllTransactions(HistorySubfolder, false));

                        foreach (string historyFile in historyFiles)
                        {
                            if (File.Exists(historyFile))
                            {
                                if (UploadData(historyFile, out _, "text/csv"))
                                {
                                    PrintMessageToDebugSp("(LogTransaction) Successfully uploaded history file " + historyFile, false);
                                }
                                else
                                {
                                    PrintMessageToDebugSp("(LogTransaction) Error uploadeding history file " + historyFile, false);
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                task = "ResetMeassurementValues";
                // Runs after history, plots and mail have been produced for this transaction.
                ResetMeassurementValues(channel, transaction.ConnectorId, false);
                task = "SendDataToDLM";
                // dlm data
                if (channel.DlmData.ContainsKey(transaction.ConnectorId))
                {
                    // The transaction is attached as the parameter of the stop command. The object
                    // returned by Copy() is sent, not the stored DLMStationData instance.
                    DLMStationData dlmStationData = channel.DlmData[transaction.ConnectorId];
                    if(dlmStationData != null)
                    {

                        dlmStationData.Command = DLMStationData.DlmDataCommand.StateMachineTransactionStop;
                        dlmStationData.Parameter = transaction;
                        // Send the DLM data directly to the specific DLM observer instead of broadcasting it.
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDlm", transaction.ConnectorId)), dlmStationData.Copy(), true);
                    }
                }
                else
                {
                    // Connectors without DLM data get only a log entry, and no stop command is
                    // sent.
                    PrintMessageToDebugSp($"{GetDebugHeader(channel, transaction.ConnectorId)} (LogTransaction) - channel does not contains dlm data for connector id {transaction.ConnectorId}", false);
                }
            }
            catch (Exception ee)
            {
                // Reports the step named in task, so the log shows which stage of LogTransaction
                // failed.
                PrintMessageToDebugSp("(LogTransaction) Exception in LogTransaction() performing task " + task + ": " + ExceptionHelper.GetaAllMessages(ee), false);
            }

        }

        /// <summary>
        /// Copies MeterStart, Started, IdTag and User from the database record, and the database
        /// values win. This happens only when the connector matches (or the in-memory connector is
        /// -1) and the transaction ids match. ConnectorId, MeterEnd, Endet and MeterTransfered are
        /// never touched, and a null on either side makes the call a no-op.
        /// </summary>
        private void PatchTransactionData(TransactionData transaction, TransactionData transactionFromDb)
        {
            if ((transactionFromDb != null) && (transaction != null))
            {
                if (transaction.ConnectorId == -1 || transaction.ConnectorId.Equals(transactionFromDb.ConnectorId))
                {
                    if (transaction.TransactionId.Equals(transactionFromDb.TransactionId))
                    {
                        if (!transaction.MeterStart.Equals(transactionFromDb.MeterStart))
                        {
                            PrintMessageToDebugSp($"(LogTransaction) Patch Transaction data for transaction {transaction.TransactionId}: MeterStart {transaction.MeterStart} -> {transactionFromDb.MeterStart}", false);
                            transaction.MeterStart = transactionFromDb.MeterStart;
                        }
                        bool patchStarted = false;
                        // Started is patched when both values exist and differ as instants, or
                        // when only the database has a value. A database value of null never
                        // clears an existing start time.
                        if (transaction.Started != null && transactionFromDb.Started != null)
                        {
                            System.DateTimeOffset started = transaction.Started.Value;
                            started = started.ToLocalTime();
                            patchStarted = !started.Equals(transactionFromDb.Started.Value.ToLocalTime());
                        }
                        if (transaction.Started == null && transactionFromDb.Started != null)
                        {
                            patchStarted = true;
                        }
                        if (patchStarted)
                        {
                            PrintMessageToDebugSp($"(LogTransaction) Patch Transaction data for transaction {transaction.TransactionId}: Started {transaction.Started} -> {transactionFromDb.Started}", false);
                            transaction.Started = transactionFromDb.Started;
                        }
                       
                        // string.Equals treats two nulls as equal, but a null IdTag or User from
                        // the database does replace a non-null in-memory value.
                        if (!string.Equals(transaction.IdTag, transactionFromDb.IdTag))
                        {
                            PrintMessageToDebugSp($"(LogTransaction) Patch Transaction data for transaction {transaction.TransactionId}: IdTag {transaction.IdTag} -> {transactionFromDb.IdTag}", false);
                            transaction.IdTag = transactionFromDb.IdTag;
                        }

                        if (!string.Equals(transaction.User, transactionFromDb.User))
                        {
                            PrintMessageToDebugSp($"(LogTransaction) Patch Transaction data for transaction {transaction.TransactionId}: User {transaction.User} -> {transactionFromDb.User}", false);
                            transaction.User = transactionFromDb.User;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// true as the second argument asks GenerateConsumptionPlot for a station plot. The result
        /// is published and stored in StationPlots under stationId, and the bridge is told by
        /// station name. Exceptions are only logged.
        /// </summary>
        private void GenerateConsumptionPlot_Station(string stationId, string stationName, bool last, ConsumptionPlotType type, bool sendToBridge = true)
        {
            try
            {
                string consumptionPlot;
                if (GenerateConsumptionPlot(stationId, true, last, type, out consumptionPlot))
                {
                    string httpUrl;
                    PublishImage(consumptionPlot, out httpUrl);
                    SetConsumptionPlotInfo(stationId, StationPlots, last, type, new ConsumptionPlotInfo
                    {
                        LocalFilename = consumptionPlot,
                        HttpUrl = httpUrl
                    });
                    if (sendToBridge)
                    {
                        SendDataToChargeHistoryBridge_ConsumptionPlots(stationName, true);
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp($"(Plots) GenerateConsumptionPlot_Station({stationId}, {last}, {type}) Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// userPlot is set to an empty string first, so the out value is defined even when
        /// generation throws. User plots are stored in UserPlots under the idTag and sent to the
        /// bridge by idTag.
        /// </summary>
        private void GenerateConsumptionPlot_User(string idTag, bool last, ConsumptionPlotType type, out string userPlot, bool sendToBridge = true)
        {
            userPlot = "";
            try
            {                
                if (GenerateConsumptionPlot(idTag, false, last, type, out userPlot))
                {                    
                    string httpUrl;
                    PublishImage(userPlot, out httpUrl);
                    SetConsumptionPlotInfo(idTag, UserPlots, last, type, new ConsumptionPlotInfo
                    {
                        LocalFilename = userPlot,
                        HttpUrl = httpUrl
                    });
                    if (sendToBridge)
                    {
                        SendDataToChargeHistoryBridge_ConsumptionPlots(idTag, false);
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp($"(Plots) GenerateConsumptionPlot_User({idTag}, {last}, {type}) Exception: " + e.Message, false);
            }
        }

        /// <summary>
        /// Creates an empty ConsumptionPlots entry on the first use of an id. DaysOfMonth fills
        /// CurrentMonth or LastMonth and MonthsOfYear fills CurrentYear or LastYear. Years always
        /// fills Years and ignores last, while any other type leaves the new entry empty.
        /// </summary>
        private void SetConsumptionPlotInfo(string id, Dictionary<string, ConsumptionPlots> plotList, bool last, ConsumptionPlotType type, ConsumptionPlotInfo consumptionPlotInfo)
        {
            if (!plotList.ContainsKey(id))
            {
                plotList.Add(id, new ConsumptionPlots());
            }
            switch (type)
            {
                case ConsumptionPlotType.DaysOfMonth:
                    {
                        if (!last)
                        {
                            plotList[id].CurrentMonth = consumptionPlotInfo;
                        }
                        else
                        {
                            plotList[id].LastMonth = consumptionPlotInfo;
                        }
                    }
                    break;
                case ConsumptionPlotType.MonthsOfYear:
                    {
                        if (!last)
                        {
                            plotList[id].CurrentYear = consumptionPlotInfo;
                        }
                        else
                        {
                            plotList[id].LastYear = consumptionPlotInfo;
                        }
                    }
                    break;
                case ConsumptionPlotType.Years:
                    {
                        plotList[id].Years = consumptionPlotInfo;
                    }
                    break;
            }
        }

        #endregion

        #endregion

		#endregion
	}
}
