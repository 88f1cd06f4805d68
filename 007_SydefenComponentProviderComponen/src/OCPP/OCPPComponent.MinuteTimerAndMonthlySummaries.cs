/*
 * Runs the component's periodic maintenance from one timer callback and, when the month changes,
 * builds and mails the monthly reports. `_minuteTimerCallback` works through a fixed sequence of
 * passes over the configured channels: a one-time sweep that closes transactions left open after a
 * restart, calendar enforcement, clearing of residual current readings, connection-timeout
 * detection, refresh of subscribed bridge clients, background charge-plot generation, periodic
 * runtime-value storage, hourly backup uploads and the monthly rollover. The previous tick's hour,
 * month and year are kept in fields, and comparing them with the clock is what triggers the hourly
 * and monthly work. The monthly task calls `SendMonthlySummarys`, which first gets per-user plot
 * files from `CreateUserPlots` and then hands them to the mailer. Each pass catches its own
 * exceptions, so a failing pass does not skip the later ones.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Exchange.WebServices;
using ICSharpCode.SharpZipLib.Zip;
using Sydefen.Utils;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Timers;
using Sydefen.ComponentProvider.Components.DLMv2;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// The passes run in the order written, and the hourly and monthly blocks at the end
        /// compare against values captured at the top. The plot and monthly passes are started as
        /// background tasks, so the callback can return before they finish.
        /// </summary>
        private void _minuteTimerCallback(string obj)
        {
            // The previous tick's hour, month and year are copied before the fields are
            // overwritten, because the later hourly and monthly checks need them. For example, if
            // the last tick stored month 12 and year Y, the first tick in January sees month 1,
            // which differs from 12. It then summarises month 12 of year Y, not the new month.
            int check1Hour = _lastHour;
            int check2Month = _lastMonth;
            int check3MonthsYear = _lastMonthsYear;
            // The fields are updated at the start, before any pass runs, so the next tick compares
            // against this tick's clock values whatever happens in the passes below.
            _lastMonth = DateTime.Now.Month;
            _lastMonthsYear = DateTime.Now.Year;
            _lastHour = DateTime.Now.Hour; ;
            // check incomplete txs
            try
            {
                // This sweep runs at most once per process. It waits until more than five minutes
                // have passed since `InitTimeStamp`, so connectors have had time to report a state
                // after the restart. The done flag is set before the loop, so exceptions inside
                // the loop never cause a second run.
                if (!incompleteTxCheckDone && (DateTime.Now - InitTimeStamp).TotalMinutes > 5)
                {
                    incompleteTxCheckDone = true;

                    foreach (var channel in _Property_Channels.Values)
                    {
                        // Only connectors 1 to `NumberOfConenctors` are checked here; connector 0
                        // is not included in this loop.
                        for (int i = 1; i <= channel.NumberOfConenctors; i++)
                        {
                            try
                            {
                                // A stored transaction is closed only when the connector's last
                                // state is Available, or when `GetLastState` returned -1.
                                var tx = channel.GetTransactionDataByConnector(i);
                                var lastState = channel.GetLastState(i);
                                var injectAvailableState = lastState == (int)StatusNotificationRequestStatus.Available;
                                var injectErrorState = lastState == -1;
                                if (tx != null && (injectAvailableState || injectErrorState))
                                {
                                    // `MeterStop` depends on the meter mode. With an integrated
                                    // total energy meter, it is the absolute reading: start 10000
                                    // plus transferred 2500 gives 12500. Otherwise it is only the
                                    // transferred amount, 2500.
                                    var injectSTReq = new Sydefen.ComponentUtils.OCPP.V16.Core.StopTransactionRequest
                                    {
                                        MeterStop = channel.ExtendedSettingsToUse.IntegratedTotalEnergyMeter ? tx.MeterStart + tx.MeterTransfered : tx.MeterTransfered,
                                        TransactionId = tx.TransactionId
                                    };
                                    PrintMessageToDebugSp($"IncomleteTransactionCheck() after restart - found active transaction for station {channel.Name} ({i}) but station is available -> finish transaction with the last known meter values", false, false, 1);

                                    // The synthetic stop request goes through the same
                                    // `LogTransaction` call, with null as the third argument. A
                                    // failure for one connector is caught per connector, so the
                                    // other connectors are still checked.
                                    LogTransaction(injectSTReq, channel, null);
                                }
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp($"Minute Task Exception - Incomplete TX Check for station {channel.Name} ({i}): " + ex.Message, true, false, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Minute Task Exception - Incomplete TX Check: " + ex.Message, true, false, 1);
            }

            // reset temporary override of local authorization and check calendar
            try
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    // The temporary override flag is cleared on the first tick that comes more
                    // than one minute after `BackendTemporarryOverrideLocalAuthorizationSetTs`.
                    if ((DateTime.Now - channel.BackendTemporarryOverrideLocalAuthorizationSetTs).TotalMinutes > 1)
                    {
                        channel.BackendTemporarryOverrideLocalAuthorization = false;
                    }

                    for (int i = 1; i <= channel.NumberOfConenctors; i++)
                    {
                        try
                        {
                            var tx = channel.GetTransactionDataByConnector(i);
                            if (tx != null)
                            {
                                // The calendar check is repeated every tick for each connector
                                // that has a stored transaction. Its result decides between the
                                // suspend or stop branch and the resume branch below.
                                var isAllowed = CheckAllowedByCalendars(channel, tx.IdTag, out string injectNotChargingReason);
                                // Action is taken only if all three hold: the calendar forbids
                                // charging, the connector is not already disabled by the calendar,
                                // and it is in the Charging state. The disabled flag keeps a
                                // suspended connector from being suspended again on every tick.
                                if (!isAllowed && !channel.IsDisabledByCalendar(i) && ConnectorIsInState(channel, i, StatusNotificationRequestStatus.Charging))
                                {
                                    var station = GetConnection(channel);
                                    if (station != null)
                                    {
                                        // The configuration picks between two modes. One ends the
                                        // transaction with a remote stop. The other keeps the
                                        // transaction open, marks the connector as disabled by the
                                        // calendar and ramps its current through
                                        // `SetMaxCurrent_CheckRamp`.
                                        if (_Property_StopTransactionIfCalendarBecomeInvalid)
                                        {
                                            PrintMessageToDebugSp(GetDebugHeader(station, i) + " Charging is not allowed anymore (by calender definition) - stop transaction.", false, true, 1);
                                            // The outcome of the remote stop is only logged. A
                                            // rejected or failed stop leaves the disabled flag
                                            // unset, so on the next tick, if the connector is
                                            // still Charging with the transaction stored, the stop
                                            // is attempted again.
                                            if (_ocpp.RemoteStopTransaction(station, tx.TransactionId, out var rspStop, out var errStop))
                                            {
                                                PrintMessageToDebugSp($"{GetDebugHeader(station, i)} RemoteStopTransaction(not allowed anymore) confirmed. TransactionId={tx.TransactionId}", false, true, 1);
                                            }
                                            else
                                            {
                                                PrintMessageToDebugSp($"{GetDebugHeader(station, i)} RemoteStopTransaction(not allowed anymore) failed. TransactionId={tx.TransactionId} -> {errStop}", false, false, 1);
                                            }
                                        }
                                        else
                                        {
                                            PrintMessageToDebugSp(GetDebugHeader(station, i) + " Charging is not allowed anymore (by calender definition) - suspend transaction.", false, true, 1);
                                            // This flag is what the resume branch below looks for
                                            // once the calendar allows charging again.
                                            channel.SetDisabledByCalendar(i, true);
                                            // suspend tx 
                                            SetMaxCurrent_CheckRamp(channel, i, GetConnection(channel), channel.GetMaxCurrent(i), "DisableOnAppointmentEnd", out var injectRampResult, true, false, false, true);
                                        }
                                    }
                                }
                                else if (isAllowed && channel.IsDisabledByCalendar(i))
                                {
                                    // The resume branch is taken when the calendar allows charging
                                    // again and the connector carries the calendar-disabled flag.
                                    // It clears the flag and reapplies the connector's maximum
                                    // current through the ramp logic, with the reason
                                    // "CyclicDelayedStartCheck".
                                    var station = GetConnection(channel);
                                    PrintMessageToDebugSp(GetDebugHeader(station, i) + " Start delayed transaction now.", false, false, 1);
                                    channel.SetDisabledByCalendar(i, false);
                                    SetMaxCurrent_CheckRamp(channel, i, station, channel.GetMaxCurrent(i), "CyclicDelayedStartCheck", out var injectRampResult, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp(GetDebugHeader(channel) + "Minute Task Exception - transaction calendar check: " + ex.Message, true, false, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Minute Task Exception - stop charging check: " + ex.Message, true, false, 1);
            }


            // check meter values 
            try
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    if (channel.UseInProject)
                    {
                        // Unlike the other connector loops, this one starts at 0, so a
                        // station-wide meter on connector 0 is checked too.
                        for (int i = 0; i <= channel.NumberOfConenctors; i++)
                        {
                            try
                            {
                                bool injectWarning = false;
                                var isActuallyCharging = ConnectorIsActuallyCharging(channel, i);
                                var isFinishing = ConnectorIsInState(channel, i, StatusNotificationRequestStatus.Finishing);
                                // `LastMeterTimeStamp` belongs to the channel, not the connector,
                                // so every connector of a station gets the same timeout result.
                                var isMissingActualMeterValues = TimeFunctions.IsTimeoutEllapsed(channel.LastMeterTimeStamp, 120000); // more than 2 minutes
                                                                                                                                      // check connector 0 if  charging is actiove can meed meter values on any connector (cp defined as single meter)
                                if (i == 0)
                                {
                                    // Connector 0 has no charging session of its own. It counts as
                                    // charging or finishing when any connector of the station is
                                    // in that state.
                                    bool isChargingOtherAsZero = AtLeastOneConnectorIsInState(channel, StatusNotificationRequestStatus.Charging);
                                    bool isFinishingOtherAsZero = AtLeastOneConnectorIsInState(channel, StatusNotificationRequestStatus.Finishing);

                                    // may be connector zero (only one single meter) is missing the actual charge
                                    if (!isActuallyCharging)
                                        isActuallyCharging = isChargingOtherAsZero;

                                    // may be connector zero (only one single meter) is missing the actual finishing
                                    if (!isFinishing)
                                        isFinishing = isFinishingOtherAsZero;
                                }
                                PrintMessageToDebugSp($"{GetDebugHeader(channel)} CyclicCheck -> for  connector {i}. (isCharging={isActuallyCharging} / isFinishing={isFinishing} / isMissingActualMeterValues={isMissingActualMeterValues}).", false, true, 3);
                                // Readings are inspected when the connector is not charging, or
                                // when it is Finishing and no meter values have arrived for the
                                // timeout period. A connector that is charging and still receiving
                                // fresh values is skipped entirely.
                                if (!isActuallyCharging || (isFinishing && isMissingActualMeterValues))
                                {
                                    string injectValues = "";
                                    // The phases L1, L2, L3 and L1N are checked. For each phase
                                    // both the Current_Export and the Current_Import measurand are
                                    // read, in amperes.
                                    List<SampledValuePhase> injectPhases = new List<SampledValuePhase>();
                                    injectPhases.Add(SampledValuePhase.L1);
                                    injectPhases.Add(SampledValuePhase.L2);
                                    injectPhases.Add(SampledValuePhase.L3);
                                    injectPhases.Add(SampledValuePhase.L1N);
                                    foreach (var p in injectPhases)
                                    {
                                        var meter = channel.GetMeassurement(i, (int)p, (int)SampledValueMeasurand.Current_Export, (int)UnitOfMeasure.A);
                                        // Any non-null, non-zero current marks the connector for a
                                        // reset. Null and zero readings are written into the debug
                                        // string as "null" or "0" but do not trigger a reset.
                                        if (meter != null && (double)meter != 0)
                                        {
                                            injectValues += $";Phase({p}, Current_Import)={meter}";
                                            injectWarning = true;
                                        }
                                        else
                                        {
                                            var meterRenderer = (meter == null ? "null" : "0");
                                            injectValues += $";Phase({p}, Current_Import)={meterRenderer}";
                                        }
                                        // The same variable is reused for the import reading. A
                                        // non-zero import current on its own is enough to set the
                                        // warning, even if the export reading was null.
                                        meter = channel.GetMeassurement(i, (int)p, (int)SampledValueMeasurand.Current_Import, (int)UnitOfMeasure.A);
                                        if (meter != null && (double)meter != 0)
                                        {
                                            injectValues += $";Phase({p}, Current_Import)={meter}";
                                            injectWarning = true;
                                        }
                                        else
                                        {
                                            var meterRenderer = (meter == null ? "null" : "0");
                                            injectValues += $";Phase({p}, Current_Import)={meterRenderer}";
                                        }
                                    }
                                    PrintMessageToDebugSp($"{GetDebugHeader(channel)} CyclicCheck -> for connector {i} - Values: {injectValues}", false, true, 3);
                                    // Stored measurements are reset only when at least one
                                    // residual current was found. An idle connector whose readings
                                    // are all zero or null is left untouched.
                                    if (injectWarning)
                                    {
                                        ResetMeassurementValues(channel, i, false);
                                        PrintMessageToDebugSp(GetDebugHeader(channel) + " CyclicCheck -> reset meter values.", false, false, 1);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp(GetDebugHeader(channel) + "Minute Task Exception - Measurement value reset for: " + ex.Message, true, false, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Minute Task Exception - meter values check: " + ex.Message, true, false, 1);
            }


            // check connection timeout 
            try
            {
                // Channels that time out during this tick are collected here, so that one combined
                // mail can be sent after the loop.
                List<OCPPChannel> injectTimeoutList = new List<OCPPChannel>();
                foreach (var channel in _Property_Channels.Values)
                {
                    if (channel.UseInProject)
                    {
                        try
                        {
                            // `WaitForConnectionStartTimestamp` equal to `DateTime.MinValue` means
                            // no connection wait is pending. Only switched-on stations that have a
                            // pending wait and are still not connected are checked.
                            if (channel.StationOnOff && channel.WaitForConnectionStartTimestamp != DateTime.MinValue && !channel.Connected)
                            {
                                var delta = DateTime.Now - channel.WaitForConnectionStartTimestamp;
                                // The timeout fires once the wait has lasted more than three
                                // minutes.
                                if (delta.TotalMinutes > 3)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel) + $" - Connection timeout after init.", true, false, 1);
                                    // The station is published as disconnected: the Connected
                                    // shared property is set to false, and the bridge gets Online
                                    // false plus the channel's current `BackendConnected` value.
                                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, nameof(_Keys.SpNameSuffixConnected), -1)), false, true, true);
                                    SendDataToChargePointBridge(
                                        channel, MiscValues.ConnectorIndependendIDentifier,
                                        ChargeStationBridgeDataKeys.Online,
                                        false);
                                    SendDataToChargePointBridge(
                                        channel, MiscValues.ConnectorIndependendIDentifier,
                                        ChargeStationBridgeDataKeys.BackendConnected,
                                    channel.BackendConnected == true);
                                    // Resetting the timestamp to `MinValue` makes this a one-time
                                    // report. The channel is not reported again until a new wait
                                    // timestamp is set, and the unexpected-disconnect flag is
                                    // raised.
                                    channel.WaitForConnectionStartTimestamp = DateTime.MinValue;
                                    channel.WasUnexpectlyDisconnected = true;
                                    if (!injectTimeoutList.Contains(channel))
                                        injectTimeoutList.Add(channel);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp(GetDebugHeader(channel) + "Minute Task Exception - connection timeout: " + ex.Message, true, false, 1);
                        }
                    }
                }
                // The summary mail is sent only if at least one station timed out and the service
                // connection-error option is enabled. If `_mailer` is null, the mail is skipped.
                if (injectTimeoutList.Count > 0 && _Property_SendMailsConfiguration.SendSummaryToService_ConnectionError)
                {
                    string injectTimeoutInfo = "";
                    foreach (var c in injectTimeoutList)
                    {
                        // Each timed-out station adds one line with its name and `StationId` to
                        // the mail body.
                        injectTimeoutInfo += "\r\n" + c.Name + " (" + c.StationId + ")";
                    }
                    _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Connection timeout for stations", "Following Station(s) not connected within startup period:" + injectTimeoutInfo);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Minute Task Exception - connecrtion timeout check: " + ex.Message, true, false, 1);
            }


            // update subscribed clients  
            lock (ChargeBridgeSubscriptions)
            {
                try
                {
                    // The outer keys are station names and the inner keys are connector ids.
                    // Holding the subscriptions lock here keeps this pass from overlapping with
                    // the plot task, which takes the same lock. The surrounding catch swallows
                    // errors silently, so an exception ends this pass for the current tick.
                    foreach (var clientKey in ChargeBridgeSubscriptions.Keys)
                    {
                        foreach (var connetorId in ChargeBridgeSubscriptions[clientKey].Keys)
                        {
                            // client already exists -> update values
                            var channel = GetStationByName(clientKey);
                            // A subscription whose station name no longer resolves to a channel is
                            // skipped.
                            if (channel != null)
                            {
                                RefreshChargePointBridge_InTask(channel, connetorId, false);
                            }
                        }
                    }
                }
                catch { }
            }

            // check charge power plots 
            if (_Property_GeneratePlots)
            {
                // Plot generation runs on a separate task, so this callback does not wait for it.
                // It can still be running when later passes or the next tick start.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        foreach (var channel in _Property_Channels.Values)
                        {
                            if (channel.UseInProject && channel.StationOnOff)
                            {
                                for (int i = 1; i <= channel.NumberOfConenctors; i++)
                                {
                                    try
                                    {
                                        // The state defaults to Unavailable. Negative values from
                                        // `GetLastState` are never cast and keep that default, so
                                        // plots are produced only for connectors whose stored
                                        // state is Charging or Finishing.
                                        var lastState = StatusNotificationRequestStatus.Unavailable;
                                        var tempState = channel.GetLastState(i);
                                        if (tempState >= 0)
                                        {
                                            try { lastState = (StatusNotificationRequestStatus)tempState; } catch { }
                                        }
                                        if (lastState == StatusNotificationRequestStatus.Charging || lastState == StatusNotificationRequestStatus.Finishing)
                                        {
                                            lock (ChargeBridgeSubscriptions)
                                            {
                                                try
                                                {
                                                    // A plot is generated only for connectors that have
                                                    // a bridge subscription. Thanks to short-circuit
                                                    // evaluation, `GenerateChargePowerPlot` is not
                                                    // called at all when the station or connector key is
                                                    // missing.
                                                    if (ChargeBridgeSubscriptions.ContainsKey(channel.Name) && ChargeBridgeSubscriptions[channel.Name].ContainsKey(i) && GenerateChargePowerPlot(channel, i, out string injectLocalPlofFilname, "", false, ""))
                                                    {
                                                        // also update remote clients
                                                        PublishImage(injectLocalPlofFilname, out string injectHttpPlotURL);

                                                        // The local file name and the published HTTP URL are
                                                        // stored on the channel first. They are then pushed
                                                        // to the bridge and to the two plot shared
                                                        // properties, which read them back through
                                                        // `GetChargePowerPlot`.
                                                        channel.SetChargePowerPlot(i, injectLocalPlofFilname, injectHttpPlotURL);
                                                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargePowerPlotUrl, injectLocalPlofFilname);
                                                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargePowerPlotHttpUrl, injectHttpPlotURL);

                                                        // `?.` skips the send when no shared property with
                                                        // the derived name exists.
                                                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, nameof(_Keys.SpNameSuffixChargePowerPlot), -1))?.SendValue(channel.GetChargePowerPlot(ID, i, false));
                                                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, nameof(_Keys.SpNameSuffixChargePowerPlotHttp), -1))?.SendValue(channel.GetChargePowerPlot(ID, i, true));
                                                    }
                                                }
                                                catch
                                                { }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp(GetDebugHeader(channel) + "Minute Task Exception - charge power plots: " + ex.Message, true, false, 1);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp($"Minute Task Exception - charge power plots: " + ex.Message, true, false, 1);
                    }
                });

            }

            // store runtime data every x minutes
            if (DateTime.Now > _lastTotalRuntimeSave.AddMinutes(5)) // on request - every 5 minutes
            {
                try
                {
                    // The timestamp is updated before storing, so a failing store waits another
                    // full interval before it is retried. The comparison is strict: after a save
                    // at 10:00:00, a tick at 10:05:00 skips and a tick at 10:06:00 stores.
                    _lastTotalRuntimeSave = DateTime.Now;
                    RuntimeValuesStore(nameof(_Keys.TotalEnergyMeters));
                    RuntimeValuesStore(nameof(_Keys.ExternalMeterCurrentValues));
                    RuntimeValuesStore(nameof(_Keys.CurrentTransactions));
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"Minute Task Exception - cyclic store: " + ex.Message, true, false, 1);
                }
            }


            // The hourly block runs on the first tick of each new hour. Backups are skipped when
            // the new hour is 0 and when backups are disabled, so they run at most 23 times a day.
            if (DateTime.Now.Hour != check1Hour)
            {
                // makes a backup of the OCPPLog
                if (DateTime.Now.Hour != 0 && _Property_ActivateBackup)
                {
                    try
                    {
                        // The three exports below each sit in their own try block, so a failed
                        // database dump does not prevent the id-tag and runtime-data uploads. Each
                        // uses a fixed file name in the service backup folder.
                        var targetPath = PathDef.SydefenServiceFolder + "\\OCPP\\Backup\\dbDumpFile.csv";
                        // The `FileInfo` is used only for the file name shown in the log messages.
                        var fi = new FileInfo(targetPath);
                        if (ExportDatabase(targetPath, true))
                        {
                            // An upload is attempted only when the export reported success and the
                            // file actually exists at the target path.
                            if (File.Exists(targetPath))
                            {
                                if (UploadData(targetPath, out string injectUploadError, "text/csv"))
                                {
                                    PrintMessageToDebugSp("Successfully uploaded db dump <" + fi.Name + ">", false, true, 1);
                                }
                                else
                                {
                                    PrintMessageToDebugSp("Error uploading db dump " + targetPath, false, false, 1);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Minute Task Exception - backup (db dump): " + ex.Message, true, false, 1);
                    }

                    try
                    {
                        // Same sequence as the database dump: write the id tags to the file,
                        // confirm the file exists, then upload it as "text/csv".
                        var targetPath = PathDef.SydefenServiceFolder + "\\OCPP\\Backup\\idTags.csv";
                        var fi = new FileInfo(targetPath);
                        if (StoreIdTagsToFile(targetPath, true))
                        {
                            if (File.Exists(targetPath))
                            {
                                if (UploadData(targetPath, out string injectUploadError, "text/csv"))
                                {
                                    PrintMessageToDebugSp("Successfully uploaded idtag file <" + fi.Name + ">", false, true, 1);
                                }
                                else
                                {
                                    PrintMessageToDebugSp("Error uploading idtag file <" + fi.Name + ">", false, false, 1);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Minute Task Exception - backup (id tags): " + ex.Message, true, false, 1);
                    }

                    try
                    {
                        // Same sequence for the runtime data export. A failed upload is logged and
                        // not retried until the next qualifying hour.
                        var targetPath = PathDef.SydefenServiceFolder + "\\OCPP\\Backup\\runtimeData.csv";
                        var fi = new FileInfo(targetPath);

                        if (ExportRuntimeData(targetPath, true))
                        {
                            if (File.Exists(targetPath))
                            {
                                if (UploadData(targetPath, out string injectUploadError, "text/csv"))
                                {
                                    PrintMessageToDebugSp("Successfully uploaded runtime db <" + fi.Name + ">", false, true, 1);
                                }
                                else
                                {
                                    PrintMessageToDebugSp("Error uploading runtime db <" + fi.Name + ">", false, false, 1);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Minute Task Exception - backup (runtime db): " + ex.Message, true, false, 1);
                    }

                }
            }

            // process monthly ending
            if (DateTime.Now.Month != check2Month)
            {
                // A month change is detected by comparing the clock with the month from the
                // previous tick. All monthly work then runs on a background task.
                PrintMessageToDebugSp("Month ellapsed. Do monthly tasks...", false, false, 1);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // create month of year plots
                        CreateAllConsumptionPlots();

                        // The year and month captured from the previous tick identify the month
                        // that just ended. The result of `CreateSumarizeFiles` decides below
                        // whether any report mails are sent.
                        bool done = CreateSumarizeFiles(check3MonthsYear, check2Month, true);

                        foreach (var meter in _Property_Meters.Values)
                        {
                            try
                            {
                                // set last month config value
                                double? injectMonthConsumption = null;
                                // Only meters with a non-negative current value roll over. For
                                // example, with a current value of 15200 and a last-period value
                                // of 14000, the consumption is 1200 and the last-period value
                                // becomes 15200. For a negative value, null is sent as the
                                // last-period consumption and the stored period values stay
                                // unchanged.
                                if (meter.CurrentMeterValue >= 0)
                                {
                                    injectMonthConsumption = meter.CurrentMeterValue - meter.LastPeriodMeterValue;
                                    meter.LastPeriodMeterValue = meter.CurrentMeterValue;
                                    meter.LastPeriodConsumption = injectMonthConsumption.Value;
                                }
                                // update shared properties - send current period 0 (because this is always the last action in the month)
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, nameof(_Keys.SpNameSuffixMeterConsumptionCurrentPeriod)))?.SendValue(0);
                                // send last period value
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, nameof(_Keys.SpNameSuffixMeterConsumptionLastPeriod)))?.SendValue(injectMonthConsumption);
                                // send last period meter value for re-calculation on high level modules
                                SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, nameof(_Keys.SpNameSuffixMeterSetLastPeriodValue)))?.SendValue(meter.LastPeriodMeterValue);
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("Monthly Task Exception - Summary file generation: " + ex.Message, true, false, 1);
                            }
                        }

                        // save runtime data (after setting last period value)
                        RuntimeValuesStore(nameof(_Keys.ExternalMeterLastPeriodValues));

                        // when all calculation tasks are done -> send reports 
                        if (done)
                        {
                            // Mails go out only when the summary files were created. A null month
                            // list from `GetLastPeriodMonths` skips sending without any error
                            // mail.
                            var injectMonths = GetLastPeriodMonths();
                            if (injectMonths != null)
                            {
                                SendMonthlySummarys(injectMonths, check3MonthsYear, _Property_SendMailsConfiguration.SendToAdminTxSummary, _Property_SendMailsConfiguration.SendToUsersTxSummary);
                            }

                        }
                        else
                        {
                            // When summary creation fails, no reports are mailed. Instead the
                            // service addresses get a mail asking for a manual trigger.
                            PrintMessageToDebugSp("Error creating summary files -> skip sending", true, false, 1);
                            _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Monthly Task Error creating summary files -> skip processing", "Monthly task not executed. Please check log and trigger mail sending manually");
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Exception executing monthöly tasks: " + ex.Message, true, false, 1);
                    }
                });

            }
        }
        /// <summary>
        /// Plot creation, the transaction-log mail and the summary-file mail run in sequence. The
        /// two sends have their own try blocks, so a failed transaction-log mail does not stop the
        /// summary files. An exception from `CreateUserPlots` skips both sends.
        /// </summary>
        private void SendMonthlySummarys(List<int> periodMonths, int periodYear, bool sendToAdmin, bool sendToUsers)
        {
            try
            {
                // create-user plots now
                var userPlots = CreateUserPlots(periodMonths, periodYear);

                try
                {
                    // The user plot lists, keyed by id tag, are handed to the mailer along with
                    // the period and the admin and user flags. If `_mailer` is null, nothing is
                    // sent.
                    _mailer?.SendTransactionLog(periodYear, periodMonths, sendToAdmin, sendToUsers, userPlots);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("(SumarizeFiles) Monthly Task Exception sending plots and transaction logs: " + ex.Message, true, false, 1);
                }

                // Summary files are sent only if at least one of the station, user or meter
                // sections is enabled.
                if (_Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeStations || _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeUsers || _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeMeter)
                {
                    try
                    {
                        // The period is passed as a sorted dictionary with a single entry, mapping
                        // the year to its months.
                        _mailer?.SendSummaryFiles(new SortedDictionary<int, List<int>> { { periodYear, periodMonths } }, _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeStations, _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeUsers, _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeMeter, false);
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("(SumarizeFiles) Monthly Task Exception sending summary files: " + ex.Message, true, false, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("(SumarizeFiles) Monthly Task Exception - User plots and transaction logs: " + ex.Message, true, false, 1);
            }

        }

        /// <summary>
        /// Builds a list of consumption plot files for each id tag: one per requested month, one
        /// months-of-year plot and one all-years plot. Finished plots are cached in `UserPlots`.
        /// Errors are collected for each tag and mailed together at the end, so one tag failing
        /// does not stop the others.
        /// </summary>
        private Dictionary<string, List<string>> CreateUserPlots(List<int> periodMonths, int periodYear)
        {
            // Every generation failure or exception below adds one entry to this list, which
            // becomes the body of the error mail.
            var injectErrorList = new List<string>();

            var injectPlotsYear = periodYear;
            var injectAllPlots = new Dictionary<string, List<string>>();

            // use IdTag list 
            foreach (var idTag in IdTags.Keys)
            {
                try
                {
                    // Each id tag gets a cache entry in `UserPlots` and an empty result list
                    // before any plot is attempted, so the lookups below can index them directly.
                    if (!UserPlots.ContainsKey(idTag))
                    {
                        UserPlots.Add(idTag, new OCPPComponent.ConsumptionPlots());
                    }
                    if (!injectAllPlots.ContainsKey(idTag))
                    {
                        injectAllPlots.Add(idTag, new List<string>());
                    }

                    // plots for all requested months
                    foreach (var idTagMonth in periodMonths)
                    {
                        try
                        {
                            // A monthly plot is generated only if the month number is not yet in
                            // the cache. Unlike the year plots below, there is no check that the
                            // cached file still exists.
                            if (!UserPlots[idTag].Monthly.ContainsKey(idTagMonth))
                            {
                                // The plot covers the days of the given month, addressed by the
                                // first day of that month in `periodYear`. For example, month 12
                                // with `periodYear` Y gives 1 December of Y.
                                if (GenerateConsumptionPlot(idTag, false, false, ConsumptionPlotType.DaysOfMonth, out string injectPlotFilename, new DateTime(injectPlotsYear, idTagMonth, 1)))
                                {
                                    UserPlots[idTag].Monthly.Add(idTagMonth, new ConsumptionPlotInfo { LocalFilename = injectPlotFilename });
                                }
                                else
                                {
                                    PrintMessageToDebugSp($"(Plots) CreateUserPlots() error generating plots (days of month) for month {new DateTime(injectPlotsYear, idTagMonth, 1)} for user {IdTags[idTag].Name}({idTag}).", true, false, 1);
                                    injectErrorList.Add("Id-Tag block error generating plots (days of month) for user " + IdTags[idTag].Name + "(" + idTag + ").");
                                }
                            }
                            injectAllPlots[idTag].Add(UserPlots[idTag].Monthly[idTagMonth].LocalFilename);
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp($"(Plots) CreateUserPlots() Exception generating plots (days of month) for month {new DateTime(injectPlotsYear, idTagMonth, 1)} for user {IdTags[idTag].Name}({idTag}): " + ex.Message, true, false, 1);
                            injectErrorList.Add("Id-Tag block exception generating plots (days of month) for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message);
                        }
                    }

                    // year plots
                    try
                    {
                        // If the report year is the current year, the current-year plot is
                        // produced. Otherwise the last-year variant is used, with the third
                        // argument set to true. This happens, for example, for a December summary
                        // processed in January.
                        if (periodYear == DateTime.Now.Year)
                        {
                            // A cached year plot is regenerated when there is no entry or when its
                            // file no longer exists on disk.
                            if (UserPlots[idTag].CurrentYear == null || !File.Exists(UserPlots[idTag].CurrentYear.LocalFilename))
                            {
                                if (GenerateConsumptionPlot(idTag, false, false, ConsumptionPlotType.MonthsOfYear, out string injectPlotFilename))
                                {
                                    if (UserPlots[idTag].CurrentYear == null)
                                        UserPlots[idTag].CurrentYear = new ConsumptionPlotInfo();
                                    UserPlots[idTag].CurrentYear.LocalFilename = injectPlotFilename;
                                }
                                else
                                {
                                    PrintMessageToDebugSp($"(Plots) CreateUserPlots() Error generating plots (months of current year) for user {IdTags[idTag].Name}({idTag}).", true, false, 1);
                                    injectErrorList.Add("Id-Tag block error generating plots (months of current year) for user " + IdTags[idTag].Name + "(" + idTag + ").");
                                }
                            }
                            injectAllPlots[idTag].Add(UserPlots[idTag].CurrentYear.LocalFilename);
                        }
                        else
                        {
                            // Same rule for the last-year plot: regenerate it when it is missing
                            // from the cache or its file is gone.
                            if (UserPlots[idTag].LastYear == null || !File.Exists(UserPlots[idTag].LastYear.LocalFilename))
                            {
                                if (GenerateConsumptionPlot(idTag, false, true, ConsumptionPlotType.MonthsOfYear, out string injectPlotFilename))
                                {
                                    if (UserPlots[idTag].LastYear == null)
                                        UserPlots[idTag].LastYear = new ConsumptionPlotInfo();
                                    UserPlots[idTag].LastYear.LocalFilename = injectPlotFilename;
                                }
                                else
                                {
                                    PrintMessageToDebugSp($"(Plots) CreateUserPlots() Error generating plots (months of last year) for user {IdTags[idTag].Name}({idTag}).", true, false, 1);
                                    injectErrorList.Add("Id-Tag block error generating plots (months of last year) for user " + IdTags[idTag].Name + "(" + idTag + ").");
                                }
                            }
                            injectAllPlots[idTag].Add(UserPlots[idTag].LastYear.LocalFilename);
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("(Plots) CreateUserPlots() Exception generating plots (months of year) for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message, true, false, 1);
                        injectErrorList.Add("Id-Tag block exception generating plots (months of year) for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message);
                    }

                    // all years
                    try
                    {
                        // The all-years plot follows the same regenerate-if-missing rule and is
                        // added as the last file for the tag.
                        if (UserPlots[idTag].Years == null || !File.Exists(UserPlots[idTag].Years.LocalFilename))
                        {
                            if (GenerateConsumptionPlot(idTag, false, false, ConsumptionPlotType.Years, out string injectPlotFilename))
                            {
                                if (UserPlots[idTag].Years == null)
                                    UserPlots[idTag].Years = new ConsumptionPlotInfo();
                                UserPlots[idTag].Years = new ConsumptionPlotInfo { LocalFilename = injectPlotFilename };
                            }
                            else
                            {
                                PrintMessageToDebugSp($"(Plots) CreateUserPlots() Error generating plots (all years) for user {IdTags[idTag].Name}({idTag}).", true, false, 1);
                                injectErrorList.Add("Id-Tag block error generating plots (all years) for user " + IdTags[idTag].Name + "(" + idTag + ").");
                            }
                        }
                        injectAllPlots[idTag].Add(UserPlots[idTag].Years.LocalFilename);
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("(Plots) CreateUserPlots() Exception generating plots (all years) for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message, true, false, 1);
                        injectErrorList.Add("Id-Tag block exception generating plots (all years) for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"(Plots) CreateUserPlots() Exception generating plots for user {IdTags[idTag].Name}({idTag}): " + ex.Message, true, false, 1);
                    injectErrorList.Add("Id-Tag block exception generating plots for user " + IdTags[idTag].Name + "(" + idTag + "): " + ex.Message);
                }

                // update remote clients
                try
                {
                    // Remote clients get this tag's plot update even when generation failed.
                    // Errors from the update are ignored.
                    SendDataToChargeHistoryBridge_ConsumptionPlots(idTag);
                }
                catch (Exception) { }// nothing to do 
            }

            // All collected errors go out in one service mail, separated by blank lines.
            if (injectErrorList.Count > 0)
            {
                _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Monthly Task Exception - User plots and transaction logs", "Please check log and trigger mail sending manually. Error List:\r\n\r\n" + string.Join("\r\n\r\n", injectErrorList));
            }

            // A tag whose plots partly failed can still appear in the result with fewer files than
            // a fully successful one.
            return injectAllPlots;
        }
    }
}
