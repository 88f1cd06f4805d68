/*
 * Handles the DLM component's database commands, its channel and mailer settings, and its incoming
 * station data packets. The import and clear commands run on background tasks and fill or empty
 * the history database through _DB. Station packets drive the transaction lifecycle. A start
 * response opens a history row, and its id is kept in DbIds per station and connector. The
 * matching stop response updates that row, or inserts a new one when no id matches. Per-channel
 * state such as the current user, limits, energy and measured currents is published as shared
 * properties. Any change that matters to load management ends in a background _dlm.Update().
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common.PropertyAttributeObjects;
using Sydefen.Utils.IPC;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using Sydefen.Utils.Database.DLMv2;
using Sydefen.Definitions.OCPP;
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Utils;
using MySqlX.XDevAPI.Relational;
using System.Security.Policy;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using DevExpress.XtraScheduler.Native;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils.Serialization;
using System.IO;
using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, Sydefen.Component.Definitions.IDataConfigAccess, Sydefen.Component.Definitions.IDataStoreAccess
    {
        #region Shared property data changed events

        #region Database

        /// <summary>
        /// Command handler that imports history rows and then user id tags from a sibling file. It
        /// acts only on string values. The whole import runs on a background task, so the shared
        /// property call returns at once. Any exception inside the task is swallowed, so failures
        /// show only through the debug messages of the methods it calls.
        /// </summary>
        [Method("Import Database", true, false, "Import data from a csv file to populate DLM's user and runtime data database.")]
        [PropertyDescription("Import Database", "Prints a debug text")]
        [PropertyGroup("95. Commands", true)]
        [PropertySource(false, null, null, "Command", true, false)]
        [PropertyParameter("filename", "Filename", "Input value describing the file name of the import file.", ePropertyParameterType.String, eCommandParamter.TextEditor, 0.0, 0.0, "", "", 0, 0, true, true, "")]
        [PropertyValueChangeHandling(null, "SPHandler_ImportDataBase", ePropertyValueChangeHandling.InvokeMethod)]
        private void SPHandler_ImportDataBase(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    try
                    {
                        // The value is the full path of the history csv. The users file name is
                        // derived from it by inserting a suffix before the extension. For example,
                        // "C:\imp\dlm.csv" gives "C:\imp\dlm_users.csv".
                        string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                        FileInfo fi = new FileInfo(filename);
                        string path = fi.Directory.FullName;

                        // LastIndexOf finds the final occurrence of the extension text, so an
                        // earlier match in a folder or file name does not cut the base name short.
                        int pos = fi.FullName.LastIndexOf(fi.Extension);
                        string fn1 = fi.FullName.Substring(0, pos) + "_users" + fi.Extension;
                        string fn2 = fi.FullName.Substring(0, pos) + "_runtime" + fi.Extension;

                        // History rows are imported first and on their own. A missing history file
                        // only logs an error, and the users file is still tried afterwards.
                        ImportDatabase(filename);

                        // Without the users file only the error is printed; the history rows
                        // imported above stay in the database.
                        if (!System.IO.File.Exists(fn1))
                        {

                            PrintMessageToDebugSp("Error importing file " + fn1 + " - File not found.", true, false, 1);
                        }
                        else
                        {
                            // The users file is passed as raw lines, header included, with true as
                            // the second argument to ImportIdTags.
                            ImportIdTags(System.IO.File.ReadAllLines(fn1), true);
                        }

                    }
                    catch (Exception) { }
                }));
            }
        }

        /// <summary>
        /// Command handler that empties the database. It ignores the value, so any write to this
        /// command triggers a clear. The work runs on a background task so the caller is not
        /// blocked by the database.
        /// </summary>
        [Method("Clear Database", true, false, "Empties all tables in DLM's user and runtime data database.")]
        [PropertyDescription("Clear Database", "Prints a debug text")]
        [PropertyGroup("95. Commands", true)]
        [PropertySource(false, null, null, "Command", true, false)]
        [PropertyValueChangeHandling(null, "SPHandler_ClearDataBase", ePropertyValueChangeHandling.InvokeMethod)]
        private void SPHandler_ClearDataBase(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                ClearDatabase();
            }));
        }
        /// <summary>
        /// Reads the whole history csv, splits each line on ';' and appends every line that parses
        /// as a record through _DB.AddNewHistoryEntry. Lines that fail the checks are skipped
        /// without a message. Lines that throw are logged and skipped. A summary with the accepted
        /// count is printed at the end.
        /// </summary>
        private void ImportDatabase(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {

                    List<string> _dblines = new List<string>();
                    // The whole file is read into memory at once. Its line count is reused in the
                    // summary message below.
                    _dblines = File.ReadAllLines(filename).ToList<string>();

                    int cnt = 0;
                    foreach (var line in _dblines)
                    {
                        try
                        {
                            //TransactionIDstringIdTaglongConnectorIdstringstringLongMeterstartLongMeterendlongMetertransferedDatetimeStartedDatetimeStoppedStationIDStringEnergyKWHDoublePV_onlyboolStartSystemTimeDateTime(Local)StopSystemtime

                            string[] parts = line.Split(';');
                            // A line is accepted only with at least 13 fields and with fields 3,
                            // 6, 9, 10 and 11 parsing as long and fields 7 and 8 parsing as
                            // DateTime in the current culture. Fields 0 and 12 are never read. A
                            // text header fails the parse at index 3 and is dropped this way.
                            if (parts.Length >= 13 && long.TryParse(parts[3], out long TransactionID) && long.TryParse(parts[6], out long ConnectorId) &&
                                   DateTime.TryParse(parts[7], out DateTime Started) && DateTime.TryParse(parts[8], out DateTime Stopped) &&
                                   long.TryParse(parts[9], out long MeterStart) && long.TryParse(parts[10], out long Meterend) && long.TryParse(parts[11], out long Metertransfered))
                            {
                                string StationID = parts[1];
                                string StationName = parts[2];
                                string IdTag = parts[4];
                                string User = parts[5];
                                bool PV_only = false;

                                // PV_only is read only when there are exactly 14 fields. With 13
                                // or with 15 or more fields it stays false, and bool.TryParse also
                                // leaves it false when the text is not "true" or "false".
                                if (parts.Length == 14)
                                {
                                    bool.TryParse(parts[13], out PV_only);
                                }

                                // The id returned by AddNewHistoryEntry is not kept, so imported
                                // rows are never entered into DbIds and no stop response will
                                // update them.
                                DLMv2DBRecord rec = new DLMv2DBRecord(StationID, StationName, TransactionID, IdTag, User, ConnectorId, Started, Stopped, MeterStart, Meterend, Metertransfered, PV_only);
                                _DB.AddNewHistoryEntry(rec);
                                cnt++;
                            }
                        }
                        catch (Exception)
                        {
                            // The raw line is included in the log so a bad row can be found. The
                            // loop then continues with the next line.
                            PrintMessageToDebugSp("ImportDatabase() exception importing line <" + line + ">", false, false, 1);
                        }
                    }

                    // The total subtracts one line for the header. For example, a file with a
                    // header and 10 rows, 9 of them valid, reports "9 of 10". An empty file
                    // reports "0 of -1".
                    PrintMessageToDebugSp($"Imported History Database ({cnt} of {_dblines.Count - 1} entries) from file <{filename}>.", false, false, 1);
                }
                else
                {
                    PrintMessageToDebugSp("ImportDatabase() error - File not found <" + filename + ">", false, false, 1);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Delegates to _DB.ClearAll. Any exception, including the NullReferenceException from a
        /// null _DB, is caught and its message logged, so it never reaches the background task that
        /// called it.
        /// </summary>
        private void ClearDatabase()
        {
            try
            {
                _DB.ClearAll();
                PrintMessageToDebugSp("Database cleared.", false, false, 1);
            }
            catch (Exception dbEx)
            {
                PrintMessageToDebugSp("ClearDatabase() Exception calling _DB.ClearAll(): " + dbEx.Message, false, false, 1);
            }
        }

        #endregion
        #region DLM Channel configuration

        /// <summary>
        /// Stores the backup current of the channel behind the shared property and forwards it to
        /// the DLM bridge. Non-numeric values and properties that resolve to no channel are
        /// ignored. Unlike the mailer handlers, it does not write the value back with SetSp.
        /// </summary>
        [PropertyDescription("Backup Current", "Backup current for channel (offline mode)", new string[] { "Readable" }, "Channel Configuration")]        
        [PropertyValueChangeHandling(null, "SPHandler_BackupCurrent", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertyCategory(ePropertyCategory.Configuration)]
        [PropertyPersistence(ePropertyPersistence.Persistent)]
        [PropertySubType(ePropertySubType.A)]
        private void SPHandler_BackupCurrent(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                Channel station = GetChannel(sharedProperty);

                if (station != null)
                {
                    // The value passes through float first, so the stored double carries
                    // single-precision rounding. For example, 16.1 is stored as about
                    // 16.1000003814697.
                    station.BackupCurrent = (double)Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // The bridge is sent the value on every write, even when it equals the
                    // previous one.
                    SendDataToDlmBridge(station, DlmBridgeDataKeys.BackupCurrent, station.BackupCurrent);
                }
            }
        }

        /// <summary>
        /// Turns remaining-current sharing on or off from a boolean value. The flag
        /// CurrentSharingActive is stored first in all cases. Activation on the DLM is deferred by
        /// the startup delay, while deactivation is immediate.
        /// </summary>
        [PropertyDescription("Start remaining current sharing", "Starts remaining current sharing", new string[] { "Readable" }, "Channel Configuration")]
        [PropertyValueChangeHandling(null, "SPHandler_StartRemainingCurrentSharingTimer", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertyCategory(ePropertyCategory.Configuration)]
        [PropertyPersistence(ePropertyPersistence.Persistent)]
        [PropertySubType(ePropertySubType.A)]
        private void SPHandler_StartRemainingCurrentSharingTimer(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {

                if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    CurrentSharingActive = true;

                }
                else
                {
                    CurrentSharingActive = false;
                }

                // With no DLM instance the flag is still stored, but nothing is activated or
                // deactivated at this point.
                if (_dlm != null)
                {
                    if (CurrentSharingActive == true)
                    {                        
                        // The startup delay is in seconds and is scaled to milliseconds. For
                        // example, a delay of 5 waits 5000 ms. The continuation runs on the thread
                        // pool.
                        Task.Delay(TimeSpan.FromMilliseconds(_Property_StartupDelay*1000)).ContinueWith(task =>
                        {
                            // The flag is checked again after the wait, so a false that arrives
                            // during the delay prevents a late activation. Each true request
                            // schedules its own delayed activation.
                            if(CurrentSharingActive == true)
                            {
                                _dlm.ActivateRemainingCurrentSharing();
                            }
                        });
                    }
                    else
                    {
                        // Deactivation does not wait and takes effect on the current DLM at once.
                        _dlm.DeactivateRemainingCurrentSharing();
                    }
                }
            }
        }

        #endregion
        #region Mailer active sp

        /// <summary>
        /// Enables or disables the mailer from a boolean value. The value is echoed to the shared
        /// property. Internal state, the log line and the stored config change only when the value
        /// differs from the current one.
        /// </summary>
        [PropertyDescription("Mailer Active", "Enables or disables the mailer for the user or admin", new string[] { "Readable" }, "Mailer")]
        [PropertyValueChangeHandling(null, "SPHandler_MailerActive", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertyCategory(ePropertyCategory.Configuration)]
        [PropertyPersistence(ePropertyPersistence.Persistent)]
        [PropertySubType(ePropertySubType.A)]
        private void SPHandler_MailerActive(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // The shared property is written before the comparison, so it reflects the request
                // even when the internal setting is already equal.
                SetSp(sharedProperty, value, false, true);

                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // The equality check keeps a repeated value from re-running InitMailer, re-logging
                // and re-storing the config.
                if (!_Property_EnableMailer.Equals(newVal))
                {
                    _Property_EnableMailer = newVal;
                    if (_Property_EnableMailer)
                    {
                        InitMailer();
                    }
                    else
                    {
                        if (_mailer != null)
                        {
                            // The debug handler is detached and the reference cleared. Later
                            // _mailer?. calls in this class then do nothing, and a new InitMailer
                            // starts with no mailer.
                            _mailer.OnDebug -= _mailer_OnDebug;
                            _mailer.Close();
                            _mailer = null;
                        }
                    }
                    PrintMessageToDebugSp($"MailerActive={_Property_EnableMailer}.", false, false, 1);
                    // The new setting is persisted under the key "EnableMailer".
                    ConfigValuesStore("EnableMailer", _Property_EnableMailer);
                }
            }
        }
        #endregion
        #region Send Mails SP

        /// <summary>
        /// Stores whether users get a mail when the EV suspends charging. This flag is read in the
        /// ReceivedEvSuspendRequest branch of SpHandler_StationDataReceived. The echo, compare, log
        /// and persist pattern matches the mailer handler.
        /// </summary>
        [PropertyDescription("Send Mail on EV Suspend", "Send a mail to the user whenever the EV suspends the charging session.", new string[] { "Readable" }, "Mailer")]
        [PropertyValueChangeHandling(null, "SPHandler_SendMailsToUserOnSuspend", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertyCategory(ePropertyCategory.Configuration)]
        [PropertyPersistence(ePropertyPersistence.Persistent)]
        [PropertySubType(ePropertySubType.A)]
        private void SPHandler_SendMailsToUserOnSuspend(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                SetSp(sharedProperty, value, false, true);

                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (!_Property_SendMailsConfiguration.SendToUsersOnSuspend.Equals(newVal))
                {
                    _Property_SendMailsConfiguration.SendToUsersOnSuspend = newVal;
                    PrintMessageToDebugSp($"SendMailsToUserOnEvSuspend={_Property_SendMailsConfiguration.SendToUsersOnSuspend}.", false, false, 1);
                    // The value is persisted under "SendMailOnEvSuspend", which is not the same
                    // text as the property name.
                    ConfigValuesStore("SendMailOnEvSuspend", _Property_SendMailsConfiguration.SendToUsersOnSuspend);
                }
            }
        }

        /// <summary>
        /// Stores whether users get a mail after a transaction ends. The StopTransactionResp branch
        /// of SpHandler_StationDataReceived reads this flag. It follows the same echo, compare, log
        /// and persist pattern.
        /// </summary>
        [PropertyDescription("Send Mail on TX Done", "Send a mail to the user whenever a transaction has finished and info e-mails are enabled (between configured hours).", new string[] { "Readable" }, "Mailer")]
        [PropertyValueChangeHandling(null, "SPHandler_SendMailsToUserOnTxDone", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertyCategory(ePropertyCategory.Configuration)]
        [PropertyPersistence(ePropertyPersistence.Persistent)]
        [PropertySubType(ePropertySubType.A)]
        private void SPHandler_SendMailsToUserOnTxDone(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                SetSp(sharedProperty, value, false, true);

                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (!_Property_SendMailsConfiguration.SendToUsersAfterTxDone.Equals(newVal))
                {
                    _Property_SendMailsConfiguration.SendToUsersAfterTxDone = newVal;
                    PrintMessageToDebugSp($"SendMailsToUserOnTxDone={_Property_SendMailsConfiguration.SendToUsersAfterTxDone}.", false, false, 1);
                    // The value is persisted under "SendMailToUsers".
                    ConfigValuesStore("SendMailToUsers", _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
                }
            }
        }

        #endregion

        #region Station

        /// <summary>
        /// Processes one DLMStationData packet for the channel behind the shared property.
        /// Command-specific work comes first, then the common status fields and then the per-phase
        /// measurements. Steps that need a load recalculation set triggerUpdate, so at most one
        /// background _dlm.Update() is started per packet.
        /// </summary>
        [PropertyDescription("Station Data", null, new string[] { "Readable" }, "Channel")]
        [PropertyValueChangeHandling(null, "SpHandler_StationDataReceived", ePropertyValueChangeHandling.InvokeMethod)]
        [PropertySubType(ePropertySubType.A)]
        [PropertyCategory(ePropertyCategory.State)]
        private void SpHandler_StationDataReceived(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // A cast failure is traced and leaves stationData null, so the packet is dropped. A
            // null value also ends as null, but without a trace.
            DLMStationData stationData = null;
            try
            {
                stationData = (DLMStationData)value;
            }
            catch
            {
                SimpleTrace.Error("DLM - Error converting Shared Property <STATION>");
            }

            if (stationData != null)
            {
                // Packets from a not-initialized sender are dropped before any channel lookup or
                // state change.
                if (stationData.Sender == DLMStationData.DlmDataSender.NotInitialized)
                {
                    return;
                }

                try
                {
                    bool triggerUpdate = false;
                    Channel station = GetChannel(sharedProperty);

                    if (station != null)
                    {
                        // The channel adopts the station id from the packet. The map entry is
                        // added only when that id is not yet mapped, so an existing mapping for
                        // the id is kept and the entry for the old id is not removed.
                        if(station.StationId != stationData.StationId)
                        {
                            station.StationId = stationData.StationId;
                            if (!_mapChannelByStationId.ContainsKey(station.StationId))
                            {
                                _mapChannelByStationId.Add(station.StationId, station);
                            }
                        }

                        #region State,Command specific processing

                        // StartTransaction carries the id tag as a string. With any other
                        // parameter type only PvChargingStarted is reset.
                        if (stationData.Command == DLMStationData.DlmDataCommand.StartTransaction)
                        {
                            station.PvChargingStarted = false;
                            if (stationData.Parameter != null && stationData.Parameter.GetType().Equals(typeof(string)))
                            {
                                string idtag = (string)stationData.Parameter;

                                // A known tag copies its user limits, priority and PV-only flag
                                // into the channel's user-level fields. An unknown tag clears
                                // them, so a previous user's limits do not carry over.
                                if (IdTags.ContainsKey(idtag))
                                {
                                    IdTagData user = IdTags[idtag];
                                    station.CurrentIdTag = user;
                                    station.MinCurrent_User = user.MinCurrent;
                                    station.MaxCurrent_User = user.MaxCurrent;
                                    station.Priority_User = user.Priority;
                                    station.OnlySelfProducedCurrent_User = user.PvOnly;
                                }
                                else
                                {
                                    station.CurrentIdTag = null;
                                    station.MinCurrent_User = null;
                                    station.MaxCurrent_User = null;
                                    station.Priority_User = null;
                                    station.OnlySelfProducedCurrent_User = null;
                                }

                                // No transaction id exists yet at this stage; the start response
                                // sets it. This branch recomputes limits but does not set
                                // triggerUpdate.
                                station.CurrentTransactionId = null;
                                station.EnergyTransferedInSession = 0;
                                RuntimeValuesStore("CurrentIdPerStation");
                                UpdateEffectiveLimits(station);
                            }

                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.StartTransactionResp)
                        {
                            station.PvChargingStarted = false;
                            // StartTransactionResp carries TransactionData. The same user lookup
                            // as above is repeated here because the response may arrive without a
                            // preceding StartTransaction.
                            if (stationData.Parameter != null && stationData.Parameter.GetType().Equals(typeof(TransactionData)))
                            {
                                TransactionData data = (TransactionData)stationData.Parameter;

                                if (IdTags.ContainsKey(data.IdTag))
                                {
                                    IdTagData user = IdTags[data.IdTag];                                    
                                    station.CurrentIdTag = user;
                                    station.MinCurrent_User = user.MinCurrent;
                                    station.MaxCurrent_User = user.MaxCurrent;
                                    station.Priority_User = user.Priority;
                                    station.OnlySelfProducedCurrent_User = user.PvOnly;
                                }
                                else
                                {
                                    station.CurrentIdTag = null;
                                    station.MinCurrent_User = null;
                                    station.MaxCurrent_User = null;
                                    station.Priority_User = null;
                                    station.OnlySelfProducedCurrent_User = null;
                                }

                                // The transaction id comes from the response and the session
                                // energy restarts at zero.
                                station.CurrentTransactionId = data.TransactionId;
                                station.EnergyTransferedInSession = 0;
                                RuntimeValuesStore("CurrentIdPerStation");
                                UpdateEffectiveLimits(station);
                                triggerUpdate = true;


                                // The user name is resolved from the id tag and written into data,
                                // so both the history row and the later stop response carry it.
                                data.User = GetUser(data.IdTag);
                                // The row is opened with the start values. A missing Started or
                                // Endet becomes DateTime.MinValue. The PV flag is read from the
                                // channel after UpdateEffectiveLimits has run above.
                                long dbId = DbAddHistoryRecord(new DLMv2DBRecord(stationData.StationId, station.Name, data.TransactionId, data.IdTag, data.User, data.ConnectorId,
                                                                                  data.Started?.DateTime ?? DateTime.MinValue, data.Endet?.DateTime ?? DateTime.MinValue, data.MeterStart, data.MeterEnd, data.MeterTransfered, station.OnlySelfProducedCurrent));
                                                                                
                                // The returned row id is remembered per station and connector,
                                // together with the transaction id. This lets the stop response
                                // update this same row. The map is persisted right after under
                                // "DbIds".
                                AddDbIdToList(stationData.StationId, data.ConnectorId, data.TransactionId, dbId);                                                               

                                RuntimeValuesStore("DbIds");

                            }

                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.StopTransactionResp)
                        {
                            station.PvChargingStarted = false;
                            // StopTransactionResp expects TransactionData as its parameter.
                            if (stationData.Parameter.GetType().Equals(typeof(TransactionData)))
                            {
                                TransactionData data = (TransactionData)stationData.Parameter;

                                // History files are written and mails sent before the channel is
                                // cleared, because GetHistoryLine, GetDebugHeader and the station
                                // name still read the channel.
                                _historyLogger?.SaveToHistoryFiles(GetHistoryHeader(), GetHistoryLine(data, stationData.StationId, station), data, stationData.StationId, GetDebugHeader(station));

                                if(_Property_SendMailsConfiguration.SendToUsersAfterTxDone)
                                {
                                    _mailer?.SendTransactionMailToUser(data, GetDebugHeader(station));
                                }

                                // With backup active, the station, user and all-transactions
                                // history files are each uploaded as text/csv if they exist. Each
                                // upload result is logged. Any exception stops the remaining
                                // uploads without a message but does not stop the database step
                                // below.
                                if (_Property_ActivateBackup)
                                {
                                    try
                                    {
                                        List<string> fileList = new List<string>();
                                        fileList.Add(ChargeStationHistoryLogger.GetHistoryFileName_Station(HistorySubfolder, stationData.StationId, false));
                                        fileList.Add(ChargeStationHistoryLogger.GetHistoryFileName_User(HistorySubfolder, data.User, data.IdTag, -1));
                                        fileList.Add(ChargeStationHistoryLogger.GetHistoryFileName_AllTransactions(HistorySubfolder, false));

                                        foreach (var fn in fileList)
                                        {
                                            if (File.Exists(fn))
                                            {
                                                if (UploadData(fn, out string resp, "text/csv"))
                                                {
                                                    PrintMessageToDebugSp("Successfully uploaded history file " + fn, false, false, 1);
                                                }
                                                else
                                                {
                                                    PrintMessageToDebugSp("Error uploadeding history file " + fn, false, false, 1);
                                                }
                                            }
                                        }                                        
                                    }
                                    catch { }
                                }

                                DateTime dtStarted = data.Started?.DateTime ?? DateTime.MinValue;
                                DateTime dtEnded = data.Endet?.DateTime ?? DateTime.MinValue;

                                // The lookup also removes the entry, whether or not the
                                // transaction id matched.
                                long dbId = GetAndRemoveDbId(stationData.StationId, data.ConnectorId, data.TransactionId);

                                DLMv2DBRecord rec = new DLMv2DBRecord(stationData.StationId, station.Name, data.TransactionId, data.IdTag, data.User, data.ConnectorId,
                                                                                    dtStarted, dtEnded, data.MeterStart, data.MeterEnd, data.MeterTransfered, station.OnlySelfProducedCurrent, dbId);

                                // The row is updated when a matching id exists. With -1 no update
                                // is tried, and a failed update also falls through to insert, so
                                // every stop response leaves a row in the database.
                                if (dbId == -1 || !DbUpdateHistoryRecord(dbId, rec))
                                {
                                    DbAddHistoryRecord(rec);
                                }

                                RuntimeValuesStore("DbIds");

                                // The charge history bridge is notified twice: once with the id
                                // tag and false, then once with the station id and true.
                                SendDataToChargeHistoryBridge(data.IdTag, false);
                                SendDataToChargeHistoryBridge(stationData.StationId, true);

                                // All session and user fields, including the _Temp overrides, are
                                // cleared only after logging and database writes that still read
                                // them. The limits are then recomputed without user values.
                                station.CurrentTransactionId = null;
                                station.EnergyTransferedInSession = 0;
                                station.CurrentIdTag = null;
                                station.MinCurrent_User = null;
                                station.MaxCurrent_User = null;
                                station.Priority_User = null;
                                station.OnlySelfProducedCurrent_User = null;
                                station.MinCurrent_User_Temp = null;
                                station.MaxCurrent_User_Temp = null;
                                station.Priority_User_Temp = null;
                                station.OnlySelfProducedCurrent_User_Temp = null;
                                RuntimeValuesStore("CurrentIdPerStation");
                                UpdateEffectiveLimits(station);
                                triggerUpdate = true;
                            }

                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.DisableCharging)
                        {
                            // DisableCharging resets the PV start and calendar-disable flags and
                            // does not request a recalculation.
                            station.PvChargingStarted = false;
                            station.DisabledByCalendarCheck = false;
                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.UpdateScreen)
                        {
                            // UpdateScreen changes no state and only requests a DLM recalculation.
                            triggerUpdate = true;
                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.ReceivedEvSuspendRequest)
                        {
                            // A suspend mail is sent only when the flag is set and the id tag is
                            // known.
                            if (stationData.Parameter.GetType().Equals(typeof(TransactionData)))
                            {
                                TransactionData data = (TransactionData)stationData.Parameter;

                                if (_Property_SendMailsConfiguration.SendToUsersOnSuspend && IdTags.ContainsKey(data.IdTag))
                                {
                                    // The start time is converted to local time for the mail, or
                                    // left empty when unset.
                                    string start = data.Started.HasValue ? data.Started.Value.ToLocalTime().ToString() : "";
                                    // The meter values are divided by 1000 and rounded to three
                                    // decimals for the kWh figure. For example, MeterTransfered =
                                    // 12345 gives 12.345.
                                    _mailer?.SendInfoMailToUser(IdTags[data.IdTag], $"Charging suspended by EV (User {IdTags[data.IdTag].Name} - Station {station.Name})",
                                                                                    $"Charge session with id {data.TransactionId} was suspended by vehicle. " +
                                                                                    $"Currently transfered energy = {Math.Round((double)(data.MeterTransfered / 1000f), 3)} kWh\r\n\r\n" +
                                                                                    $"StartMeter={data.MeterStart}\r\nEndMeter={data.MeterEnd}\r\nStartedTimeStamp={start}");
                                }
                            }
                        }
                        else if (stationData.Command == DLMStationData.DlmDataCommand.InitAfterClientReconnect)
                        {
                            // After a client reconnect the channel takes the phase rotation sent
                            // with the packet, if the parameter has that type.
                            if (stationData.Parameter.GetType().Equals(typeof(PhaseRotation)))
                            {
                                station.PhaseRotation = (PhaseRotation)stationData.Parameter;
                            }
                        }
                        #endregion
                        /// Common status data

                        if (station.IsAvailable != stationData.IsAvailable)
                        {
                            // An availability change refreshes the preferred stations but does not
                            // set triggerUpdate.
                            station.IsAvailable = stationData.IsAvailable;
                            UpdatePreferredStations();
                        }

                        // A charging state change is published as a shared property and propagated
                        // to the parent distribution, and it triggers a recalculation.
                        if (stationData.IsCharging != station.IsCharging)
                        {
                            station.IsCharging = stationData.IsCharging;
                            string sharename = GetSpNameBase(station);
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_IsCharging")), station.IsCharging);

                            UpdateParentDistribution(station, ChangedItem.IsCharging);
                            triggerUpdate = true;
                        }
                        // This runs after the change check, so it sets the local flag without
                        // publishing IsCharging or updating the parent distribution. A later
                        // packet with IsCharging false then counts as a change.
                        if (stationData.JustSwithcedToRealChargeState)
                        {
                            station.IsCharging = true;
                        }
                        // While charging, the transaction id is taken from every packet,
                        // overriding the value set by the start response.
                        if (station.IsCharging)
                        {
                            station.CurrentTransactionId = stationData.TransactionId;

                            // Session energy is published only when it changes. The bridge update
                            // also needs a current id tag on the channel.
                            if (station.EnergyTransferedInSession != stationData.TransferedEnergySession)
                            {
                                station.EnergyTransferedInSession = stationData.TransferedEnergySession;
                                string sharename = GetSpNameBase(station);
                                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_TransferedEnergyInSession")), station.EnergyTransferedInSession);

                                if(station.CurrentIdTag != null)
                                {
                                    SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(station.CurrentIdTag.IdTag, stationData.TransactionId, stationData.TransferedEnergySession);
                                }
                            }
                        }

                        // Total energy is tracked whether or not the channel is charging. A change
                        // updates the station total and the parent distribution.
                        if (station.EnergyTransferedTotal != stationData.TransferedEnergyTotal)
                        {
                            station.EnergyTransferedTotal = stationData.TransferedEnergyTotal;
                            string sharename = GetSpNameBase(station);
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_TransferedEnergyTotal")), station.EnergyTransferedTotal);
                            UpdateStationTransferedEnergyTotal(station);
                            UpdateParentDistribution(station, ChangedItem.EnergyTransfered);
                        }

                        // With IgnoreDlmPacketMeassurements set, the packet's phase currents are
                        // not published or handled at all.
                        if (!station.IgnoreDlmPacketMeassurements)
                        {
                            // Each phase is published only when CurrentChanged reports a change
                            // against _Property_MinMeassurementChange. Each phase has its own try
                            // block, so a failure on L1 does not block L2 or L3. The bridge
                            // receives the phase as 1, 2 or 3.
                            if (station.CurrentChanged(CurrentValues.Measured, Phases.L1, stationData.CurrentPhase1, (double)_Property_MinMeassurementChange))
                            {
                                try
                                {
                                    string sharename = GetSpNameBase(station);
                                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_CurrentInMeassured", (int)Phases.L1)), stationData.CurrentPhase1, false, true);

                                    SendDataToDlmBridge(station, DlmBridgeDataKeys.MeteredCurrent_Station, stationData.CurrentPhase1, 1);
                                    Handle_CurrentMeassurement(station, Phases.L1, stationData.CurrentPhase1);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp($"SpHandler_StationDataReceived() exception processing station measurement for L1: {ex.Message}", false, false, 1);
                                }                                
                            }

                            if (station.CurrentChanged(CurrentValues.Measured, Phases.L2, stationData.CurrentPhase2, (double)_Property_MinMeassurementChange))
                            {
                                try
                                {
                                    string sharename = GetSpNameBase(station);
                                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_CurrentInMeassured", (int)Phases.L2)), stationData.CurrentPhase2, false, true);

                                    SendDataToDlmBridge(station, DlmBridgeDataKeys.MeteredCurrent_Station, stationData.CurrentPhase2, 2);
                                    Handle_CurrentMeassurement(station, Phases.L2, stationData.CurrentPhase2);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp($"SpHandler_StationDataReceived() exception processing station measurement for L2: {ex.Message}", false, false, 1);
                                }
                            }

                            if (station.CurrentChanged(CurrentValues.Measured, Phases.L3, stationData.CurrentPhase3, (double)_Property_MinMeassurementChange))
                            {
                                try
                                {
                                    string sharename = GetSpNameBase(station);
                                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sharename, "SpSuffix_CurrentInMeassured", (int)Phases.L3)), stationData.CurrentPhase3, false, true);

                                    SendDataToDlmBridge(station, DlmBridgeDataKeys.MeteredCurrent_Station, stationData.CurrentPhase3, 3);
                                    Handle_CurrentMeassurement(station, Phases.L3, stationData.CurrentPhase3);
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp($"SpHandler_StationDataReceived() exception processing station measurement for L3: {ex.Message}", false, false, 1);
                                }
                            }
                        }

                        if (triggerUpdate)
                        {

                            // The log line looks up the channel's hierarchical name by station.ID
                            // before the update is started.
                            PrintMessageToDebugSp($"Initiate DLM Update - SpHandler_StationDataReceived ({_fullHirarchiecalNames[station.ID]}) trigger={stationData.Command}", false, false, 1);

                            // The update runs on a background task, so the handler returns without
                            // waiting. Several packets in a row can queue several updates.
                            Task.Factory.StartNew(new Action(() =>
                            {
                                _dlm?.Update();
                            }));
                        }                        
                    }
                }
                catch (Exception ex)
                {
                    // An exception here skips every remaining step for this packet, including a
                    // pending recalculation.
                    PrintMessageToDebugSp($"SpHandler_StationDataReceived() exception: {ex.Message}", false, false, 1);
                }
            }
        }

        #endregion

        #endregion

        #region updating DLMv2 DB

        /// <summary>
        /// Builds the prefix used in history and mail output. A null channel gives "Station
        /// &lt;UNKNOWN&gt;: ", and any other channel gives its name from GetName(true) in angle
        /// brackets.
        /// </summary>
        public string GetDebugHeader(Channel station)
        {
            string debugHeader = "Station <UNKNOWN>: ";
            if (station != null)
            {
                debugHeader = $"Station <{station.GetName(true)}>: ";
            }
            return debugHeader;
        }

        /// <summary>
        /// Remembers the open history row for a station and connector. Entries with an empty
        /// station id, a negative connector or a negative row id are ignored. Only one open row is
        /// kept per connector.
        /// </summary>
        private void AddDbIdToList(string stationId, int connectorId, long transactionId, long dbid)
        {
            if (!string.IsNullOrEmpty(stationId) && connectorId >= 0 && dbid >= 0)
            {
                // DbIds is locked because this method and GetAndRemoveDbId can run on different
                // handler threads.
                lock (DbIds)
                {
                    try
                    {
                        if (!DbIds.ContainsKey(stationId))
                        {
                            DbIds.Add(stationId, new Dictionary<int, DbIdData>());
                        }

                        if (!DbIds[stationId].ContainsKey(connectorId))
                        {
                            DbIds[stationId].Add(connectorId, new DbIdData() { DBID = dbid, TXID = transactionId });
                        }
                        else
                        {
                            // A new start on the same connector replaces the earlier entry, even
                            // if that one was never closed by a stop response.
                            DbIds[stationId][connectorId] = new DbIdData() { DBID = dbid, TXID = transactionId };
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns the row id stored for this station and connector only when its transaction id
        /// matches; otherwise it returns -1. For example, with TXID 42 and DBID 7 stored, a stop
        /// for 42 returns 7, while a stop for 43 returns -1. In both cases the entry is removed.
        /// </summary>
        private long GetAndRemoveDbId(string stationId, int connectorId, long transactionId)
        {
            long dbid = -1;
            lock (DbIds)
            {
                try
                {
                    if (DbIds.ContainsKey(stationId) && DbIds[stationId].ContainsKey(connectorId))
                    {
                        if (DbIds[stationId][connectorId].TXID.Equals(transactionId))
                        {
                            dbid = DbIds[stationId][connectorId].DBID;
                        }
                        // The entry is removed even on a mismatch, so a stale entry cannot match a
                        // later transaction.
                        DbIds[stationId].Remove(connectorId);
                    }
                }
                catch { }
            }
            return dbid;
        }

        /// <summary>
        /// Returns false when _DB is null, which makes the stop handler fall back to
        /// DbAddHistoryRecord. Otherwise it returns the result of _DB.UpdateHistoryEntry.
        /// </summary>
        private bool DbUpdateHistoryRecord(long dbId, DLMv2DBRecord rec)
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DbUpdateHistoryRecord() Error - DB object is null", true, false, 1);
                return false;
            }

            return _DB.UpdateHistoryEntry(dbId, rec);
        }

        /// <summary>
        /// Returns the new row id from _DB. When _DB is null it logs and returns 0 rather than -1,
        /// and AddDbIdToList, which rejects only negatives, stores that 0.
        /// </summary>
        private long DbAddHistoryRecord(DLMv2DBRecord record)
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DbAddHistoryRecord() Error - DB object is null", true, false, 1);
                return 0;
            }

            return _DB.AddNewHistoryEntry(record);
        }

        /// <summary>
        /// Exports the history database to a csv file
        /// </summary>
        private bool ExportDatabase(string filename)
        {
            // Returns true only once the csv file has been written. A read failure or an empty
            // result from _DB gives false with a log message.
            bool bSuccess = false;

            SortedList<long, DLMv2DBRecord> snapshot = null;
            SortedList<DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord> exportList = new SortedList<DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord>();

            try
            {
                // A database exception is logged and leaves snapshot null, which leads to the "no
                // data found" message below.
                snapshot = _DB.GetRows("", "", "");

            }
            catch (Exception dbEx)
            {                
                PrintMessageToDebugSp("GetRows(all) Exception calling _DB.GetRows(): " + dbEx.Message, false, false, 1);
            }

            if (snapshot != null)
            {
                try
                {
                    FileInfo fi = new FileInfo(filename);
                    // If creating the folder fails, that failure is logged and the write is still
                    // attempted. The write's own exception is caught further down.
                    if (!Directory.Exists(fi.Directory.FullName))
                    {
                        try
                        {
                            Directory.CreateDirectory(fi.Directory.FullName);
                        }
                        catch (Exception ex)
                        {                            
                            PrintMessageToDebugSp("ExportDatabase() Exception creating folder: " + ex.Message, true, false, 1);
                        }
                    }


                    List<string> lines = new List<string>();
                    // The header comes first, then one line per row in ascending row id order,
                    // because the keys of a SortedList are kept sorted.
                    lines.Add(DLMv2DBRecord.GetCsvHeader(";"));
                    foreach (long dbId in snapshot.Keys)
                    {
                        lines.Add(snapshot[dbId].GetCsv(";"));
                    }

                    File.WriteAllLines(filename, lines);
                    bSuccess = true;

                    // The reported count excludes the header. An empty snapshot writes a
                    // header-only file and reports 0 entries.
                    PrintMessageToDebugSp($"Exported History Database ({lines.Count - 1} entries) to file <{filename}>.", false, false, 1);
                }
                catch (Exception ex)
                {                    
                    PrintMessageToDebugSp("ExportDatabase() Exception: " + ex.Message, true, false, 1);
                }
            }
            else
            {
                PrintMessageToDebugSp("ExportDatabase() no data found.", false, false, 1);
            }

            return bSuccess;
        }       

        #endregion
        #region Private helper methods
        /// <summary>
        /// Returns the 14-column semicolon header, with a trailing newline, that the stop handler
        /// passes to SaveToHistoryFiles together with each line from GetHistoryLine.
        /// </summary>
        private string GetHistoryHeader()
        {
            string header = "TransactionId;IdTag;ConnectorId;Started;Ended;MeterStart;MeterEnd;MeterTransfered;StationId;User;EnergyKWH;PV_only;Started(System);Ended(System)" + Environment.NewLine;
            return header;
        }

        #endregion
    }
}
