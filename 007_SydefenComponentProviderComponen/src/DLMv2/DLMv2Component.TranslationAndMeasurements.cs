/*
 * Turns the internal names of shared properties into localized display names and reacts to writes
 * on load-management shared properties: exporting the MQTT topic list to CSV, storing mail
 * recipients, sending log and summary mails, and updating channel priority, additional power and
 * measurement validity. A measured phase current enters through SpHandler_MeassuredCurrent and
 * goes to Handle_CurrentMeassurement. For consumer and producer channels it becomes the measured
 * charge current. For "Other" channels it feeds CalcCurrentOther, which then calls
 * CalcCurrentTotal and CalcCurrentSuply in that order. Each step writes the channel's current
 * values, publishes them to shared properties and the DLM bridge, and pushes the change up to the
 * parent distribution.
 */
using Sydefen.Communication.DataPackets;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Communication.DataPackets;
using Sydefen.Definitions.Alerting;
using Sydefen.Definitions.AlertingUI;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.EventDef;
using Sydefen.Definitions.MailConverter;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.OCPP.Evse;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Power;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database.DLMv2;
using Sydefen.Utils.EventData;
using Sydefen.Communication.Definitions;
using Sydefen.Definitions.Mailer;
using Sydefen.Component.Definitions.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.ComponentUtils.DLMv2;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    // The load management's names; the Modbus and mailer definitions imported here have their own.
    using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Translation
        /// <summary>
        /// Translates the display name of a shared property based on its internal name.
        /// </summary>
        /// <param name="spName">The internal name of the shared property.</param>
        /// <param name="displayName">The current display name of the shared property.</param>
        /// <returns>The translated display name of the shared property. Returns the original display name if an exception occurs.</returns>
        private string TranslateSp(string spName, string displayName)
        {
            // A display name is only assigned after a lookup returns, so an exception from a
            // resource or name lookup leaves displayName as it was passed in.
            try
            {
                // The first matching test wins, so order matters. EndsWith branches rebuild the
                // name through TranslateDynSpName. Contains branches catch names where text
                // follows the suffix and replace the suffix inside the current display name
                // instead. Longer suffixes are tested before their prefixes, as with
                // CurrentOutChargeOffAllChilds and CurrentOutChargeTotal before CurrentOutCharge,
                // because Contains on the shorter text would also match the longer names.
                if (spName.EndsWith("SpSuffix_Station"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_Station", "DLMv2.SpSuffix_Station");
                else if (spName.EndsWith("SpSuffix_IsCharging"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_IsCharging", "DLMv2.SpSuffix_IsCharging");
                else if (spName.EndsWith("SpSuffix_Enable"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_Enable", "DLMv2.SpSuffix_Enable");
                else if (spName.EndsWith("SpSuffix_Lock"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_Lock", "DLMv2.SpSuffix_Lock");
                else if (spName.EndsWith("SpSuffix_TransferedEnergyInSession"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_TransferedEnergyInSession", "DLMv2.SpSuffix_TransferedEnergyInSession");
                else if (spName.EndsWith("SpSuffix_TransferedEnergyTotal"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_TransferedEnergyTotal", "DLMv2.SpSuffix_TransferedEnergyTotal");
                else if (spName.EndsWith("SpSuffix_MeterValue"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MeterValue", "DLMv2.SpSuffix_MeterValue");
                else if (spName.EndsWith("SpSuffix_MeterSetLastPeriodValue"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MeterSetLastPeriodValue", "DLMv2.SpSuffix_MeterSetLastPeriodValue");
                else if (spName.EndsWith("SpSuffix_MeterConsumptionLastPeriod"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MeterConsumptionLastPeriod", "DLMv2.SpSuffix_MeterConsumptionLastPeriod");
                else if (spName.EndsWith("SpSuffix_MeterConsumptionCurrentPeriod"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MeterConsumptionCurrentPeriod", "DLMv2.SpSuffix_MeterConsumptionCurrentPeriod");
                else if (spName.EndsWith("SpSuffix_Prio"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_Prio", "DLMv2.SpSuffix_Prio");
                else if (spName.EndsWith("SpSuffix_AssignedCurrent"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_AssignedCurrent", "DLMv2.SpSuffix_AssignedCurrent");
                else if (spName.EndsWith("SpSuffix_CurrentUsed"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_CurrentUsed", "DLMv2.SpSuffix_CurrentUsed");
                else if (spName.EndsWith("SpSuffix_CurrentUnused"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_CurrentUnused", "DLMv2.SpSuffix_CurrentUnused");
                else if (spName.EndsWith("SpSuffix_CurrentFree"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_CurrentFree", "DLMv2.SpSuffix_CurrentFree");
                else if (spName.EndsWith("SpSuffix_CurrentUser"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_CurrentUser", "DLMv2.SpSuffix_CurrentUser");
                else if (spName.EndsWith("SpSuffix_CurrentIdTag"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_CurrentIdTag", "DLMv2.SpSuffix_CurrentIdTag");
                else if (spName.EndsWith("SpSuffix_IsPreferredCharger"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_IsPreferredCharger", "DLMv2.SpSuffix_IsPreferredCharger");
                else if (spName.Contains("SpSuffix_CurrentUnused"))
                    displayName = displayName.Replace("SpSuffix_CurrentUnused", PDRes.GetString("DLMv2.SpSuffix_CurrentUnused") + " L");
                else if (spName.Contains("SpSuffix_CurrentFree"))
                    displayName = displayName.Replace("SpSuffix_CurrentFree", PDRes.GetString("DLMv2.SpSuffix_CurrentFree") + " L");

                else if (spName.EndsWith("SpSuffix_DistributionTransferedEnergy"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionTransferedEnergy", "DLMv2.SpSuffix_DistributionTotalTransferedEnergy");
                else if (spName.EndsWith("SpSuffix_MinCurrent"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MinCurrent", "DLMv2.SpSuffix_MinCurrent");
                else if (spName.EndsWith("SpSuffix_MaxCurrent"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MaxCurrent", "DLMv2.SpSuffix_MaxCurrent");
                else if (spName.EndsWith("SpSuffix_MinCurrentEffective"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MinCurrentEffective", "DLMv2.SpSuffix_MinCurrentEffective");
                else if (spName.EndsWith("SpSuffix_MaxCurrentEffective"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_MaxCurrentEffective", "DLMv2.SpSuffix_MaxCurrentEffective");
                else if (spName.EndsWith("SpSuffix_BackupCurrent"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_BackupCurrent", "DLMv2.SpSuffix_BackupCurrent");
                else if (spName.EndsWith("SpSuffix_AdditionalCurrent"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_AdditionalCurrent", "DLMv2.SpSuffix_AdditionalCurrent");
                else if (spName.EndsWith("SpSuffix_DistributionAdditionalSourceCurrents"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionAdditionalSourceCurrents", "DLMv2.SpSuffix_DistributionAdditionalSourceCurrents");
                else if (spName.EndsWith("SpSuffix_DistributionAdditionalSourceCurrentsOffAllChilds"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionAdditionalSourceCurrentsOffAllChilds", "DLMv2.SpSuffix_DistributionAdditionalSourceCurrentsOffAllChilds");
                else if (spName.EndsWith("SpSuffix_DistributionAdditionalSourceCurrentsTotal"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionAdditionalSourceCurrentsTotal", "DLMv2.SpSuffix_DistributionAdditionalSourceCurrentsTotal");
                // SpSuffix_CurrentOutChargeOffAllChilds
                else if (spName.Contains("SpSuffix_CurrentOutChargeOffAllChilds"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutChargeOffAllChilds", PDRes.GetString("DLMv2.SpSuffix_CurrentOutChargeOffAllChilds"));
                else if (spName.Contains("SpSuffix_CurrentOutChargeTotal"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutChargeTotal", PDRes.GetString("DLMv2.SpSuffix_CurrentOutChargeTotal"));
                else if (spName.Contains("SpSuffix_CurrentOutCharge"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutCharge", PDRes.GetString("DLMv2.SpSuffix_CurrentOutCharge"));
                // SpSuffix_CurrentOutOtherOffAllChilds
                else if (spName.Contains("SpSuffix_CurrentOutOtherOffAllChilds"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutOtherOffAllChilds", PDRes.GetString("DLMv2.SpSuffix_CurrentOutOtherOffAllChilds"));
                else if (spName.Contains("SpSuffix_CurrentOutOtherTotal"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutOtherTotal", PDRes.GetString("DLMv2.SpSuffix_CurrentOutOtherTotal"));
                else if (spName.Contains("SpSuffix_CurrentOutOther"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutOther", PDRes.GetString("DLMv2.SpSuffix_CurrentOutOther"));
                // SpSuffix_DistributionAtLeastOneChargingTotal
                else if (spName.EndsWith("SpSuffix_DistributionAtLeastOneChargingTotal"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionAtLeastOneChargingTotal", "DLMv2.SpSuffix_DistributionAtLeastOneChargingTotal");
                // SpSuffix_DistributionAtLeastOneCharging
                else if (spName.EndsWith("SpSuffix_DistributionAtLeastOneCharging"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionAtLeastOneCharging", "DLMv2.SpSuffix_DistributionAtLeastOneChargingLocale");
                // SpSuffix_DistributionChargingChargepointsTotal
                else if (spName.EndsWith("SpSuffix_DistributionChargingChargepointsTotal"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionChargingChargepointsTotal", "DLMv2.SpSuffix_DistributionChargingChargepointsTotal");
                // SpSuffix_DistributionChargingChargepoints
                else if (spName.EndsWith("SpSuffix_DistributionChargingChargepoints"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_DistributionChargingChargepoints", "DLMv2.SpSuffix_DistributionChargingChargepointsLocal");
                else if (spName.Contains("SpSuffix_CurrentInMeassured"))
                    displayName = displayName.Replace("SpSuffix_CurrentInMeassured", PDRes.GetString("DLMv2.SpSuffix_CurrentInMeassured")) + " [A]";
                else if (spName.Contains("SpSuffix_CurrentInMeasurementValid"))
                    displayName = displayName.Replace("SpSuffix_CurrentInMeasurementValid", PDRes.GetString("DLMv2.SpSuffix_CurrentInMeasurementValid"));
                else if (spName.Contains("SpSuffix_CurrentOutTotal"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutTotal", PDRes.GetString("DLMv2.SpSuffix_CurrentOutTotal"));
                else if (spName.Contains("SpSuffix_CurrentOutSupply"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutSupply", PDRes.GetString("DLMv2.SpSuffix_CurrentOutSupply"));
                else if (spName.Contains("SpSuffix_CurrentOutAdditionalSources"))
                    displayName = displayName.Replace("SpSuffix_CurrentOutAdditionalSources", PDRes.GetString("DLMv2.SpSuffix_CurrentOutAdditionalSources"));
                else if (spName.EndsWith("SpSuffix_OnlySelfProduced"))
                    displayName = TranslateDynSpName(spName, "SpSuffix_OnlySelfProduced", "DLMv2.SpSuffix_OnlySelfProduced");
            }
            catch (Exception)
            {
            }
            // With no matching suffix, or after a caught exception, the display name comes back
            // exactly as it was passed in.
            return displayName;
        }
        #endregion

        #region Meassurement or other SharedProperties
        /// <summary>
        /// Runs only for a string value, which is taken as the target CSV path. Any other value
        /// type does nothing. Shared and dynamic properties are re-initialised before _topics is
        /// enumerated, so the export reads whatever those calls leave in it. Any exception is
        /// swallowed without a message.
        /// </summary>
        private void SPHandler_ExportMqttTopics(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                string csvFilename = PathDef.SydefenServiceFolder + "\\DLM\\mqttTopics.csv";
                if (SydefenValueChecker.IsString(value))
                {
                    // The written string replaces the default path, so the export goes wherever
                    // the value points.
                    csvFilename = SydefenValueConverter.ConvertToStringDotNetType(value);

                    InitSharedProperties(false, true);

                    InitDynamicProperties(false, true);

                    // Prepare channel list for mssq
                    MqttClientChannelList _mqttClientChannelList = new MqttClientChannelList();
                    // Channel IDs are numbered from 1 in enumeration order, so three topics get
                    // IDs 1, 2 and 3.
                    int cId = 1;
                    foreach (string topic in _topics)
                    {
                        MqttClientChannel channel = new MqttClientChannel();
                        channel.ID = cId;
                        cId++;
                        // Each full topic is the base topic, a slash and the relative topic, e.g.
                        // base "dlm" and topic "x" give "dlm/x". Channels are subscribe-only, use
                        // the configured retain flag and plain coding.
                        channel.Topic = _Property_MqttBaseTopic + "/" + topic;
                        channel.Subscribe = true;
                        channel.Publish = false;
                        channel.Retain = _Property_MqttRetain;
                        channel.CodingType = CodingTypes.PLAIN;
                        _mqttClientChannelList.AddCandidate(channel);
                    }
                    string errorMessage;
                    // Success or failure is reported only through the debug shared property, and
                    // the failure text includes the error message from ExportCsv.
                    if (Sydefen.Definitions.MqttClient.HelperFunctions.ExportCsv(csvFilename, _mqttClientChannelList, false, "", out errorMessage))
                        PrintMessageToDebugSp("Export of MQTT topics to file <" + csvFilename + "> done.");
                    else
                        PrintMessageToDebugSp("Export of MQTT topics to file <" + csvFilename + "> failed: " + errorMessage);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the admin recipient string, persists it under "EMailSendTo" and, when a mailer
        /// exists, rebuilds the mailer's recipient list from it. Non-string values are ignored.
        /// </summary>
        private void SPHandler_AdminMail(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                SetSp(sharedProperty, value);
                string email;
                email = SydefenValueConverter.ConvertToStringDotNetType(value);
                _PropertyEmailSendTo = email;
                ConfigValuesStore("EMailSendTo", _PropertyEmailSendTo);
                if (_mailer != null)
                {
                    // The list is cleared first so that addresses removed from the setting stop
                    // receiving mail.
                    _mailer.SendToAdresses.Clear();

                    string[] priorities = _PropertyEmailSendTo.Split(';');
                    // Entries are split on ';' and kept only if they contain '@'. They are not
                    // trimmed. The duplicate test is evaluated lazily against the list as it is
                    // being filled, so repeats within the input collapse: "a@x;b;a@x" yields just
                    // "a@x".
                    foreach (string priority in priorities.Where(s => s.Contains("@")).Where(s => !_mailer.SendToAdresses.Contains(s)))
                    {
                        _mailer.SendToAdresses.Add(priority);
                    }
                }
            }
        }

        /// <summary>
        /// Stores and persists the address used for unknown users under "EMailSendToUnknownUser".
        /// Unlike the admin handler, it does not touch the mailer's recipient list. Non-string
        /// values are ignored.
        /// </summary>
        private void SPHandler_AlternativeMail(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                SetSp(sharedProperty, value);
                string email;
                email = SydefenValueConverter.ConvertToStringDotNetType(value);
                _PropertyEmailSendToUnknownUser = email;
                ConfigValuesStore("EMailSendToUnknownUser", _PropertyEmailSendToUnknownUser);
            }
        }

        /// <summary>
        /// A true value mails the transaction log for the current month of the current year. False,
        /// or any non-boolean value, takes the other branch. That branch mails all logs, then
        /// builds summary files month by month and mails the ones that were created.
        /// </summary>
        private void SPHandler_SendAllOrMonthToDateLogsToAdmin(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool toBeIncluded = false;
            SetSp(sharedProperty, value, false);
            if (SydefenValueChecker.IsBoolean(value))
                toBeIncluded = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (toBeIncluded)
            {
                _mailer?.SendTransactionLog(DateTime.Now.Year, new List<int> { DateTime.Now.Month }, true, false);
            }
            else
            {
                // The long run happens on a thread-pool task that is not awaited, so the handler
                // returns immediately.
                var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Year -1 with a null month list is the form used here to request every log,
                    // compared with the single-month call above.
                    _mailer?.SendTransactionLog(-1, null, true, false);

                    SortedDictionary<int, List<int>> newSummarizeFiles = new SortedDictionary<int, List<int>>();
                    var stationIds = _DB.GetStationIds();
                    // Every month of every year from 2020 up to and including the current year is
                    // tried, 12 calls per year, including months of the current year that have not
                    // happened yet.
                    for (int year = 2020; year <= DateTime.Now.Year; year++)
                    {
                        var monthsCreatedForYear = new List<int>();
                        for (int month = 1; month <= 12; month++)
                        {
                            if (CreateSumarizeFiles(year, month, false, stationIds))
                            {
                                monthsCreatedForYear.Add(month);
                            }
                        }

                        // Only years with at least one created summary enter the dictionary. If
                        // nothing was created, an empty dictionary is handed to the mailer.
                        if (monthsCreatedForYear.Count > 0)
                        {
                            newSummarizeFiles.Add(year, monthsCreatedForYear);
                        }
                    }
                    // The summaries go out through the shared mailer, which holds the admin
                    // recipients and the started mail client.
                    _mailer?.SendSummaryFiles(newSummarizeFiles, true, true, true, true);
                });
            }
        }

        /// <summary>
        /// Mails the summarized transaction log of the previous calendar month. The written boolean
        /// is passed through as the last argument, and any non-boolean value counts as false.
        /// </summary>
        private void SPHandler_SendLastMonthLogs(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool summarizeFile = true;
            bool toBeIncluded = false;
            SetSp(sharedProperty, value, false);
            if (SydefenValueChecker.IsBoolean(value))
                toBeIncluded = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            // AddMonths(-1) handles the year boundary: run in January, it yields December of the
            // previous year.
            DateTime lastMonth = DateTime.Now.AddMonths(-1);
            _mailer?.SendTransactionLog(lastMonth.Year, new List<int> { lastMonth.Month }, summarizeFile, toBeIncluded);
        }

        /// <summary>
        /// A numeric value becomes the priority of the channel behind this shared property.
        /// Non-numeric values and properties without a channel are ignored.
        /// </summary>
        private void SpHandler_Prio(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                var channel = GetChannel(sharedProperty);

                if (channel != null)
                {
                    channel.Priority = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
        }
        /// <summary>
        /// Sets a channel's measurement-valid flag and recalculates all three phases. A change of
        /// state can send a mail to the service addresses. Non-boolean values and properties
        /// without a channel are ignored.
        /// </summary>
        private void SpHandler_MeassuredCurrentValid(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var channel = GetChannel(sharedProperty);

                if (channel != null)
                {
                    bool newState = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));

                    // Mail goes out only on a real transition and only if service addresses are
                    // set and connection-error reporting is enabled. Repeating the same value
                    // sends nothing.
                    if (channel.MeasurementValid != newState)
                    {
                        if (!string.IsNullOrEmpty(_Property_SendMailsConfiguration.MailAddresses_Service) && _Property_SendMailsConfiguration.SendSummaryToService_ConnectionError)
                        {
                            if (!newState)
                            {
                                _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Meassurement validation failed for distribution " + channel.Name, "The measurement for distribution <" + channel.Name + "> failed.");
                            }
                            else
                            {
                                _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service, "Meassurement validation back to normal for distribution " + channel.Name, "The measurement for distribution <" + channel.Name + "> went back to normal.");
                            }
                        }
                    }

                    // The flag is stored after the comparison above, so that comparison sees the
                    // old state.
                    channel.MeasurementValid = newState;

                    List<Phases> phases = new List<Phases>();
                    phases.Add(Phases.L1);
                    phases.Add(Phases.L2);
                    phases.Add(Phases.L3);

                    foreach (var phase in phases)
                    {
                        // While the measurement is invalid, each phase's assigned current is fed
                        // in as if it had been measured, so later calculations use the allocation
                        // in place of the last reading.
                        if (!channel.MeasurementValid)
                        {
                            double measurement = channel.GetCurrent(CurrentValues.ASSIGNED, phase);

                            Handle_CurrentMeassurement(channel, phase, measurement);
                        }
                        // Propagation runs for every phase whether or not the measurement is
                        // valid, so switching back to valid also recalculates from the values the
                        // channel currently holds.
                        if (channel.Type == ChannelTypes.Consumer || channel.Type == ChannelTypes.Producer)
                        {
                            UpdateParentDistribution(channel, ChangedItem.CurrentCharge, phase);
                            UpdateParentDistribution(channel, ChangedItem.CurrentMeassured, phase);
                            UpdateUsedUnusedCurrent(channel);
                        }
                        else if (channel.Type == ChannelTypes.Other)
                        {
                            CalcCurrentOther(channel, phase);
                            UpdateParentDistribution(channel, ChangedItem.CurrentMeassured, phase);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts a numeric value into the channel's additional current by dividing it by 230 and
        /// then by 3. For example, 6900 gives 10. Negative results are clamped to 0. The parent
        /// distribution is then told that additional sources changed.
        /// </summary>
        private void SPHandler_AdditionalPower(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                var channel = GetChannel(sharedProperty);

                if (channel != null)
                {
                    channel.AdditionalCurrent = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)) / 230f / 3f;

                    if (channel.AdditionalCurrent < 0)
                        channel.AdditionalCurrent = 0;

                    UpdateParentDistribution(channel, ChangedItem.AdditionalSources);
                }
            }
        }

        /// <summary>
        /// Accepts a numeric phase reading for a channel. The reading is dropped when the channel's
        /// measurement type is DONT_CONSIDER or its measurement is marked invalid, and the reason
        /// is logged to the debug property.
        /// </summary>
        private void SpHandler_MeassuredCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double measurement = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                var channel = GetChannel(sharedProperty);

                if (channel != null)
                {
                    if (channel.MeassurementType == MeassurementType.DONT_CONSIDER)
                    {
                        PrintMessageToDebugSp("Ignore meassurement data for channel " + channel.Name + " as there is no meassurement type defined.", true);
                        return;
                    }
                    if (!channel.MeasurementValid)
                    {
                        PrintMessageToDebugSp("Ignore meassurement data for channel " + channel.Name + " as there measurement is not marked valid", true);
                        return;
                    }

                    string phaseNumber;
                    // The phase comes from the last character of the property name. A name ending
                    // in "2" gives 2, which is cast directly to Phases. A non-digit ending skips
                    // all further processing for this reading.
                    phaseNumber = sharedProperty.Name.Substring(sharedProperty.Name.Length - 1, 1);
                    int phaseNumberInt;

                    if (int.TryParse(phaseNumber, out phaseNumberInt))
                    {
                        Phases phase;
                        phase = (Phases)phaseNumberInt;

                        // For ADDITIVE channels the reading is added to the assigned current on
                        // that phase. For example, 4 A measured plus 16 A assigned gives 20 A.
                        if (channel.MeassurementType == MeassurementType.ADDITIVE)
                        {
                            measurement = measurement + channel.GetCurrent(CurrentValues.ASSIGNED).Get(phase);
                        }

                        // The new value is published and processed only when CurrentChanged
                        // reports a change under the configured minimum-change setting. Smaller
                        // changes skip the recalculation.
                        if (channel.CurrentChanged(CurrentValues.MESSURED, phase, measurement, _Property_MinMeassurementChange))
                        {
                            SetSp(sharedProperty, measurement);
                            SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentChargeMeassurement, measurement, (int)phase);

                            Handle_CurrentMeassurement(channel, phase, measurement);                            
                        }

                        // The overload check below runs for every accepted reading, changed or
                        // not, using the highest phase value of supply current and of assigned
                        // current.
                        var totalSupplyCurrent = channel.GetCurrent(CurrentValues.CURRENT_SUPPLY).GetMax();
                        var totalChargeCurrents = channel.GetCurrent(CurrentValues.ASSIGNED).GetMax();
                        
                        var updateAge = (DateTime.Now - lastUpdateTriggeredByTotalLimitExceeded).TotalSeconds;
                        // A DLM update is triggered when the supply exceeds MaxCurrent by more
                        // than 10% while some current is assigned. For example, a 32 A maximum
                        // gives a 35.2 A threshold. The timestamp is a single field rather than a
                        // channel value, so one trigger holds off triggers from all channels for 5
                        // seconds.
                        if (totalSupplyCurrent > channel.MaxCurrent * 1.1 && totalChargeCurrents > 0.0 && updateAge > TimeSpan.FromSeconds(5).TotalSeconds)
                        {
                            lastUpdateTriggeredByTotalLimitExceeded = DateTime.Now;
                            PrintMessageToDebugSp($"Initiate DLM Update - SpHandler_MeassuredCurrent " +
                                $"({_fullHirarchiecalNames[channel.ID]}) - Total supply current (Supply={Math.Round(totalSupplyCurrent, 3)}A / Charge={Math.Round(totalChargeCurrents, 3)}A) of channel " +
                                $"{channel.Name} is more than 10% above maximum ({Math.Round(channel.MaxCurrent, 3)}A)");

                            // The update runs on a background task so the property handler does
                            // not wait for the allocation to finish.
                            var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                _dlm?.Update();
                            });
                        }

                    }
                }
            }
        }
        #endregion

        #region Channel Calculation
        /// <summary>
        /// Stores a measured phase current and runs the dependent calculations. Consumer and
        /// producer channels treat it as charge current. "Other" channels derive their other-load
        /// current from it. Any other channel type is left untouched. Exceptions are logged with
        /// the channel, phase and current, and are not rethrown.
        /// </summary>
        private void Handle_CurrentMeassurement(Channel channel, Phases phase, double current)
        {
            var spName = GetSpNameBase(channel);
            try
            {
                if (channel.Type == ChannelTypes.Consumer || channel.Type == ChannelTypes.Producer)
                {
                    channel.SetMeassuredChargeCurrent(phase, current);

                    UpdateParentDistribution(channel, ChangedItem.CurrentCharge, phase);
                    UpdateParentDistribution(channel, ChangedItem.CurrentMeassured, phase);
                    UpdateUsedUnusedCurrent(channel);
                }
                else if (channel.Type == ChannelTypes.Other)
                {
                    channel.SetCurrent(CurrentValues.MESSURED, phase, current);
                    CalcCurrentOther(channel, phase);

                    UpdateParentDistribution(channel, ChangedItem.CurrentMeassured, phase);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Handle_CurrentMeassurement() exception for channel {channel.Name}, phase={phase}, current={current}: {ex.Message}");
            }
        }

        /// <summary>
        /// Computes the other-load current as measured minus measured charge plus additional
        /// sources minus distributed. For example, 20 − 8 + 2 − 5 = 9. The additional-sources term
        /// is read for Phases.ALL, not for the given phase. The value is stored, published and then
        /// summed with the children's other current into the total.
        /// </summary>
        private void CalcCurrentOther(Channel channel, Phases phase)
        {
            var spName = GetSpNameBase(channel);
            double currentMeassured = channel.GetCurrent(CurrentValues.MESSURED, phase);
            double currentChargingSet = channel.GetCurrent(CurrentValues.MESSURED_CHARGE, phase);
            double currentOutAdditionalSources = channel.GetCurrent(CurrentValues.CURRENT_ADDITIONAL_SOURCES, Phases.ALL);
            double currentDistributed = channel.GetCurrent(CurrentValues.CURRENT_DISTRIBUTED, phase);
            double currentOther = currentMeassured - currentChargingSet + currentOutAdditionalSources - currentDistributed;

            channel.SetCurrent(CurrentValues.CURRENT_OTHER, phase, currentOther);
            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, "SpSuffix_CurrentOutOther", (int)phase)), currentOther, true);
            SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentOutOther, currentOther, (int)phase);

            var currentOtherTotal = currentOther + channel.GetCurrent(CurrentValues.CURRENT_OTHER_CHILDS, phase);
            channel.SetCurrent(CurrentValues.CURRENT_OTHER_TOTAL, phase, currentOtherTotal);
            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, "SpSuffix_CurrentOutOtherTotal", (int)phase)), currentOtherTotal, true);
            SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentOutOtherTotal, currentOtherTotal, (int)phase);

            UpdateParentDistribution(channel, ChangedItem.CurrentOther, phase);

            // Order matters here: CalcCurrentTotal reads the CURRENT_OTHER value set above, and
            // CalcCurrentSuply reads the CURRENT_TOTAL value set by CalcCurrentTotal.
            CalcCurrentTotal(channel, phase);
            CalcCurrentSuply(channel, phase);
        }

        /// <summary>
        /// Computes the total as other current plus measured charge current plus the CURRENT_FREE
        /// value. For example, 9 + 8 + 3 = 20. The total is stored, tracked as a maximum, published
        /// and propagated to the parent.
        /// </summary>
        private void CalcCurrentTotal(Channel channel, Phases phase)
        {
            var spName = GetSpNameBase(channel);
            var currentChargingSet = channel.GetCurrent(CurrentValues.MESSURED_CHARGE, phase);
            var currentOther = channel.GetCurrent(CurrentValues.CURRENT_OTHER, phase);
            var currentDistributed = channel.GetCurrent(CurrentValues.CURRENT_DISTRIBUTED, phase);
            var currentFreeChilds = channel.GetCurrent(CurrentValues.CURRENT_FREE, phase);

            double currentOutTotal = currentOther + currentChargingSet + currentFreeChilds;
            channel.SetCurrent(CurrentValues.CURRENT_TOTAL, phase, currentOutTotal);
            // Normally the maximum only rises. With the latest-measurement option set, every new
            // total overwrites it, so the maximum follows the most recent value.
            if (channel.GetCurrent(CurrentValues.CURRENT_TOTAL_MAX, phase) < currentOutTotal || _Property_UseLatestMaassurementAsIntervalMaximum)
                channel.SetCurrent(CurrentValues.CURRENT_TOTAL_MAX, phase, currentOutTotal);
            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, "SpSuffix_CurrentOutTotal", (int)phase)), currentOutTotal, true);
            SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentOutTotal, currentOutTotal, (int)phase);

            UpdateParentDistribution(channel, ChangedItem.CurrentTotal, phase);
        }

        /// <summary>
        /// Computes the supply current as the total minus the channel's own additional current and
        /// that of all its children. For example, 20 − 2 − 1 = 17. Because the additional currents
        /// are single per-channel values, the same amount is subtracted on each phase.
        /// </summary>
        private void CalcCurrentSuply(Channel channel, Phases phase)
        {
            var spName = GetSpNameBase(channel);
            var currentOutTotal = channel.GetCurrent(CurrentValues.CURRENT_TOTAL, phase);
            var currentOutSupply = currentOutTotal - channel.AdditionalCurrent - channel.AdditionalCurrentOfAllChilds;
            channel.SetCurrent(CurrentValues.CURRENT_SUPPLY, phase, currentOutSupply);
            // Uses the same maximum rule as the total: the maximum only rises, unless the
            // latest-measurement option makes each new value overwrite it.
            if (channel.GetCurrent(CurrentValues.CURRENT_SUPPLY_MAX, phase) < currentOutSupply || _Property_UseLatestMaassurementAsIntervalMaximum)
                channel.SetCurrent(CurrentValues.CURRENT_SUPPLY_MAX, phase, currentOutSupply);
            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, "SpSuffix_CurrentOutSupply", (int)phase)), currentOutSupply, true);
            SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentOutSupply, currentOutSupply, (int)phase);

            // The used and unused currents are refreshed before the parent is notified, so both
            // update from the supply value just stored.
            UpdateUsedUnusedCurrent(channel);
            UpdateParentDistribution(channel, ChangedItem.CurrentSupply, phase);
        }
        #endregion
    }
}
