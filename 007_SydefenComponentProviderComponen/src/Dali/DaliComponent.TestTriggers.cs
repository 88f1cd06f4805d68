/*
 * Handles the shared-property triggers for DALI emergency lighting channels and records each
 * change of a channel's running test. Most handlers hand their work to a background task, find the
 * target channel by matching the property name against each channel name plus "#", and pass the
 * request to StartTest, ProcessGroupStartHandler or the batch starter. SetTestState applies a test
 * change to a channel: it flips the "DevicePerforming..." flags, resets the test timestamps, moves
 * the partial duration state, updates batch bookkeeping, logs, and pushes updates to the manager
 * and the device display. The four "all" batch handlers share batchRunCheckLock and
 * _lockBatchProcessingLists, and each rebuilds the group list before BatchProcessingTestNextGroup
 * runs. Delay settings, collective acknowledgement, CSV export and a debug database load loop are
 * handled here too.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Utils.Conversion;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Dali
{
    /// <summary>
    /// Implemntet base Communication handling for dali emergency lightning
    /// </summary>
    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {  
        /// <summary>
        /// sets the new state to the tests and resets the timestamps for the tests
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="testToStart"></param>
        private void SetTestState(DaliChannel channel, DaliTestCommands testToStart, bool batchTriggered, bool externalTriggered = false, bool setFromStateObject = false, bool setFromPartialDuration = false)
        {
            // A null channel is ignored silently, so callers may pass the result of a failed
            // lookup without checking it first.
            if (channel == null)
            {
                return;
            }

            // Everything below runs only when the requested test differs from the one already
            // recorded. Repeating the same request sends no flags, writes no log entry and does
            // not refresh the displays.
            if (testToStart != channel.CurrentTestRunning) //new progress
            {
                SharedProperty triggerResetSharedProperty = null;

                // First clears the "performing" flag of the test that is ending, using the
                // channel's current test before it is overwritten below. NoTest and Stop have no
                // flag, so nothing is sent for them.
                switch (channel.CurrentTestRunning)
                {
                    case DaliTestCommands.FuncTest:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingFunctionalTest");
                        break;
                    case DaliTestCommands.FuncDur:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingDurationTest");
                        break;
                    case DaliTestCommands.PartDur:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingPartialDurationTest");
                        break;
                    case DaliTestCommands.Batt_Check:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingBattCheck");
                        break;
                }
                // The lookup returns null when the channel has no property of that internal name,
                // and the null check lets such channels skip the flag.
                if (triggerResetSharedProperty != null)
                {
                    triggerResetSharedProperty.SendValue(false);
                }

                // The variable is reused for the second lookup. Clearing it keeps a NoTest or Stop
                // request from sending true to the flag that was just reset.
                triggerResetSharedProperty = null;

                // Then raises the flag of the test that is starting. For a change such as FuncTest
                // to Batt_Check, "#DevicePerformingFunctionalTest" is sent false and
                // "#DevicePerformingBattCheck" is sent true, in that order.
                switch (testToStart)
                {
                    case DaliTestCommands.FuncTest:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingFunctionalTest");
                        break;
                    case DaliTestCommands.FuncDur:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingDurationTest");
                        break;
                    case DaliTestCommands.PartDur:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingPartialDurationTest");
                        break;
                    case DaliTestCommands.Batt_Check:
                        triggerResetSharedProperty = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DevicePerformingBattCheck");
                        break;
                }
                // For NoTest and Stop no property is found here, so only the false of the old test
                // goes out.
                if (triggerResetSharedProperty != null)
                {
                    triggerResetSharedProperty.SendValue(true);
                }
                
                //update test state
                switch (testToStart)
                {
                    // Each starting test sets the same base fields: the batch origin, a zeroed
                    // result, the running flag, both start timestamps, a cleared timeout flag and
                    // the current test.
                    case DaliTestCommands.FuncTest:
                        channel.TestWasStartedByBatchJob = batchTriggered;
                        channel.LastResultValue = 0;
                        channel.IsRunningTest = true;
                        // Environment.TickCount counts milliseconds since system start in an int,
                        // so it wraps around after about 24.9 days. TestStartTimeStampDT below
                        // keeps the wall-clock start separately.
                        channel.TestStartTimeStamp = Environment.TickCount;
                        channel.TestStartTimeStampDT = DateTime.Now;
                        channel.TimedOut = false;
                        channel.CurrentTestRunning = DaliTestCommands.FuncTest;
                        break;
                    case DaliTestCommands.FuncDur:
                        channel.TestWasStartedByBatchJob = batchTriggered;
                        channel.LastResultValue = 0;
                        channel.IsRunningTest = true;
                        channel.TestStartTimeStamp = Environment.TickCount;
                        channel.TestStartTimeStampDT = DateTime.Now;
                        channel.TimedOut = false;
                        channel.CurrentTestRunning = DaliTestCommands.FuncDur;
                        // When the state comes from a received state object, the existing
                        // DurationTestStartTimestamp is kept rather than zeroed.
                        if (!setFromStateObject) // we want to preserve our synchronized
                        {
                            channel.DurationTestStartTimestamp = 0; //reseting this will disable the live tracing
                        }
                        break;
                    // A battery check started while the partial duration test waits in
                    // PartTestTimerRunning moves that sequence to BattCheckTestInProgress. In any
                    // other partial state the sequence is left untouched.
                    case DaliTestCommands.Batt_Check:
                        channel.TestWasStartedByBatchJob = batchTriggered;
                        channel.LastResultValue = 0;
                        channel.IsRunningTest = true;
                        channel.TestStartTimeStamp = Environment.TickCount;
                        channel.TestStartTimeStampDT = DateTime.Now;
                        channel.TimedOut = false;
                        channel.CurrentTestRunning = DaliTestCommands.Batt_Check;
                        if(channel.PartialDurationTestState == PartialDurationTestStates.PartTestTimerRunning)
                        {
                            channel.PartialDurationTestState = PartialDurationTestStates.BattCheckTestInProgress;
                        }
                        break;
                    case DaliTestCommands.PartDur:
                        channel.TestWasStartedByBatchJob = batchTriggered;
                        channel.LastResultValue = 0;
                        channel.IsRunningTest = true;
                        channel.TestStartTimeStamp = Environment.TickCount;
                        channel.TestStartTimeStampDT = DateTime.Now;
                        channel.TimedOut = false;
                        channel.CurrentTestRunning = DaliTestCommands.PartDur;
                        // A new partial duration run clears its "timer running" message flag and
                        // its battery check retry counter, so both start from zero.
                        channel.PartialTestTimerRunningMessagePRinted = false;
                        channel.PartialDurationTestBatteryCheckRetries = 0;
                        // A received state object keeps its synchronized partial state and
                        // timestamp. Any other start resets the sequence to Startup.
                        if (setFromStateObject == false) // we want to preserve our synchronized
                        {
                            channel.PartialDurationTestState = PartialDurationTestStates.Startup;
                            // The partial duration start timestamp is zeroed only when the start
                            // is external. A non-external start keeps the timestamp it already
                            // has.
                            if (externalTriggered)
                            {
                                channel.PartialDurationTestStartTimestamp = 0; //reseting this will disable the live tracing
                            }
                        }
                        break;
                    // NoTest and Stop both end the test. They clear the running flag and both
                    // timestamps, but TimedOut is kept, which is what lets the timeout note below
                    // appear.
                    case DaliTestCommands.NoTest:
                    case DaliTestCommands.Stop:
                        channel.TestWasStartedByBatchJob = false;
                        channel.IsRunningTest = false;
                        channel.TestStartTimeStamp = 0;
                        channel.TestStartTimeStampDT = DateTime.MinValue;
                        // A stop that the partial duration sequence sends for its own PartDur run
                        // parks the sequence in WaitForNextTimer, so it can resume later.
                        if (setFromPartialDuration && channel.CurrentTestRunning == DaliTestCommands.PartDur)
                        {
                            channel.PartialDurationTestState = PartialDurationTestStates.WaitForNextTimer;
                        }

                        // Any stop not coming from the partial duration sequence ends that
                        // sequence completely. A partial-duration stop while another test runs
                        // leaves the partial state as it was.
                        if (!setFromPartialDuration)
                        {
                            channel.PartialDurationTestState = PartialDurationTestStates.NoPartailyTestInProgress;
                        }
                        // CurrentTestRunning is only cleared after the check above, because that
                        // check reads the old value to tell whether a PartDur run is ending.
                        channel.CurrentTestRunning = DaliTestCommands.NoTest;
                        // update batch log only for non partial duration tests as partial tests will progress after the batch already continued
                        if (channel.PartialDurationTestState != PartialDurationTestStates.WaitForNextTimer)
                        {
                            UpdateBatchInfo(channel, false);
                            UpdateBatchLogIfBatchFinished();
                        }
                        break;
                    default:
                        break;
                }
                
                //send state update to the other system componentes
                string triggerString = "";
                // Builds a bracketed list of the trigger sources for the debug line. For example,
                // batchTriggered and setFromStateObject both true give " (batch
                // triggered;triggered by received state object)". With no source set the string
                // stays empty and no brackets are added.
                if (batchTriggered)
                {
                    triggerString = " (batch triggered";
                }
                // Each later source adds ";" when the list has already begun, or opens it with "
                // (" when it is still empty.
                if (externalTriggered)
                {
                    if (!String.IsNullOrEmpty(triggerString))
                    {
                        triggerString += ";";
                    }
                    else
                    {
                        triggerString += " (";
                    }
                    triggerString += "external triggered";
                }
                if (setFromStateObject)
                {
                    if (!String.IsNullOrEmpty(triggerString))
                    {
                        triggerString += ";";
                    }
                    else
                    {
                        triggerString += " (";
                    }
                    triggerString += "triggered by received state object";
                }
                if (setFromPartialDuration)
                {
                    if (!String.IsNullOrEmpty(triggerString))
                    {
                        triggerString += ";";
                    }
                    else
                    {
                        triggerString += " (";
                    }
                    triggerString += "triggered by partial duration";
                }
                // TimedOut is read after the state switch. Starting a test has just set it false,
                // so "triggered by timeout" can appear only on NoTest or Stop.
                if (channel.TimedOut)
                {
                    if (!String.IsNullOrEmpty(triggerString))
                    {
                        triggerString += ";";
                    }
                    else
                    {
                        triggerString += " (";
                    }
                    triggerString += "triggered by timeout";
                }
                if (!String.IsNullOrEmpty(triggerString))
                {
                    triggerString += ")";
                }
                // Writes the gateway, description and device id together with the new test name
                // and the trigger list to the debug output.
                PrintDebugMessage("SetTestState() Channel <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId.ToString() + "> to " + testToStart.ToString() + triggerString);

                // Every change except NoTest gets a log entry, and that includes Stop.
                if (testToStart != DaliTestCommands.NoTest)
                {
                    AddLogEntry(channel, testToStart);
                }

                // Errors while pushing updates to the manager or the display are swallowed, so the
                // running-test summary below is still printed.
                try
                {
                    SendDataToManager(null);//updates the manager where we found test running requests
                    SendDataToDeviceDisplay(channel); //updates the display for the device
                }
                catch { }

                CheckAndPrintCurrentRunningTests(false);
            }
        }
        /// <summary>
        /// handle trigger from admin station interaction or by component per device
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ChannelTriggerBatteryStateCheck(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The handler returns at once and the work runs on a thread pool task. Any exception
            // is caught inside and traced, because the property callback cannot see it.
            Task.Factory.StartNew(() =>
            {
                // Only a true boolean triggers the check. False, or a value that is not boolean,
                // is logged and dropped, so resetting the trigger to false starts nothing.
                if (!SydefenValueChecker.IsBoolean(value) || !SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }
                try
                {
                    // The loop stops at the first channel whose prefix matches, so one trigger
                    // acts on at most one channel.
                    foreach (DaliChannel channel in _PropertyChannels.Values)
                    {
                        // A channel is found by its name followed by the '#' of the suffix, so a
                        // channel whose name is a prefix of another's does not take its trigger.
                        if (sharedProperty.Name.StartsWith(channel.GetName() + "#"))
                        {
                            // With DebugEnablePenetrationTest set, the trigger starts the database
                            // load loop on this channel and runs no battery check. Each such
                            // trigger starts another loop thread.
                            if (DebugEnablePenetrationTest)
                            {
                                PenetrationTest(channel);
                                break;
                            }
                            // The three false arguments are passed to StartTest unchanged, the
                            // same as in the other single-channel test handlers in this file.
                            StartTest(channel, DaliTestCommands.Batt_Check, false, false, false);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }
        /// <summary>
        /// Stops the test on the channel that matches the property name. The value is not
        /// inspected, so any value received triggers a stop.
        /// </summary>
        private void SPHandler_ChannelTriggerStop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {         
            Task.Factory.StartNew(() =>
            {
                try
                {
                    foreach (DaliChannel channel in _PropertyChannels.Values)
                    {
                        if (sharedProperty.Name.StartsWith(channel.GetName() + "#"))
                        {
                            // In debug mode a stop only clears _PenetrationOn. Every running load
                            // loop then ends after the iteration it is in and no test command is
                            // sent.
                            if (DebugEnablePenetrationTest) //stop the addnew to db test
                            {
                                _PenetrationOn = false;
                                break;
                            }
                            StartTest(channel, DaliTestCommands.Stop, false, false, false);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }
        /// <summary>
        /// Sets _PenetrationOn before the thread starts, so the loop condition is already true on
        /// its first check. The channel goes to the thread as its start object.
        /// </summary>
        private void PenetrationTest(DaliChannel channel)
        {
            _PenetrationOn = true;
            // A separate thread at the lowest priority runs the loop, so the load work yields to
            // the rest of the component.
            Thread frankensteinThread = new Thread(PenterationThreadFunction);
            frankensteinThread.Priority = ThreadPriority.Lowest;
            frankensteinThread.Start(channel);
        }
        /// <summary>
        /// Repeats PenetrationFunction for as long as _PenetrationOn stays true. The cast needs the
        /// object passed to Thread.Start to be a DaliChannel.
        /// </summary>
        public void PenterationThreadFunction(object channel)
        {
            while (_PenetrationOn)
            {
                PenetrationFunction((DaliChannel)channel);
            }
        }
        /// <summary>
        /// Each pass times one insert of a FuncTest record and one update of that same record, then
        /// writes both durations in milliseconds to the info trace.
        /// </summary>
        private void PenetrationFunction(DaliChannel channel)
        {
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            // An exception is traced with its message and then swallowed, so one failed database
            // call does not end the loop.
            try
            {
                watch.Start();
                // The id returned by the insert is the key that the update below writes to. The
                // result only has FinishedTimeStamp set.
                long id = AddNewTestEntryToDB(channel, DaliTestCommands.FuncTest, DateTime.Now);
                watch.Stop();
                SimpleTrace.Info("channel " + channel.Address.ToString() + " Add: " + watch.ElapsedMilliseconds.ToString() + "ms");
                DaliTestResultInfo test = new DaliTestResultInfo();
                test.FinishedTimeStamp = DateTime.Now;
                watch.Restart();
                AddResultToDatabaseEntry(id, test);
                watch.Stop();
                SimpleTrace.Info("channel " + channel.Address.ToString() + " Update: " + watch.ElapsedMilliseconds.ToString() + "ms");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("PenetrationLoop Exception: "+ ex.Message);
            }
        }
        /// <summary>
        /// Streams the stored test history of the matching channel to its "#DeviceTestLog" property
        /// as separator-joined text lines. The trigger value is not inspected.
        /// </summary>
        private void SPHandler_ChannelTriggerTestLog(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    foreach (DaliChannel channel in _PropertyChannels.Values)
                    {
                        if (sharedProperty.Name.StartsWith(channel.GetName() + "#"))
                        {
                            // If the channel has no log property, the loop ends and nothing is
                            // sent.
                            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceTestLog");
                            if (sp == null)
                            {
                                break;
                            }
                            // The header is built from localized column names joined by
                            // GetSeparator(), and it is sent as its own value before any data
                            // rows.
                            string logHeader = PDRes.GetString("Dali.CsvGateway") + GetSeparator()
                                + PDRes.GetString("Dali.CsvDevice") + GetSeparator()
                                + PDRes.GetString("Dali.CsvDeviceId") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFloor") + GetSeparator()
                                + PDRes.GetString("Dali.CsvPosition") + GetSeparator()
                                + PDRes.GetString("Dali.CsvTesttype") + GetSeparator()
                                + PDRes.GetString("Dali.CsvPartialDurationTestDuration") + GetSeparator()
                                + PDRes.GetString("Dali.CsvPartialDurationTestMinValue") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFirstDurationTest") + GetSeparator()
                                + PDRes.GetString("Dali.CsvStartTimeStamp") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFinishedTimeStamp") + GetSeparator()
                                + PDRes.GetString("Dali.CsvStoped") + GetSeparator()
                                + PDRes.GetString("Dali.CsvTimedOut") + GetSeparator()
                                + PDRes.GetString("Dali.CsvResultValue") + GetSeparator()
                                + PDRes.GetString("Dali.CsvPass") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureCircuit") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureBattery") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureBatteryInsufficient") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureLamp") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureFunctionTest") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureFunctionTestNotStarted") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureDurationTest") + GetSeparator()
                                + PDRes.GetString("Dali.CsvFailureDurationTestNotStartet") + GetSeparator()
                                + PDRes.GetString("Dali.CsvBatteryPercent") + GetSeparator()
                                + PDRes.GetString("Dali.CsvBatteryDuration") + GetSeparator()
                                + PDRes.GetString("Dali.CsvBatteryDurationMeassured");

                                sp.SendValue(logHeader);
                              

                            // The history is read under _lockHistory, so code that changes
                            // _testResultHistory under the same lock cannot alter it during the
                            // enumeration.
                            lock (_lockHistory)
                            {
                                try
                                {
                                    foreach (DaliDBRecord entry in _testResultHistory.Values)
                                    {
                                        // History entries are matched by gateway name and device
                                        // description, not by device id. Each match becomes one
                                        // string, and the strings go out in the dictionary's
                                        // enumeration order.
                                        if (entry.Gateway == channel.GatewayName && entry.DeviceName == channel.Description)
                                        {
                                            string s = GetTestLogString(entry);

                                            sp.SendValue(s);
                                        }
                                    }

                                }
                                catch(Exception ex)
                                {
                                    // A failure in the row loop is traced here and ends the row
                                    // loop. The outer break still runs, so the channel search ends
                                    // as well.
                                    SimpleTrace.Error("SPHandler_ChannelTriggerTestLog Exception in the history loop." + ex.Message);
                                }
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Carries out a command packet that came from a device display. Values that are not a
        /// DaliCommandPacket are ignored, and command types without a case do nothing.
        /// </summary>
        private void SPHandler_ChannelTriggerDisplayTask(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DaliCommandPacket cmdPacket = value as DaliCommandPacket;
                    if (cmdPacket == null)
                    {
                        return;
                    }

                    // The packet is read only after a channel matches the property name. A command
                    // that matches no channel is dropped.
                    foreach (DaliChannel channel in _PropertyChannels.Values)
                    {
                        if (sharedProperty.Name.StartsWith(channel.GetName() + "#"))
                        {
                            // The four test commands go through StartTest in the same way as the
                            // single-channel trigger handlers.
                            switch (cmdPacket.CommandType)
                            {
                                case DaliCommandType.DEC_Comp_Dali_Device_CmdOffTest:
                                    StartTest(channel, DaliTestCommands.Stop, false, false, false);
                                    break;

                                case DaliCommandType.DEC_Comp_Dali_Device_CmdFuncTest:
                                    StartTest(channel, DaliTestCommands.FuncTest, false, false, false);
                                    break;

                                case DaliCommandType.DEC_Comp_Dali_Device_CmdDurTest:
                                    StartTest(channel, DaliTestCommands.FuncDur, false, false, false);
                                    break;

                                case DaliCommandType.DEC_Comp_Dali_Device_CmdCheckBattery:
                                    StartTest(channel, DaliTestCommands.Batt_Check, false, false, false);
                                    break;

                                case DaliCommandType.DEC_Comp_Dali_Device_CmdSetOperatingTime:
                                    // This command sets the operating time to zero and then
                                    // persists the operating times.
                                    channel.OperatingTime = 0;
                                    RuntimeValuesStore(RuntimeValueToStore.OperatingTimes);
                                    break;

                                // DateTime.MinValue is stored as the first duration test date, and
                                // then the first-duration flags are persisted.
                                case DaliCommandType.DEC_Comp_Dali_Device_CmdSetFirstDurationTest:
                                    channel.FirstDurationTest = DateTime.MinValue;
                                    RuntimeValuesStore(RuntimeValueToStore.FirstDurationTestFlags);
                                    break;

                                // The group change uses the device id carried in the packet, not
                                // the channel that matched. All channel displays are refreshed
                                // even when the packet carries no group.
                                case DaliCommandType.DEC_Comp_Dali_Device_CmdSetChannelGroup:
                                    if(cmdPacket.ChannelGroup.HasValue)
                                    {
                                       ChangeChannelGroup(cmdPacket.ChannelGroup.Value, cmdPacket.ChannelDeviceID);
                                    }
                                    SendDataToAllChannelDisplays();
                                    break;

                                // Exports for the device id in the packet and then sends the
                                // export by mail, in that order.
                                case DaliCommandType.DEC_Comp_Dali_Device_ExportCSV:
                                    ExportData(cmdPacket.ChannelDeviceID);
                                    SendExportDataAsMail();
                                    break;
                            }
                            // Only the first matching channel runs the command, even when its case
                            // did nothing.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Sets the operating time of the matching channel from an integer value. Values that are
        /// not integers are ignored.
        /// </summary>
        private void SPHandler_ChannelSetOperatingTime(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Int64 val = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        //update test state
                        foreach (DaliChannel channel in _PropertyChannels.Values)
                        {
                            if (sharedProperty.Name.StartsWith(channel.GetName() + "#"))
                            {
                                // The input is multiplied by 60 before it is stored. For example,
                                // 5 becomes 300, which is then persisted with the other operating
                                // times.
                                channel.OperatingTime = val * 60;
                                RuntimeValuesStore(RuntimeValueToStore.OperatingTimes);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Unlike most handlers here, this one runs on the caller's thread and updates
        /// _interGroupDelay directly.
        /// </summary>
        private void SPHandler_InterGroupDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
                    // That exception is traced and the stored delay stays as it was.
                    ushort val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    // The delay has a floor of 60. For example, 30 is stored as 60, while 90 is
                    // stored unchanged.
                    if (val < 60)
                    {
                        val = 60;
                    }

                    _interGroupDelay = val;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
				
		/// <summary>
		/// Works like the inter-group handler, on the caller's thread, but with a floor of 7 and
		/// storing into _intraGroupDelay. For example, 3 becomes 7.
		/// </summary>
		private void SPHandler_IntraGroupDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    ushort val = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    if (val < 7)
                    {
                        val = 7;
                    }

                    //save in milliseconds
                    _intraGroupDelay = val;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Turns off the visual and acoustic collective notifications once. The value is not
        /// inspected, and calls made after the first acknowledgement do nothing until the flags are
        /// changed elsewhere.
        /// </summary>
        private void SPHandler_CollectiveAcknowledgement(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Both flags must fit: not yet acknowledged and notifications active. Otherwise
                // nothing is sent.
                if (!_notificationAcknowledged)
                {
                    if (_colectiveNotivicationsActive)
                    {
                        // Both outputs are sent false before the flags change. If a send throws,
                        // the flags stay as they were and a later acknowledgement tries again.
                        _spOutViewNotification.SendValue(false);
                        _spOutAccousticNotification.SendValue(false);

                        _notificationAcknowledged = true;
                        _colectiveNotivicationsActive = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// Starts a battery check batch over all test groups. Only a true boolean starts it.
        /// </summary>
        private void SPHandler_StartBatStateAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!SydefenValueChecker.IsBoolean(value) || !SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }
                // batchRunCheckLock makes the running check and the start of a batch one step, so
                // two triggers arriving together cannot both see "no batch running".
                lock (batchRunCheckLock)
                {
                    try
                    {
                        bool batchTestRunning = IsBatchTestRunning();
                            
                        if (!batchTestRunning)
                        {
                            // The batch type is set before the group list is built and before
                            // BatchProcessingTestNextGroup runs, which reads the batch state.
                            _currentBatchProcessing = DaliTestCommands.Batt_Check;

                            // The group list is rebuilt under its own lock so it cannot be changed
                            // while it is read elsewhere.
                            lock (_lockBatchProcessingLists)
                            {
                                try
                                {
                                    // The list is cleared first and then filled with each distinct
                                    // TestGroup. For example, channels in groups 1, 1 and 3 give
                                    // the list [1, 3].
                                    _batchProcessingGroupsToTest.Clear();
                                    foreach (DaliChannel channel in _PropertyChannels.Values)
                                    {
                                        try
                                        {
                                            // A failure on one channel is skipped, so the other
                                            // channels' groups are still collected.
                                            if (!_batchProcessingGroupsToTest.Contains(channel.TestGroup))
                                            {
                                                _batchProcessingGroupsToTest.Add(channel.TestGroup);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                               

                            // The "batch active" output goes true before the first group starts.
                            _spOutBatCheckBatchActive.SendValue(true);
                            // Starts the first group. Later groups are taken from
                            // _batchProcessingGroupsToTest by this method's later calls.
                            BatchProcessingTestNextGroup();
                        }
                        else
                        {
                            PrintDebugMessage("Another Batch process running.");
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            });
        }        
        /// <summary>
        /// Same sequence as the battery check batch, but with FuncDur as the batch type and
        /// _spOutDurationTestBatchActive as the active output.
        /// </summary>
        private void SPHandler_StartDurationTestsAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!SydefenValueChecker.IsBoolean(value) || !SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }
                lock (batchRunCheckLock)
                {
                    try
                    {
                        bool batchTestRunning = IsBatchTestRunning();

                        if (!batchTestRunning)
                        {
                            _currentBatchProcessing = DaliTestCommands.FuncDur;

                            lock (_lockBatchProcessingLists)
                            {
                                try
                                {
                                    _batchProcessingGroupsToTest.Clear();
                                    foreach (DaliChannel channel in _PropertyChannels.Values)
                                    {
                                        try
                                        {
                                            if (!_batchProcessingGroupsToTest.Contains(channel.TestGroup))
                                            {
                                                _batchProcessingGroupsToTest.Add(channel.TestGroup);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                               

                            _spOutDurationTestBatchActive.SendValue(true);
                            BatchProcessingTestNextGroup();
                        }
                        else
                        {
                            PrintDebugMessage("Another Batch process running.");
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            });
        }        
        /// <summary>
        /// Same sequence as the battery check batch, but with FuncTest as the batch type and
        /// _spOutFunctionalTestBatchActive as the active output.
        /// </summary>
        private void SPHandler_StartFunctionalTestsAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!SydefenValueChecker.IsBoolean(value) || !SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }
                lock (batchRunCheckLock)
                {
                    try
                    {
                        bool batchTestRunning = IsBatchTestRunning();

                        if (!batchTestRunning)
                        {
                            _currentBatchProcessing = DaliTestCommands.FuncTest;

                            lock (_lockBatchProcessingLists)
                            {
                                try
                                {
                                    _batchProcessingGroupsToTest.Clear();
                                    foreach (DaliChannel channel in _PropertyChannels.Values)
                                    {
                                        try
                                        {
                                            if (!_batchProcessingGroupsToTest.Contains(channel.TestGroup))
                                            {
                                                _batchProcessingGroupsToTest.Add(channel.TestGroup);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                               

                            _spOutFunctionalTestBatchActive.SendValue(true);
                            BatchProcessingTestNextGroup();
                        }
                        else
                        {
                            PrintDebugMessage("Another Batch process running.");
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            });
        }        
        /// <summary>
        /// Same sequence as the battery check batch, but with PartDur as the batch type and
        /// _spOutPartialDurationTestBatchActive as the active output.
        /// </summary>
        private void SPHandler_StartPartialDurationTestsAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!SydefenValueChecker.IsBoolean(value) || !SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }
                lock (batchRunCheckLock)
                {
                    try
                    {
                        bool batchTestRunning = IsBatchTestRunning();

                        if (!batchTestRunning)
                        {
                            _currentBatchProcessing = DaliTestCommands.PartDur;

                            lock (_lockBatchProcessingLists)
                            {
                                try
                                {
                                    _batchProcessingGroupsToTest.Clear();
                                    foreach (DaliChannel channel in _PropertyChannels.Values)
                                    {
                                        try
                                        {
                                            if (!_batchProcessingGroupsToTest.Contains(channel.TestGroup))
                                            {
                                                _batchProcessingGroupsToTest.Add(channel.TestGroup);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                               

                            _spOutPartialDurationTestBatchActive.SendValue(true);
                            BatchProcessingTestNextGroup();
                        }
                        else
                        {
                            PrintDebugMessage("Another Batch process running.");
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
            });
        }       

        /// <summary>
        /// Sends a line to the debug output prefixed with the local date and time in the current
        /// culture's long formats.
        /// </summary>
        private void PrintDebugMessage(string message)
        {
            // DateTime.Now is read twice, once for the date and once for the time, so a message
            // sent at midnight can pair the old date with the new time.
            _spOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ":" + message);
        }

        /// <summary>
        /// Each group handler passes the raw value on to ProcessGroupStartHandler with its own test
        /// type. Any check of the value happens there.
        /// </summary>
        private void SPHandler_StartBatStateGroup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ProcessGroupStartHandler(value, DaliTestCommands.Batt_Check);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }        
        private void SPHandler_StartDurationTestsGroup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ProcessGroupStartHandler(value, DaliTestCommands.FuncDur);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }        
        private void SPHandler_StartFunctionalTestsGroup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ProcessGroupStartHandler(value, DaliTestCommands.FuncTest);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }        
        private void SPHandler_StartPartialDurationTestsGroup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ProcessGroupStartHandler(value, DaliTestCommands.PartDur);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// On a true value, exports with device id 0 and then sends the export by mail. A false
        /// value does nothing.
        /// </summary>
        private void SPHandler_ExportAllData(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                // The value is converted without the IsBoolean check that the other start handlers
                // use.
                Boolean exportData = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if(exportData == true)
                {
                    ExportData(0);
                    SendExportDataAsMail();
                }
            });
        }
    }
}
