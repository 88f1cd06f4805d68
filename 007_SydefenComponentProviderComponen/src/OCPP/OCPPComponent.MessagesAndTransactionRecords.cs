using Sydefen.Component.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.Utils.Database.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement;
using Sydefen.Utils;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// Komponente zur Kommunikation mit OCPP Ladesäulen gemeinsam mit "Eisbär ChargePointBridge" Komponente
    /// </summary>
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// OnMessage Event (Achtung Ereignis ist nicht im Mainthread der Ladesäulenkommunikation kann daher unter umständen zu Komplikationen führen)
        /// </summary>
        /// <param name="Args">received message with its connection and action</param>
        private void _occp_OnMessage(MessageReceivedEventArgs Args)
        {
            if(Args.connection != null && !string.IsNullOrEmpty(Args.connection.Serial) && Args.action != null)
            {
                // All handling runs on a thread-pool task, so messages from one station can be
                // processed concurrently and in any order. Shared maps are guarded by locks.
                Task.Factory.StartNew(() =>
                {
                    Sydefen.Definitions.OCPP.OCPPChannel channel = null;

                    lock (_mapSerialToChannel)
                    {
                        // A failed lookup leaves channel null, and the connection is then closed
                        // below.
                        try { if (_mapSerialToChannel.ContainsKey(Args.connection.Serial)) channel = _mapSerialToChannel[Args.connection.Serial]; } catch { }
                    }

                    if (channel != null)
                    {
                        // A station that is disabled in the project, or switched off, is ignored
                        // silently and stays connected. Only stations with an unknown serial are
                        // disconnected.
                        if (!channel.UseInProject || !channel.StationOnOff) return;

                        try
                        {
                            // Dispatch matches the exact runtime type, so a subclass of one of
                            // these messages matches none of the branches and is ignored.
                            if (Args.action.GetType() == typeof(BootNotificationRequest)) HandleRequestBootNotification((Args.action as BootNotificationRequest), channel, Args.connection);
                            else if (Args.action.GetType() == typeof(StatusNotificationRequest)) HandleRequestStatusNotification((Args.action as StatusNotificationRequest), Args.connection);
                            else if (Args.action.GetType() == typeof(AuthorizeRequest)) HandleRequestAuthorize((Args.action as AuthorizeRequest), channel, Args.connection, Args.Message);
                            else if (Args.action.GetType() == typeof(StartTransactionRequest)) HandleRequestStartTransaction((Args.action as StartTransactionRequest), channel, Args.connection, Args.Message);
                            else if (Args.action.GetType() == typeof(StopTransactionRequest)) HandleRequestStopTransaction((Args.action as StopTransactionRequest), channel, Args.connection, Args.Message);
                            else if (Args.action.GetType() == typeof(MeterValuesRequest)) HandleRequestMeterValues((Args.action as MeterValuesRequest), channel, Args.connection, Args.Message);
                            else if (Args.action.GetType() == typeof(FirmwareStatusNotificationRequest)) HandleRequestFirmwareStatusNotification((Args.action as FirmwareStatusNotificationRequest), channel);

                            //Responses
                            else if (Args.action.GetType() == typeof(HeartbeatResponse)) SetSp(SharedProperties.GetSharedPropertyByInternalName(Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixHeartbeat")), true, true, true);
                            else if (Args.action.GetType() == typeof(StartTransactionResponse))
                            {
                                StartTransactionResponse start_transaction = Args.action as StartTransactionResponse;
                                // The pending start data is found by the id of the request this
                                // response answers. A response with no pending entry is only
                                // logged.
                                Definitions.OCPP.StartTransactionData data = channel.GetStartTransactionData(start_transaction.MessageId);
                                if(data != null)
                                {
                                    // A rejected or otherwise non-accepted start creates no
                                    // transaction and sends no reply-side updates.
                                    if (start_transaction.IdTagInfo.Status == IdTagInfoStatus.Accepted)
                                    {
                                        // Replaces the meter start the station reported in its
                                        // StartTransaction request. This must run before
                                        // SetCurrentTransaction, because the transaction record,
                                        // the shared properties and the energy-meter update below
                                        // all take the patched value.
                                        data.MeterValueStart = PatchMeterStart(channel, data.ConnectorId, data.MeterValueStart);
                                        SetCurrentTransaction(channel, data.ConnectorId, start_transaction.TransactionId, data.IdTag, GetUser(data.IdTag), "_occp_OnMessage(StartTransactionResponse)", data.MeterValueStart, start_transaction.ResponseTimestamp, DateTime.Now);
                                        RuntimeValuesStore("CurrentTransactions");
                                        // Reads the transaction back from the channel after
                                        // SetCurrentTransaction has registered it. If it is not
                                        // found, the result is null; StoreTransactionInDb and
                                        // SendInitialDlmData both skip null, while the two calls
                                        // after them still run.
                                        Definitions.OCPP.TransactionData transactionData =  channel.GetTransactionDataByTransactionId(start_transaction.TransactionId);

                                        StoreTransactionInDb(transactionData, channel);
                                        SendInitialDlmData(transactionData, channel);
                                        InitiateTransactionSps(channel, data.ConnectorId, data.MeterValueStart, start_transaction.TransactionId);
                                        UpdateEnergyMeterValuesDuringSession(channel, data.ConnectorId, data.MeterValueStart, 0, true);
                                    }
                                }
                                else PrintMessageToDebugSp("(HandleRequest) Error - transaction data not found in the _occp_OnMessage(StartTransactionResponse): ", false, false);
                            }
                            else if (Args.action.GetType() == typeof(DataTransferRequest))
                            {
                                DataTransferRequest dtRequest = Args.action as DataTransferRequest;
                                SetSp(SharedProperties.GetSharedPropertyByInternalName(Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDataTransferRequest")), dtRequest.Data, true, true);
                            }

                        }
                        catch(Exception e) { PrintMessageToDebugSp("(HandleRequest) Exception in the _occp_OnMessage(): " + Utils.ExceptionHelper.GetaAllMessages(e), false, false); }
                    }
                    else
                    {
                        PrintMessageToDebugSp("(HandleRequest) OnMessage() - No station defined with station id " + Args.connection.Serial + " (try to disconnect)", false, false);
                        // Messages from unconfigured serials end the connection rather than being
                        // dropped, so an unknown station cannot keep a session open.
                        Args.connection.CloseConection();
                    }
                });         
            }
        }

        /// <summary>
        /// Recorrects the charge station reported meter startvalue according to the setting on the station
        /// </summary>
        /// <param name="channel">Station the start meter value is to be corrected</param>
        /// <param name="connectorId">connectur id which transaction is to correct the meter start value</param>
        /// <param name="meterStart">start value received from the station</param>
        /// <returns>corrected start value</returns>
        private int PatchMeterStart(Definitions.OCPP.OCPPChannel channel, int connectorId, int meterStart)
        {
            // Without an integrated total-energy meter, the station's own meter start is thrown
            // away and the component's running total for this connector is used. With an
            // integrated meter, the station's value is kept and stored as the new running total.
            // Either way, the returned value and the stored total agree afterwards.
            if (!channel.ExtendedSettingsToUse.IntegratedTotalEnergyMeter) meterStart = channel.GetTotalEnergy(connectorId, true);
            else channel.SetTotalEnergy(connectorId, meterStart);
            PrintMessageToDebugSp(string.Format("{0} Transaction started - (patched) total meter value is {1}Wh)", GetDebugHeader(channel), meterStart), false, true);
            return meterStart;
        }

        /// <summary>
        /// Initializes the sps on the charge station object with the data, that can be calculetd as soon the transaction gots succesfull started on the station
        /// </summary>
        /// <param name="channel">station which sps are to initialize</param>
        /// <param name="connectorId">the transactions connector id</param>
        /// <param name="meterStart">The stations meter start value</param>
        /// <param name="transactionId">the transactions id</param>
        private void InitiateTransactionSps(Definitions.OCPP.OCPPChannel channel, int connectorId, double meterStart, long transactionId)
        {
            try
            {
                // The start value is passed through the reset compensation, so the energy-at-start
                // property stays comparable to the compensated values written during the session.
                double reset_compensated_total_energy = channel.GetResetCompensatedEnergy(connectorId, meterStart);

                //set the transaction id of this transaction
                UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionId", connectorId), transactionId);

                //update sp with the current meter value
                UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtStart", connectorId), reset_compensated_total_energy);
                // At start, energy at end equals energy at start and the transferred energy is 0.
                // A session that receives no meter values therefore shows zero consumption, not a
                // stale value.
                UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtEnd", connectorId), reset_compensated_total_energy, true);
                UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyTransfered", connectorId), 0, true);
            }
            catch (Exception e) { PrintMessageToDebugSp(GetDebugHeader(channel) + " Exception in UpdateTransactionSps(): " + Utils.ExceptionHelper.GetaAllMessages(e), false, false); }
        }

        /// <summary>
        /// Resets sps of the charge station which only (shortterm) need to be valid during (and after) a charging session
        /// </summary>
        /// <param name="channel">station which sps are to reset</param>
        /// <param name="connectorId">connector id of the transaction to be reset</param>
        private void ResetTransactionSps(Sydefen.Definitions.OCPP.OCPPChannel channel, int connectorId)
        {
            //update sp with the current meter value
            UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtStart", connectorId), null, true);
            UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtEnd", connectorId), null, true);
            UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyTransfered", connectorId), null, true);
            // The DLM overwrite permission is cleared before the transaction id property. Anything
            // reacting to the id being cleared then no longer sees that permission for this
            // connector.
            SendDataToChargePointBridge(channel, connectorId, Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.AllowDLMOverwriteControlValues , null);
            UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionId", connectorId), null, true);
        }

        /// <summary>
        /// Sends the initial dlm data of a started transaction to the dlm sp of the connector
        /// </summary>
        /// <param name="transaction">started transaction</param>
        /// <param name="channel">station to where the transaction belongs</param>
        private void SendInitialDlmData(Definitions.OCPP.TransactionData transaction, Sydefen.Definitions.OCPP.OCPPChannel channel)
        {
            //update dlm with start_transaction
            if (transaction != null)
            {
                if (channel.DlmData.ContainsKey(transaction.ConnectorId))
                {
                    Definitions.Common.DLMStationData dlm = channel.DlmData[transaction.ConnectorId];
                    if (dlm != null)
                    {
                        dlm.Command = Definitions.Common.DLMStationData.DlmDataCommand.TransactionStart;
                        dlm.Parameter = transaction;
                        // The phase currents and session energy are zeroed so that load management
                        // does not see values left over from the previous session on this
                        // connector.
                        dlm.CurrentPhase2 = dlm.CurrentPhase1 = dlm.CurrentPhase3 = 0;
                        dlm.TransferedEnergySession = 0;
                        dlm.TransactionId = (int)transaction.TransactionId;
                        // A copy is sent, so later changes to the channel's DLM object do not
                        // alter the value already handed to the shared property.
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDlm", transaction.ConnectorId)), dlm.Copy(), true, false);
                    }
                }
                else PrintMessageToDebugSp(string.Format("{0} SendInitialDlmData() - channel does not contains dlm data for connector id {1}", GetDebugHeader(channel), transaction.ConnectorId), false, false);
            }
        }

        /// <summary>
        /// Storing transaction data in the data base
        /// </summary>
        /// <param name="transaction">transaction data object</param>
        /// <param name="station">station to where the transaction belongs</param>
        private void StoreTransactionInDb(Definitions.OCPP.TransactionData transaction, Sydefen.Definitions.OCPP.OCPPChannel station)
        {
            if(transaction != null)
            {
                transaction.User = GetUser(transaction.IdTag);
                // An unset start or end time is stored as DateTime.MinValue, not null. Set times
                // are converted to local time before being written.
                var StartTimeTemp = transaction.Started.HasValue == true ? transaction.Started.Value.LocalDateTime : DateTime.MinValue;
                var EndTimeTemp = transaction.Endet.HasValue == true ? transaction.Endet.Value.LocalDateTime : DateTime.MinValue;

                // The record is written at transaction start with a MeterTransfered value copied
                // from the transaction. The id returned here is what later lets the end of the
                // transaction update this same row.
                long dbid = DbAddHistoryRecord(new Definitions.OCPP.OcppDBRecord(station.StationId, station.Name, transaction.TransactionId, transaction.IdTag, transaction.User, transaction.ConnectorId, StartTimeTemp, EndTimeTemp, transaction.MeterStart, transaction.MeterEnd, transaction.MeterTransfered, 0));
                AddDbIdToList(station.StationId, transaction.ConnectorId, transaction.TransactionId, dbid);
                // Persists the mapping so a transaction that ends after a restart can still find
                // its history record.
                RuntimeValuesStore("DbIds");
            }
        }

        /// <summary>
        /// Add mapping from transaction to database id, (mapping is needed to update the end-transaction in the database when he occours)
        /// </summary>
        /// <param name="stationId">station id to where the transaction belongs</param>
        /// <param name="connectorId">connector id oof the transaction</param>
        /// <param name="transactionId">transaction id</param>
        /// <param name="dbid">database id returned when adding the transaction to the database</param>
        private void AddDbIdToList(string stationId, int connectorId, long transactionId, long dbid)
        {
            // Entries with an empty station id or a negative connector or database id are never
            // stored. A database id of 0, which DbAddHistoryRecord returns when there is no DB
            // object, still passes this check and gets mapped.
            if(!string.IsNullOrEmpty(stationId) && connectorId >= 0 && dbid >= 0)
            {
                lock (DbIds)
                {
                    try
                    {
                        if (!DbIds.ContainsKey(stationId)) DbIds.Add(stationId, new Dictionary<int, DbIdData>());
                        // Each connector holds only one database id, for its latest transaction. A
                        // new transaction on the same connector overwrites the previous entry
                        // without checking whether that one was ever closed.
                        if (!DbIds[stationId].ContainsKey(connectorId)) DbIds[stationId].Add(connectorId, new DbIdData() { DBID = dbid, TXID = transactionId });
                        else DbIds[stationId][connectorId] = new DbIdData() { DBID = dbid, TXID = transactionId };
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Gets the database id to a transaction
        /// </summary>
        /// <param name="stationId">station id to where the transaction belongs</param>
        /// <param name="connectorId">the connector id of the transaction</param>
        /// <param name="transactionId">the transactions id</param>
        /// <returns>database id of the transaction, -1 if not found</returns>
        private long GetAndRemoveDbId(string stationId, int connectorId, long transactionId)
        {
            // -1 means no matching mapping, including when a lookup throws and the exception is
            // swallowed.
            long dbid = -1;

            lock (DbIds)
            {
                try
                {
                    if (DbIds.ContainsKey(stationId) && DbIds[stationId].ContainsKey(connectorId))
                    {
                        if (DbIds[stationId][connectorId].TXID.Equals(transactionId)) dbid = DbIds[stationId][connectorId].DBID;
                        // The mapping for this connector is removed even when the stored
                        // transaction id differs, so a stale entry never outlives the lookup. In
                        // that case the method returns -1 and no history record is updated.
                        DbIds[stationId].Remove(connectorId);
                    }
                }
                catch
                {

                }
            }

            return dbid;
        }

        /// <summary>
        /// Updates history entry in the database
        /// </summary>
        /// <param name="dbId">database id of the history entry</param>
        /// <param name="rec">record with the updated data</param>
        /// <returns>true if the entry was updated</returns>
        private bool DbUpdateHistoryRecord(long dbId, Definitions.OCPP.OcppDBRecord rec)
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DbUpdateHistoryRecord() Error - DB object is null", true, false);
                return false;
            }

            // The result tells whether the entry was updated. False is returned when there is no
            // DB object, without any attempt to update.
            return _DB.UpdateHistoryEntry(dbId, rec);
        }

        /// <summary>
        /// Creates a new historry entry for the transaction
        /// </summary>
        /// <param name="record">record to store</param>
        /// <returns>id of the created history entry in the data base</returns>
        private long DbAddHistoryRecord(Definitions.OCPP.OcppDBRecord record)
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DbAddHistoryRecord() Error - DB object is null", true, false);
                // Returns 0 rather than -1 when there is no DB object, so callers cannot tell this
                // apart from a real id by the sign alone.
                return 0;
            }

            return _DB.AddNewHistoryEntry(record);
        }

        private void HandleRequestFirmwareStatusNotification(FirmwareStatusNotificationRequest request, Sydefen.Definitions.OCPP.OCPPChannel channel)
        {
            // Only the reported status is forwarded, to the station's firmware-update shared
            // property.
            UpdateSp(channel, Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixFWUpdateStatus"), request.Status, false);
        }
    }
}
