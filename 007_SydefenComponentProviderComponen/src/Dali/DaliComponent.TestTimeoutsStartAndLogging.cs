using System;
using System.Collections.Generic;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions;
using Sydefen.Utils.Database.Dali;
using Sydefen.Utils;
using Sydefen.DataPackets;
using Sydefen.Definitions.Communication.ComponentService;
using Sydefen.Utils.Database;
using Sydefen.Definitions.Communication.EventLog;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.Communication.ConnectionInformation;
using Sydefen.Definitions.Communication.RemoteTwinCATADSAgent;

namespace Sydefen.ComponentProvider.Components.Dali
{
    #region component logic

    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region variables

#if REPEATED_DEFINITIONS // DaliComponent.BatchLogAndDisplayData.cs holds this enum
        private enum RuntimeValueToStore { OperatingTimes, FirstDurationTestFlags };
#endif

        #endregion variables


        private void TimerElapsed_TestTimeoutTimer(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while the channels are scanned, so that a slow pass (StartTest,
            // database logging) never overlaps the next tick. It is started again at the end only
            // if no stop has been requested.
            _testTimeoutTimer.Stop();

            try
            {

                bool testAborted = false;
                foreach (DaliChannel channel in _PropertyChannels.Values)
                {
                    if (channel.IsRunningTest)
                    {
                        bool aborted = false;

                        switch (channel.CurrentTestRunning)
                        {
                            case DaliTestCommands.BatteryCheck:
                                {
                                    if(TimeFunctions.IsTimeoutEllapsed(channel.TestStartTimeStamp, TimeoutBatStateRequest))
                                    {
                                        if (channel.PartialDurationTestState == PartialDurationTestStates.DurationTestBatteryCheck)
                                        {
                                            // The post-increment compares the old count, so the
                                            // battery request is sent again up to three times
                                            // (counts 0, 1 and 2). Only after that does the
                                            // partial discharge test fall through to the abort
                                            // below. The break leaves the switch with aborted
                                            // still false, so no failure is reported while a retry
                                            // is pending.
                                            if (channel.PartialDurationTestBatteryCheckRetries++ < 3)
                                            {
                                                PrintDebugMessage("TestTimeout: Battery request during Partial Discharge Test - Retry Battery Request:  <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + ">");

                                                StartTest(channel, DaliTestCommands.BatteryCheck, false, false, true);
                                                // The start time is reset after StartTest so that
                                                // the retry gets a full TimeoutBatStateRequest
                                                // window of its own.
                                                channel.TestStartTimeStamp = Environment.TickCount;
                                                break;
                                            }
                                        }

                                        PrintDebugMessage("TestTimeout: Stopped Battery request of device <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + ">");
                                        channel.TimedOut = true;

                                        // Sending None both stops the device and moves the channel
                                        // state out of the test. This must happen before the
                                        // failure flag is sent, so that the result is not taken as
                                        // a running test.
                                        StartTest(channel, DaliTestCommands.None, false, false, false);

                                        SharedProperty spBatteryTestFailedTimeout = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultBatteryDefect");
                                        if(spBatteryTestFailedTimeout != null)
                                        {
                                            spBatteryTestFailedTimeout.SendValue(true);
                                        }

                                        testAborted = aborted = true;
                                    }
                                    break;
                                }

                            case DaliTestCommands.FunctionalTest:
                                {
                                    if(TimeFunctions.IsTimeoutEllapsed(channel.TestStartTimeStamp, TimeoutFunctionalTest))
                                    {
                                        PrintDebugMessage("TestTimeout: Stopped Functional request of device <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + ">");
                                        channel.TimedOut = true;

                                        StartTest(channel, DaliTestCommands.None, false, false, false);

                                        SharedProperty spFunctionalTestFailedTimeout = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultFunctionalFailed");
                                        if (spFunctionalTestFailedTimeout != null)
                                        {
                                            spFunctionalTestFailedTimeout.SendValue(true);
                                        }

                                        testAborted = aborted = true;
                                    }
                                    break;
                                }

                            case DaliTestCommands.PartialDurationTest:
                            case DaliTestCommands.DurationTest:
                                {
                                    int timeout = TimeoutDurationTest;
                                    
                                    // Debug mode swaps in a separate discharge timeout, so that a
                                    // duration test can be cut short when testing.
                                    if(DebugDischargeTimeout)
                                    {
                                        timeout = TimeoutDurationTestDebugMode;
                                    }

                                    if (TimeFunctions.IsTimeoutEllapsed(channel.TestStartTimeStamp, timeout))
                                    {
                                        PrintDebugMessage("TestTimeout: Stopped (Partial) Duration request of device <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + ">");

                                        channel.TimedOut = true;

                                        StartTest(channel, DaliTestCommands.None, false, false, false);

                                        SharedProperty spDurationTestFailedTimeout = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultDurationFailed");
                                        if (spDurationTestFailedTimeout != null)
                                        {
                                            spDurationTestFailedTimeout.SendValue(true);
                                        }
                                        testAborted = aborted = true;
                                    }
                                    break;
                                }
                        }

                        // Only channels aborted on this pass are marked as last-test-failed. The
                        // summary error properties are then updated once for each aborted channel.
                        if (aborted)
                        {
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceLastTestOk");
                            if (sp != null)
                            {
                                sp.SendValue(false);
                            }

                            UpdateSummaryErrorSps(true);
                        }
                    }
                }
            }
            catch (Exception) { }

            if (!_stopRequested)
            {
                _testTimeoutTimer.Start();
            }
        }

        private void TimerElapsed_PartialDurationTestStopTimer(object sender, ElapsedEventArgs e)
        {
            _partialDurationTestStopTimer.Stop();

            try
            {
                bool manageNextDevice = false;
                foreach (DaliChannel channel in _PropertyChannels.Values)
                {
                    if(channel.IsRunningTest)
                    {
                        if (channel.CurrentTestRunning == DaliTestCommands.PartialDurationTest)
                        {
                            if (channel.PartialDurationTestState == PartialDurationTestStates.DuractionTest)
                            {
                                // A start timestamp of 0 is read as not yet started. In that case
                                // only a single "running" message is printed for each channel. A
                                // negative start tick is valid (TickCount after ~24.9 days uptime).
                                if (channel.PartialDurationTestStartTimestamp != 0)
                                {
                                    // PartialDurationTestTime is in minutes and is turned into
                                    // milliseconds for the tick comparison. Example: 30 min gives
                                    // 1,800,000 ms. The int product overflows beyond about 35,791
                                    // minutes.
                                    int partialDurationTime = channel.PartialDurationTestTime * 60 * 1000;
                                    if (TimeFunctions.IsTimeoutEllapsed(channel.PartialDurationTestStartTimestamp, partialDurationTime))
                                    {
                                        PrintDebugMessage("Partial Duration Test Timer: Channel <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + "> partial test timer elapsed.");
                                        manageNextDevice = true;

                                        // The discharge is ended first, and after a one second
                                        // pause the battery level is queried. That reading decides
                                        // the partial test result. The setByPartialDurationTest
                                        // flag passes this step on to the state handling. The
                                        // Sleep blocks this timer thread for each finished
                                        // channel.
                                        StartTest(channel, DaliTestCommands.None, false, true, false);

                                        System.Threading.Thread.Sleep(1000);

                                        StartTest(channel, DaliTestCommands.BatteryCheck, false, true, false);
                                    }
                                }
                                else if (!channel.PartialTestTimerRunningMessagePRinted)
                                {
                                    channel.PartialTestTimerRunningMessagePRinted = true;
                                    PrintDebugMessage("Partial Duration Test Timer: Channel <Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + "> partial test timer running ... ");
                                }
                            }
                        }
                    }
                }

                if(manageNextDevice)
                {
                    // Run only when at least one partial test ended on this pass. This gives the
                    // next queued device a chance to start.
                    CheckAndPrintCurrentRunningTests(false, 0);
                }
            } 
            catch (Exception) { }

            if (!_stopRequested)
            {
                _partialDurationTestStopTimer.Start();
            }
        }


        private void RuntimeValuesStore(RuntimeValueToStore valueToStore)
        {
            try
            {
                switch(valueToStore)
                {
                    case RuntimeValueToStore.OperatingTimes:
                        {
                            SerializableStringLongKeyValuePairList pairs = new SerializableStringLongKeyValuePairList();
                            foreach (DaliChannel channel in _PropertyChannels.Values)
                            {
                                KeyValuePair<String, long> ga = new KeyValuePair<String, long>(channel.GetName(), channel.OperatingTime);
                                pairs.Add(new SerializableStringLongKeyValuePair(ga));
                            }
                            SetRTValue("OperatingHours", pairs);
                            break;
                        }

                    case RuntimeValueToStore.FirstDurationTestFlags:
                        {
                            SerializableStringLongKeyValuePairList pairs = new SerializableStringLongKeyValuePairList();
                            foreach (DaliChannel channel in _PropertyChannels.Values)
                            {
                                // FirstDurationTest is stored as DateTime ticks. DateTime.MinValue
                                // is stored as 0, so a device with no first duration test yet
                                // comes back as MinValue on load.
                                KeyValuePair<String, long> ga = new KeyValuePair<String, long>(channel.GetName(), channel.FirstDurationTest.Ticks);
                                pairs.Add(new SerializableStringLongKeyValuePair(ga));
                            }
                            SetRTValue("DurationTestCycles", pairs);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali - Exception saving runtime values: " + ex.Message);
            }
        }


        private void RuntimeValuesLoad()
        {
            try
            {
                SerializableStringLongKeyValuePairList pairs = (SerializableStringLongKeyValuePairList)GetRTValue("OperatingHours");
                if (pairs != null)
                {
                    // Stored pairs are matched to channels by name. Entries for channels that no
                    // longer exist are ignored, and channels that have no entry keep their current
                    // value.
                    foreach (SerializableStringLongKeyValuePair pair in pairs)
                    {
                        foreach (DaliChannel channel in _PropertyChannels.Values)
                        {
                            if (channel.GetName() == pair.Key)
                            {
                                channel.OperatingTime = pair.Value;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali - Exception loading operation times from runtime db: " + ex.Message);
            }



            try
            {
                SerializableStringLongKeyValuePairList pairs = (SerializableStringLongKeyValuePairList)GetRTValue("DurationTestCycles");
                if (pairs != null)
                {
                    foreach (SerializableStringLongKeyValuePair pair in pairs)
                    {
                        foreach (DaliChannel channel in _PropertyChannels.Values)
                        {
                            if (channel.GetName() == pair.Key)
                            {
                                channel.FirstDurationTest = new DateTime(pair.Value);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali - Exception loading operation times from runtime db: " + ex.Message);
            }
        }

        #region logging

        private bool StartTest(DaliChannel channel, DaliTestCommands testType, bool batchTrigger, bool setByPartialDurationTest, bool force)
        {
            if (channel == null)
            {
                return false;
            }

            bool success = false;
            // State updates from the device state input stay off from here on. This holds even
            // when nothing is sent, so a state report arriving during the switch cannot overwrite
            // the test state set below.
            channel.enableStateUpdateByStateInput = false;
            SharedProperty sp = null;
            UInt16 cmdValue = 0;

            //
            // handle instabus converters
            //
            if (channel.GatewayType == DaliGatewayType.Insta)
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceTestTrigger");
                if (sp != null)
                {
                    // A new test is not sent while one is running unless force is set. A stop
                    // (None) always goes through.
                    if (testType != DaliTestCommands.None && channel.IsRunningTest && force == false)
                    {
                        // dont send new command when the device is already running a test and is not forced
                    }
                    else
                    {
                        switch (testType)
                        {
                            case DaliTestCommands.FunctionalTest:
                                cmdValue = 0x01;
                                break;

                            case DaliTestCommands.DurationTest:
                            case DaliTestCommands.PartialDurationTest:
                                cmdValue = 0x10;
                                break;
                            case DaliTestCommands.None:
                                // Nothing is sent for a stop on this gateway type. Still, cmdValue
                                // 0 is sent below and success is true, so the channel state is
                                // reset all the same.
                                PrintDebugMessage("Test STOP not implemented for INSTA devices.");
                                break;

                            case DaliTestCommands.BatteryCheck:
                                cmdValue = 0x40;
                                break;
                        }

                        DataPoint8BitUnsignedValue dp = new DataPoint8BitUnsignedValue((byte)cmdValue);
                        sp.SendValue(dp);
                        success = true;
                    }
                }
                else
                {
                    SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                }
            }

            //
            // handle insta web interface converters
            //
            else if (channel.GatewayType == DaliGatewayType.InstaWebInterface)
            {
                // On web-interface gateways a battery check is not a test trigger. Instead, the
                // cached battery info is cleared and the converter data is requested, so that only
                // a fresh value counts.
                if (testType != DaliTestCommands.BatteryCheck)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceTestTrigger");
                    if (sp != null)
                    {
                        if (testType != DaliTestCommands.None && channel.IsRunningTest && force == false)
                        {
                            // dont send new command when the device is already running a test and is not forced
                        }
                        else
                        {
                            switch (testType)
                            {
                                case DaliTestCommands.FunctionalTest:
                                    cmdValue = 0x01;
                                    break;

                                case DaliTestCommands.DurationTest:
                                case DaliTestCommands.PartialDurationTest:
                                    cmdValue = 0x02;
                                    break;

                                case DaliTestCommands.None:
                                    cmdValue = 0x04;
                                    break;
                            }

                            DataPoint8BitUnsignedValue dp = new DataPoint8BitUnsignedValue((byte)cmdValue);
                            sp.SendValue(dp);
                            success = true;
                        }
                    }
                    else
                    {
                        SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                    }
                }
                else
                {
                    SharedProperty spBatInfoClear = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceBatteryInfo");
                    if (spBatInfoClear != null)
                    {
                        spBatInfoClear.SendValue(null);
                    }

                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceConverterDataRequest");
                    if (sp != null)
                    {
                        if (force || (channel.IsRunningTest == false))
                        {
                            cmdValue = 0x03;
                            DataPoint8BitUnsignedValue dp = new DataPoint8BitUnsignedValue((byte)cmdValue);
                            sp.SendValue(dp);
                            success = true;
                        }
                    }
                    else
                    {
                        SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                    }
                }
            }

            //
            // handle lunatone devices
            //
            else if (channel.GatewayType == DaliGatewayType.LunatoneDiaLuxIoT)
            {
                if (testType == DaliTestCommands.FunctionalTest)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.GatewayName + "#GatewaySendCmdToGateway");
                    if (sp != null)
                    {
                        // cmdValue is still 0 here, so the word holds only the zero-based address
                        // with bit 7 set. No test command goes in the high byte. Example: address
                        // 1 gives 0x0080. Address 0 would wrap around, and the byte cast turns it
                        // into 0xFF.
                        cmdValue += (byte)(channel.Address - 1);
                        cmdValue |= 0x80;

                        DataPoint2OctetUnsignedValue dp = new DataPoint2OctetUnsignedValue(cmdValue);
                        sp.SendValue(dp);
                        success = true;
                    }
                    else
                    {
                        SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                    }
                }
                else if (testType == DaliTestCommands.None)
                {
                    // A stop is not sent to this gateway type. It is still reported as successful
                    // so that the internal test state is cleared.
                    success = true;
                }
            }

            //
            // handle rapix gateways
            //
            else if (channel.GatewayType == DaliGatewayType.Rapix)
            {
                if (testType == DaliTestCommands.FunctionalTest)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.GatewayName + "#GatewaySendCmdToGateway");
                    if (sp != null)
                    {
                        // Same encoding as the Lunatone branch: zero-based address with bit 7 set
                        // and an empty high byte. Example: address 10 gives 0x0089.
                        cmdValue += (byte)(channel.Address - 1);
                        cmdValue |= 0x80;

                        DataPoint2OctetUnsignedValue dp = new DataPoint2OctetUnsignedValue(cmdValue);
                        sp.SendValue(dp);
                        success = true;
                    }
                    else
                    {
                        SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                    }
                }
                else if (testType == DaliTestCommands.None)
                {
                    // A stop is not sent to this gateway type. It is still reported as successful
                    // so that the internal test state is cleared.
                    success = true;
                }
                else
                {
                    SimpleTrace.Error("Dali - StartTest() Error - only functional tests supported for rapix gateways: " + channel.GatewayName);
                }
            }

            //
            // handle other gateways (e.g. TG2004)
            //
            else
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(channel.GatewayName + "#GatewaySendCmdToGateway");
                if (sp != null)
                {
                    if (testType != DaliTestCommands.None && channel.IsRunningTest && force == false)
                    {
                        // dont send new command when the device is already running a test and is not forced
                    }
                    else
                    {
                        UInt16 cmd = (UInt16)testType;
                        if (testType == DaliTestCommands.PartialDurationTest)
                        {
                            cmd = (UInt16)DaliTestCommands.DurationTest;
                        }

                        // Command word layout for these gateways: the test command sits in the
                        // high byte, and the low byte holds the zero-based device address with bit
                        // 7 set. Example: command 0x02 for device address 5 gives 0x0200 + 4, OR
                        // 0x80 = 0x0284. A partial duration test is sent as a plain duration test,
                        // because the partial end is handled here by a timer.
                        cmdValue = (UInt16)(cmd << 8);
                        cmdValue += (byte)(channel.Address - 1);
                        cmdValue |= 0x80;


                        DataPoint2OctetUnsignedValue dp = new DataPoint2OctetUnsignedValue(cmdValue);
                        sp.SendValue(dp);
                        success = true;
                    }
                }
                else
                {
                    SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                }
            }

            // The test state and the database log change only when a command was actually sent, so
            // a refused or failed send leaves the channel state as it was.
            if (success)
            {
                SetTestState(channel, testType, batchTrigger, false, false, setByPartialDurationTest);

                LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.RemoteProcedureCall, DateTime.Now, cmdValue, false, channel.Address);
            }

            return success;
        }


        private void AddLogEntry(DaliChannel channel, DaliTestCommands testType)
        {
            try
            {
                // This method creates a new entry in the log database, or closes the 
                // current entry of the channel when the test is stopped.
                if (channel.PartialDurationTestState == PartialDurationTestStates.DurationTestBatteryCheck ||
                    channel.PartialDurationTestState == PartialDurationTestStates.DurationTestDischargeCheck)
                {
                    return;
                }

                DateTime now = DateTime.Now;


                if (testType == DaliTestCommands.None)
                {
                    if (channel.CurrentDbEntryId != -1)
                    {
                        DaliTestResultInfo info = new DaliTestResultInfo();
                        info.FinishedTimeStamp = now;
                        info.TestStopped = true;
                        info.TestTimedOut = channel.TimedOut;

                        // The id is cleared before the result is written, so a second stop cannot
                        // close the same entry twice, even if writing the result fails.
                        long tmp = channel.CurrentDbEntryId;
                        channel.CurrentDbEntryId = -1;
                        try
                        {
                            if (tmp != -1)
                            {
                                AddResultToDatabaseEntry(tmp, info);
                            }

                            string timeoutText = "";
                            if (channel.TimedOut == true)
                            {
                                timeoutText = " (Timeout)";
                            }

                            _spOutTestFinishedResultLog.SendValue(PDRes.GetString("Dali.DeviceTestStopped") + " " + channel.GetName() + timeoutText);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    AddNewTestEntryToDB(channel, testType, now);
                }                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali - Error creating a new Log-Entry in the database " + ex);
            }
        }


        


        private long GetNextFakeDbId()
        {
            // Ids count downward from the current value, so that they stay apart from the positive
            // ids the database gives out.
            return _nextFakeDbId--;
        }





        private void AddRecordToLocalHistory(DaliChannel channel, DaliTestCommands testType, DateTime startTimeStamp, long dbid)
        {
            try
            {
                DaliDBRecord record = new DaliDBRecord();
                // Convert.ToInt32 throws for ids outside the int range. The catch below then drops
                // the record with only a warning.
                record.DBID = Convert.ToInt32(dbid);
                record.DeviceName = channel.Description;
                record.DeviceId = channel.DeviceId;
                record.Gateway = channel.GatewayName;
                record.Floor = channel.Floor;
                record.Position = channel.Position;
                record.StartedTimeStamp = startTimeStamp;
                record.TestType = testType;
                record.IsFirstDurationTest = (testType == DaliTestCommands.DurationTest) && (channel.FirstDurationTest == DateTime.MinValue);
                record.PartialDurationTestTime = channel.PartialDurationTestTime;
                record.PartialDurationMinBatValue = channel.PartialDurationMinBatValue;

                lock (_lockHistory)
                {
                    try
                    {
                        // Duplicate ids are refused with a warning, so an existing history record
                        // is never replaced.
                        if (!_testResultHistory.ContainsKey(dbid))
                        {
                            _testResultHistory.Add(dbid, record);
                        }
                        else
                        {
                            SimpleTrace.Warning("Dali - ResultHistory - Entry with the id " + dbid.ToString() + " already exists in the list.");
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning("Dali - Exception in AddRecordToLocalHistory(): " + ex.Message);
            }
        }

        private long AddBatchLogEntry(byte testGroup)
        {
            long logEntryId = -1;
            try
            {
                // This function creates a new batch entry in the log database and stores 
                // its id in the batch info of the test group.
                DateTime now = DateTime.Now;

                lock (_lockDb)
                {
                    try
                    {
                        // If the insert fails, logEntryId stays -1, and that value is still stored
                        // in the batch info below.
                        logEntryId = _db.AddNewBatchEntry(testGroup, _currentBatchProcessing, now);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Dali AddBatchLogEntry() Exception: " + ex.Message);
                    }
                }

                if (_batchInfos.ContainsKey(testGroup))
                {
                    lock (_lockBatchInfos)
                    {
                        try
                        {
                            _batchInfos[testGroup].DbId = logEntryId;
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali - Error creating a new Log-Entry in the database " + ex);
            }

            return logEntryId;
        }

        #endregion logging

        private string GetDateTimeString()
        {
            return DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
        }


        private void PrintErrorIfUnexpectedResultReceived(DaliChannel channel, uint response)
        {
            if (channel != null)
            {
                // Result bits of the response: bit 8 is a functional test, bit 9 a partial
                // duration test, bit 10 a duration test and bit 12 a battery request. A result
                // with both bit 9 and bit 10 set is judged as a duration result. Only the first
                // mismatch found is printed.
                bool isFuncTestResult = IsBitSet(response, 8);
                bool isPartialDurTestResult = IsBitSet(response, 9);
                bool isDurTestResult = IsBitSet(response, 10);
                bool isBatteryRequestResult = IsBitSet(response, 12);

                if (channel.CurrentTestRunning != DaliTestCommands.FunctionalTest && isFuncTestResult)
                {
                    PrintDebugMessage(channel.GetName() + ": received function test result, but current internal state was " + channel.CurrentTestRunning);
                }
                else if (channel.CurrentTestRunning != DaliTestCommands.DurationTest && isDurTestResult)
                {
                    PrintDebugMessage(channel.GetName() + ": received duration test result, but current internal state was " + channel.CurrentTestRunning);
                }
                else if (channel.CurrentTestRunning != DaliTestCommands.PartialDurationTest && isPartialDurTestResult && isDurTestResult == false)
                {
                    PrintDebugMessage(channel.GetName() + ": received partial duration test result, but current internal state was " + channel.CurrentTestRunning);
                }
                else if (channel.CurrentTestRunning != DaliTestCommands.BatteryCheck && isBatteryRequestResult)
                {
                    PrintDebugMessage(channel.GetName() + ": received battery request result, but current internal state was " + channel.CurrentTestRunning);
                }
                else if (channel.CurrentTestRunning == DaliTestCommands.None)
                {
                    PrintDebugMessage(channel.GetName() + ": received result, but was not in any test state");
                }
            }
        }
    }
}

    #endregion component logic
