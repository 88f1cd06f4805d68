/*
 * Processes OCPP StartTransaction and Authorize requests from a charge point, and keeps the
 * per-connector energy display values current during a session. Both handlers run
 * CheckAuthorization locally, then decide whether to forward the raw message to the backend,
 * answer the charge point themselves, or both. The decision uses the channel's LocalAuthorization,
 * BackendConnected and BackendTemporarryOverrideLocalAuthorization flags. On a confirmed start,
 * the transaction is stored on the channel, persisted, pushed to the DLM and bridge consumers, and
 * checked against calendar restrictions. UpdateEnergyMeterValuesDuringSession works out session
 * and total energy and publishes them only on larger changes or when forced.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters.Binary;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.Common;
using System.Runtime.InteropServices.WindowsRuntime;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent
	{
		/// <summary>
		/// Resets the connector's live values, authorizes the idTag locally and records the
		/// transaction on success. It then forwards or buffers the raw message for the backend
		/// unless blocked, and confirms to the charge point itself when sendAuthCheck is set.
		/// </summary>
		private void HandleRequestStartTransaction(
			StartTransactionRequest request,
			OCPPChannel channel,
			ComponentUtils.OCPP.ChargePoint chargePoint,
			string originalMessage
		)
		{
			// Receives the failure text from ConfirmStartTransaction for the log.
			string error = null;
			try
			{
				// chargePoint is checked first because the later messages build their header from
				// it.
				if (chargePoint == null)
				{
					PrintMessageToDebugSp($" (HandleRequest) HandleRequestStartTransaction() error - chargePoint is null.", true);
					return;
				}

				if (channel == null)
				{
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) HandleRequestStartTransaction() error - channel is null.", true);
					return;
				}

				if (request == null)
				{
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) HandleRequestStartTransaction() error - request is null.", true);
					return;
				}

				// Every live measurement of the previous session is cleared before a new session
				// starts, so consumers see zero power, current and EV state flags instead of stale
				// readings.
				channel.ResetChargePowerData(request.ConnectorId);

                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.Charging_PowerReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase1_PowerReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase2_PowerReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase3_PowerReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase1_CurrentReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase2_CurrentReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.ChargingPhase3_CurrentReal}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.EvChargingInhibited}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.EvReadyToCharge}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.EvPluggedIn}", null, 0d);
                channel.ValueChanged($"lmv_{ChargeStationBridgeDataKeys.EvCharging}", null, 0d);

				// The override stays true for the rest of this call, so the blocking check below
				// still sees it. A background task clears it about ten seconds later.
				if (channel.BackendTemporarryOverrideLocalAuthorization == true)
				{
					Task.Factory.StartNew(() =>
					{
						Thread.Sleep(10000);
						channel.BackendTemporarryOverrideLocalAuthorization = false;
					});
				}

                // A null BackendConnected counts as disconnected here. For example,
                // LocalAuthorization false with BackendConnected null still makes the component
                // answer the charge point itself.
                bool sendAuthCheck = channel.LocalAuthorization || (channel.BackendConnected != true);
				bool blockTransaction = false;
				// Check if message is authorized
				if (CheckAuthorization(
					channel,
					chargePoint.Serial,
					request.IdTag,
					out long transactionId,
					out IdTagInfoStatus authStatus,
					out DateTime authExpire,
					false,
					true,
					true,
					request.ConnectorId,
					request.MeterStart,
					request.Timestamp,
					DateTime.Now
				))
				{
					// On success, transactionId, authStatus and authExpire come from
					// CheckAuthorization's out parameters. The connector, meter start and both
					// timestamps are passed into that call.
					PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Local CheckAuthorization({request.IdTag}) succeded -> set current transaction.");
					// If the backend would normally decide, or the temporary override is active,
					// this transaction is kept from the backend. Its Tx messages on the connector
					// are blocked, and the component must confirm the start itself.
					if ((!channel.LocalAuthorization) || (channel.BackendTemporarryOverrideLocalAuthorization ?? false))
					{
						blockTransaction = true;
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Overrule backend and block all messages for this transaction ({transactionId})");
						channel.BlockTxMessages(request.ConnectorId, true);
						sendAuthCheck = true;
					}
					// The patched value replaces MeterStart on the request object, so the stored
					// transaction, the energy update and the confirmation all use it. The
					// forwarded originalMessage string is not changed.
					request.MeterStart = PatchMeterStart(channel, request.ConnectorId, request.MeterStart);

					SetCurrentTransaction(
						channel,
						request.ConnectorId,
						transactionId,
						request.IdTag,
						GetUser(request.IdTag),
						"HandleRequestStartTransaction()",
						request.MeterStart,
						request.Timestamp,
						DateTime.Now
					);

					// Persists the current-transaction runtime values right after the channel's
					// transaction table changed.
					RuntimeValuesStore($"CurrentTransactions");
					// force=true with a current meter of 0 publishes the start values at once,
					// bypassing the 100-unit change threshold.
					UpdateEnergyMeterValuesDuringSession(channel, request.ConnectorId, request.MeterStart, 0d, true);
				}
				else
				{
					// A failed local check unblocks the connector's Tx messages, so later messages
					// of this session can reach the backend.
					channel.BlockTxMessages(request.ConnectorId, false);

					if (sendAuthCheck)
					{
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Local CheckAuthorization({request.IdTag}) failed - do not set current transaction.");
					}
				}

				if (blockTransaction == false)
                {
					// The raw message is forwarded, and when the backend is not connected it is
					// also buffered for later delivery.
					_ocpp.Backend_ForwardRequest(chargePoint, originalMessage, false);
					if (chargePoint.channel.BackendConnected != true)
					{
						chargePoint.channel.AddStartStopTransactionToBackendBuffer(originalMessage);
					}
				}

				// Finally return authorization
				if (sendAuthCheck)
				{
					// Maps the local transactionId to a backend id of -1 and remembers the idTag.
					// This happens before confirming, so responses that arrive later can be
					// matched.
					channel.SetTransactionIdBackendMapping(request.ConnectorId, transactionId, -1);
					channel.SetLastIdTag(request.ConnectorId, request.IdTag);
					// Clears the idTag remembered from a remote start, so it is not applied to
					// another transaction.
					channel.LastRemoteStartTransactionIdTag = "";

					if (_ocpp.ConfirmStartTransaction(
						chargePoint,
						request,
						transactionId,
						authStatus,
						out error
					))
					{
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) StartTransaction confirmed. TransactionId={transactionId} status={authStatus}", false, true);
						// The transaction data is read back from the channel, because only
						// SetCurrentTransaction fills it. It may be null when the local check
						// failed and no transaction was set in this call.
						TransactionData td = channel.GetTransactionDataByConnector(request.ConnectorId);
						if (td != null)
						{
							PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Transaction found - store to DB and send to DLM.", false, true);
							StoreTransactionInDb(td, channel);
							SendInitialDlmData(td, channel);
						}
						else
						{
							PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Transaction not found (not set after successfull CheckAuthorization()).", false);
						}

						// Init transaction sps.
						InitiateTransactionSps(channel, request.ConnectorId, request.MeterStart, transactionId);
						// The bridge's transferred energy is reset to 0 for the new session.
						SendDataToChargePointBridge(channel, request.ConnectorId, ChargeStationBridgeDataKeys.CurrentEnergy_Transfered_Wh, 0);

						SendDataToChargeHistoryBridge(request.IdTag, false);
						SendDataToChargeHistoryBridge(channel.Name, true);

						// If the calendars do not allow charging now, the connector is marked
						// disabled by calendar and its maximum current is ramped to 0. Otherwise
						// the flag is cleared, so a restriction left from earlier does not stay in
						// force.
						if (CheckAllowedByCalendars(channel, request.IdTag, out string calanderRestriction) == false)
						{
							PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Charging is currently not allowed by calender definition - disable charging until the next appointment. ({calanderRestriction})", false, true);
							channel.SetDisabledByCalendar(request.ConnectorId, true);
							SetMaxCurrent_CheckRamp(channel, request.ConnectorId, GetConnection(channel), 0.0d, "HandleRequestStartTransaction() disable by calendar", out string rampError, true, false, false, true);
						}
						else
						{
							PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) CheckAllowedByCalendars() -> OK {calanderRestriction}", false, true);
							channel.SetDisabledByCalendar(request.ConnectorId, false);
						}

                    }
					else
					{
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, request.ConnectorId)} (HandleRequest) Error sending StartTransaction confirmation: {error}", false, true);
					}
				}

				// Store buffered start / stop transaction messages as runtime value
				lock (chargePoint.channel.BufferedStartStopTransactions)
				{
					try
					{
						if (chargePoint.channel.BufferedStartStopTransactions.Count > 0)
						{
							SetRTValue($"BufferedStartStopTransactionMessages_{chargePoint.channel.Name}", chargePoint.channel.BufferedStartStopTransactions);
						}
					}
					catch { }
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and not rethrown, so a failure before the confirmation
				// leaves the charge point without a locally sent answer.
				PrintMessageToDebugSp($"(HandleRequest) Exception in HandleRequestStartTransaction(): {ExceptionHelper.GetaAllMessages(ex)}");
			}
		}

        /// <summary>
        /// Logs the call with its caller tag and hands every value on to the channel, which owns
        /// the transaction data.
        /// </summary>
        private void SetCurrentTransaction(OCPPChannel channel, int connectorId, long transactionId, string idTag, string user, string caller, int meterStart = 0, DateTimeOffset? started = null, DateTimeOffset? startedSelfMeassured = null)
        {
            PrintMessageToDebugSp($"{GetDebugHeader(channel)} SetCurrentTransaction({channel.Name}, {connectorId}, {transactionId}, {idTag}, {user}, {meterStart})");
            channel.SetCurrentTransaction(connectorId, transactionId, idTag, user, meterStart, started, startedSelfMeassured);
        }
        /// <summary>
        /// Updates energy packete (totalEnergy, transfered energy, charging power)
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="connectorId"></param>
        /// <param name="meterStart">meterStart from evse</param>
        /// <param name="meterCurrent">meterValue from evse</param>
        /// <param name="force"></param>
        /// <returns>Actual meter Value for display per connector (sydefen specific, not for backend communication).</returns>
        private int UpdateEnergyMeterValuesDuringSession(OCPPChannel channel, int connectorId, int meterStart, double meterCurrent, bool force = false)
        {
            double meterValueFromEarlierTransactions = channel.GetTotalEnergy(connectorId, false);
            double totalMeterValueCurrentConnector, transferedEnergyCurrentSession;
            // With an integrated meter, readings are cumulative and compensated for meter resets,
            // and session energy is the difference. For example, compensated current 15200 minus
            // compensated start 15000 gives 200. Otherwise meterCurrent is taken as the session
            // energy itself: earlier 10000 plus current 2500 gives a total of 12500.
            if (channel.ExtendedSettingsToUse.IntegratedTotalEnergyMeter)
            {
                totalMeterValueCurrentConnector = channel.GetResetCompensatedEnergy(connectorId, meterCurrent);
                transferedEnergyCurrentSession = totalMeterValueCurrentConnector - channel.GetResetCompensatedEnergy(connectorId, meterStart);
            }
            else
            {
                transferedEnergyCurrentSession = meterCurrent;
                totalMeterValueCurrentConnector = meterValueFromEarlierTransactions + transferedEnergyCurrentSession;// reset compensation not supported
            }

            // Truncated to a whole number, so 12500.7 shows as 12500.
            double uiMeterValue = (int)totalMeterValueCurrentConnector;

            // Publishing happens only when forced or when the display value moved by more than
            // 100. For example, last 12450 against new 12500 is a change of 50, so nothing is
            // sent.
            if (force || (Math.Abs(channel.LastMeterValue - uiMeterValue) > 100))
            {
				channel.LastMeterValue = uiMeterValue;

				UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, $"TransactionEnergyAtEnd", connectorId), totalMeterValueCurrentConnector);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, $"TransactionEnergyTransfered", connectorId), transferedEnergyCurrentSession);
                SendDataToChargePointBridge(channel, connectorId, ChargeStationBridgeDataKeys.CurrentEnergy_Transfered_Wh, transferedEnergyCurrentSession);
                // Expects a current transaction on the connector, since its IdTag and
                // TransactionId are read without a null check.
                SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(channel.GetTransactionDataByConnector(connectorId).IdTag, channel.Name, channel.GetTransactionDataByConnector(connectorId).TransactionId, transferedEnergyCurrentSession);

                // Session energy is floored before it is added, so totals only ever show whole
                // units.
                double chargePointTotalMeterValue = meterValueFromEarlierTransactions + Math.Floor(transferedEnergyCurrentSession);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, $"TotalEnergyMeter", connectorId), chargePointTotalMeterValue);
                SendDataToChargePointBridge(channel, connectorId, ChargeStationBridgeDataKeys.CurrentEnergy_ChargePointTotal_Wh, chargePointTotalMeterValue);

                // The same total, but built on GetTotalEnergy with the "real" flag set, which is
                // published under the separate Real keys.
                double realChargePointTotalMeterValue = channel.GetTotalEnergy(connectorId, true) + Math.Floor(transferedEnergyCurrentSession);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, $"TotalEnergyMeterReal", connectorId), realChargePointTotalMeterValue);
                SendDataToChargePointBridge(channel, connectorId, ChargeStationBridgeDataKeys.CurrentEnergy_ChargePointTotalReal_Wh, realChargePointTotalMeterValue);

                PrintMessageToDebugSp($"{GetDebugHeader(channel)} UpdateEnergyMeterValuesDuringSession() - total={chargePointTotalMeterValue} / totalReal={realChargePointTotalMeterValue} / txStarT={meterStart} / txCurrent={meterCurrent} / txSession={transferedEnergyCurrentSession} / totalAtSessionStartResetCompensated={meterValueFromEarlierTransactions} / currentMeterResetCompensated={totalMeterValueCurrentConnector}", false, true, 3);
            }

            // The truncated total is returned even when the threshold suppressed publishing.
            return (int)uiMeterValue;
        }
        /// <summary>
        /// Authorizes the idTag locally. For a single-connector station it preloads that
        /// connector's DLM data, then forwards the raw message unless blocked and answers the
        /// charge point when required.
        /// </summary>
        private void HandleRequestAuthorize(AuthorizeRequest request, OCPPChannel channel, ComponentUtils.OCPP.ChargePoint chargePoint, string originalMessage)
		{
			string error = null;
			try
			{
				// Unlike the StartTransaction handler, this uses == false, so a null
				// BackendConnected does not cause a local answer here.
				bool sendAuthCheck = channel.LocalAuthorization || (channel.BackendConnected == false);

				// Check if message is authorized
				bool checkAuth1 = CheckAuthorization(
					channel,
					chargePoint.Serial,
					request.IdTag,
					out long transactionId,
					out IdTagInfoStatus authStatus,
					out DateTime authExpire,
					false,
					true,
					false
				);
				// The blocking rule matches StartTransaction, but no Tx messages are blocked on
				// the channel here.
				bool blockTransaction = false;
				if (checkAuth1)
				{
					if ((!channel.LocalAuthorization) || (channel.BackendTemporarryOverrideLocalAuthorization ?? false))
					{
						blockTransaction = true;
					}

					// Only with exactly one connector can the authorization be tied to a
					// connector, so connector 1's DLM data is prepared for the coming session.
					if (channel.NumberOfConenctors == 1)
					{
						int connectorId = 1;
						if (channel.DlmData.ContainsKey(connectorId))
						{
							DLMStationData data = channel.DlmData[connectorId];
							if (data != null)
							{
								data.Command = DLMStationData.DlmDataCommand.OcppRemoteStartStop;
								data.Parameter = request.IdTag;
								data.CurrentPhase1 = data.CurrentPhase2 = data.CurrentPhase3 = 0d;
								data.TransferedEnergySession = 0;
								// The long transactionId is cast to int, so values beyond the int
								// range do not keep their value.
								data.TransactionId = (int)transactionId;

								// A copy is written to the shared property, so later changes to
								// the channel's DLM object do not alter the published value.
								SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDlm", connectorId)), data.Copy());
							}
						}
						else
						{
							PrintMessageToDebugSp($"{GetDebugHeader(channel)} (HandleRequest) HandleRequestAuthorize() - channel does not contains dlm data for connector id {connectorId}");
						}
					}
				}

				// Unlike StartTransaction, nothing is buffered here when the backend is offline.
				if (blockTransaction == false)
                {
					_ocpp.Backend_ForwardRequest(chargePoint, originalMessage, false);
				}

				// Finally return authorization
				if (sendAuthCheck || blockTransaction)
				{
					// A blocked transaction is also answered locally, so the charge point gets a
					// reply even though the backend never sees the request. authStatus is sent
					// even when the local check failed.
					if (_ocpp.Authorise(
						chargePoint,
						request,
						authStatus,
						out error
					))
					{
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) AuthorizeRequest confirmed. TransactionId={transactionId} status={authStatus}", false, true);
					}
					else
					{
						PrintMessageToDebugSp($"{GetDebugHeader(chargePoint)} (HandleRequest) Error sending AuthorizeRequest confirmation: {error}", false, true);
					}
				}

			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, like in the StartTransaction handler.
				PrintMessageToDebugSp($"(HandleRequest) Exception in HandleRequestAuthorize(): {ExceptionHelper.GetaAllMessages(ex)}");
			}
		}
	}
}
