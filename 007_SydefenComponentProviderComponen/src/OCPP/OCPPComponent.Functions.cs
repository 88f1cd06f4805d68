/*
 * Helper routines of the OCPP component that refresh per-connector load-management data, build
 * debug headers and CSV history lines, authorize id tags and hand out transaction ids.
 * Authorization runs from CheckAuthorization through the tag list, teach-in handling and expiry,
 * then into CheckAllowedByCalendars, which combines the station calendar with the global and
 * per-channel user calendars. When a tag is accepted, GetNextTransactionId assigns an id, and the
 * outcome is published to shared properties, the charge point bridge and the channel's value
 * cache. These routines share the IdTags dictionary, LastGlobalTransactionId and the appointment
 * collections. Exceptions are caught locally and written to the debug shared property instead of
 * reaching the caller.
 */
#region Using Directives

using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.Core.Messages;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.OCPP.Messages.Core;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

#endregion

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Private Member

        /// <summary>
        /// Refreshes each connector's DLMStationData from the channel's measurements and publishes
        /// it. Connector 0 is included, and GetDebugHeader labels it as the system connector.
        /// Connectors without an entry in channel.DlmData are only logged.
        /// </summary>
        private void UpdateDlmData(OCPPChannel channel)
        {
            try
            {
                // The upper bound is inclusive, so a station with 2 connectors gives three passes:
                // i = 0, 1 and 2.
                for (int i=0; i<=channel.NumberOfConenctors; i++)
                {
                    if (channel.DlmData.ContainsKey(i))
                    {
                        // update current data
                        // received 1 or 3 phase data (each phase one data point)
                        // maybe we also received the data for 230V systems on just one of the phases, therefore we check afterwards

                        Sydefen.Definitions.Common.DLMStationData dlmData = channel.DlmData[i];
                        if (dlmData != null)
                        {
                            // Command and parameter are cleared on every pass before publishing,
                            // so the published copy carries no command left over from an earlier
                            // refresh.
                            dlmData.Command = Sydefen.Definitions.Common.DLMStationData.DlmDataCommand.NONE;
                            dlmData.Parameter = null;

                            bool receivedCurrent = false;

                            // The second GetMeassurement argument changes per phase: index 0 feeds
                            // CurrentPhase1, index 1 feeds CurrentPhase2 and index 2 feeds
                            // CurrentPhase3. A missing measurement gives 0 A for that phase.
                            object value = channel.GetMeassurement(i, 0, 14, 3, null);
                            dlmData.CurrentPhase1 = value != null ? Convert.ToDouble(value) : 0;
                            if (value != null)
                            {
                                receivedCurrent = true;
                            }

                            value = channel.GetMeassurement(i, 1, 14, 3, null);
                            dlmData.CurrentPhase2 = value != null ? Convert.ToDouble(value) : 0;
                            if (value != null)
                            {
                                receivedCurrent = true;
                            }

                            value = channel.GetMeassurement(i, 2, 14, 3, null);
                            dlmData.CurrentPhase3 = value != null ? Convert.ToDouble(value) : 0;
                            if (value != null)
                            {
                                receivedCurrent = true;
                            }

                            // Index 10 is only read when none of the three per-phase values exist,
                            // and its value is copied to all three phases. If index 10 is also
                            // missing, every phase stays at 0.
                            if (!receivedCurrent)
                            {
                                value = channel.GetMeassurement(i, 10, 14, 3, null);
                                if (value != null)
                                {
                                    dlmData.CurrentPhase2 = dlmData.CurrentPhase3 = dlmData.CurrentPhase1 = Convert.ToDouble(value);
                                }
                            }

                            // The substitution needs all three phases above zero, so a station
                            // drawing on one phase (for example L2 = 0) never gets it. Example:
                            // measured 10/10/10 A, ramping enabled, max current 8 A, ramp target
                            // 16 A: the buffers hold 10 A each and the published phases report 16
                            // A.
                            if ((dlmData.CurrentPhase1 > 0.0d) && (dlmData.CurrentPhase3 > 0.0d) && (dlmData.CurrentPhase2 > 0.0d)
                                && (channel.ExtendedSettingsToUse.EnableRampming) && (channel.GetMaxCurrent(i) < channel.GetRampData(i).TargetCurrent))
                            {
                                channel.CurrentBufferedDuringRampupL1 = dlmData.CurrentPhase1;
                                channel.CurrentBufferedDuringRampupL2 = dlmData.CurrentPhase2;
                                channel.CurrentBufferedDuringRampupL3 = dlmData.CurrentPhase3;
                                dlmData.CurrentPhase1 = dlmData.CurrentPhase2 = dlmData.CurrentPhase3 = channel.GetRampData(i).TargetCurrent;
                            }
                            else
                            {
                                // Outside ramping the buffers are reset to null, so a value
                                // buffered in an earlier ramp does not linger.
                                channel.CurrentBufferedDuringRampupL1 = null;
                                channel.CurrentBufferedDuringRampupL2 = null;
                                channel.CurrentBufferedDuringRampupL3 = null;
                            }

                            // Session energy comes from the last value of the per-connector
                            // "TransactionEnergyTransfered" shared property and is 0 when none is
                            // stored.
                            value = channel.GetLastValue(HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                                "TransactionEnergyTransfered", i));
                            dlmData.TransferedEnergySession = value != null ? Convert.ToDouble (value) : 0;
                            // The total adds the running session to the channel's stored total.
                            // Example: a stored total of 1200 and a session of 5 publish 1205.
                            dlmData.TransferedEnergyTotal = channel.GetTotalEnergy(i, false) + dlmData.TransferedEnergySession;

                            // dlmData.Copy() is published rather than the instance held in
                            // channel.DlmData, into the per-connector property named with the
                            // "SpNameSuffixDlm" suffix.
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                                "SpNameSuffixDlm", i)), dlmData.Copy(), true, false);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp(
                            $"{GetDebugHeader(channel)} UpdateDlmData() - channel does not contains dlm data for connector id {i}");
                    }
                }
            }
            catch (Exception x)
            {
                // An exception stops the loop, so connectors after the failing one are not
                // refreshed on this call.
                PrintMessageToDebugSp("Exception in UpdateDlmData(): " + ExceptionHelper.GetaAllMessages(x));
            }
        }

        /// <summary>
        /// Builds the "Station &lt;name&gt;: " prefix for log lines about a ChargePoint. The name
        /// is the attached channel's name if there is one, otherwise the serial, otherwise empty.
        /// Connector 0 adds " (SYSTEM)", a positive connector adds " (CON n)", and a null or
        /// negative connector adds nothing. Example: channel "A", connector 2 gives "Station
        /// &lt;A&gt; (CON 2): ".
        /// </summary>
        private string GetDebugHeader(ChargePoint chargePoint, int? connector = null)
        {
            // add special information if the system connector is used
            string header = "";
            if (connector != null)
            {
                if (connector == 0)
                {
                    header = $" (SYSTEM)";
                }
                else if (connector > 0)
                {
                    header = $" (CON {connector})";
                }
            }

            string ret = "";
            if (chargePoint != null)
            {
                ret = $"{(chargePoint.channel == null ? (chargePoint.Serial != null ? chargePoint.Serial : "") : chargePoint.channel.GetName(true))}";
                ret = $"Station <{ret}>{header}: ";

                // With extended verbose debugging the charge point Guid is appended after the
                // colon and space, e.g. "Station <A>: [guid]".
                if ((_ocpp != null) && (_ocpp.ExtendedVerboseDebug == true))
                {
                    ret += $"[{chargePoint.Guid}]";
                }
            }
            else
            {
                ret = $"Station <UNKNOWN>{header}: ";
            }

            return ret;
        }

        /// <summary>
        /// Same prefix as the ChargePoint overload, but taken straight from an OCPPChannel and
        /// without the Guid suffix. A null station gives "Station &lt;UNKNOWN&gt;" followed by the
        /// connector tag.
        /// </summary>
        public string GetDebugHeader(OCPPChannel station, int? connector = null)
        {
            // add special information if the system connector is used
            string header = "";
            if (connector != null)
            {
                if (connector == 0)
                {
                    header = $" (SYSTEM)";
                }
                else if (connector > 0)
                {
                    header = $" (CON {connector})";
                }
            }

            string ret = "";
            if (station != null)
            {
                ret = $"Station <{station.GetName(true)}>{header}: ";
            }
            else
            {
                ret = $"Station <UNKNOWN>{header}: ";
            }

            return ret;
        }

        /// <summary>
        /// The header always uses semicolons and names 13 columns, ending with the self-measured
        /// start and end times, followed by a newline.
        /// </summary>
        private string GetHistoryHeader()
        {
            string csvLine = $"TransactionId;IdTag;ConnectorId;Started;Ended;MeterStart;MeterEnd;MeterTransfered;StationId;User;EnergyKWH;" +
                $"Started(System);Ended(System)" + Environment.NewLine;
            return csvLine;
        }
        
        /// <summary>
        /// Formats one transaction as a CSV row in the header's column order and ends it with a
        /// separator before the newline. Missing timestamps become empty fields. Times are
        /// converted to local time and formatted with _Property_DateTimeFormat. If an exception
        /// occurs, an empty string is returned.
        /// </summary>
        private string GetHistoryLine(TransactionData transaction, string stationId)
        {
            string csvLine = "";
            try
            {
                string started = transaction.Started == null ? "" : transaction.Started.Value.ToLocalTime().ToString(_Property_DateTimeFormat);
                string ended = transaction.Endet == null ? "" : transaction.Endet.Value.ToLocalTime().ToString(_Property_DateTimeFormat);
                string startedSelfMeassured = transaction.StartedSelfMeassured == null ? "" : transaction.StartedSelfMeassured.Value.ToLocalTime().ToString(_Property_DateTimeFormat);
                string endetSelfMeassured = transaction.EndetSelfMeassured == null ? "" : transaction.EndetSelfMeassured.Value.ToLocalTime().ToString(_Property_DateTimeFormat);

                // The semicolon is the default, so a separator setting outside the three handled
                // values still gives ';'.
                string seperator = ";";
                if (_Property_Separator == CsvSepartor.Semicolon)
                {
                    seperator = ";";
                }
                else if (_Property_Separator == CsvSepartor.Comma)
                {
                    seperator = ",";
                }
                else if (_Property_Separator == CsvSepartor.Tabulator)
                {
                    seperator = "\t";
                }

                // EnergyKWH is MeterTransfered divided by 1000 in float precision, rounded to 3
                // decimals and formatted with the configured culture. Example: 12345 becomes
                // 12.345, or 12,345 under a culture with a decimal comma.
                csvLine = $"{transaction.TransactionId}{seperator}{transaction.IdTag}{seperator}{transaction.ConnectorId}" +
                    $"{seperator}{started}{seperator}{ended}{seperator}{transaction.MeterStart}{seperator}{transaction.MeterEnd}{seperator}" +
                    $"{transaction.MeterTransfered}{seperator}{stationId}{seperator}" +
                    $"{transaction.User}{seperator}{Math.Round((double)((float)transaction.MeterTransfered / 1000.0f), 3).ToString(_Property_Culture.Ci)}{seperator}" +
                    $"{startedSelfMeassured}{seperator}{endetSelfMeassured}{seperator}{Environment.NewLine}";
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception in GetHistoryLine(): " + ExceptionHelper.GetaAllMessages(ex));
            }

            return csvLine;
        }

        /// <summary>
        /// Decides calendar permission for an id tag on a channel and explains the decision in
        /// authorizeResult. The station calendar is checked first. For a tag missing from IdTags,
        /// the station result alone decides and authorizeResult stays empty.
        /// </summary>
        private bool CheckAllowedByCalendars(OCPPChannel channel, string idTag, out string authorizeResult)
        {
            authorizeResult = "";

            // Evaluated before the try block; CheckGlobalStationCalendar catches its own
            // exceptions.
            IdTagInfoStatus ret = CheckGlobalStationCalendar(channel);

            try
            {
                if (IdTags.ContainsKey(idTag))
                {
                    IdTagData idData = IdTags[idTag];

                    if (ret != IdTagInfoStatus.Blocked)
                    {
                        // Only tags flagged for calendar restriction go through the user
                        // calendars; any other known tag is accepted once the station calendar
                        // allows it.
                        if (idData.RestrictAccessByCalendar == true)
                        {
                            ret = CheckGlobalUserCalendar(idData);
                            if (ret == IdTagInfoStatus.Blocked)
                            {
                                // If the global user calendar blocks, the channel's own
                                // appointments get a second chance. The first running appointment
                                // for this tag's guid or for AllUsersGuid accepts the tag.
                                foreach (CalendarAppointment appointment in channel._Appointments.Values)
                                {
                                    if (appointment.IsCurrentlyRunning(DateTime.Now, out _, out _, out _))
                                    {
                                        if (!idData.guid.Equals(appointment.Appointment.OutputId))
                                        {
                                            if (!appointment.Appointment.OutputId.Equals(AllUsersGuid))
                                            {
                                                continue;
                                            }
                                        }

                                        ret = IdTagInfoStatus.Accepted;
                                        authorizeResult = "ACCEPTED (calendar check OK)";
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                authorizeResult = "ACCEPTED (calendar check OK)";
                            }

                            // Still blocked after both user calendars, so the failure text
                            // replaces any earlier result.
                            if (ret == IdTagInfoStatus.Blocked)
                            {
                                authorizeResult = "FAILED (not allowed by calendar check)";
                            }
                        }
                        else
                        {
                            ret = IdTagInfoStatus.Accepted;
                            authorizeResult = "ACCEPTED (no calendar check)";
                        }
                    }
                    else
                    {
                        authorizeResult = "FAILED (CheckGlobalStationCalendar() blocked)";
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp(
                    $"{GetDebugHeader(channel)} Exception in CheckAllowedByCalendars(): {ExceptionHelper.GetaAllMessages(ex)}",
                    false, true);
            }

            // Only Accepted returns true; Blocked from the station or a user calendar returns
            // false.
            return (ret == IdTagInfoStatus.Accepted);
        }

        /// <summary>
        /// Checks an id tag for a station and reports status, expiry and a transaction id when
        /// accepted. idTag and serial must not be null, because they are upper-cased before the try
        /// block. The IdTags keys and AllowedChargingPoints entries are compared against these
        /// upper-case forms.
        /// </summary>
        private bool CheckAuthorization(OCPPChannel channel, string serial, string idTag,
            out long transactionId, out IdTagInfoStatus idTagInfoStatus, out DateTime expireDate,
            bool checkCalendars = true, bool printResult = true, bool setActiveTransaction = false, int connectorId = 0,
            int meterStart = 0, DateTimeOffset? started = null, DateTimeOffset? startedSelfMeassured = null)
        {
            idTag = idTag.ToUpper();
            serial = serial.ToUpper();

            string authorizeResult = "";

            // Defaults: transaction id -1, Accepted, and an expiry of _Property_DefaultExpiration
            // days from now. These are overwritten along the paths below.
            transactionId = -1;
            idTagInfoStatus = IdTagInfoStatus.Accepted;
            expireDate = DateTime.Now.AddDays(_Property_DefaultExpiration);

            try
            {
                // Full tag checking runs only when authorization is active and the tag differs,
                // ignoring case, from the last RemoteStartTransaction tag. Otherwise only the
                // station calendar is consulted.
                if ((channel.AuthorizationActive) && (!idTag.Equals(channel.LastRemoteStartTransactionIdTag.ToUpper())))
                {
                    idTagInfoStatus = IdTagInfoStatus.Invalid;
                    // Locked because teach-in mode can add tags or stations to IdTags while it is
                    // being read.
                    lock (IdTags)
                    {
                        try
                        {
                            if (IdTags.ContainsKey(idTag))
                            {
                                IdTagData idData = IdTags[idTag];

                                // In teach-in mode a known tag that is limited to certain stations
                                // gets this serial added, and the whole list is re-imported from
                                // its CSV form. The normal check below then runs against the
                                // updated list.
                                if (TeachInMode == true)
                                {
                                    if (idData.RestrictAccessToSpecificChargingPoints == false)
                                    {
                                        _spOutTeachModeTagAdded?.SendValue($"Id tag already valid (for all charge points): {idTag}");
                                    }
                                    else
                                    {
                                        if (idData.AllowedChargingPoints.Contains(serial))
                                        {
                                            _spOutTeachModeTagAdded?.SendValue($"Id tag already valid for station {serial}: {idTag}");
                                        }
                                        else
                                        {
                                            _spOutTeachModeTagAdded?.SendValue($"{idTag} ({serial})");
                                            idData.AllowedChargingPoints.Add(serial);
                                            ImportIdTags(IdTagData.GetCsvLines(IdTags, true, true).ToArray(), false);
                                        }
                                    }
                                }

                                // A tag passes the station filter if it is unrestricted or the
                                // serial is among its allowed charging points; otherwise it is
                                // Blocked.
                                if (idData.RestrictAccessToSpecificChargingPoints == false || idData.AllowedChargingPoints.Contains(serial))
                                {
                                    // Null, MinValue and MaxValue all mean "no expiration date",
                                    // so the default expiry from above is used. Example: with a
                                    // default of 30 days the tag is valid until 30 days from now.
                                    if (idData.ExpirationDate != null && idData.ExpirationDate != DateTime.MinValue && idData.ExpirationDate != DateTime.MaxValue)
                                    {
                                        expireDate = idData.ExpirationDate.Value;
                                    }

                                    // A date in the past gives Expired, and calendars are not
                                    // checked in that case.
                                    if (expireDate > DateTime.Now)
                                    {
                                        if (checkCalendars == true)
                                        {
                                            bool calendarOk = CheckAllowedByCalendars(channel, idTag, out authorizeResult);
                                            idTagInfoStatus = calendarOk ? IdTagInfoStatus.Accepted : IdTagInfoStatus.Blocked;
                                        }
                                        else
                                        {
                                            idTagInfoStatus = IdTagInfoStatus.Accepted;
                                            authorizeResult = "ACCEPTED (no calendar check)";
                                        }
                                    }
                                    else
                                    {
                                        idTagInfoStatus = IdTagInfoStatus.Expired;
                                        authorizeResult = "FAILED (expired)";
                                    }
                                }
                                else
                                {
                                    idTagInfoStatus = IdTagInfoStatus.Blocked;
                                    authorizeResult = "FAILED (not allowed for charge point)";
                                }
                            }
                            else
                            {
                                // In teach-in mode an unknown tag is added and accepted at once,
                                // without a calendar check. With TeachInModePerStation it is
                                // limited to this serial; otherwise it is valid for all stations.
                                // The list is then re-imported and sent out.
                                if (TeachInMode == true)
                                {
                                    IdTags.Add(idTag, new IdTagData()
                                    {
                                        Name = idTag,
                                        IdTag = idTag,
                                        RestrictAccessToSpecificChargingPoints = TeachInModePerStation,
                                        AllowedChargingPoints = (TeachInModePerStation ? new List<string>() { serial } : new List<string>()),
                                    });
                                    idTagInfoStatus = IdTagInfoStatus.Accepted;
                                    authorizeResult = "ID Tag added to authorized list";

                                    _spOutTeachModeTagAdded?.SendValue((TeachInModePerStation ? $"{idTag} ({serial})" : $"{idTag}"));
                                    ImportIdTags(IdTagData.GetCsvLines(IdTags, true, true).ToArray(), false);
                                    SendKnownIdTags();
                                }
                                else
                                {
                                    idTagInfoStatus = IdTagInfoStatus.Invalid;
                                    authorizeResult = "FAILED (id tag not found)";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Inner failures are logged here and the status stays as last set,
                            // starting from Invalid, so the result is published as a rejection.
                            PrintMessageToDebugSp("(CheckAuthorization) Exception: " + ExceptionHelper.GetaAllMessages(ex));
                        }
                    }
                }
                else
                {
                    // the idTagInfoStatus is only valid for connection id 0, other charging points do not have access restrictions
                    idTagInfoStatus = CheckGlobalStationCalendar(channel);

                    // The text opened here is closed by the calendar suffix appended below, e.g.
                    // "ACCEPTED (Authorization disabled - CheckGlobalStationCalendar() ok)".
                    if (idTag.Equals(channel.LastRemoteStartTransactionIdTag.ToUpper()))
                    {
                        authorizeResult = "ACCEPTED (Authorization skipped as triggered by RemoteStartTransaction";
                    }
                    else
                    {
                        authorizeResult = "ACCEPTED (Authorization disabled";
                    }

                    if (idTagInfoStatus == IdTagInfoStatus.Accepted)
                    {
                        authorizeResult += " - CheckGlobalStationCalendar() ok)";
                    }
                    else
                    {
                        authorizeResult += " - CheckGlobalStationCalendar() blocked)";
                    }
                }

                // A transaction id is only drawn for Accepted; any other status reports 0, so -1
                // remains only if an exception occurs before this point.
                if (idTagInfoStatus == IdTagInfoStatus.Accepted)
                {
                    transactionId = GetNextTransactionId(channel, connectorId, setActiveTransaction, idTag, meterStart, started, startedSelfMeassured);
                }
                else
                {
                    transactionId = 0;
                }

                if (printResult)
                {
                    PrintMessageToDebugSp("(CheckAuthorization) " + serial + " / " + idTag + " -> " + authorizeResult, false, true);
                }

                // The tag is published to the global last-accepted or last-rejected property, to
                // the channel-level property (index -1), to the charge point bridge, and to the
                // channel cache under a key ending in the connector id.
                if (idTagInfoStatus == IdTagInfoStatus.Accepted)
                {
                    SetSp(_spOutLastAcceptedId, idTag, true, true);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                        "SpNameSuffixLastIdAccepted", -1)), idTag, true, true);

                    // send the details to the charge point bridge
                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.LastAcceptedIdTag, idTag);
                    channel.ValueChanged($"LastAcceptedIdTag_{connectorId}", idTag);
                }
                else
                {
                    SetSp(_spOutLastRejectedId, idTag, true, true);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                        "SpNameSuffixLastIdRejected", -1)), idTag, true, true);

                    // send the details to the charge point bridge
                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.LastRejectedIdTag, idTag);
                    channel.ValueChanged($"LastRejectedIdTag_{connectorId}", idTag);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp(GetDebugHeader(channel) + " (CheckAuthorization) Exception (a):" + ExceptionHelper.GetaAllMessages(ex), false, true);
            }

            return (idTagInfoStatus == IdTagInfoStatus.Accepted) ? true : false;
        }

        /// <summary>
        /// Returns the next transaction id and commits it only when setActiveTransaction is true.
        /// Without activation, repeated calls in global mode return the same number.
        /// </summary>
        private long GetNextTransactionId(OCPPChannel channel, int connectorId,
            bool setActiveTransaction, string idTag, int meterStart, DateTimeOffset? started,
            DateTimeOffset? startedSelfMeassured)
        {
            long nextId = 0;
            // Global mode numbers across all stations. Example: LastGlobalTransactionId 41 gives
            // 42; with activation 42 is stored, handed to the channel and the current transaction,
            // and persisted under "LastGlobalTransactionId".
            if (_Property_UseGlobalTransactionId)
            {
                nextId = LastGlobalTransactionId + 1;

                if (setActiveTransaction)
                {
                    LastGlobalTransactionId = nextId;
                    channel.SetNextTransactionId(nextId, connectorId, idTag, GetUser(idTag), meterStart, started,
                        startedSelfMeassured);
                    SetCurrentTransaction(channel, connectorId, nextId, idTag, 
                        GetUser(idTag), "GetNextTransactionId(globalIds)", meterStart, started,
                        startedSelfMeassured);
                    RuntimeValuesStore("LastGlobalTransactionId");
                }
            }
            else
            {
                // Station mode lets the channel number its own transactions; startedSelfMeassured
                // goes to SetCurrentTransaction but not to the channel, and "LastTransactionIds"
                // is persisted.
                nextId = channel.GetNextTransactionId(connectorId, setActiveTransaction, idTag, GetUser(idTag), meterStart, started, null);
                if (setActiveTransaction)
                {
                    SetCurrentTransaction(channel, connectorId, nextId, idTag, 
                        GetUser(idTag), "GetNextTransactionId(stationSpecificIds)", meterStart, started,
                        startedSelfMeassured);
                    RuntimeValuesStore("LastTransactionIds");
                }
            }

            return nextId;
        }

        /// <summary>
        /// Returns Accepted unless the channel restricts by calendar. In that case the result is
        /// Blocked until a running station appointment targets this channel's Guid or
        /// AllStationsGuid. An exception after the switch to Blocked leaves the result Blocked.
        /// </summary>
        private IdTagInfoStatus CheckGlobalStationCalendar(OCPPChannel channel)
        {
            IdTagInfoStatus ret = IdTagInfoStatus.Accepted;

            try
            {
                if (channel.ExtendedSettingsToUse.RestrictByCalendar)
                {
                    ret = IdTagInfoStatus.Blocked;

                    foreach (CalendarAppointment appointment in _StationsAppointments.Values)
                    {
                        if (appointment.IsCurrentlyRunning(DateTime.Now, out _, out _, out _))
                        {
                            if (!channel.Guid.Equals(appointment.Appointment.OutputId))
                            {
                                if (!appointment.Appointment.OutputId.Equals(AllStationsGuid))
                                {
                                    continue;
                                }
                            }

                            ret = IdTagInfoStatus.Accepted;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception in the CheckGlobalStationCalendar(): " + ExceptionHelper.GetaAllMessages(ex));
            }

            return ret;
        }

        /// <summary>
        /// Works like the station check, using the global user appointments and matching the tag's
        /// guid or AllUsersGuid. A tag without calendar restriction is always Accepted.
        /// </summary>
        private IdTagInfoStatus CheckGlobalUserCalendar(IdTagData idTag)
        {
            IdTagInfoStatus ret = IdTagInfoStatus.Accepted;

            try
            {
                if (idTag.RestrictAccessByCalendar)
                {
                    ret = IdTagInfoStatus.Blocked;

                    foreach (CalendarAppointment appointment in _GlobalUsersAppointments.Values)
                    {
                        if (appointment.IsCurrentlyRunning(DateTime.Now, out _, out _, out _))
                        {
                            if (!idTag.guid.Equals(appointment.Appointment.OutputId))
                            {
                                if (!appointment.Appointment.OutputId.Equals(AllUsersGuid))
                                {
                                    continue;
                                }
                            }

                            ret = IdTagInfoStatus.Accepted;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception in the CheckGlobalUserCalendar(): " + ExceptionHelper.GetaAllMessages(ex));
            }

            return ret;
        }

        private string PatchSampleValuePhase(SampledValuePhase? phase)
        {
            if (phase == null)
            {
                // A missing phase is reported as N instead of an empty name.
                return SampledValuePhase.N.ToString();
            }
            else
            {
                // A set phase is returned by its enum name.
                return phase.ToString();
            }
        }

        /// <summary>
        /// Writes a shared property and returns whether the value differed from the channel's
        /// cached one. With force the property is written even when unchanged, but the return value
        /// still reports false. If SharedProperties is missing, false is returned and nothing is
        /// cached.
        /// </summary>
        private bool UpdateSp(OCPPChannel channel, string spName, object value, bool force = false, bool useChannelDir = true)
        {
            bool newValue = true;

            if (SharedProperties == null)
            {
                return false;
            }

            try
            {
                // ValueChanged both compares with and records the value on the channel, so a
                // forced write still updates the cached value. Without useChannelDir the value
                // is written without that comparison.
                newValue = !useChannelDir || channel.ValueChanged(spName, value);

                if (newValue || force)
                {
                    // Uses an exact type match on the boxed value; a DateTimeOffset is stored as
                    // its UTC DateTime.
                    if (value != null && value.GetType().Equals(typeof(DateTimeOffset)))
                    {
                        value = ((DateTimeOffset)(value)).UtcDateTime;
                    }

                    SetSp(SharedProperties.GetSharedPropertyByInternalName(spName), value, true, true);
                }
            }
            catch (Exception ex)
            {
                // If ValueChanged itself throws, the initial true is returned without any write.
                PrintMessageToDebugSp("Exception in the UpdateSp(): " + ExceptionHelper.GetaAllMessages(ex));
            }

            return newValue;
        }

        #endregion

        #region Public Member

        #endregion
    }
}
