/*
 * Drives DALI device testing for the component. It stops running tests per channel or per test
 * group, paces batch and custom-list tests with one-shot timers, asks gateways for current states
 * and last results, and registers per-channel and per-gateway shared properties.
 * InitDynamicProperties creates the properties named "<channel>#..." and "<gateway>#..." that the
 * request methods later look up by the same names. Batch state is split between _batchInfos,
 * guarded by _lockBatchInfos, and the pending group and device lists, guarded by
 * _lockBatchProcessingLists; the timer callbacks read those lists to pick the next step. Startup
 * requests run on a background task, and turning off, simulation off and disposing each queue
 * CleanUp on a background task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Keyhandling.DataAccess;
using Sydefen.ComponentUtils.Keyhandling.Files;
using Sydefen.DataPackets;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.Trace;
using Sydefen.Utils.Conversion;
using System.Timers;
using Timer = System.Timers.Timer;
using Sydefen.DataPackets.SimpleDataRecorder;

namespace Sydefen.ComponentProvider.Components.Dali
{
    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
	{
        #region TEMP
        /// <summary>
        /// Rebuilds the BCC address list from the configured _PropertyEmailSendBcc string plus any
        /// string value received, then echoes the merged list back. Only entries containing "@" are
        /// kept, and entries are compared exactly as split, without trimming. Example: property
        /// "a@x;b" and value "a@x;c@y" give the list a@x, c@y and the echoed string "a@x;c@y".
        /// </summary>
        private void SPHandler_SendBCCAdresses(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Starting from an empty list means the result reflects the configured property
                // plus only the latest received value, not values received earlier.
                _sendBccAdresses.Clear();
                
                string[] addresses = _PropertyEmailSendBcc.Split(';');
                // The duplicate check is evaluated lazily per element, after earlier elements were
                // added, so an address repeated within the same string is added once.
                foreach(string a in addresses.Where(s => s.Contains("@")).Where(s => !_sendBccAdresses.Contains(s)))
                {
                    _sendBccAdresses.Add(a);
                }

                // Non-string values are ignored, leaving just the configured addresses.
                if (SydefenValueChecker.IsString(value))
                {
                    string input = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                    addresses = input.Split(';');
                    foreach (string a in addresses.Where(s => s.Contains("@")).Where(s => !_sendBccAdresses.Contains(s)))
                    {
                        _sendBccAdresses.Add(a);
                    }
                }

                // Joins with ";" and no trailing separator; an empty list sends an empty string.
                string toAdressesToSend = "";
                foreach (string s in _sendBccAdresses)
                {
                    if(toAdressesToSend != "")
                    {
                        toAdressesToSend += ";";
                    }
                    toAdressesToSend += s;
                }
                this._spInOutSendBccAddresses.SendValue(toAdressesToSend);
            }
            catch (Exception e)
            {
                // Failures are only traced, so the list may be left partly rebuilt.
                SimpleTrace.Error(e.ToString());
            }
        }
        #endregion TEMP

        #region Processing
        /// <summary>
        /// Sends a stop to running channels, or to every channel when force is set, then ends all
        /// batch groups and drops the custom test list. Sleeps _PropertyBatchRequestDelay ms after
        /// each stop command to space out gateway traffic.
        /// </summary>
        private void StopTestAll(bool force)
        {
            foreach (DaliChannel channel in this._PropertyChannels.Values)
            {
                // Checked before each channel so a stop request ends the loop early; the batch
                // stop below still runs afterwards.
                if (this._stopRequested)
                {
                    PrintDebugMessage("StopTestAll() quit as stop is requested.");
                    break;
                }
                try
                {
                    // Startup calls this with force true, so channels are stopped whatever running
                    // state they currently report.
                    if (channel.IsRunningTest | force)
                    {
                        // A test start with DaliTestCommands.None is how a stop is issued; the
                        // other stop sites pass the same flags.
                        StartTest(channel, DaliTestCommands.None, true, false, false);
                        if (this._PropertyBatchRequestDelay > 0)
                            System.Threading.Thread.Sleep(this._PropertyBatchRequestDelay);
                    }
                }
                catch
                {
                    // A failing channel is traced and skipped so the remaining channels still get
                    // their stop.
                    PrintDebugMessage("Error stopping test of channel " + channel.GetName());
                }
            }
            // Group 0 selects every batch group in StopTestBatch.
            StopTestBatch(0);
            lock (this._lockBatchInfos)
            {
                try
                {
                    // Cleared under _lockBatchInfos, the lock this class also takes around
                    // _batchInfos.
                    this._batchProcessingCustomList.Clear();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Stops running tests of channels in one test group, or of all running channels when
        /// testgroup is 0, then ends that group's batch processing. Unlike StopTestAll, only
        /// channels already marked as running get a command, and no delay is inserted between them.
        /// </summary>
        private void StopTestBatchGroup(byte testgroup)
        {
            // The IsRunningTest filter is applied before the group check, so idle channels of the
            // group receive no command.
            foreach (DaliChannel channel in this._PropertyChannels.Values.Cast<DaliChannel>().Where(channel => channel.IsRunningTest))
            {
                try
                {
                    if (testgroup == 0 || channel.TestGroup == testgroup)
                    {
                        StartTest(channel, DaliTestCommands.None, true, false, false);
                    }
                }
                catch
                {
                    PrintDebugMessage("Error stopping test of channel " + channel.GetName());
                }
            }
            StopTestBatch(testgroup);
        }
        /// <summary>
        /// Ends batch processing for a test group, where 0 means all groups. It marks matching
        /// batch infos stopped, removes the group from the pending group queue and counts its
        /// untested devices as failures. Once nothing remains queued it halts the next-test timer,
        /// then refreshes the batch log, the running-test printout and the manager.
        /// </summary>
        private void StopTestBatch(byte testgroup)
        {
            lock (this._lockBatchInfos)
            {
                try
                {
                    foreach (var b in this._batchInfos.Keys)
                    {
                        if (testgroup == 0 || b == testgroup)
                        {
                            foreach (var c in this._batchInfos[b].DevicesOfBatchGroup.Keys)
                            {
                                // Stopped is assigned inside the device loop, so it is set only
                                // for batches that have at least one device entry.
                                this._batchInfos[b].Stopped = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
            }
            lock (this._lockBatchProcessingLists)
            {
                try
                {
                    // With testgroup 0 this only removes a queued group numbered 0; the full
                    // clearing for that case happens further down.
                    if (this._batchProcessingGroupsToTest.Contains(testgroup))
                    {
                        this._batchProcessingGroupsToTest.Remove(testgroup);
                    }
                    // Devices still waiting in the current group count as failed. Example: current
                    // group 3 with 4 devices pending; StopTestBatch(3) adds 4 to group 3's
                    // FailCount and then clears the pending devices.
                    if ((testgroup == 0 || this._currentBatchProcessingGroup == testgroup) && this._batchInfos.ContainsKey(this._currentBatchProcessingGroup))
                    {
                        this._batchInfos[this._currentBatchProcessingGroup].FailCount += this._batchProcessingDevicesToTest.Count;
                    }
                    // For testgroup 0 the pending devices are not cleared here but in the block
                    // below.
                    if (this._currentBatchProcessingGroup == testgroup)
                    {
                        this._batchProcessingDevicesToTest.Clear();
                    }
                }
                catch (Exception)
                {
                    
                }
            }
            // Runs after the lists are updated, so a batch whose devices are now all counted can
            // be logged as finished.
            UpdateBatchLogIfBatchFinished();
            // Runs when all groups were stopped or when no group and no device is left queued;
            // stopping one group therefore leaves other queued groups and the timer running.
            if (testgroup == 0 || (this._batchProcessingGroupsToTest.Count == 0 & this._batchProcessingDevicesToTest.Count == 0))
            {
                if (this._batchProcessingNextTestTimer != null)
                {
                    this._batchProcessingNextTestTimer.Stop();
                }
                lock (this._lockBatchProcessingLists)
                {
                    try
                    {
                        this._batchProcessingGroupsToTest.Clear();
                        this._batchProcessingDevicesToTest.Clear();
                    }
                    catch
                    {
                    }
                }
            }
            CheckAndPrintCurrentRunningTests(false, 0);
            // Passes no display list here, whereas startup passes the list built by
            // SendDataToAllChannelDisplays.
            SendDataToManager(null);
        }
        /// <summary>
        /// Arms the custom-list timer to fire once after delaySeconds; its handler stops it and
        /// tests the next custom-list element. Nothing is armed while a stop is requested.
        /// </summary>
        private void StartNextCustomListTestTimer(int delaySeconds)
        {
            try
            {
                if (this._VerboseDebug)
                {
                    PrintDebugMessage("Setup next custom list test timer to " + delaySeconds + " seconds.");
                }
                if (!this._stopRequested)
                {
                    double intervalMillis = delaySeconds * 1000;
                    // Intervals are floored at 7 ms, so a delay of 0 or below fires after 7 ms
                    // instead of being refused by System.Timers.Timer, which rejects intervals of
                    // zero or less.
                    if (intervalMillis < 7)
                    {
                        intervalMillis = 7;
                    }

                    // Creates the timer and subscribes its handler only on first use, so repeated
                    // starts reuse one timer with one handler.
                    _customListProcessingNextTestTimerInit();
                    _customListProcessingNextTestTimer.Interval = intervalMillis;
                    _customListProcessingNextTestTimer.Start();
                }
            }
            catch (Exception e)
            {
                PrintDebugMessage("Error starting next test timer: " + e.Message);
            }
        }       
        /// <summary>
        /// Arms the batch timer the same way, e.g. delaySeconds 2 gives 2000 ms; on elapse the
        /// handler continues with the next device or the next group.
        /// </summary>
        private void StartNextTestTimer(int delaySeconds)
        {
            try
            {
                if (this._VerboseDebug)
                {
                    PrintDebugMessage("Setup next test timer to " + delaySeconds + " seconds.");
                }
                if (!this._stopRequested)
                {
                    double intervalMillis = delaySeconds * 1000;
                    if (intervalMillis < 7)
                    {
                        intervalMillis = 7;
                    }

                    _batchProcessingNextTestTimerInit();
                    _batchProcessingNextTestTimer.Interval = intervalMillis;
                    _batchProcessingNextTestTimer.Start();
                }
            }
            catch (Exception e)
            {
                PrintDebugMessage("Error starting next test timer: " + e.Message);
            }
        }

        /// <summary>
        /// The timer keeps its default AutoReset; the elapsed handler stops it to get one tick per
        /// start.
        /// </summary>
        private void _customListProcessingNextTestTimerInit()
        {
            if (_customListProcessingNextTestTimer == null)
            {
                _customListProcessingNextTestTimer = new Timer();
                this._customListProcessingNextTestTimer.Elapsed += new ElapsedEventHandler(TimerElapsed_NextCustomListTestTimer);
            }
        }
        private void _batchProcessingNextTestTimerInit()
        {
            if (_batchProcessingNextTestTimer == null)
            {
                _batchProcessingNextTestTimer = new Timer();
                this._batchProcessingNextTestTimer.Elapsed += new ElapsedEventHandler(TimerElapsed_NextTestTimer);
            }
        }

        /// <summary>
        /// Elapsed runs on a thread pool thread. Stopping first keeps the auto-resetting timer from
        /// firing again while the next custom-list element is being tested.
        /// </summary>
        private void TimerElapsed_NextCustomListTestTimer(object sender, EventArgs e)
        {
            if (_VerboseDebug)
            {
               PrintDebugMessage("Next custom list test timer started.");
            }

            if (this._customListProcessingNextTestTimer != null)
            {
                this._customListProcessingNextTestTimer.Stop();
            }
            BatchProcessingTestNextCustomListElement();
        }
        /// <summary>
        /// Chooses the batch step after the delay: while devices of the current group remain
        /// pending, the next device is tested, otherwise the next group is started.
        /// </summary>
        private void TimerElapsed_NextTestTimer(object sender, EventArgs e)
        {
            if (_VerboseDebug)
            {
                PrintDebugMessage("Next test timer started.");
            }

            if (this._batchProcessingNextTestTimer != null)
            {
                this._batchProcessingNextTestTimer.Stop();
            }
            bool deviceProcessingActive = false;
            lock (this._lockBatchProcessingLists)
            {
                try
                {
                    // Read under the list lock because stop handling clears the same list under
                    // that lock.
                    deviceProcessingActive = this._batchProcessingDevicesToTest.Count > 0;
                }
                catch
                {

                }
            }
            if(deviceProcessingActive)
            {
                BatchProcessingTestNextDevice();
            }
            else
            {
                BatchProcessingTestNextGroup();
            }
        }
        /// <summary>
        /// After the base call, hands DALI initialisation and the startup requests to a background
        /// task and meanwhile publishes the delay and address settings and the channel displays.
        /// The two parts run concurrently, so the published values may go out before initialisation
        /// completes.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            Task.Factory.StartNew(() =>
            {
                InitDali();
                // Stop on startup takes precedence: when it is set, no state requests are made.
                // Result requests are independent and run in either case.
                if (this._PropertyStopTestsOnStartup)
                {
                    StopTestAll(true);
                }
                else
                {
                    if (this._PropertyRequestStatesOnStartup)
                    {
                        RequestCurrentStates(true);
                    }
                }
                if (this._PropertyRequestTestResultsOnStartup)
                {
                    RequestAllTestResults();
                }
            });

            try
            {
                // set data receive SP default values.
                this._spInOutInterGroupDelay.SendValue(this._PropertyInterGroupDelay);
                this._spInOutIntraGroupDelay.SendValue(this._PropertyIntraGroupDelay);
                // Each list is joined with ";" in the same way as the BCC handler does; an empty
                // list sends an empty string.
                string addresses = "";
                foreach (string s in _sendToAdresses)
                {
                    if (addresses != "")
                    {
                        addresses += ";";
                    }
                    addresses += s;
                }
                this._spInOutSendToAddresses.SendValue(addresses);
                addresses = "";
                foreach (string s in _sendCcAdresses)
                {
                    if (addresses != "")
                    {
                        addresses += ";";
                    }
                    addresses += s;
                }
                this._spInOutSendCcAddresses.SendValue(addresses);
                addresses = "";
                foreach (string s in _sendBccAdresses)
                {
                    if (addresses != "")
                    {
                        addresses += ";";
                    }
                    addresses += s;
                }
                this._spInOutSendBccAddresses.SendValue(addresses);

                // The display list built for all channels is passed on so the manager receives the
                // same data.
                List<DaliDeviceToDisplayData> ddtdd = this.SendDataToAllChannelDisplays();
                SendDataToManager(ddtdd);
            }
            catch
            {
                PrintDebugMessage("Error initializing component.");
            }
        }

        /// <summary>
        /// Requests the last results for each channel in turn and sleeps the batch delay after each
        /// one, including after a channel whose request failed.
        /// </summary>
        private void RequestAllTestResults()
        {
            foreach (DaliChannel d in this._PropertyChannels.Values)
            {
                if (this._stopRequested)
                {
                    PrintDebugMessage("RequestAllTestResults() quit as stop is requested.");
                    break;
                }
                try
                {
                    RequestLastResults(d);
                }
                catch
                {
                    PrintDebugMessage("Error requesting last result of channel " + d.GetName());
                }
                if (this._PropertyBatchRequestDelay > 0)
                    System.Threading.Thread.Sleep(this._PropertyBatchRequestDelay);
            }
        }

        private void RequestCurrentStates(bool forceAll)
        {
            // The flag stays set for the whole pass; an early exit leaves through the break, and
            // per-channel exceptions are caught, so the reset at the end is always reached.
            cyclicRequestsRunning = true;
            foreach (DaliChannel d in this._PropertyChannels.Values)
            {
                if (this._stopRequested)
                {
                    PrintDebugMessage("RequestCurrentStates() quit as stop is requested.");
                    break;
                }
                try
                {
                    bool durationTestFinished = false;
                    if (d.CurrentTestRunning == DaliTestCommands.DurationTest)
                    {
                        durationTestFinished = d.DurationTestStartTimestamp != 0;
                    }
                    if (d.CurrentTestRunning == DaliTestCommands.PartialDurationTest)
                    {
                        durationTestFinished = d.PartialDurationTestStartTimestamp != 0;
                    }

                    // A channel is queried when forceAll is set, or when it runs a duration or
                    // partial duration test. With _PropertyStopStateRequestsIfTestStarted on, such
                    // a channel is queried only while its start timestamp is still 0. Example:
                    // flag on, a duration test with DurationTestStartTimestamp 0 is queried; once
                    // the timestamp is nonzero, the channel is skipped.
                    if ((d.IsRunningTest && ((d.CurrentTestRunning == DaliTestCommands.DurationTest || d.CurrentTestRunning == DaliTestCommands.PartialDurationTest) && (this._PropertyStopStateRequestsIfTestStarted ? !durationTestFinished : true))) | forceAll)
                    {
                        RequestCurrentStateOfChannel(d);
                        if (this._PropertyBatchRequestDelay > 0)
                            System.Threading.Thread.Sleep(this._PropertyBatchRequestDelay);
                    }
                }
                catch
                {
                    PrintDebugMessage("Error requesting state of channel " + d.GetName());
                }
            }
            cyclicRequestsRunning = false;
        }
        /// <summary>
        /// Requests last results by writing a 4-octet value to the gateway's response property,
        /// then logs the sent value as a test trigger for the channel.
        /// </summary>
        private void RequestLastResults(DaliChannel channel)
        {
            if (channel == null)
            {
                return;
            }
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.GatewayName + "#GatewayResponseFromGateway");
            if (sp == null)
            {
                SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                return;
            }
            // The channel address is sent zero-based in the low byte with bit 0x80 set: address 5
            // gives 4 | 0x80 = 0x84.
            UInt32 data = ((byte)(channel.Address - 1));
            data = data | 0x0080;

            DataPoint4OctetUnsignedValue value = new DataPoint4OctetUnsignedValue(data);
            sp.SendValue(value);
            DateTime timestamp = DateTime.Now;
            LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DeviceTestTrigger, timestamp, data, false, channel.Address);
        }
        /// <summary>
        /// Takes one of two paths: corridor-function channels use their own per-channel properties,
        /// while other channels use the gateway-level test-state property with the same address
        /// encoding as RequestLastResults.
        /// </summary>
        private void RequestCurrentStateOfChannel(DaliChannel channel)
        {
            if (channel == null)
            {
                return;
            }

            // Corridor-function channels get no gateway properties in InitDynamicProperties, so
            // they are handled before the gateway lookup.
            if (channel.GatewayType == DaliGatewayType.EtsCorridorFunction)
            {
                SharedProperty spReqCV = this.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceTestState");
                if (spReqCV != null)
                {
                    spReqCV.SendValue(null);
                }
                SharedProperty spReqDT = this.SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixDeviceConverterDataRequest");
                if (spReqDT != null)
                {
                    //state request
                    UInt16 data = 0x0001;
                    // The value 1 is sent as an 8-bit data point and logged to the database with
                    // the same number.
                    DataPoint8BitUnsignedValue value = new DataPoint8BitUnsignedValue((byte)data);
                    spReqDT.SendValue(value);
                    DateTime timestamp = DateTime.Now;
                    LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DeviceGroupState, timestamp, data, false, channel.Address);
                }
                
                return;
            }

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.GatewayName + "#GatewayTestState");
            if (sp == null)
            {
                SimpleTrace.Error("Dali - StartTest() gateway SP not found: " + channel.GatewayName);
                return;
            }
            // Same encoding in two octets: address 1 gives 0 | 0x80 = 0x80.
            UInt16 data2 = ((byte)(channel.Address - 1));
            data2 |= 0x0080;
            DataPoint2OctetUnsignedValue value2 = new DataPoint2OctetUnsignedValue(data2);
            sp.SendValue(value2);
            DateTime timestamp2 = DateTime.Now;
            LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DeviceGroupState, timestamp2, data2, false, channel.Address);
        }

        /// <summary>
        /// Loads the channel configuration, then registers per-channel properties named
        /// "&lt;channel name&gt;#suffix". Test trigger properties are added only for test types the
        /// channel supports, and result data points depend on the gateway type. A second pass adds
        /// one set of gateway properties per distinct gateway name. The request methods above find
        /// these properties by the same names.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            ChannelDefinitionLoad();
            // Each channel has its own try block so one failing channel leaves the others
            // registered; properties added before the failure remain.
            foreach (DaliChannel d in this._PropertyChannels.Values)
            {
                try
                {
                    this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceLastTestOk", typeof(bool), null);
                    this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTestLog", typeof(string), null);

                    this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DevicePrintTestLog", null, new Type[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerTestLog));
                    this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceUi", typeof(DaliDeviceToDisplayData), new Type[] { typeof(DaliCommandType) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerDisplayTask));



                    if (d.SupportsFunctionTestTrigger())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTriggerFunctionalTest", null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerFunctionalTest));
                    }
                    if (d.SupportsDurationTestTrigger())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTriggerDurationTest", null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerDurationTest));
                    }
                    if (d.SupportsPartialDurationTestTrigger())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTriggerPartialDurationTest", null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerPartialDurationTest));
                    }
                    if (d.SupportsBatteryTestTrigger())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTriggerBattCheck", null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerBatteryStateCheck));
                    }
                    if (d.SupportsStopTestTrigger())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceTriggerStop", null, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelTriggerStop));
                    }
                    if (d.SupportsOperationTime())
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#DeviceOperatingTime", typeof(TimeSpan), new Type[] { typeof(ulong) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate (   SPHandler_ChannelSetOperatingTime));
                    }

                    // Each gateway type gets its own set of per-channel objects and result data
                    // point size: 6 octets for corridor function, 3 for the CYTEZA DALI gateway and 2
                    // for the 2f gateway.
                    if (d.GatewayType == DaliGatewayType.EtsCorridorFunction)
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestTriggerReceived));
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestState", typeof(object), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestStateReceived));
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint6OctetGenericValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestResultReceived));

                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceConverterDataRequest", typeof(DataPoint8BitUnsignedValue));

                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceBatteryInfo", typeof(object), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceBatteryInfoReceived));
                    }
                    else if (d.GatewayType == DaliGatewayType.CytezaDaliGateway)
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestTrigger", typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(DataPoint8BitUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestTriggerReceived));
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint3OctetGenericValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestResultReceived));
                    }
                    else if (d.GatewayType == DaliGatewayType.CytezaDali_2f_Gateway)
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GetName() + "#SpSuffixDeviceTestResult", null, new Type[] { typeof(DataPoint2OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DeviceTestResultReceived));
                    }

                    // Called for every channel, so a group shared by several channels is passed
                    // more than once.
                    AddChannelGroupToList(d.TestGroup);
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("Error creating dynamic SPs for channel <Gateway=" + d.GatewayName + " descr=" + d.Description + " devId=" + d.DeviceId + ">: " + ex.Message);
                }
            }

            // createdGws makes each gateway name's three properties get added once even when many
            // channels share that gateway. Corridor-function channels are skipped because they
            // communicate through their own channel properties.
            List<string> createdGws = new List<string>();
            foreach (DaliChannel d in this._PropertyChannels.Values)
            {
                try
                {
                    if (!createdGws.Contains(d.GatewayName) && d.GatewayType != DaliGatewayType.EtsCorridorFunction)
                    {
                        this.SharedProperties.AddSharedProperty(GetID, d.GatewayName + "#GatewaySendCmdToGateway", typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GatewayTestTriggerReceived));
                        this.SharedProperties.AddSharedProperty(GetID, d.GatewayName + "#GatewayResponseFromGateway", typeof(DataPoint4OctetUnsignedValue), new Type[] { typeof(DataPoint4OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GatewayTestResultReceived));
                        this.SharedProperties.AddSharedProperty(GetID, d.GatewayName + "#GatewayTestState", typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(DataPoint2OctetUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_GatewayTestStateReceived));
                        createdGws.Add(d.GatewayName);
                    }
                }
                catch
                {
                    SimpleTrace.Error("Error creating dynamic SPs for gateway " + d.GatewayName);
                }
            }
        }

        /// <summary>
        /// Keeps the current _PropertyChannels when the stored "DaliChannels" value is missing or
        /// is not a DaliChannelList.
        /// </summary>
        private void ChannelDefinitionLoad()
        {
            object tempObject = this.ConfigValuesLoad("DaliChannels");
            DaliChannelList tempList = tempObject as DaliChannelList;
            if (tempList != null)
            {
                _PropertyChannels = tempList;
            }
        }
        #endregion Processing

        #region	Start/Stop handling
        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }
        /// <summary>
        /// CleanUp runs on a background task while base.TurnOff proceeds at once, so the base
        /// shutdown does not wait for cleanup and the two may overlap.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }
        /// <summary>
        /// Same pattern as TurnOff: cleanup is queued and the base call does not wait for it.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();   
        }

        /// <summary>
        /// Cleanup is queued on a background task, so base.Dispose may complete before CleanUp has
        /// run.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }
        #endregion
    }
}
