/*
 * Runs the end of a DALI batch test, keeps error-summary outputs current, and feeds device data to
 * the manager window and to each device display. UpdateBatchLog is called once per finished test
 * group. It writes the result to the database, builds a tab-separated CSV from each device's last
 * test record, and queues an email with that file attached. SendDataToManager builds a data
 * snapshot and arms a one-shot timer, and the timer callback sends a copy of the snapshot, so
 * bursts of updates become one send. Shared lists are guarded by lock objects, and the database
 * object _db is always used under _lockDb.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Dali;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database.Dali;
using Sydefen.Utils.EMailTools;
using Sydefen.Utils.Security;
using Sydefen.Utils.Encoding;
using Sydefen.Definitions.Mailer;
using System.IO;
using System.Collections;
using Sydefen.Definitions;
using System.Threading;
using System.Data.SqlClient;
using System.Linq;
using Sydefen.ComponentUtils.Dali;

namespace Sydefen.ComponentProvider.Components.Dali
{
    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region private variables
        //in debug mode, add fake test results (with random small delay) when receiving test triggers
        private int DebugSimulateTestResponseDischargeTimeSeconds = 20;
        /// <summary>
        /// The same simulated delay, in seconds, applies to function and battery test triggers.
        /// </summary>
        private int DebugSimulateTestResponseFunctionTimeSeconds = 20;
        private int DebugSimulateTestResponseBatteryTimeSeconds = 20;
        private bool _VerboseDebug = true;

        //email
        private List<string> _sendToAdresses = new List<string>();
        private List<string> _sendCcAdresses = new List<string>();
        private List<string> _sendBccAdresses = new List<string>();

        //batch test queue variables
        private DaliTestCommands _currentBatchProcessing = DaliTestCommands.None;
        /// <summary>
        /// Batch queue state; the three lists below are meant to be changed only while
        /// _lockBatchProcessingLists is held.
        /// </summary>
        private List<byte> _batchProcessingGroupsToTest = new List<byte>();
        private List<string> _batchProcessingDevicesToTest = new List<string>();
        private List<DaliTestInfo> _batchProcessingCustomList = new List<DaliTestInfo>();
        private object _lockBatchProcessingLists = new object();
        /// <summary>
        /// Runtime info for each batch, keyed by test group number; UpdateBatchLog reads an entry
        /// and then removes it when that group's batch ends.
        /// </summary>
        private Dictionary<byte, BatchInfo> _batchInfos = new Dictionary<byte, BatchInfo>();
        private readonly object _lockOutputList = new object();

        //database, history
        DaliDatabaseAccessLayer _db = new DaliDatabaseAccessLayer();
        /// <summary>
        /// Last test records keyed by database id; ReadHistory replaces the whole list, and readers
        /// filter it by DeviceId.
        /// </summary>
        SortedList<long, DaliDBRecord> _testResultHistory = new SortedList<long, DaliDBRecord>();
        object _lockHistory = new object();
        object _lockDb = new object();

        /// <summary>
        /// Lock object for checks on a running batch.
        /// </summary>
        Object batchRunCheckLock = new Object();

        /// <summary>
        /// Keyed by string, each value an int timestamp.
        /// </summary>
        Dictionary<string, int> LastDebugStateMessageTimestamps = new Dictionary<string, int>();

        //used as internal identifiers for database records, when actually no DB is connected
        private long _nextFakeDbId = -10;

        //runtime data for the two grid tables
        object _lockBatchInfos = new object();

        //Verzögertes zurückliefern des DevicesUiDataObject
        object DelayedDataToManagerData_LOCK = new object();


        //Liste der im ProgramWindow anzuzeigenden Channel-Gruppen
        List<byte> _channelGroups = new List<byte>();

        //export
        private object _exportLock = new object();
        /// <summary>
        /// Holds the value returned by the last successful ExportData_2 call; it stays MinValue
        /// until an export succeeds.
        /// </summary>
        private DateTime _lastExportDate = DateTime.MinValue;
        /// <summary>
        /// Set by ExportData before each export attempt, so it holds the name even when the export
        /// itself fails.
        /// </summary>
        private string _LastExportFileName = string.Empty;
        #endregion

        #region private methods
        /// <summary>
        /// Pairs a database record with the id it is stored under.
        /// </summary>
        private class DbRecordWithID
        {
            public DaliDBRecord record;
            public long id;
        }

        /// <summary>
        /// Explicit values 0 and 1 keep the numbering stable if members are reordered.
        /// </summary>
        private enum RuntimeValueToStore
        {
            OperatingTimes = 0,
            FirstDurationTestFlags = 1,
        }

        /// <summary>
        /// Closes one batch run: writes the summary to the database, mails the group's CSV, then
        /// forgets the group. The whole body runs under _lockBatchInfos and takes _lockDb inside
        /// it; any code that takes both locks must take them in that same order to avoid deadlock.
        /// </summary>
        private void UpdateBatchLog(byte testGroup, bool stopped)
        {
            lock (_lockBatchInfos)
            {
                try
                {
                    // A group with no batch entry has nothing to report, so no mail is sent and
                    // nothing is removed.
                    if (!_batchInfos.ContainsKey(testGroup)) { return; }

                    DateTime endTime = DateTime.Now;
                    DaliBatchTestResultInfo batchResults = new DaliBatchTestResultInfo();
                    batchResults.FinishedTimeStamp = endTime;
                    batchResults.TestStopped = stopped;
                    batchResults.Pass = _batchInfos[testGroup].FailCount == 0;
                    // Float division. Example: 3 failures among 12 devices gives 0.25. A group
                    // with no devices gives NaN instead of throwing.
                    batchResults.FailRate = ((float)_batchInfos[testGroup].FailCount / (float)_batchInfos[testGroup].DevicesOfBatchGroup.Count);
                    // A DbId of -1 means no batch record exists in the database, so only the mail
                    // and the CSV are produced.
                    if (_batchInfos[testGroup].DbId != -1)
                    {
                        DaliDbBatchRecord batchRecord = null;
                        lock (_lockDb)
                        {
                            try
                            {
                                batchRecord = _db.AddResultToBatchEntry(_batchInfos[testGroup].DbId, batchResults);
                            }
                            catch (Exception ex)
                            {
                                // A database failure is only traced; the mail and the cleanup
                                // below still run.
                                SimpleTrace.Error("Dali UpdateBatchLog() Exception: " + ex.Message);
                            }
                        }
                    }



                    //the batch test is complete -> send the email message
                    MailData mailData = new MailData();

                    mailData.ToAddresses.AddRange(_sendToAdresses);
                    mailData.CCAddresses.AddRange(_sendCcAdresses);
                    mailData.BCCAddresses.AddRange(_sendBccAdresses);
                    // Test types not handled by the switch leave this empty, so the subject then
                    // starts with a space.
                    string testType = "";
                    switch (_batchInfos[testGroup].TestType)
                    {
                        case DaliTestCommands.BatteryRequest: testType = PDRes.GetString("Dali.TestTypeBatteryRequest"); break;
                        case DaliTestCommands.FunctionTest: testType = PDRes.GetString("Dali.TestTypeFunctional"); break;
                        case DaliTestCommands.DurationTest: testType = PDRes.GetString("Dali.TestTypeDuration"); break;
                        case DaliTestCommands.PartialDurationTest: testType = PDRes.GetString("Dali.TestTypePartialDuration"); break;
                    }

                    // The subject ends with the group number, so mails from different groups can
                    // be told apart.
                    mailData.Subject = testType + " " + PDRes.GetString("Dali.BatchMailSubject") + " " + testGroup.ToString();
                    mailData.Body = PDRes.GetString("Dali.BatchMailDevicesInGroup") + ": " + _batchInfos[testGroup].DevicesOfBatchGroup.Count.ToString() + Environment.NewLine;
                    mailData.Body = mailData.Body + PDRes.GetString("Dali.BatchMailFailedTests") + ": " + _batchInfos[testGroup].FailCount.ToString();
                    List<string> outList = new List<string>();
                    // The column order here must match the field order of each data line built
                    // below; a column added in one place needs a matching change in the other.
                    string header = PDRes.GetString("Dali.CsvGateway") + "\t" + PDRes.GetString("Dali.CsvDevice") + "\t" +
                        PDRes.GetString("Dali.CsvDeviceId") + "\t" + PDRes.GetString("Dali.CsvFloor") + "\t" + PDRes.GetString("Dali.CsvPosition") + "\t" + PDRes.GetString("Dali.CsvTesttype") + "\t" +
                        PDRes.GetString("Dali.CsvPartialDurationTestDuration") + "\t" + PDRes.GetString("Dali.CsvPartialDurationTestMinValue") + "\t" +
                        PDRes.GetString("Dali.CsvFirstDurationTest") + "\t" + PDRes.GetString("Dali.CsvStartTimeStamp") + "\t" +
                        PDRes.GetString("Dali.CsvStateMessages") + "\t" + PDRes.GetString("Dali.CsvFinishedTimeStamp") + "\t" + PDRes.GetString("Dali.CsvStoped") + "\t" +
                        PDRes.GetString("Dali.CsvTimedOut") + "\t" + PDRes.GetString("Dali.CsvResultValue") + "\t" + PDRes.GetString("Dali.CsvPass") + "\t" +
                        PDRes.GetString("Dali.CsvFailureCircuit") + "\t" + PDRes.GetString("Dali.CsvFailureBattery") + "\t" +
                        PDRes.GetString("Dali.CsvFailureBatteryInsufficient") + "\t" + PDRes.GetString("Dali.CsvFailureLamp") + "\t" + PDRes.GetString("Dali.CsvFailureFunctionTest") + "\t" +
                        PDRes.GetString("Dali.CsvFailureFunctionTestNotStarted") + "\t" + PDRes.GetString("Dali.CsvFailureDurationTest") + "\t" + PDRes.GetString("Dali.CsvFailureDurationTestNotStartet") + "\t" +
                        PDRes.GetString("Dali.CsvBatteryPercent") + "\t" +
                        PDRes.GetString("Dali.CsvBatteryDuration") + "\t" + PDRes.GetString("Dali.CsvBatteryDurationMeassured");
                    outList.Add(header);
                    // Matches batch devices to configured channels by name; a device whose name is
                    // no longer in the channel configuration produces no CSV line.
                    foreach (string deviceName in _batchInfos[testGroup].DevicesOfBatchGroup.Keys)
                    {
                        foreach (DaliChannel ch in _PropertyChannels.Values)
                        {
                            if (ch.GetName() == deviceName)
                            {
                                //device found in current PD configuration 
                                DaliDBRecord r = null;
                                // Uses the cached history first, and goes to the database only
                                // when the channel's last entry id is not cached.
                                if (_testResultHistory.ContainsKey(ch.LastDbEntryId))
                                {
                                    r = _testResultHistory[ch.LastDbEntryId];
                                }
                                else
                                {
                                    lock (_lockDb)
                                    {
                                        try
                                        {
                                            r = _db.GetEntry(ch.LastDbEntryId);
                                        }
                                        catch { }
                                    }
                                }

                                // Without a record the device is skipped; break leaves only the
                                // inner channel loop, so the remaining devices are still
                                // processed.
                                if (r == null) { break; }

                                string line = "";
                                try
                                {
                                    // State messages have their line breaks replaced with ';' so
                                    // that each record stays on a single CSV line.
                                    line = r.Gateway + "\t" + r.DeviceName + "\t" + r.DeviceId.ToString() + "\t" +
                                        r.Floor + "\t" + r.Position + "\t" +
                                        r.TestType.ToString() + "\t" + r.PartialDurationTestTime.ToString() + "\t" +
                                        r.PartialDurationMinBatValue.ToString() + "\t" + r.IsFirstDurationTest.ToString() + "\t" +
                                        r.StartedTimeStamp.ToString() + "\t" + r.StateMessages.Replace(Environment.NewLine, ";") + "\t" + r.Result.FinishedTimeStamp.ToString() + "\t" +
                                        r.Result.TestStopped.ToString() + "\t" + r.Result.TestTimedOut.ToString() + "\t" +
                                        r.Result.ResultValue.ToString() + "\t" + r.Result.Pass.ToString() + "\t" + r.Result.FailureCircuitError.ToString() + "\t" + r.Result.FailureBatteryError.ToString() + "\t" +
                                        r.Result.FailureBatteryInsufficient.ToString() + "\t" + r.Result.FailureEmergencyLightingError.ToString() + "\t" +
                                        r.Result.FailureFunctionTestFailed.ToString() + "\t" + r.Result.FailureFunctionTestNotStarted.ToString() + "\t" +
                                        r.Result.FailureDurationTestFailed.ToString() + "\t" + r.Result.FailureDurationTestNotStarted.ToString() + "\t" +
                                        r.Result.BatteryPer.ToString() + "\t" + r.Result.BatteryDuration.ToString() + "\t" + r.Result.BatteryDurationMeassured.ToString();

                                }
                                catch (Exception)
                                {
                                    //problem: r.Result or r... is null?
                                }
                                // A line left empty by an exception during formatting is dropped,
                                // not written as a blank row.
                                if (line != "") { outList.Add(line); }
                                break;
                            }
                        }
                    }


                    // The file name is the group number, then the date as yyyyMMdd and the time as
                    // HHmmss. Example: group 5 gives dali_batch_result_of_group_5_ followed by
                    // that stamp and .csv.
                    string tempPath = GetSolutionPath() + "\\Temp";
                    string fileName = tempPath + "\\dali_batch_result_of_group_" + testGroup.ToString() + "_" + DateTime.Now.Year.ToString() +
                        DateTime.Now.Month.ToString("d2") + DateTime.Now.Day.ToString("d2") +
                     "_" + DateTime.Now.Hour.ToString("d2") + DateTime.Now.Minute.ToString("d2") + DateTime.Now.Second.ToString("d2") + ".csv";

                    // Only an existing Temp folder is used; it is never created here. Without it,
                    // the mail goes out with no attachment and a note in the body.
                    if (System.IO.Directory.Exists(tempPath))
                    {
                        System.IO.File.WriteAllLines(fileName, outList);
                        mailData.FileAttachements.Add(fileName);
                    }
                    else
                    {
                        mailData.Body = mailData.Body + Environment.NewLine + Environment.NewLine + "Temp folder not found. Can not create attachment.";
                    }
                    _smtpClient.AddMessageToQueue(mailData, false);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Dali - Error updating a Log-Entry in the database " + ex);

                }
                // Runs even if the block above threw, so a failed report never leaves the group
                // stuck in _batchInfos.
                try
                {
                    if (_batchInfos.ContainsKey(testGroup))
                    {
                        // The entry's counters are reset before removal, so any other holder of
                        // the same BatchInfo object sees no DbId and zero failures.
                        _batchInfos[testGroup].DbId = -1;
                        _batchInfos[testGroup].FailCount = 0;
                        _batchInfos.Remove(testGroup);
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Every command value except None and TestStopped counts as a running batch.
        /// </summary>
        private bool IsBatchTestRunning()
        {
            bool result = true;
            if (_currentBatchProcessing == DaliTestCommands.None || _currentBatchProcessing == DaliTestCommands.TestStopped)
            {
                //no batch run, no actual error
                result = false;
            }
            return result;
        }



        
        /// <summary>
        /// Calculates the general error summary of all device types (called once when device is added to the device list,
        /// after that everytime a new error is detected)
        /// </summary>
        private void UpdateSummaryErrorSps(bool newError)
        {
            // The flags are recomputed from scratch over all channels, so a device that now passes
            // clears its type's flag. newError does not affect this part.
            try
            {
                //first: check all known devices when device is added to devices list, or newError is true
                bool emLight = false, emLightConvert = false, emSignal = false, daliLight = false;
                foreach (DaliChannel devInfo in _PropertyChannels.Values)
                {
                    // Only an explicit false counts as an error; a channel with no overall result
                    // yet (null) does not.
                    if (devInfo.LastOverallTestPassed.HasValue && devInfo.LastOverallTestPassed.Value == false)
                    {
                        if (devInfo.DeviceType == DaliDeviceType.EmergencyLightFittingConverter)
                        {
                            emLightConvert = true;
                        }
                        else if (devInfo.DeviceType == DaliDeviceType.EmergencyLighingFitting)
                        {
                            emLight = true;
                        }
                        else if (devInfo.DeviceType == DaliDeviceType.EmergencySign)
                        {
                            emSignal = true;
                        }
                        else if (devInfo.DeviceType == DaliDeviceType.DaliLightFitting)
                        {
                            daliLight = true;
                        }
                    }
                }

                // Each output is sent only when its value changes, so repeated calls with the same
                // state do not resend.
                if (emLightConvert != _errorSummaryEmergencyLightConverter)
                {
                    _spOutErrorEmergencyLightConverter.SendValue(emLightConvert);
                    _errorSummaryEmergencyLightConverter = emLightConvert;
                }
                if (emLight != _errorSummaryEmergencyLight)
                {
                    _spOutErrorEmergencyLight.SendValue(emLight);
                    _errorSummaryEmergencyLight = emLight;
                }
                if (emSignal != _errorSummaryEmergencySign)
                {
                    _spOutErrorEmergencySign.SendValue(emSignal);
                    _errorSummaryEmergencySign = emSignal;
                }
                if (daliLight != _errorSummaryDaliLight)
                {
                    _spOutErrorDaliLight.SendValue(daliLight);
                    _errorSummaryDaliLight = daliLight;
                }

                // Notification is latched: it fires once per new error while
                // _colectiveNotivicationsActive is false, and this method never clears that flag.
                if(newError && !_colectiveNotivicationsActive)
                {
                    _spOutViewNotification.SendValue(true);
                    _spOutAccousticNotification.SendValue(true);
                    _notificationAcknowledged = false;
                    _colectiveNotivicationsActive = true;
                }

            }
            catch
            {
                // Any exception skips the remaining outputs, so some summaries may have been sent
                // and others not.
                SimpleTrace.Error("Dali: Exception in UpdateSummaryErrorSps().");
            }
        }




        /// <summary>
        /// Lock order is _lockHistory, then _lockDb. On a database error the old history list is
        /// kept unchanged.
        /// </summary>
        private void ReadHistory()
        {
            lock (_lockHistory)
            {
                lock (_lockDb)
                {
                    try
                    {
                        _testResultHistory = _db.GetLastResults();
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Dali: Error reading device history: " + ex.Message);
                        PrintDebugMessage("Error reading device history.");
                    }
                }
            }
        }



        /// <summary>
        /// The timer is created once, so delay takes effect only on the first call; later calls
        /// keep that first interval.
        /// </summary>
        private void SetupDelaydSendDataToManagerTimer(int delay)
        {
            if (delayedSendDataToManagerTimer == null)
            {
                delayedSendDataToManagerTimer = new System.Timers.Timer
                {
                    AutoReset = false,
                    Enabled = false,
                    Interval = (double)delay
                };
                delayedSendDataToManagerTimer.Elapsed += new ElapsedEventHandler(_delayedSendDataToManager_Elapsed);
            }

            lock (delayedSendDataToManagerTimer)
            {
                try
                {
                    // If the timer is already running, nothing is done. Updates made while it runs
                    // only replace DelayedDataToManagerData, and the callback sends the newest
                    // one.
                    if (!delayedSendDataToManagerTimer.Enabled)
                    {
                        delayedSendDataToManagerTimer.Enabled = true;
                    }
                }
                catch
                {

                }
            }
        }


        //Timer Eleapsed ist abgelaufen
        private void _delayedSendDataToManager_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Since AutoReset is false, the timer is disabled when this fires, so the next
            // SendDataToManager arms it again.
            lock (DelayedDataToManagerData_LOCK)
            {
                try
                {
                    // The data object is not cleared after sending, so it stays set until the next
                    // SendDataToManager replaces it.
                    if (DelayedDataToManagerData != null)
                    {
                        //Erzeuge eine Kopie des Datenobjektes und sende diese
                        //Kopie wird benötigt da im Manager das Object als 
                        //readonly verwendet wird (z.B. Sortierung einer Liste)
                        //und sonst zu einem Cross Thread Lock-Mechanismus
                        //führen würde
                        DaliToManagerData dataToManager = new DaliToManagerData
                        {
                            RequestedAction = DelayedDataToManagerData.RequestedAction,

                            BatchHistory = DelayedDataToManagerData.BatchHistory == null ? null : new SortedList<long, DaliDbBatchRecord>(DelayedDataToManagerData.BatchHistory),

                            DaliDeviceDataList = new List<DaliDeviceToDisplayData>(DelayedDataToManagerData.DaliDeviceDataList),

                            DaliDevices = DelayedDataToManagerData.DaliDevices,

                            DbAccessLayer = DelayedDataToManagerData.DbAccessLayer,

                            History = DelayedDataToManagerData.History == null ? null : new SortedList<long, DaliDBRecord>(DelayedDataToManagerData.History),

                            Parameter = DelayedDataToManagerData.Parameter,

                            Sender = DelayedDataToManagerData.Sender,

                            State = DelayedDataToManagerData.State,

                            //Liste der Channel Groups (ID) dürfte sich eigentlich
                            //nicht ändern. Auch wenn ein Device die Gruppe 
                            //wechselt. Dann dürfte einfach die Gruppe mit 
                            //der "Referenz auf ihr Liste" geben werden.
                            GroupList = _channelGroups
                        };

                        // Only the two history lists and the device data list are copied.
                        // DaliDevices, DbAccessLayer, Parameter and the live _channelGroups list
                        // are passed by reference.
                        _spInOutDaliManager?.SendValue(dataToManager);

                        Console.WriteLine("REAL_SEND");
                    }

                }
                catch (Exception)
                {
                }
            }
        }


        //Setzt das aktuelle Daten Object und triggert ein verzögertes versenden der Daten.
        //l = ConsolidatedView Displays mitgeben
        private void SendDataToManager(List<DaliDeviceToDisplayData> l = null)
        {
            // Called with no argument, it collects device data from channels that are currently
            // testing.
            System.Console.WriteLine("SendDataToManager");


            if(l == null)
            {
                l = GetDeviceData();
            }



            //Nachrichten an DaliManager-Form
            //1. Liste der Devices (Channel)
            //2. Liste List<DaliDeviceToDisplayData> > Die Devices für die eine aktuell Displays vorhanden ist
            //3. Vorhandene ChannelGroups

            //Der aktuelleState ist zur Ermittlung einer laufenden Batch Abarbeitung erforderlich


            DaliState Statedata = new DaliState();
            // Batch state is read now, when the snapshot is taken, not when the timer later sends
            // it.
            Statedata.BatchRunning = IsBatchTestRunning();
            Statedata.CurrentBatchCommandType = _currentBatchProcessing;

            DaliToManagerData dataToManager = new DaliToManagerData
            {
                Sender = DaliDataSender.DaliComponent,
                DaliDevices = _PropertyChannels,
                DbAccessLayer = _db,
                DaliDeviceDataList = l,
                State = Statedata
            };

            lock (DelayedDataToManagerData_LOCK)
            {
                try
                {
                    // Replaces any snapshot that has not been sent yet, so only the latest one
                    // reaches the manager.
                    DelayedDataToManagerData = dataToManager;
                }
                catch
                {


                }
            }
            // With a one-second window, several calls within that second produce a single send.
            SetupDelaydSendDataToManagerTimer(1000);
        }


        //Sammelt für alle vorhandenen Channels die Daten
        private List<DaliDeviceToDisplayData> GetDeviceData()
        {
            // Only channels whose CurrentTestRunning is neither None nor Unknown are included, so
            // the result may be empty.
            List<DaliDeviceToDisplayData> result = new List<DaliDeviceToDisplayData>();

            //loop through all available DALI devices
            foreach (DaliChannel channel in _PropertyChannels.Values)
            {
                //in case testing is activated and at least the first device test has passed...
                if (channel.CurrentTestRunning != DaliTestCommands.None && channel.CurrentTestRunning != DaliTestCommands.Unknown)
                {
                    //Historie des Gerätes abrufen
                    SortedList<long, DaliDBRecord> devicehistory = new SortedList<long, DaliDBRecord>();

                    lock (_lockHistory)
                    {
                        try
                        {
                            foreach (KeyValuePair<long, DaliDBRecord> kvp in _testResultHistory.Where((recordKvp) =>
                               {
                                   return recordKvp.Value.DeviceId == channel.DeviceId;
                               }))
                            {
                                devicehistory.Add(kvp.Key, kvp.Value);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // No DeviceHistory is set here, unlike SendDataToDeviceDisplay.
                    DaliDeviceToDisplayData ddd = new DaliDeviceToDisplayData
                    {
                        DataType = SendedDataType.FullData,
                        DaliDevice = channel,                      //Daten / Zustand des Device
                        ChannelGroups = _channelGroups,            //Vorhandene Channel-Groups
                    };

                    result.Add(ddd);
                }
            }

            return result;
        }



        /// <summary>
        /// sends the channel and history information to each deviceUIPlugin
        /// </summary>
        private List<DaliDeviceToDisplayData> SendDataToAllChannelDisplays()
        {
            // Each channel's data is pushed to its own display as well as collected, so the
            // returned list has one entry per channel.
            List<DaliDeviceToDisplayData> result = new List<DaliDeviceToDisplayData>();


            foreach (DaliChannel channel in _PropertyChannels.Values)
            {
                var dd = SendDataToDeviceDisplay(channel);
                result.Add(dd);
            }
            return result;
        }


        /// <summary>
        /// sends the specified channel and history information to the specific deviceUI
        /// </summary>
        private DaliDeviceToDisplayData SendDataToDeviceDisplay(DaliChannel channel)
        {
            SortedList<long, DaliDBRecord> sl = new SortedList<long, DaliDBRecord>();
            lock (_lockHistory)
            {
                try
                {
                    // History keys are unique, so Add cannot hit a duplicate key here. An
                    // exception leaves the list holding only the records added so far.
                    foreach (KeyValuePair<long, DaliDBRecord> kvp in _testResultHistory.Where((recordKvp) =>
                       {
                            return recordKvp.Value.DeviceId == channel.DeviceId;
                        }))
                    {
                        sl.Add(kvp.Key, kvp.Value);
                    }
                }
                catch
                {
                }
            }

            DaliDeviceToDisplayData ddd = new DaliDeviceToDisplayData
            {
                DataType = SendedDataType.FullData,
                DaliDevice = channel,
                DeviceHistory = sl,
                ChannelGroups = _channelGroups
            };


            //Connect to Single Device Plugin - Sender Outgoing
            var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceUi");
            // A channel without a matching "#DeviceUi" shared property gets no push, but its data
            // is still returned.
            if (sp != null)
            {
                sp.SendValue(ddd);
            }

            return ddd;
        }



        /// <summary>
        /// Sends only OperationTime and Timestamp of next test to Single
        /// Device fill but not all DaliChannel Deviceata are send
        /// </summary>
        /// <param name="channel"></param>
        private void SendOperationTimeTDeviceDisplay(DaliChannel channel)
        {
            // A lightweight update: all fields except OperationTime are null, so the receiver must
            // check DataType before using them.
            try
            {
                DaliDeviceToDisplayData ddd = new DaliDeviceToDisplayData
                {
                    DataType = SendedDataType.OnlyOperatingTimes,
                    DaliDevice = null,
                    DeviceHistory = null,
                    ChannelGroups = null,
                    OperationTime = channel.OperatingTime
                };

                //Connect to Single Device Plugin - Sender Outgoing
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceUi");
                if (sp != null)
                {
                    sp.SendValue(ddd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Collects all Channelgroupos in the _channelGroups List
        /// </summary>
        private void GetChannelsGroupList(DaliChannelList channelList)
        {
            // Cleared in place, not replaced, so objects already holding a reference to
            // _channelGroups see the rebuilt list.
            _channelGroups.Clear();

            foreach (DaliChannel channel in channelList.Values)
            {
                    // Groups are kept in first-seen order without duplicates. Example: channels in
                    // groups 3, 1, 3 give [3, 1].
                    AddChannelGroupToList(channel.TestGroup);
            }
        }


        private void AddChannelGroupToList(byte testGroup)
        {
            try
            {
                // All returns true on an empty list, so the first group is always added.
                if (_channelGroups.All(c => c != testGroup))
                {
                    _channelGroups.Add(testGroup);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Wechselt das Test-Gruppe (Channelgruppe) eines Geräte
        /// </summary>
        private void ChangeChannelGroup(byte channelGroup, uint channelId)
        {
            // Every channel with a matching DeviceId is moved; if none match, nothing is stored.
            bool _channelgroup_changed = false;


            foreach (DaliChannel channel in _PropertyChannels.Values)
            {
                if (channel.DeviceId == channelId)
                {
                    channel.TestGroup = channelGroup;
                    _channelgroup_changed = true;
                }
            }


            if (_channelgroup_changed == true)
            {
                // This persists the whole channel list under the same name that GetPropertyNames
                // reports. It does nothing if no config store is connected.
                ConfigValuesStore("DaliChannels", _PropertyChannels);
            }
        }


        //Export Data to CSV
        //Set DeviceId > 0 to get only one device
        private void ExportData(uint DeviceId = 0)
        {
            // The lock makes concurrent exports run one at a time, so they cannot interleave
            // writes to the shared file-name and date fields.
            lock (_exportLock)
            {

                try
                {
                    string stmp = string.Empty;
                    // For de-DE the culture's short date string is used. Every other culture gets
                    // month, day and year with no separators. "D2" does not shorten a four-digit
                    // year.
                    if (Thread.CurrentThread.CurrentUICulture.ToString() == "de-DE")
                    {
                        stmp = DateTime.Now.ToShortDateString();
                    }
                    else
                    {
                        stmp = string.Format("{0}{1}{2}", DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2"), DateTime.Now.Year.ToString("D2"));
                    }


                    // Zero exports all devices. Above zero, the id is also added to the file name
                    // so that single-device exports stay apart.
                    if (DeviceId > 0)
                    {
                        _LastExportFileName = string.Format("{0}\\DaliDataExport_{1}-{2}_DeviceId-{3}.csv", GetSolutionPath(), stmp, DateTime.Now.ToString("HH-mm-ss"), DeviceId);
                    }
                    else
                    {
                        _LastExportFileName = string.Format("{0}\\DaliDataExport_{1}-{2}.csv", GetSolutionPath(), stmp, DateTime.Now.ToString("HH-mm-ss"));
                    }
                    lock (_lockDb)
                    {
                        try
                        {
                            // If the export throws, the error is swallowed and _lastExportDate
                            // keeps its previous value.
                            _lastExportDate = _db.ExportData_2(_LastExportFileName, DeviceId, _Property_CsvSeperator);
                        }
                        catch
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        #endregion

        #region IDataStoreAccess
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            // Until this is called, and again after DisconnectFromRTConfigDataStore,
            // ConfigValuesStore does nothing.
            _RTConfigValues = CDbAM;
        }
        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Values are keyed by this component's AutoIncrementID, so each instance reads its own
            // entry for the name. There is no null check here, unlike ConfigValuesStore.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        //RuntimeStore - Save
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        #endregion


        #region IDataConfigAccess
        /// <summary>
        /// Lists the one runtime property this component stores, the same name ChangeChannelGroup
        /// writes.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList _List = new StringList();
            _List.Add("DaliChannels");
            return _List;
        }
        #endregion


        #region overrided override methods form the SydefenComponent class
        public override int GetComponentLicenseValue()
        {
            // 100 channels or fewer gives 2500; 101 or more gives 3000.
            if (_PropertyChannels.Count <= 100)
            {
                return 2500;
            }
            else
            {
                return 3000;
            }
        }
        #endregion

    }
}
