/*
 * Runs batch tests on DALI emergency channels, one group or one explicit device list at a time. A
 * start request claims the single batch slot under batchRunCheckLock, fills the shared work lists
 * under _lockBatchProcessingLists, and hands off to BatchProcessingTestNextGroup or
 * BatchProcessingTestNextCustomListElement. Those start one device, then arm StartNextTestTimer or
 * StartNextCustomListTestTimer with _intraGroupDelay or _interGroupDelay. _batchInfos records, per
 * group, which devices have finished, and CheckAndPrintCurrentRunningTests turns it into status
 * text, ending the batch by resetting _currentBatchProcessing. The rest formats history records as
 * separator-joined lines and merges e-mail recipient lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Sydefen.Definitions.Common;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets.DaliEmergency;



namespace Sydefen.ComponentProvider.Components.Dali
{


    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region process new starts


        /// <summary>
        /// Starts a batch of one test type for a single group, or stops group 0 instead. Example:
        /// value 3 with FT clears the group list, queues [3], raises the functional-test active
        /// output and starts group 3 at once. A non-numeric value is ignored without a message, and
        /// any exception thrown here is traced and reported as a debug message.
        /// </summary>
        private void ProcessGroupStartHandler(object value, DaliTestCommands daliTestCommand)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Convert.ToByte throws OverflowException for values below 0 or above 255,
                    // such as 300, and the outer catch handles it. If the converted value is a
                    // floating type, it is rounded to the nearest byte rather than truncated.
                    byte group = Convert.ToByte(
                        SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // Group number 0 is a stop request, not a start request, so a zero sent to any
                    // of the four start triggers ends up in StopTestBatchGroup.
                    if (group == 0)
                    {
                        StopTestBatchGroup(group);
                    }
                    else
                    {
                        // The check at 44 and the claim at 46 run under one lock, so two
                        // concurrent start requests cannot both find no batch running. The lock
                        // stays held while the first device of the group is started.
                        lock (batchRunCheckLock)
                        {
                            try
                            {
                                // When a batch is already running, the request is dropped with
                                // only a debug message. It is not queued for later.
                                if (!IsBatchTestRunning())
                                {
                                    // This must be set before the group is started, because
                                    // BatchProcessingTestNextDevice passes it to StartTest as the
                                    // test type for every device. CheckAndPrintCurrentRunningTests
                                    // also uses it to pick the status output.
                                    _currentBatchProcessing = daliTestCommand;

                                    lock (_lockBatchProcessingLists)
                                    {
                                        try
                                        {
                                            // Clearing first means a group start always tests
                                            // exactly this one group. Leftover groups from an
                                            // earlier batch are discarded.
                                            _batchProcessingGroupsToTest.Clear();
                                            _batchProcessingGroupsToTest.Add(group);
                                        }
                                        catch { }
                                    }

                                    // Only these four test types have an active output.
                                    // CheckAndPrintCurrentRunningTests sets the matching output
                                    // back to false once no device and no group is left.
                                    switch (daliTestCommand)
                                    {
                                        case DaliTestCommands.FT:
                                            _spOutFunctionalTestBatchActive.SendValue(true);
                                            break;
                                        case DaliTestCommands.DT:
                                            _spOutDurationTestBatchActive.SendValue(true);
                                            break;
                                        case DaliTestCommands.PT:
                                            _spOutPartialDurationTestBatchActive.SendValue(true);
                                            break;
                                        case DaliTestCommands.ST:
                                            _spOutBatCheckBatchActive.SendValue(true);
                                            break;
                                        default:
                                            break;
                                    }

                                    BatchProcessingTestNextGroup();
                                }
                                else
                                {
                                    PrintDebugMessage("Another Batch process runnig.");
                                }


                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                PrintDebugMessage("Exception starting group test.");
            }
        }

        /// <summary>
        /// Takes the next group, collects its channel names as the devices to test, and stores a
        /// fresh BatchInfo for it with every device unfinished. It then writes a batch log entry
        /// whose id is stamped on each of the group's channels, and starts the first device. With
        /// an empty group list it only prints a message and starts nothing.
        /// </summary>
        private void BatchProcessingTestNextGroup()
        {
            Random randomGenerator = new Random();
            int randomNumber = 0;
            bool isFirstGroupInList = false;
            lock (_lockBatchProcessingLists)
            {
                try
                {
                    try
                    {
                        // Random.Next(count) returns an index from 0 to count-1, so with three
                        // queued groups any of 0, 1 or 2 can be picked. With a single group the
                        // index stays 0.
                        if (_batchProcessingGroupsToTest.Count > 1)
                        {
                            randomNumber = randomGenerator.Next(_batchProcessingGroupsToTest.Count);
                        }
                    }
                    catch { }
                    
                    // Despite its name, this flag only records whether any group is left to test.
                    isFirstGroupInList = (_batchProcessingGroupsToTest.Count > 0);
                }
                catch { }
            }

            if (isFirstGroupInList)
            {
                lock (_lockBatchProcessingLists)
                {
                    try
                    {
                        byte nextGroup = _batchProcessingGroupsToTest[randomNumber];
                        PrintDebugMessage("starting next test group: " + nextGroup.ToString());
                        // Remove deletes only the first element equal to this group number. If the
                        // same group was queued twice, the other copy stays and is picked on a
                        // later call.
                        _batchProcessingGroupsToTest.Remove(nextGroup);

                        // Status is printed before this group's BatchInfo is replaced below. The
                        // already-started part can therefore still list this group if an older
                        // entry for it has unfinished devices.
                        CheckAndPrintCurrentRunningTests(true, nextGroup);

                        _currentBatchProcessingGroup = nextGroup;

                        foreach (DaliChannel dc in
                            from DaliChannel d in _PropertyChannels.Values
                            where d.TestGroup == nextGroup
                            select d)
                        {
                            // Names are appended and the device list is not cleared here. Any
                            // names still left in it stay, and they also go into this group's
                            // BatchInfo below.
                            _batchProcessingDevicesToTest.Add(dc.GetName());
                        }

                        // Every device starts as false (not finished), and
                        // CheckAndPrintCurrentRunningTests counts a group as running while any
                        // value is false. Example: group 2 with channels A and B gives {A: false,
                        // B: false}.
                        BatchInfo bInfo = new BatchInfo();
                        bInfo.TestType = _currentBatchProcessing;
                        foreach (string s in _batchProcessingDevicesToTest)
                        {
                            bInfo.DevicesOfBatchGroup.Add(s, false);
                        }
                        lock (_lockBatchInfos)
                        {
                            try
                            {
                                // An existing entry for the same group is overwritten, so running
                                // a group again starts from an all-unfinished state.
                                if (!_batchInfos.ContainsKey(nextGroup))
                                {
                                    _batchInfos.Add(nextGroup, bInfo);
                                }
                                else
                                {
                                    _batchInfos[nextGroup] = bInfo;
                                }
                            }
                            catch { }
                        }


                        // The id returned for the new batch log entry goes onto every channel of
                        // the group through TestBatchDbId. The channel query is run again rather
                        // than reusing the name list.
                        long batchDbId = AddBatchLogEntry(nextGroup);
                        foreach (DaliChannel dc in
                            from DaliChannel d in _PropertyChannels.Values
                            where d.TestGroup == nextGroup
                            select d)
                        {
                            dc.TestBatchDbId = batchDbId;
                        }



                    }
                    catch (Exception ex)
                    {
                        // A failure in this block only leaves a debug message, and the device
                        // start below still runs with whatever names reached the list.
                        PrintDebugMessage("Error starting next group: " + ex.Message);
                    }
                }
                // This is called after the list lock is released, and it takes that lock itself
                // for each short step.
                BatchProcessingTestNextDevice();
            }
            else
            {
                PrintDebugMessage("No more group to test.");
            }
        }

        /// <summary>
        /// Walks the custom list in order, not at random, and starts the first entry whose device
        /// id matches a channel that is not already testing, using that entry's own test type.
        /// Entries on busy channels are skipped and kept. An entry whose id matches no channel is
        /// removed without a start, and that ends the call. At most one entry is removed per call,
        /// and while entries remain the custom-list timer is armed with _intraGroupDelay.
        /// </summary>
        private void BatchProcessingTestNextCustomListElement()
        {
            // The count is read here without taking the list lock. An empty list only produces a
            // debug message.
            if (_batchProcessingCustomList.Count > 0)
            {
                lock (_lockBatchProcessingLists)
                {
                    try
                    {
                        DaliTestInfo devToRemove = null;
                        foreach (DaliTestInfo dev in _batchProcessingCustomList)
                        {
                            bool devStarted = false;
                            bool devFound = false;
                            try
                            {
                                // If several channels share this DeviceId, only the first one
                                // found is checked, because both branches below break.
                                foreach (DaliChannel dc in
                                    from DaliChannel d in _PropertyChannels.Values
                                    where
                                    d.DeviceId == dev.DeviceId
                                    select d)
                                {
                                    devFound = true;
                                    // A busy channel leaves devStarted and devFound set so that
                                    // the outer loop moves on to the next entry. The skipped entry
                                    // stays in the list and is tried on a later call.
                                    if (dc.IsRunningTest)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        devToRemove = dev;
                                        devStarted = true;
                                        // The result of StartTest is not used, so the entry is
                                        // removed whether or not the test actually started.
                                        StartTest(dc, dev.TestType, false, false, false);
                                        break;
                                    }

                                }

                            }
                            catch (Exception ex)
                            {
                                PrintDebugMessage("Error starting next device test: " + ex.Message);
                            }
                            // Example: with list [X, Y] where X matches no channel, this call
                            // removes X, starts nothing, and arms the timer because Y remains.
                            if (!devFound)
                            {
                                devToRemove = dev;
                            }
                            if (devStarted || !devFound)
                            {
                                break;
                            }

                        }
                        // Removal waits until after the foreach, because changing a List<T> while
                        // enumerating it throws.
                        if (devToRemove != null)
                        {
                            _batchProcessingCustomList.Remove(devToRemove);
                        }
                    }
                    catch { }
                }

                lock (_lockBatchProcessingLists)
                {
                    try
                    {
                        // The timer is armed even when every remaining entry was on a busy
                        // channel. Those entries are retried after the delay rather than dropped.
                        if (_batchProcessingCustomList.Count > 0)
                        {
                            StartNextCustomListTestTimer(_intraGroupDelay);
                        }
                    }
                    catch (Exception ex)
                    {
                        PrintDebugMessage("Error starting next-test timer: " + ex.Message);
                    }
                }
            }
            else
            {
                PrintDebugMessage("No more devices to test.");
            }
        }

        /// <summary>
        /// Publishes batch status on the output for the current test type. Groups with any
        /// unfinished device in _batchInfos count as running, and groups still in the queue count
        /// as upcoming. A new group or running groups produce a status line, queued groups alone
        /// produce a wait message, and with neither the batch is ended. _batchInfos and the group
        /// list are read here without their locks.
        /// </summary>
        private void CheckAndPrintCurrentRunningTests(bool newGroupStarted, byte group = 0)
        {
            try
            {
                List<byte> groupsRunning = new List<byte>();
                List<byte> groupsUpcomming = new List<byte>();

                foreach (byte testgroup in from byte key in _batchInfos.Keys
                                           where !groupsRunning.Contains(key)
                                           select key)
                {
                    foreach (bool isFinished in _batchInfos[testgroup].DevicesOfBatchGroup.Values)
                    {
                        if (isFinished == false)
                        {
                            groupsRunning.Add(testgroup);
                            break;
                        }
                    }
                }

                // Copies the queued groups, and the Contains check drops duplicate group numbers.
                foreach (byte testgroup in from byte element in _batchProcessingGroupsToTest
                                           where !groupsUpcomming.Contains(element)
                                           select element)
                {
                    groupsUpcomming.Add(testgroup);
                }



                // Example: new group 3 starts while group 2 still has an unfinished device, giving
                // "<time>: <new group text> 3", a line break, then "<already started text>: 2".
                // Without a new group and with groups 2 and 5 running, the message is "<time>:
                // <groups in test text>: 2;5".
                if (newGroupStarted || groupsRunning.Count > 0)
                {
                    string runningMsg;
                    if (newGroupStarted)
                    {
                        runningMsg = GetDateTimeString() + ": " + PDRes.GetString("Dali.BatchInfoNewGroup") + " " + group.ToString();
                    }
                    else
                    {
                        runningMsg = GetDateTimeString() + ": " + PDRes.GetString("Dali.BatchInfoGroupsInTest") + ": ";
                    }
                    if (groupsRunning.Count > 0)
                    {
                        if (newGroupStarted)
                        {
                            runningMsg += Environment.NewLine + PDRes.GetString("Dali.BatchInfoGroupsAlreadyStarted") + ": ";
                        }
                        string groupsString = "";
                        foreach (byte tg in groupsRunning)
                        {
                            if (groupsString != "")
                            {
                                groupsString += ";";
                            }
                            groupsString += tg.ToString();
                        }
                        runningMsg += groupsString;
                    }

                    // The message goes only to the output for the current test type. CustomList
                    // and every other value send nothing.
                    switch (_currentBatchProcessing)
                    {
                        case DaliTestCommands.FT:
                            _spOutCurrentFunctionalTest.SendValue(runningMsg);
                            break;
                        case DaliTestCommands.DT:
                            _spOutCurrentDurationTest.SendValue(runningMsg);
                            break;
                        case DaliTestCommands.PT:
                            _spOutCurrentPartialDurationTest.SendValue(runningMsg);
                            break;
                        case DaliTestCommands.ST:
                            _spOutCurrentBatCheck.SendValue(runningMsg);
                            break;
                        default:
                            break;
                    }



                }
                else if (groupsUpcomming.Count > 0)
                {

                    switch (_currentBatchProcessing)
                    {
                        case DaliTestCommands.FT:
                            _spOutCurrentFunctionalTest.SendValue(PDRes.GetString("Dali.WaitForNextGroup"));
                            break;
                        case DaliTestCommands.DT:
                            _spOutCurrentDurationTest.SendValue(PDRes.GetString("Dali.WaitForNextGroup"));
                            break;
                        case DaliTestCommands.PT:
                            _spOutCurrentPartialDurationTest.SendValue(PDRes.GetString("Dali.WaitForNextGroup"));
                            break;
                        case DaliTestCommands.ST:
                            _spOutCurrentBatCheck.SendValue(PDRes.GetString("Dali.WaitForNextGroup"));
                            break;
                        default:
                            break;
                    }

                }
                else
                {


                    // This is the end of the batch. It is the only place in this file that lowers
                    // the active outputs and clears _currentBatchProcessing.
                    switch (_currentBatchProcessing)
                    {
                        case DaliTestCommands.FT:
                            _spOutFunctionalTestBatchActive.SendValue(false);
                            _spOutCurrentFunctionalTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
                            break;
                        case DaliTestCommands.DT:
                            _spOutDurationTestBatchActive.SendValue(false);
                            _spOutCurrentDurationTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
                            break;
                        case DaliTestCommands.PT:
                            _spOutPartialDurationTestBatchActive.SendValue(false);
                            _spOutCurrentPartialDurationTest.SendValue(PDRes.GetString("Dali.NoTestRunning"));
                            break;
                        case DaliTestCommands.ST:
                            _spOutBatCheckBatchActive.SendValue(false);
                            _spOutCurrentBatCheck.SendValue(PDRes.GetString("Dali.NoTestRunning"));
                            break;
                        default:
                            break;
                    }
                    _currentBatchProcessing = DaliTestCommands.Undefined;
                }
            }
            catch (Exception ex)
            {
                // The exception is traced and a debug message is printed. Status outputs already
                // sent in this call stay as they are.
                SimpleTrace.Error("Dali Exception in CheckAndPrintCurrentRunningTests(): " + ex.Message);
                PrintDebugMessage("Exception printing current running tests.");
            }
        }

        /// <summary>
        /// Takes device names at random from the device list and starts _currentBatchProcessing on
        /// the channel with that name. It keeps going until one start succeeds or the list runs
        /// out. A device whose start fails is marked finished in its group's BatchInfo, so the
        /// group does not wait on it forever. Afterwards it arms the next timer and refreshes the
        /// status.
        /// </summary>
        private void BatchProcessingTestNextDevice()
        {
            Random randomGenerator = new Random();
            int randomNumber = 0;
            bool isFirstDeviceInList = false;
            bool deviceTestStarted = false;
            do
            {
                lock (_lockBatchProcessingLists)
                {
                    try
                    {
                        try
                        {
                            // The index is reset on each pass, so with one name left it is 0 and
                            // never a stale index from an earlier pass.
                            randomNumber = 0;
                            if (_batchProcessingDevicesToTest.Count > 1)
                            {
                                randomNumber = randomGenerator.Next(_batchProcessingDevicesToTest.Count);
                            }

                        }
                        catch { }

                        isFirstDeviceInList = (_batchProcessingDevicesToTest.Count > 0);
                    }
                    catch { }
                }

                if (isFirstDeviceInList)
                {
                    string nextDevice = "";
                    lock (_lockBatchProcessingLists)
                    {
                        try
                        {
                            nextDevice = _batchProcessingDevicesToTest[randomNumber];
                            _batchProcessingDevicesToTest.Remove(nextDevice);
                        }
                        catch (Exception)
                        { }
                    }
                    try
                    {
                        // If no channel has this name, deviceTestStarted stays false, and the loop
                        // goes on to the next name. If several channels share the name, each is
                        // started and the last result decides.
                        foreach (DaliChannel dc in
                            from DaliChannel d in _PropertyChannels.Values
                            where
                            d.GetName() == nextDevice
                            select d)
                        {

                            deviceTestStarted = StartTest(dc, _currentBatchProcessing, true, false, false);
                            if(!deviceTestStarted)
                            {
                                byte group = dc.TestGroup;
                                string name = dc.GetName();
                                if(_batchInfos.ContainsKey(group))
                                {
                                    if(_batchInfos[group].DevicesOfBatchGroup.ContainsKey(name))
                                    {
                                        // Example: group 4 with {A: false, B: false}, where A
                                        // fails to start, becomes {A: true, B: false}, and B is
                                        // tried next.
                                        _batchInfos[group].DevicesOfBatchGroup[name] = true;                                        
                                    }
                                }
                                PrintDebugMessage(string.Format("Error starting next device test {0}. Maybe device does not support the specified test.", _currentBatchProcessing));

                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        PrintDebugMessage("Error starting next device test: " + ex.Message);
                    }

                }
                else
                {
                    PrintDebugMessage("No more devices to test.");
                }
            }
            while (!deviceTestStarted & isFirstDeviceInList);

            lock (_lockBatchProcessingLists)
            {
                try
                {
                    // Example: after starting one of three devices, two remain, so the intra-group
                    // delay is used. After the last device, one queued group means the inter-group
                    // delay. With both lists empty, no timer is armed.
                    if (_batchProcessingDevicesToTest.Count > 0)
                    {
                        StartNextTestTimer(_intraGroupDelay);
                    }
                    else if (_batchProcessingGroupsToTest.Count > 0)
                    {
                        StartNextTestTimer(_interGroupDelay);
                    }
                }
                catch (Exception ex)
                {
                    PrintDebugMessage("Error starting next-test timer: " + ex.Message);
                }
            }
            // Because new-group is false, this reports running groups or ends the batch. If every
            // device of the last group failed to start, all are already marked finished and the
            // batch ends right here.
            CheckAndPrintCurrentRunningTests(false, 0);

        }

        #endregion process new starts

        #region comm handlers
        /// <summary>
        /// Runs the request on a task so the shared-property callback returns immediately, then
        /// dispatches on RequestedAction. Any exception inside, including a bad cast of Parameter,
        /// is only traced.
        /// </summary>
        private void SPDaliManagerReceiveHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DaliToManagerData daliManagerData = value as DaliToManagerData;
                    if (daliManagerData != null)
                    {
                        switch (daliManagerData.RequestedAction)
                        {
                            // This request is accepted but does nothing here.
                            case DaliManagerActionRequests.PostBacInformationDevices:
                                break;
                            case DaliManagerActionRequests.PostListBatch:
                                // The exact-type check rejects a null parameter and any subclass
                                // of DaliTestInfoList.
                                if ((daliManagerData.Parameter != null) && (daliManagerData.Parameter.GetType() == typeof(DaliTestInfoList)))
                                {
                                    StartListBatch((DaliTestInfoList)daliManagerData.Parameter);
                                }
                                break;
                            case DaliManagerActionRequests.PostDetailsList:
                                SendDataToManager(null);
                                break;
                            case DaliManagerActionRequests.PostBatTestStartGroup:
                                // The (Byte) cast unboxes, so the parameter must be a boxed byte.
                                // A boxed int with the same value throws InvalidCastException,
                                // which ends up in the trace at 577.
                                TriggerBatchBatteryTest((Byte)daliManagerData.Parameter);
                                break;
                            case DaliManagerActionRequests.PostDurationTestStartGroup:
                                TriggerBatchDischargeTest((Byte)daliManagerData.Parameter);
                                break;
                            case DaliManagerActionRequests.PostFunctionTestStartGroup:
                                TriggerBatchFunctionTest((Byte)daliManagerData.Parameter);
                                break;
                            case DaliManagerActionRequests.PostSingleStopTest:
                                TriggerStopSingleTest((String)daliManagerData.Parameter);
                                break;
                            case DaliManagerActionRequests.PostStopGroup:
                                TriggerStopBatchTest((Byte)daliManagerData.Parameter);
                                break;
                            case DaliManagerActionRequests.PostPartialDurationTestStartGroup:
                                TriggerBatchPartialDischargeTest((Byte)daliManagerData.Parameter);
                                break;


                            // The "all" requests call the shared-property handlers directly,
                            // passing true as the value, the current time and no shared property.
                            case DaliManagerActionRequests.StartBatteryTestAll:
                                SPHandler_StartBatStateAll(true, DateTime.Now, null);
                                break;
                            case DaliManagerActionRequests.StartDurationTestAll:
                                SPHandler_StartDurationTestsAll(true, DateTime.Now, null);
                                break;
                            case DaliManagerActionRequests.StartFunctionTestAll:
                                SPHandler_StartFunctionalTestsAll(true, DateTime.Now, null);
                                break;
                            case DaliManagerActionRequests.StartPartialDurationTestAll:
                                SPHandler_StartPartialDurationTestsAll(true, DateTime.Now, null);
                                break;
                            case DaliManagerActionRequests.StopBatchAll:
                                // The stop handler ignores its value argument, so null is passed.
                                SPHandler_StopAllTests(null, DateTime.Now, null);
                                break;
                            default:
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
        /// Group 0 reaches StopTestBatchGroup here too, as it does through a start trigger.
        /// </summary>
        private void TriggerStopBatchTest(byte Group)
        {
            StopTestBatchGroup(Group);
        }

        /// <summary>
        /// Starts a batch from an explicit list of device tests under the same one-batch rule as
        /// group starts. The type is set to CustomList, which has no active output and creates no
        /// BatchInfo.
        /// </summary>
        private void StartListBatch(DaliTestInfoList daliTestInfoList)
        {
            lock (batchRunCheckLock)
            {
                try
                {
                    if (!IsBatchTestRunning())
                    {
                        _currentBatchProcessing = DaliTestCommands.CustomList;

                        lock (_lockBatchProcessingLists)
                        {
                            try
                            {
                                // The earlier list is discarded, and each entry is added in its
                                // own try, so one failing entry does not stop the rest from being
                                // copied.
                                _batchProcessingCustomList.Clear();
                                foreach (DaliTestInfo dti in daliTestInfoList)
                                {
                                    try
                                    {
                                        _batchProcessingCustomList.Add(dti);
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }

                        // The first entry is started while batchRunCheckLock is still held. Later
                        // entries depend on the custom-list timer.
                        BatchProcessingTestNextCustomListElement();
                    }
                    else
                    {
                        PrintDebugMessage("Another Batch process running.");
                    }


                }
                catch { }
            }
        }

        /// <summary>
        /// The match uses StartsWith, so the channel with the longest name that is a prefix of
        /// channelName wins. A channelName of null throws, and the exception is only traced.
        /// </summary>
        private void TriggerStopSingleTest(string channelName)
        {
            try
            {
                foreach (DaliChannel dc in _PropertyChannels.Values)
                {
                    // Every channel scanned is traced, including those checked before the match.
                    SimpleTrace.Info(dc.GetName());
                    if (channelName.StartsWith(dc.GetName()) && !(from DaliChannel d in _PropertyChannels.Values where d.GetName().Length > dc.GetName().Length && channelName.StartsWith(d.GetName()) select d).Any())
                    {
                        // When DebugEnablePenetrationTest is set, the matched channel is left
                        // running and only _PenetrationOn is cleared.
                        if (DebugEnablePenetrationTest)
                        {
                            _PenetrationOn = false;
                            break;
                        }

                        // The stop is issued through StartTest with DaliTestCommands.None, and
                        // only the first matching channel is handled.
                        StartTest(dc, DaliTestCommands.None, false, false, false);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// These four wrappers map a manager request to its test command. Each one goes through
        /// ProcessGroupStartHandler, so group 0 becomes a stop.
        /// </summary>
        private void TriggerBatchBatteryTest(byte Group)
        {
            ProcessGroupStartHandler(Group, DaliTestCommands.ST);
        }

        private void TriggerBatchFunctionTest(byte Group)
        {
            ProcessGroupStartHandler(Group, DaliTestCommands.FT);
        }

        private void TriggerBatchDischargeTest(byte Group)
        {
            ProcessGroupStartHandler(Group, DaliTestCommands.DT);
        }

        private void TriggerBatchPartialDischargeTest(byte Group)
        {
            ProcessGroupStartHandler(Group, DaliTestCommands.PT);
        }
        #endregion comm handlers

        #region comm to display device
        private void HandleCommandPacketFromDisplay(DaliCommandPacket cmd)
        {
            switch (cmd.CommandType)
            {
                case DaliCommandType.SetDimmLevel:
                    break;
                case DaliCommandType.ChangeMaxDimmValue:
                    break;
                case DaliCommandType.DimmUpDown:
                    break;
                case DaliCommandType.SetLight:
                    break;
                default:
                    break;
            }
        }
        #endregion comm to display device

        #region comm to mySQL
        /// <summary>
        /// Sends the batch history on a task, one SendValue per line: a header row and then one
        /// line per stored batch row. The header is joined with ';' and then converted to the
        /// configured separator, which also replaces any ';' inside the header texts. _lockDb is
        /// held for the whole row loop. A failing record is traced and skipped, and a failure
        /// reading the rows is swallowed after the header has gone out.
        /// </summary>
        private void SPHandler_FullHistory(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    _spOutHistory.SendValue((PDRes.GetString("Dali.TestHistoryDbId")
                        + ";" + PDRes.GetString("Dali.TestHistoryTestGroup")
                        + ";" + PDRes.GetString("Dali.TestHistoryTestType")
                        + ";" + PDRes.GetString("Dali.TestHistoryStartTimeStamp")
                        + ";" + PDRes.GetString("Dali.TestHistoryFinishedTimeStamp")
                        + ";" + PDRes.GetString("Dali.TestHistoryPass")
                        + ";" + PDRes.GetString("Dali.TestHistoryFailRate")
                        ).Replace(";", GetSeparator()));
                    lock (_lockDb)
                    {
                        try
                        {
                            foreach (DaliDbBatchRecord rec in _db.GetAllBatchRows().Values)
                            {
                                try
                                {
                                    string recString = GetBatchLogString(rec);
                                    _spOutHistory.SendValue(recString);
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("Dali SPHandler_FullHistory() inner loop exception: " + ex.Message);
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// The separator property is read on every call, so a changed setting applies to the next
        /// field that is built.
        /// </summary>
        private String GetSeparator()
        {
            return CommonHelperFunctions.GetSeperator(_Property_CsvSeperator);
        }

        /// <summary>
        /// Builds one test-result line in a fixed column order, with a separator after every field,
        /// including the last. Stopped, timed-out and pass use the localized yes/no texts, and each
        /// failure flag uses the localized failed/passed texts. Reordering these lines changes the
        /// column layout.
        /// </summary>
        private String GetTestLogString(DaliDBRecord record)
        {
            string returnString =
                record.Gateway + GetSeparator() +
                record.DeviceName + GetSeparator() +
                record.DeviceId.ToString() + GetSeparator() +
                record.Floor + GetSeparator() +
                record.Position + GetSeparator() +
                record.TestType.ToString() + GetSeparator() +
                record.PartialDurationTestTime.ToString() + GetSeparator() +
                record.PartialDurationMinBatValue.ToString() + GetSeparator() +
                record.IsFirstDurationTest.ToString() + GetSeparator() +
                record.StartedTimeStamp.ToString() + GetSeparator() +
                record.Result.FinishedTimeStamp.ToString() + GetSeparator();

            returnString += (record.Result.TestStopped ? (PDRes.GetString("Dali.TestYes") + GetSeparator()) : (PDRes.GetString("Dali.TestNo") + GetSeparator()));
            returnString += (record.Result.TestTimedOut ? (PDRes.GetString("Dali.TestYes") + GetSeparator()) : (PDRes.GetString("Dali.TestNo") + GetSeparator()));

            returnString += record.Result.ResultValue.ToString() + GetSeparator();

            returnString += (record.Result.Pass ? (PDRes.GetString("Dali.TestYes") + GetSeparator()) : (PDRes.GetString("Dali.TestNo") + GetSeparator()));

            returnString += (record.Result.FailureCircuitError ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureBatteryError ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureBatteryInsufficient ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureEmergencyLightingError ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureFunctionTestFailed ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureFunctionTestNotStarted ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureDurationTestFailed ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));
            returnString += (record.Result.FailureDurationTestNotStarted ? (PDRes.GetString("Dali.TestFailed") + GetSeparator()) : (PDRes.GetString("Dali.TestPassed") + GetSeparator()));

            returnString += record.Result.BatteryPer.ToString() + GetSeparator();
            returnString += record.Result.BatteryDuration.ToString() + GetSeparator();
            returnString += record.Result.BatteryDurationMeassured.ToString() + GetSeparator();

            return returnString;
        }

        /// <summary>
        /// Builds one batch line that ends without a trailing separator. Here stopped and pass use
        /// literal "yes"/"no" rather than localized texts.
        /// </summary>
        private String GetBatchLogString(DaliDbBatchRecord record)
        {
            string returnString =
                record.DBID.ToString() + GetSeparator() +
                record.TestGroup.ToString() + GetSeparator() +
                record.TestType.ToString() + GetSeparator() +
                record.StartedTimeStamp.ToString() + GetSeparator() +
                record.Result.FinishedTimeStamp.ToString() + GetSeparator();

            returnString += (record.Result.TestStopped ? ("yes" + GetSeparator()) : ("no" + GetSeparator()));
            returnString += (record.Result.Pass ? ("yes" + GetSeparator()) : ("no" + GetSeparator()));

            // Math.Round uses banker's rounding by default, so 0.3333 becomes 0.33 and 0.125
            // becomes 0.12. ToString formats with the current culture.
            returnString += Math.Round(record.Result.FailRate, 2).ToString();

            return returnString;
        }
        #endregion comm to mySQL

        #region control

        /// <summary>
        /// Runs the stop on a task so the caller returns at once. The incoming value is ignored.
        /// </summary>
        private void SPHandler_StopAllTests(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    StopTestAll(false);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Rebuilds the To list from the configured property, then adds the addresses from a string
        /// value. Only parts containing '@' are kept, duplicates are dropped, and the first order
        /// is kept. Example: property "a@x;b@x" and value "b@x;c;d@y" publish "a@x;b@x;d@y". The
        /// value is not stored in the property, so the next call starts from the property again.
        /// </summary>
        private void SPHandler_SendToAdresses(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _sendToAdresses.Clear();
                // Parts are not trimmed, so " a@x" and "a@x" count as different addresses. A null
                // property throws, and the exception is only traced.
                string[] emails = _PropertyEmailSendTo.Split(new Char[] { ';' });
                foreach (string s in
                    from string s in emails
                    where ((s.Contains("@"))
                    && (!_sendToAdresses.Contains(s)))
                    select s)
                {
                    _sendToAdresses.Add(s);
                }
                // A non-string value adds nothing, and only the configured addresses are
                // published.
                if (SydefenValueChecker.IsString(value))
                {
                    string newEmailsString = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                    emails = newEmailsString.Split(new Char[] { ';' });

                    foreach (string s in
                        from string s in emails
                        where ((s.Contains("@"))
                        && (!_sendToAdresses.Contains(s)))
                        select s)
                    {
                        _sendToAdresses.Add(s);
                    }
                }
                string valueToSend = "";
                foreach (string s in _sendToAdresses)
                {
                    if (valueToSend != "")
                    {
                        valueToSend += ";";
                    }
                    valueToSend += s;
                }
                _spInOutSendToAddresses.SendValue(valueToSend);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same merge as the To list, applied to the CC property and the CC output. Example:
        /// property "a@x" and value "a@x;e@y" publish "a@x;e@y".
        /// </summary>
        private void SPHandler_SendCCAdresses(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _sendCcAdresses.Clear();
                string[] emails = _PropertyEmailSendCc.Split(new Char[] { ';' });
                foreach (string s in
                    from string s in emails
                    where ((s.Contains("@"))
                    && (!_sendCcAdresses.Contains(s)))
                    select s)
                {
                    _sendCcAdresses.Add(s);
                }
                // A non-string value adds nothing, and only the configured CC addresses are
                // published.
                if (SydefenValueChecker.IsString(value))
                {
                    string newEmailsString = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                    emails = newEmailsString.Split(new Char[] { ';' });

                    foreach (string s in
                        from string s in emails
                        where ((s.Contains("@"))
                        && (!_sendCcAdresses.Contains(s)))
                        select s)
                    {
                        _sendCcAdresses.Add(s);
                    }
                }
                string valueToSend = "";
                foreach (string s in _sendCcAdresses)
                {
                    if (valueToSend != "")
                    {
                        valueToSend += ";";
                    }
                    valueToSend += s;
                }
                _spInOutSendCcAddresses.SendValue(valueToSend);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion control
    }
}
