/*
 * Turns result words reported by emergency-lighting channels into channel state, shared-property
 * values, database records, batch progress and optional mails. ParseTestResponse decodes the bits
 * of a result and updates the channel. During a partial duration test it starts a battery charge
 * test and waits for its answer before finishing. It then calls UpdateLog, which builds a
 * DaliTestResultInfo, attaches it to the channel's pending database entry or a newly created one,
 * mirrors it into the local history, advances the batch bookkeeping and may queue a mail. Database
 * calls are serialized on _lockDb, the history on _lockHistory and batch data on _lockBatchInfos.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Loading;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Interfaces;
using Sydefen.Definitions.Communication.OutletLayers;
using Sydefen.Utils.SocketServerProtocol.Synchronic;
using System.Text;
using System.Threading;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions;
using Sydefen.Definitions.Cyteza;
using Sydefen.Utils.Database.Dali;
using Sydefen.Definitions.ConfigurationData;
using Sydefen.Definitions.Databasetools;
using System.Web;
using Sydefen.Definitions.Mailer;
using System.Runtime.Versioning;

namespace Sydefen.ComponentProvider.Components.Dali
{
  public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
  {
    #region Message Handling

    #region Parse incoming messages

    /// <summary>
    /// Decodes one result word for a channel, in a fixed order: first the second step of a partial
    /// duration test, then the switch from its duration part to its battery part, then one branch
    /// for battery, partial or duration/function results. After that branch come the summary
    /// update, UpdateLog and the release of the channel's test state. Any exception is caught and
    /// traced, and the remaining steps, including the final SetTestState, are then skipped.
    /// </summary>
    private void ParseTestResponse(DaliChannel channel, uint result)
    {
      try
      {
        // Each flag is read from its own bit of the result, so a type flag and several failure
        // flags can be set together; the branches below choose by type flag in priority order.
        bool isBatTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.EBB_TESTRESULT);
        bool isPartialDurationTest = IsBitSet(result, 9);
        bool isDurationTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.DURATION_TEST_RESULT);
        bool isFunctionTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FUNCTION_TEST_RESULT);
        bool wasFailure_CircuitError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FAILURE_CIRCUIT_ERROR);
        bool wasFailure_BatteryInsufficient = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_BATTERY_INSUFFICIENT);
        bool wasFailure_BatteryError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_BATTERY_ERROR);
        bool wasFailure_EmergencyLightningError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_EMERGENCY_LIGHTING_ERROR);
        bool wasFailure_FunctionTestNotStarted = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FUNCTIONTEST_NOT_STARTED);
        bool wasFailure_DurationTestNotStarted = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_DURATIONTEST_NOT_STARTED);
        bool wasFailure_FunctionTestFailed = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FUNCTIONTEST_FAILED);
        bool wasFailure_DurationTestFailed = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_DURATIONTEST_FAILED);

        // Starts as passed; only the failure checks below clear it.
        bool isTestSuccessful = true;

        // The code treats 0xFF as "no battery level available" in both places the value is
        // converted to a percentage.
        ushort batteryByte = GetBatteryValue(result);

        // A battery answer while the channel waits in CheckingBatCharge ends the partial duration
        // test: the state returns to Idle and the result is marked as partial so the log and mail
        // treat it that way.
        if (isBatTest && channel.PartialDurationTestState == PartialDurationTestStates.CheckingBatCharge)
        {// last message during a partial duration test
          isPartialDurationTest = true;
          channel.PartialDurationTestState = PartialDurationTestStates.Idle;
          if (batteryByte != 0xFF)
          {
            // Scales 0..254 to 0..100 and truncates, e.g. batteryByte 127 gives 127 * 100 / 254 =
            // 50; with PartialDurationMinBatValue 60 the test is marked failed.
            int percentage = (int)(batteryByte * 100f / 254f);
            if (percentage < channel.PartialDurationMinBatValue)
            {
              PrintDebugMessage("Battery Request Answer from Partial Duration Test received - Value less then minimum.");
              isTestSuccessful = false;
            }
          }
        }

        double durationInMinutes = 0;
        if (isDurationTest && channel.DurationTestStartTimestamp != 0)// Tick count
        {
          // TickCount is in milliseconds. It is compared with the start tick that was stored when
          // the duration test began. A start value of 0 means no start was recorded, and the
          // measured duration is then left unchanged. A negative start tick is valid, because
          // TickCount turns negative after about 24.9 days of uptime.
          long duration = (uint)unchecked(Environment.TickCount - (int)channel.DurationTestStartTimestamp);
          // TimeSpan ticks are 100 ns, so 10000 ticks make one millisecond; e.g. 5,400,000 ms
          // gives 90 minutes.
          TimeSpan duration1 = new TimeSpan(10000L * duration);
          durationInMinutes = duration1.TotalMinutes;
          // Convert.ToUInt16 rounds to the nearest whole minute and throws for values above 65535,
          // which lands in the outer catch.
          channel.LastDurationTestDurationMeassured = Convert.ToUInt16(durationInMinutes);
        }

        // A duration result that arrives while a partial duration test is running is only its
        // first step.
        if (isDurationTest && channel.PartialDurationTestState != PartialDurationTestStates.Idle)
        {// Duration Test started from partial duration test
          //first part of the partial duration test after result was received.
          if (!wasFailure_DurationTestFailed)
          {
            // On success the channel moves to CheckingBatCharge and a battery charge test is
            // started; the early return skips logging and state release, so the whole partial test
            // is logged once, when the battery answer arrives at the check above.
            channel.PartialDurationTestState = PartialDurationTestStates.CheckingBatCharge;

            //start battery test for real information
            SetTestState(channel, DaliTestCommands.none, false, false, false, true);
            StartTest(channel, DaliTestCommands.PeriodicBatteryChargeTest, false, true, false);
            return;
          }
          else
          {
            // A failed first step is reported right away as a failed partial duration test through
            // the partial branch below.
            isTestSuccessful = false;
            isPartialDurationTest = true;
          }
        }


        // A battery answer that ends a partial test also sets isBatTest, so it is handled here and
        // not in the partial branch; only the battery level shared property is sent for it.
        if (isBatTest)
        {//save our instance to local storage for later use in statistics
          if (batteryByte == 0xFF)
          {
            // -1 marks an unknown level; the percentage otherwise lies between 0 and 100.
            channel.BatteryPer = -1;
          }
          else
          {
            channel.BatteryPer = (int)(batteryByte * 100f / 254f);
          }

          channel.LastOverallTestPassed = isTestSuccessful;

          // update sp value with current battery per test
          SharedProperty spBatPerUpdateSp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceBatteryChargeState");
          if (spBatPerUpdateSp != null)
          {
            spBatPerUpdateSp.SendValue(channel.BatteryPer);
          }
        }
        else if (isPartialDurationTest)
        {
          // Only LastOverallTestPassed is updated for partial results; the channel's failure flags
          // keep their earlier values.
          channel.LastOverallTestPassed = isTestSuccessful;

          SharedProperty spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceLastTestOk");
          if (spTestResult != null)
          {
            spTestResult.SendValue(isTestSuccessful);
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#SpSuffixResultPartialDurationFailed");
          if (spTestResult != null)
          {
            spTestResult.SendValue(!isTestSuccessful);
          }
        }
        else if (isDurationTest || isFunctionTest)
        {
          if (isDurationTest)
          {
            // The battery value of a duration result is doubled to give the duration, e.g. 45
            // gives 90, which the mail shows in minutes.
            channel.BatteryDuration = (ushort)(batteryByte * 2);

            //save our instance to local storage for later use in statistics
            SharedProperty spTestSp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceBatteryDischargeTime");
            if (spTestSp != null)
            {
              spTestSp.SendValue(channel.BatteryDuration);
            }
            if (wasFailure_DurationTestFailed)
            {
              isTestSuccessful = false;
            }
            // The first-duration-test check runs only while FirstDurationTest is unset and no
            // partial test is running. A duration below _PropertyFirstDurationTestMinTime fails
            // the test and sets the duration failure flag. A pass stores the timestamp and
            // persists it, so later duration tests skip this check.
            if (channel.FirstDurationTest == DateTime.MinValue && channel.PartialDurationTestState == PartialDurationTestStates.Idle)// only for normal durartion tests
            {
              if ((batteryByte * 2) < _PropertyFirstDurationTestMinTime)
              {
                isTestSuccessful = false;
                wasFailure_DurationTestFailed = true;
              }
              if (isTestSuccessful)
              {
                channel.FirstDurationTest = DateTime.Now;
                RuntimeValuesStore(RuntimeValueToStore.FirstDurationTestFlags);
              }
            }
          }
          else if (isFunctionTest)
          {
            if (wasFailure_FunctionTestFailed)
            {
              isTestSuccessful = false;
            }
          }
          // These channel fields are what UpdateLog reads for non-battery results, so they must be
          // set before UpdateLog is called.
          channel.LastOverallTestPassed = isTestSuccessful;
          channel.FailureBatteryError = wasFailure_BatteryError;
          channel.FailureBatteryInsufficient = wasFailure_BatteryInsufficient;
          channel.FailureCircuitError = wasFailure_CircuitError;
          channel.FailureEmergencyLightingError = wasFailure_EmergencyLightningError;
          channel.FailureDurationTestFailed = wasFailure_DurationTestFailed;
          channel.FailureDurationTestNotStarted = wasFailure_DurationTestNotStarted;
          channel.FailureFunctionTestFailed = wasFailure_FunctionTestFailed;
          channel.FailureFunctionTestNotStarted = wasFailure_FunctionTestNotStarted;

          // Each shared property is found by channel name plus a fixed suffix; a suffix with no
          // matching property is skipped.
          SharedProperty spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceLastTestOk");
          if (spTestResult != null)
          {
            spTestResult.SendValue(isTestSuccessful);
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultDefect");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureCircuitError.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultDurationToLow");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureBatteryInsufficient.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultBatteryDefect");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureBatteryError.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultLampDefect");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureEmergencyLightingError.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultDurationTestNotStartedInTime");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureDurationTestNotStarted.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultDurationFailed");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureDurationTestFailed.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultFunctionalTestNotStartedInTime");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureFunctionTestNotStarted.GetValueOrDefault());
          }
          spTestResult = SharedProperties.GetSharedPropertyByInternalName(channel.GetName() + "#DeviceResultFunctionalFailed");
          if (spTestResult != null)
          {
            spTestResult.SendValue(channel.FailureFunctionTestFailed.GetValueOrDefault());
          }
        }

        //if test was sucessfull or failure, the whole check is failed.
        UpdateSummaryErrorSps((!isTestSuccessful || channel.FailureDurationTestFailed.GetValueOrDefault() || channel.FailureFunctionTestFailed.GetValueOrDefault()));

        // Runs after all channel fields above are written and before the channel's test state is
        // released.
        UpdateLog(channel, result, isPartialDurationTest);
        //Free state of channel
        SetTestState(channel, DaliTestCommands.none, false, false, false);
      }
      catch
      {
        SimpleTrace.Error("Dali Exception parsing test response.");
        PrintDebugMessage("Exception parsing test response");
      }
    }

    private void AddStateMessageToLogEntry(DaliChannel channel, ushort stateValue)
    {
    }

    /// <summary>
    /// Builds the record and the log line for one result, stores them and fans them out to history,
    /// the output shared property, batch tracking and mail. Battery results take their failure
    /// flags from the result word. All other results take them from the channel fields that
    /// ParseTestResponse has just set. Any exception is traced and ends the method.
    /// </summary>
    private void UpdateLog(DaliChannel channel, uint result, bool wasPartialDurationTest)
    {
      try
      {
        bool wasFunctionTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FUNCTION_TEST_RESULT);
        bool wasDurationTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.DURATION_TEST_RESULT);
        bool wasBatteryTest = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.EBB_TESTRESULT);

        DateTime dtNow = DateTime.Now;
        DaliTestResultInfo resultInfo = new DaliTestResultInfo();
        // The finish time is taken once here; the mail body later reads DateTime.Now again.
        resultInfo.FinishedTimeStamp = dtNow;

        if (wasBatteryTest)
        {
          bool wasFailure_CircuitError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FAILURE_CIRCUIT_ERROR);
          bool wasFailure_BatteryInsufficient = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_BATTERY_INSUFFICIENT);
          bool wasFailure_BatteryError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_BATTERY_ERROR);
          bool wasFailure_EmergencyLightningError = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_EMERGENCY_LIGHTING_ERROR);
          bool wasFailure_FunctionTestNotStarted = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FUNCTIONTEST_NOT_STARTED);
          bool wasFailure_DurationTestNotStarted = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_DURATIONTEST_NOT_STARTED);
          bool wasFailure_FunctionTestFailed = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_FUNCTIONTEST_FAILED);
          bool wasFailure_DurationTestFailed = IsBitSet(result, (int)DaliToCytezaResultBitIndexes.FAILUREMASK_INDEX_DURATIONTEST_FAILED);

          resultInfo.ResultValue = result;
          // Battery records start as passed; only the partial-test level check below can fail
          // them.
          resultInfo.Pass = true;
          resultInfo.FailureCircuitError = wasFailure_CircuitError;
          resultInfo.FailureBatteryInsufficient = wasFailure_BatteryInsufficient;
          resultInfo.FailureBatteryError = wasFailure_BatteryError;
          resultInfo.FailureEmergencyLightingError = wasFailure_EmergencyLightningError;
          resultInfo.FailureFunctionTestNotStarted = wasFailure_FunctionTestNotStarted;
          resultInfo.FailureDurationTestNotStarted = wasFailure_DurationTestNotStarted;
          resultInfo.FailureFunctionTestFailed = wasFailure_FunctionTestFailed;
          resultInfo.FailureDurationTestFailed = wasFailure_DurationTestFailed;
          resultInfo.BatteryPer = channel.BatteryPer;
          resultInfo.BatteryDuration = channel.BatteryDuration;
          resultInfo.BatteryDurationMeassured = channel.LastDurationTestDurationMeassured;
        }
        else
        {
          //we use the data stored by the channel because this is not the result of the status information. The data was already stored by the channel.
          resultInfo.ResultValue = channel.LastResultValue;
          resultInfo.Pass = channel.LastOverallTestPassed.GetValueOrDefault();
          resultInfo.FailureCircuitError = channel.FailureCircuitError.GetValueOrDefault();
          resultInfo.FailureBatteryInsufficient = channel.FailureBatteryInsufficient.GetValueOrDefault();
          resultInfo.FailureBatteryError = channel.FailureBatteryError.GetValueOrDefault();
          resultInfo.FailureEmergencyLightingError = channel.FailureEmergencyLightingError.GetValueOrDefault();
          resultInfo.FailureFunctionTestNotStarted = channel.FailureFunctionTestNotStarted.GetValueOrDefault();
          resultInfo.FailureDurationTestNotStarted = channel.FailureDurationTestNotStarted.GetValueOrDefault();
          resultInfo.FailureFunctionTestFailed = channel.FailureFunctionTestFailed.GetValueOrDefault();
          resultInfo.FailureDurationTestFailed = channel.FailureDurationTestFailed.GetValueOrDefault();
          resultInfo.BatteryPer = channel.BatteryPer;
          resultInfo.BatteryDuration = channel.BatteryDuration;
          resultInfo.BatteryDurationMeassured = channel.LastDurationTestDurationMeassured;
        }

        // For the battery answer that ends a partial duration test, a level below the
        // channel minimum marks this log record as failed.
        if (wasPartialDurationTest && wasBatteryTest)
        {//result is from the eletronic battery device, which is part of TD854 partial duration test.
          //perform bat level check and stop as there is no need to look at any other test data
          ushort batteryByte = GetBatteryValue(result);
          // Truncated to a byte, e.g. batteryByte 200 gives 200 * 100 / 255 = 78.4, stored as 78.
          byte percentage = (byte)(batteryByte * 100f / 255f);
          if (percentage < channel.PartialDurationMinBatValue)
          {
            resultInfo.Pass = false;
          }
        }

        String logEntry;
        //Frist update our entry in the local data base / storage.
        long dbid = channel.CurrentDbEntryId;
        channel.CurrentDbEntryId = -1;

        // Battery results always get the no-error text; other results list every set failure flag,
        // and the timeout flag, inside parentheses.
        logEntry = channel.GetName() + ": ";

        if (wasBatteryTest)
        {
          logEntry += PDRes.GetString("Dali.NoErrorDetails");
        }
        else
        {
          if (!channel.LastOverallTestPassed.GetValueOrDefault())
          {
            logEntry += PDRes.GetString("Dali.Error") + " (";
            if (channel.FailureCircuitError.HasValue && channel.FailureCircuitError.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorCircuit") + "; ";//Stromkreisfehler
            }
            if (channel.FailureBatteryInsufficient.HasValue && channel.FailureBatteryInsufficient.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorBatInsufficient") + "; ";//Ladung der Batterie nicht ausreichend
            }
            if (channel.FailureBatteryError.HasValue && channel.FailureBatteryError.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorBatterie") + "; ";//Batteriefehler
            }
            if (channel.FailureEmergencyLightingError.HasValue && channel.FailureEmergencyLightingError.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorLight") + "; ";//Beleuchtungsfehler
            }
            if (channel.FailureFunctionTestNotStarted.HasValue && channel.FailureFunctionTestNotStarted.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorFunctionalTestNotStarted") + "; ";//Funktionstest nicht durchgeführt
            }
            if (channel.FailureDurationTestNotStarted.HasValue && channel.FailureDurationTestNotStarted.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorDurationTestNotStarted") + "; ";//Dauertest nicht durchgeführt
            }
            if (channel.FailureFunctionTestFailed.HasValue && channel.FailureFunctionTestFailed.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorFunctionalTest") + "; ";//Funktionstest
            }
            if (channel.FailureDurationTestFailed.HasValue && channel.FailureDurationTestFailed.Value)
            {
              logEntry += PDRes.GetString("Dali.ErrorDurationTest") + "; ";//Dauertest
            }
            if (channel.TimedOut)
            {
              logEntry += PDRes.GetString("Dali.ErrorTimedOut") + "; ";
            }
            // Removes the separator after the last listed item, e.g. "name: Error (A; B; " becomes
            // "name: Error (A; B)".
            if (logEntry.EndsWith("; "))
            {
              logEntry = logEntry.Remove(logEntry.Length - 2, 2);
            }
            logEntry += ")";
          }
          else
          {
            logEntry += PDRes.GetString("Dali.NoErrorDetails");
          }
        }


        DateTime dtStart = DateTime.MinValue;

        try
        {
          DaliDBRecord updatedDbRecord = null;
          // -1 means no test entry is pending for this channel. A battery answer is then dropped
          // entirely, with no record, batch update or mail. Other results get a new entry with
          // DateTime.MinValue as start time.
          if (dbid == -1)//got result without a request - create a result in DB
          {
            if (wasBatteryTest)
            {//Unusual case - got Status Battery Result without Battery test active. Ignore result.
              PrintDebugMessage("got unexpected battery state result - ignore result.");
              return;
            }
            DaliTestCommands tt = (DaliTestCommands)(-1);
            if (wasBatteryTest) tt = DaliTestCommands.PeriodicBatteryChargeTest;
            else if (wasFunctionTest) tt = DaliTestCommands.FunctionalTest;
            else if (wasDurationTest) tt = DaliTestCommands.DurationTest;

            dbid = AddNewTestEntryToDB(channel, tt, DateTime.MinValue);
            // AddNewTestEntryToDB sets CurrentDbEntryId, so it is cleared again because this entry
            // is already consumed by the current result.
            channel.CurrentDbEntryId = -1;
            System.Threading.Thread.Sleep(50); //Workaround to correctly sort entries in db history as at UI level (EDT) order by fails.
          }

          // A record is returned only when the database write succeeded; otherwise dtStart stays
          // DateTime.MinValue, which the mail body then shows, and no log text is sent.
          updatedDbRecord = AddResultToDatabaseEntry(dbid, resultInfo);
          if (updatedDbRecord != null)
          {
            dtStart = updatedDbRecord.StartedTimeStamp;
            _spOutTestFinishedResultLog.SendValue(logEntry);
          }
        }
        catch (Exception ex)
        {
          SimpleTrace.Error("Dali - Error updating a Log-Entry in the database " + ex?.ToString());
        }

        // Batch progress uses the channel's overall result, not resultInfo.Pass, so the
        // partial-test battery check above does not change the batch fail count.
        UpdateBatchInfo(channel, channel.LastOverallTestPassed.GetValueOrDefault());
        UpdateBatchLogIfBatchFinished();

        //Send mail
        if (_PropertyEmailSendOnEachResult)
        {
          // Recipients are the configured To, CC and BCC lists plus the channel's own To
          // addresses; the subject wording depends on which test type bit is set.
          MailData md = new MailData();
          md.ToAddresses.AddRange(_sendToAdresses);
          md.CCAddresses.AddRange(_sendCcAdresses);
          md.BCCAddresses.AddRange(_sendBccAdresses);
          md.ToAddresses.AddRange(channel.EmailToAddresses);
          md.Subject += (PDRes.GetString("Dali.MailDaliChannel") + " " + channel.GetName() + " :");

          if (wasBatteryTest)
          {
            if (wasPartialDurationTest)
            {
              md.Subject += (PDRes.GetString("Dali.MailPartialTest") + " " + (resultInfo.Pass ? PDRes.GetString("Dali.MailPassed") : PDRes.GetString("Dali.MailFailed")) + " - " +
                PDRes.GetString("Dali.MailBatteryValue") + " " + resultInfo.BatteryPer.ToString() + "%");
            }
            else
            {
              md.Subject += (PDRes.GetString("Dali.MailBatteryValue") + " " + resultInfo.BatteryPer.ToString() + "%");
            }
          }
          else if (wasFunctionTest)
          {
            md.Subject += (PDRes.GetString("Dali.MailFunctionTest") + " " + (resultInfo.Pass ? PDRes.GetString("Dali.MailPassed") : PDRes.GetString("Dali.MailFailed")));
          }
          else if (wasDurationTest)
          {
            md.Subject += (PDRes.GetString("Dali.MailDurationTest") + " " + (resultInfo.Pass ? PDRes.GetString("Dali.MailPassed") : PDRes.GetString("Dali.MailFailed")));
            md.Subject += (" (" + resultInfo.BatteryDuration.ToString() + "min)");
          }

          md.Body = (PDRes.GetString("Dali.MailStarted") + ": " + dtStart.ToLongDateString() + " " + dtStart.ToLongTimeString() + Environment.NewLine);
          md.Body += (PDRes.GetString("Dali.MailFinished") + ": " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + Environment.NewLine);
          md.Body += (PDRes.GetString("Dali.MailResult") + ": " + (resultInfo.Pass ? PDRes.GetString("Dali.MailPassed") : PDRes.GetString("Dali.MailFailed")) + Environment.NewLine);
          md.Body += (logEntry);

          _smtpClient.AddMessageToQueue(md);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Dali - Error updating Log: " + ex.Message);
        PrintDebugMessage("Log Update Error" + ex.Message);
      }
    }

    /// <summary>
    /// Writes one message record under the database lock; address appears only in the debug text
    /// written when the write fails.
    /// </summary>
    private void LogMessageToDb(DaliChannel channel, String gateway, DaliCytezaObjectTypes daliCytezaObjectTypes, DateTime timestamp, uint value, Boolean wasReceived, byte address = 0)
    {
      lock (_lockDb)
      {
        try
        {
          _db.AddNewMessageEntry(channel, gateway, daliCytezaObjectTypes, timestamp, value, wasReceived);
        }
        catch (Exception)
        {
          PrintDebugMessage("LogMessageToDb() - Error logging message to database: value=" + value + " / gateway=" + gateway + " / address=" + address);
        }
      }
    }



    /// <summary>
    /// Adds the result to an existing entry
    /// </summary>
    /// <param name="dbid"></param>
    /// <param name="resultInfo"></param>
    private DaliDBRecord AddResultToDatabaseEntry(long dbid, DaliTestResultInfo resultInfo)
    {
      // With dbid -1 nothing is written and null is returned. The database and the history are
      // updated under separate locks, so the history entry still gets the result when the database
      // write fails, and null is then returned.
      DaliDBRecord dbRecord = null;
      if (dbid != -1)
      {
        lock (_lockDb)
        {
          try
          {
            dbRecord = _db.AddResultToEntry(dbid, resultInfo);
          }
          catch (Exception ex)
          {
            PrintDebugMessage("Error adding test result to DB entry. dbid=" + dbid);
            SimpleTrace.Error("Dali: Error adding test result to DB entry: " + ex.Message);
          }
        }
        lock (_lockHistory)
        {
          try
          {
            if (_testResultHistory.ContainsKey(dbid))
            {
              _testResultHistory[dbid].Result = resultInfo;
            }
            else
            {
              SimpleTrace.Warning("Dali - ResultHistory - Entry with the id " + dbid + " not found.");
            }
          }
          catch (Exception ex)
          {
            PrintDebugMessage("Error adding test result to local history. dbid=" + dbid);
            SimpleTrace.Error("Dali: Error adding test resutl to local history: " + ex.Message);
          }
        }
      }
      return dbRecord;
    }

    /// <summary>
    /// Adds a new entry to the database for a test and copies the basic informations of this test to our local history.
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="testType"></param>
    /// <param name="dateTime"></param>
    /// <returns>the id of the generated datebase entry</returns>
    private long AddNewTestEntryToDB(DaliChannel channel, DaliTestCommands testType, DateTime dateTime)
    {
      // If the database write fails, an id from GetNextFakeDbId is used, so the channel and the
      // local history still have a key to attach the result to.
      long dbid = -1;
      lock (_lockDb)
      {
        try
        {
          dbid = _db.AddNewTestEntry(channel, testType, dateTime);
        }
        catch (Exception)
        {
          SimpleTrace.Error("Dali: Error adding new test entry to DB");
        }
      }

      if (dbid == -1)
      {
        dbid = GetNextFakeDbId();
      }

      // Marks this entry as pending for the channel; UpdateLog takes and clears it when the result
      // arrives.
      channel.CurrentDbEntryId = dbid;

      AddRecordToLocalHistory(channel, testType, dateTime, dbid);

      return dbid;
    }

    /// <summary>
    /// Queues a mail to the configured To, CC and BCC lists with the file named by
    /// _LastExportFileName attached; errors are only traced.
    /// </summary>
    private void SendExportDataAsMail()
    {
      try
      {
        MailData md = new MailData();
        md.ToAddresses.AddRange(_sendToAdresses);
        md.CCAddresses.AddRange(_sendCcAdresses);
        md.BCCAddresses.AddRange(_sendBccAdresses);
        md.Subject += ("Exported Dali DB Data - ");
        md.FileAttachements.Add(_LastExportFileName);
        _smtpClient.AddMessageToQueue(md);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    #endregion

    /// <summary>
    /// Marks the channel's device as done in its test group's batch, but only the first time; later
    /// results for the same device change neither the flag nor the fail count. Exceptions inside
    /// the lock are ignored.
    /// </summary>
    private void UpdateBatchInfo(DaliChannel channel, bool pass)
    {
      if (channel == null)
      {
        return;
      }

      lock (_lockBatchInfos)
      {
        try
        {
          // The group must exist, must contain the device and the device must still be marked
          // unfinished; any other case leaves the batch unchanged.
          if (_batchInfos.ContainsKey(channel.TestGroup) && _batchInfos[channel.TestGroup].DevicesOfBatchGroup.ContainsKey(channel.GetName()) && _batchInfos[channel.TestGroup].DevicesOfBatchGroup[channel.GetName()] == false)
          {
            _batchInfos[channel.TestGroup].DevicesOfBatchGroup[channel.GetName()] = true;
            if (!pass)
            {
              _batchInfos[channel.TestGroup].FailCount++;
            }
          }
        }
        catch (Exception)
        {
        }
      }
    }



    /// <summary>
    /// Finds every batch that is stopped or whose devices have all reported. A group with no
    /// devices also counts as finished. The Stopped flag of each finished batch is passed to
    /// UpdateBatchLog.
    /// </summary>
    private void UpdateBatchLogIfBatchFinished()
    {
      // The finished groups are collected under the lock and UpdateBatchLog runs after it is
      // released; a failure for one group does not stop the others.
      Dictionary<byte, bool> finishedGroups = new Dictionary<byte, bool>();
      lock (_lockBatchInfos)
      {
        try
        {
          foreach (byte id in _batchInfos.Keys)
          {
            bool finished = true;
            if (!_batchInfos[id].Stopped)
            {
              foreach (String devName in _batchInfos[id].DevicesOfBatchGroup.Keys)
              {
                if (_batchInfos[id].DevicesOfBatchGroup[devName] == false)
                {
                  finished = false;
                  break;
                }
              }
            }
            if (finished)
            {
              if (!finishedGroups.ContainsKey(id))
              {
                finishedGroups.Add(id, _batchInfos[id].Stopped);
              }
            }
          }
        }
        catch { }
      }
      foreach (var batchId in finishedGroups)
      {
        try
        {
          UpdateBatchLog(batchId.Key, batchId.Value);
        }
        catch { }
      }
    }





    #endregion
  }
}
