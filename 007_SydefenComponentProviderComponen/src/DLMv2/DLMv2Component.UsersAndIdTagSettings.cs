/*
 * Handles the DLMv2 component's shared properties for users, ID tags, debug settings and the DLM
 * and charge history bridges. Each SPHandler_* method checks and converts the incoming value, then
 * either changes global state (verbose level, driver on/off, a background DLM update) or edits
 * currentIdTag, the working copy of the ID tag chosen through SPHandler_IdTag_Id. The edit
 * handlers in this file change only that copy; SPHandler_IdTag_TemporarryUpdate applies its
 * priority, current limits and PV-only flag to each channel whose active tag matches, then starts
 * a DLM update. Outgoing helpers publish a channel's effective limits to shared properties and the
 * DLM bridge, send history and live energy to the charge history bridge for subscribed keys, and
 * build CSV history lines. KnownChargeStationsOcpp maps station name to station ID and feeds the
 * allowed-charge-point table shown for the selected tag.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel.Facade.Data.Config.Services;
using Sydefen.ComponentModel.Facade.Data.Store.Services;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DAO;
using Sydefen.Definitions.Demand;
using Sydefen.Definitions.Demand.OCPP16;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.DLMv2.Device.Meter;
using Sydefen.Definitions.DLMv2.Enum;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.EnergyAnalytics;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Smart;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.IO;
using Sydefen.Utils.Security;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Timers;
using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Builds one CSV history row for a transaction. The fields are transaction ID, ID tag,
        /// connector, start, end, meter start, meter end, meter transferred, station ID, user,
        /// energy in kWh, the station's OnlySelfProducedCurrent flag, and the self-measured start
        /// and end. The row ends with a trailing separator followed by Environment.NewLine, so it
        /// has an empty last field.
        /// </summary>
        private string GetHistoryLine(TransactionData transaction, string stationId, Channel station)
        {
            // Null timestamps become empty fields. Set timestamps are first converted to the
            // machine's local offset, then formatted with _Property_DateTimeFormat, so the history
            // shows local time.
            var start = transaction.Started != null ? ((DateTimeOffset)transaction.Started).ToLocalTime().ToString(_Property_DateTimeFormat) : "";
            var end = transaction.Endet != null ? ((DateTimeOffset)transaction.Endet).ToLocalTime().ToString(_Property_DateTimeFormat) : "";
            var selfMeasuredStart = transaction.StartedSelfMeassured != null ? ((DateTimeOffset)transaction.StartedSelfMeassured).ToLocalTime().ToString(_Property_DateTimeFormat) : "";
            var selfMeasuredEnd = transaction.EndetSelfMeassured != null ? ((DateTimeOffset)transaction.EndetSelfMeassured).ToLocalTime().ToString(_Property_DateTimeFormat) : "";
            
            // Semicolon is both the default and the fallback, so any _Property_Separator value not
            // handled below still gives ';'.
            var separator = ";";
            if (_Property_Separator == CsvSepartor.SEMICOLON) { separator = ";"; }
            else if (_Property_Separator == CsvSepartor.COMMA) { separator = ","; }
            else if (_Property_Separator == CsvSepartor.TAB) { separator = "\t"; }

            // Only the kWh column is culture-formatted. Example: MeterTransfered 12345 gives 12345
            // / 1000f = 12.345, rounded to 3 decimals and written with _Property_Culture.Ci's
            // decimal separator. The raw meter values use plain string concatenation, so the
            // separator choice and the culture should agree, or a ',' decimal can clash with a ','
            // separator.
            return transaction.TransactionId +
                separator + transaction.IdTag +
                separator + transaction.ConnectorId +
                separator + start +
                separator + end +
                separator + transaction.MeterStart +
                separator + transaction.MeterEnd +
                separator + transaction.MeterTransfered +
                separator + stationId +
                separator + transaction.User +
                separator + Math.Round(transaction.MeterTransfered / 1000f, 3).ToString(_Property_Culture.Ci) +
                separator + station.OnlySelfProducedCurrent +
                separator + selfMeasuredStart +
                separator + selfMeasuredEnd +
                separator +
                Environment.NewLine;
        }

        /// <summary>
        /// Publishes a channel's effective min/max current, effective priority, and current ID tag
        /// and user to the channel's shared properties, then forwards min and max to the DLM
        /// bridge. SPHandler_IdTag_TemporarryUpdate calls it after patching user values so the
        /// published state matches the channel.
        /// </summary>
        private void UpdateEffectiveLimits(Channel channel)
        {
            try
            {
                // Each shared property is found by internal name, built from the channel's base
                // name plus a suffix key through HelperFunctions.GetSpNameFromChannelName.
                var channelName = GetSpNameBase(channel);

                // update SP carrying effective limits
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelName, "SpSuffix_MinCurrentEffective")),
                    channel.MinCurrent_Effective, true, true);
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelName, "SpSuffix_MaxCurrentEffective")),
                    channel.MaxCurrent_Effective, true, true);
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelName, "SpSuffix_Prio")),
                    channel.Priority_Effective, true, true);

                // If the channel has no active ID tag, both values are null and null is written to
                // the ID tag and user properties.
                var user = channel.CurrentIdTag?.Name;
                var idTag = channel.CurrentIdTag?.IdTag;
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelName, "SpSuffix_CurrentIdTag")), idTag, true, true);
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelName, "SpSuffix_CurrentUser")), user, true, true);

                // Bridge sends happen only after the shared properties are written.
                // SendDataToDlmBridge drops the value silently when nobody subscribed to this
                // channel.
                SendDataToDlmBridge(channel, DlmBridgeDataKeys.MIN_CURRENT_EFFECTIVE, channel.MinCurrent_Effective);
                SendDataToDlmBridge(channel, DlmBridgeDataKeys.MAX_CURRENT_EFFECTIVE, channel.MaxCurrent_Effective);
            }
            catch (Exception e)
            {
                // Any exception, such as a missing shared property, stops the rest of the updates
                // for this channel. It is only logged at level 1 and not rethrown, so callers
                // looping over channels go on with the next one.
                PrintMessageToDebugSp("UpdateEffectiveLimits() exception processing channel " + channel.Name + ": " + e.Message, false, false, 1);
            }
        }

        /// <summary>
        /// Sends one key/value pair for a channel to the DLM bridge, but only if a subscription
        /// exists under the channel's base name. Phase defaults to -1 for values that belong to no
        /// single phase.
        /// </summary>
        private void SendDataToDlmBridge(Channel channel, DlmBridgeDataKeys key, object value, int phase = -1)
        {
            // The message is built under the subscription lock. It is sent after the lock is
            // released, so SetSp never runs while DlmBridgeSubscriptions is locked.
            DlmBridgeData data = null;
            lock (DlmBridgeSubscriptions)
            {
                try
                {
                    // Subscriptions are keyed by the same base name UpdateEffectiveLimits uses for
                    // its shared properties. An exception in this block leaves data null, and
                    // nothing is sent.
                    if (DlmBridgeSubscriptions.ContainsKey(GetSpNameBase(channel)))
                    {
                        data = new DlmBridgeData(DlmBridgeDataSender.DLMv2, GetSpNameBase(channel))
                        {
                            DataKey = key,
                            Phase = phase,
                            DataValue = value,
                        };
                    }
                }
                catch { }
            }

            if (data != null)
            {
                // The message goes out through the single in/out bridge property. The receiver
                // tells channels apart by the name set in the DlmBridgeData constructor.
                SetSp(_spInOutDlmBridge, data, true, false);
            }
        }

        /// <summary>
        /// Sends the full transaction history for id to the charge history bridge if someone
        /// subscribed to it. isStationName is passed on to GetHistory and tells whether id is a
        /// station name or an ID tag.
        /// </summary>
        private void SendDataToChargeHistoryBridge(string id, bool isStationName)
        {
            ChargeHistoryBridgeData data = null;
            lock (ChargeHistoryBridgeSubscriptions)
            {
                try
                {
                    if (ChargeHistoryBridgeSubscriptions.ContainsKey(id))
                    {
                        // GetHistory runs only for subscribed ids and inside the lock. An
                        // exception while building the history is swallowed, and no message is
                        // sent.
                        data = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.DLMv2, id, false)
                        {
                            DataKey = ChargeHistoryBridgeDataKeys.TransactionHistory,
                            DataValue = GetHistory(id, isStationName, true)
                        };
                    }
                }
                catch { }
            }

            if (data != null)
            {
                _spInOutChargeHistoryBridge?.SendValue(data);
            }
        }

        /// <summary>
        /// Sends the running energy of one transaction to charge history bridge subscribers of that
        /// ID tag, with the same lock-then-send pattern as SendDataToChargeHistoryBridge.
        /// </summary>
        private void SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(string idTag, long transactionId, double energy)
        {
            ChargeHistoryBridgeData data = null;
            lock (ChargeHistoryBridgeSubscriptions)
            {
                try
                {
                    if (ChargeHistoryBridgeSubscriptions.ContainsKey(idTag))
                    {
                        // The payload is one semicolon-joined string,
                        // "idTag;transactionId;energy". energy uses default double formatting, so
                        // its decimal separator follows the current thread culture.
                        data = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.DLMv2, idTag, false)
                        {
                            DataKey = ChargeHistoryBridgeDataKeys.CurrentTransactionEnergy,
                            DataValue = idTag + ";" + transactionId + ";" + energy
                        };
                    }
                }
                catch { }
            }

            if (data != null)
            {
                _spInOutChargeHistoryBridge?.SendValue(data);
            }
        }

        /// <summary>
        /// Sets the debug verbosity. A boolean turns verbose on or off and raises the level to at
        /// least 1 when on. An integer sets the level directly.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The boolean check runs first, so a value that passes both checks is treated as a
            // boolean and does not change a level above 1.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (Verbose && VerboseLevel < 1) { VerboseLevel = 1; }
            }
            else if (SydefenValueChecker.IsInteger(value))
            {
                // 0 turns verbose off; any other integer turns it on and becomes VerboseLevel.
                // Example: 2 gives Verbose true and level 2.
                var integerValue = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                if (integerValue == 0) { Verbose = false; } else { Verbose = true; }
                VerboseLevel = integerValue;

                int valueInt = (int)SydefenValueConverter.ConvertToInt32(value);
                // The same property is written back as a boolean (level above 0), so after an
                // integer write it shows on/off rather than the level.
                SetSp(sharedProperty, (valueInt > 0), false, true);
            }

            if (!Verbose) PrintMessageToDebugSp("Disable verbose debug output");
            else PrintMessageToDebugSp($"Enable verbose debug output with level {VerboseLevel}");
        }

        /// <summary>
        /// Starts a DLM recalculation on a thread-pool task, so the handler returns at once. The
        /// null-conditional call makes this a no-op when no DLM instance exists.
        /// </summary>
        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            PrintMessageToDebugSp("Initiate DLM Update - SPHandler_Update");
            // The task is not awaited, so an exception inside Update() does not reach this
            // handler.
            Task.Factory.StartNew(() =>
            {
                _dlm?.Update();
            });
        }

        /// <summary>
        /// Starts or stops the driver only when the requested state differs from DriverActivated.
        /// Sending the current state again does nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var onoff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // InitDLM and CleanUp run on background tasks and are not awaited. Until they
                // finish, the component may still be in the old state, even though DriverActivated
                // already shows the new one.
                if (onoff && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitDLM();
                    });
                }
                else if (!onoff && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                // The flag is set right after the task is queued, not after it completes, so a
                // quick opposite request sees the new state and can start CleanUp while InitDLM is
                // still running.
                DriverActivated = onoff;
            }
        }

        /// <summary>
        /// Treats the string value as a target file name and hands it to StoreIdTagsToFile.
        /// Non-string values are ignored.
        /// </summary>
        private void SPHandler_UserExport(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                StoreIdTagsToFile(filename);
            }
        }

        /// <summary>
        /// Imports ID tags from CSV text sent directly in the property instead of from a file, then
        /// republishes the user list so the UI shows the result.
        /// </summary>
        private void SPHandler_UserImportCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string idTags = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                // Windows line endings are first turned into '\n' so the lines carry no trailing
                // '\r'. Empty lines, such as one after a final newline, are still passed on to
                // ImportIdTags.
                var splittedStrings = idTags.Replace("\r\n", "\n").Split(new char[] { '\n' });
                ImportIdTags(splittedStrings, true);
                SendUserListToSp();
            }
        }

        /// <summary>
        /// Import user list from file.
        /// </summary>
        private void SPHandler_UserImport(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The string value is a file path. File.ReadAllLines already splits on both '\r\n' and
            // '\n', so no normalising is done here, unlike SPHandler_UserImportCsv.
            if (SydefenValueChecker.IsString(value))
            {
                string filename = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                
                // A missing file is only logged with the extra flag set; the user list is not
                // republished, so the UI keeps its old list.
                if (File.Exists(filename))
                {
                    var lines = File.ReadAllLines(filename);
                    ImportIdTags(lines, true);
                    SendUserListToSp();
                }
                else
                {
                    PrintMessageToDebugSp("Error importing file " + filename + " - File not found.", true);
                }
            }
        }

        /// <summary>
        /// Ignores the value; any write just republishes the current user list.
        /// </summary>
        private void SPHandler_ExportUsersCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SendUserListToSp();
        }

        /// <summary>
        /// Selects an ID tag for editing. It fills currentIdTag and pushes each of its fields to
        /// the edit properties so the UI form shows it. Every later SPHandler_IdTag_* edit handler
        /// works on this selection.
        /// </summary>
        private void SPHandler_IdTag_Id(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var idTag = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                // A known tag is copied, so the edit handlers below change currentIdTag and not
                // the entry stored in IdTags.
                if (IdTags.ContainsKey(idTag))
                {
                    currentIdTag = IdTags[idTag].Copy();
                    PrintMessageToDebugSp("Selected ID-Tag " + currentIdTag.IdTag);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
                else
                {
                    // An unknown tag starts a fresh record that has only IdTag set. Its other
                    // fields keep IdTagData's defaults, and its allowed list is published empty.
                    currentIdTag = new IdTagData()
                    {
                        IdTag = idTag
                    };
                    SendAllowedChargePointsList(new List<string>());
                }

                // All fields are sent, known tag or not, so the form never keeps values from the
                // previous selection. Each property is skipped when it is null.
                _spIdTag_ExpirationDate?.SendValue(currentIdTag.ExpirationDate);
                _spIdTag_MailAddress?.SendValue(currentIdTag.MailAddresses);
                _spIdTag_RestrictByCalendar?.SendValue(currentIdTag.RestrictAccessByCalendar);
                _spIdTag_RestrictToChargePoints?.SendValue(currentIdTag.RestrictAccessToSpecificChargingPoints);
                _spIdTag_SendMailAfterTransaction?.SendValue(currentIdTag.SendAfterTransaction);
                _spIdTag_SendMonthly?.SendValue(currentIdTag.SendMonthly);
                _spIdTag_Username?.SendValue(currentIdTag.Name);

                _spIdTag_Priority?.SendValue(currentIdTag.Priority);
                _spIdTag_MinCurrent?.SendValue(currentIdTag.MinCurrent);
                _spIdTag_MaxCurrent?.SendValue(currentIdTag.MaxCurrent);
                _spIdTag_PvOnly?.SendValue(currentIdTag.PvOnly);
            }
        }

        /// <summary>
        /// Publishes two views of an allowed list: a tab-separated table with the header
        /// "Allowed\tID\tName" and one row per known station, plus a comma-joined list of IDs.
        /// KnownChargeStationsOcpp keys are names and values are IDs, so a row is "X" or empty,
        /// then ID, then name.
        /// </summary>
        private void SendAllowedChargePointsList(List<string> allowedChargingPoints)
        {
            var items = new List<string>()
            {
                "Allowed" + "\t" + "ID" + "\t" + "Name"
            };
            // Entries with an empty name or ID are left out of the table.
            foreach (var knownChargeStation in KnownChargeStationsOcpp)
            {
                if (!string.IsNullOrEmpty(knownChargeStation.Value) && !string.IsNullOrEmpty(knownChargeStation.Key))
                {
                    // Example: allowed ["CP1"], known {"Garage":"CP1","Yard":"CP2"} gives rows
                    // "X\tCP1\tGarage" and "\tCP2\tYard".
                    items.Add((allowedChargingPoints.Contains(knownChargeStation.Value) ? "X" : "")
                        + "\t" + knownChargeStation.Value
                        + "\t" + knownChargeStation.Key);
                }
            }
            // Allowed IDs that match no known station still get a marked row, named "z_notFound_"
            // plus the ID, so they can be seen and removed. An allowed "CP9" above adds
            // "X\tCP9\tz_notFound_CP9".
            foreach (var allowedChargingPoint in allowedChargingPoints)
            {
                if (!string.IsNullOrEmpty(allowedChargingPoint) && !KnownChargeStationsOcpp.Values.Contains(allowedChargingPoint))
                {
                    items.Add("X" + "\t" + allowedChargingPoint
                        + "\t" + "z_notFound_" + allowedChargingPoint);
                }
            }

            // Rows are joined with "\r\n", the same line break the import handlers accept.
            _spIdTag_AllowedChargePointsList?.SendValue(string.Join("\r\n", items));
            // The comma list has every allowed entry, including unknown IDs.
            // SPHandler_IdTag_AllowedChargePoints reads back this same format.
            _spIdTag_AllowedChargePoints?.SendValue(string.Join(",", allowedChargingPoints));
        }

        /// <summary>
        /// Sets the user name on the selected tag copy. The value is logged even when no tag is
        /// selected.
        /// </summary>
        private void SPHandler_IdTag_Username(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                PrintMessageToDebugSp("Update user name for selected id-tag to " + (string)SydefenValueConverter.ConvertToStringDotNetType(value));
                if (currentIdTag != null)
                {
                    currentIdTag.Name = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets the expiration date of the selected tag from a string. A string that cannot be
        /// parsed leaves the old date unchanged and only logs an error.
        /// </summary>
        private void SPHandler_IdTag_ExpirationDate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var dateString = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (currentIdTag != null)
                {
                    // Parsing always uses en-US rules, whatever the machine culture, so numeric
                    // dates are read month first.
                    if (DateTime.TryParse(dateString, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out var date))
                    {
                        PrintMessageToDebugSp("Update expiration date for selected id-tag to " + dateString);
                        currentIdTag.ExpirationDate = date;
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error parsing expiration date.");
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Turns on or off whether the selected tag is limited to its allowed charge points. The
        /// list itself is changed by the handlers below.
        /// </summary>
        private void SPHandler_IdTag_RestrictToChargePoints(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                PrintMessageToDebugSp("Update charge point restriction for selected id-tag to " + (SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                if (currentIdTag != null)
                {
                    currentIdTag.RestrictAccessToSpecificChargingPoints = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Replaces the selected tag's allowed list with the comma-separated IDs in the value.
        /// Unlike the add/remove handlers, it does not republish the list.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePoints(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var temp = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                // An empty string is ignored altogether, so this handler cannot clear the list;
                // SPHandler_IdTag_AllowedChargePointsNone does that.
                if (!string.IsNullOrEmpty(temp))
                {
                    PrintMessageToDebugSp("Add " + temp + " to allowed charge points for selected id-tag");
                    var allowedChargingPoints = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                    if (currentIdTag != null)
                    {
                        // Empty items are dropped, but no whitespace is trimmed. Example:
                        // "CP1,,CP2" gives [CP1, CP2], while "CP1, CP2" keeps " CP2" with its
                        // space.
                        var allowedChargingPointsList = allowedChargingPoints.Split(',');
                        currentIdTag.AllowedChargingPoints = new List<string>();
                        foreach (var item in allowedChargingPointsList)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                currentIdTag.AllowedChargingPoints.Add(item);
                            }
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Selected ID-Tag is null");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the known-station map from a tab-separated table whose lines are "ID\tName".
        /// Each name becomes the key and each ID the value.
        /// </summary>
        private void SPHandler_IdTag_KnownChargePoints(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                // The map is cleared before parsing, so a write replaces it fully. Text with no
                // valid line leaves it empty.
                KnownChargeStationsOcpp.Clear();
                var knownChargePoints = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                var splittedStrings = knownChargePoints.Replace("\r\n", "\n").Split(new char[] { '\n' });
                foreach (var item in splittedStrings)
                {
                    var splittedStrings2 = item.Split('\t');
                    // A line is kept only if it has exactly two columns, is not the "Id" header,
                    // has a non-empty ID and a name not seen before; for a repeated name the first
                    // line wins. Example: "Id\tName\nCP1\tGarage" gives {Garage: CP1}.
                    if (splittedStrings2.Length == 2
                        && splittedStrings2[0] != "Id"
                        && !KnownChargeStationsOcpp.ContainsKey(splittedStrings2[1])
                        && !string.IsNullOrEmpty(splittedStrings2[0]))
                    {
                        // Names are not checked for emptiness here; SendAllowedChargePointsList
                        // skips entries with an empty name later.
                        KnownChargeStationsOcpp.Add(splittedStrings2[1], splittedStrings2[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one ID to the selected tag's allowed list and republishes it. Empty values, a
        /// missing selection and duplicates are ignored, so nothing is republished in those cases.
        /// </summary>
        private void SPHandler_IdTag_AddAllowedChargePoint(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var point = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!string.IsNullOrEmpty(point) && currentIdTag != null && !currentIdTag.AllowedChargingPoints.Contains(point))
                {
                    currentIdTag.AllowedChargingPoints.Add(point);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Removes one ID from the selected tag's allowed list and republishes it. Nothing happens
        /// if the ID is not in the list.
        /// </summary>
        private void SPHandler_IdTag_RemoveAllowedChargePoint(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var point = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!string.IsNullOrEmpty(point) && currentIdTag != null && currentIdTag.AllowedChargingPoints.Contains(point))
                {
                    currentIdTag.AllowedChargingPoints.Remove(point);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Flips whether a station is allowed for the selected tag and republishes the list, so
        /// each write of the same value adds or removes the station in turn.
        /// </summary>
        private void SPHandler_IdTag_ToggleAllowedChargePoint(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                var point = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!string.IsNullOrEmpty(point) && currentIdTag != null)
                {
                    // The value may be a station name, which maps to its ID, or an ID;
                    // StationNotFoundPrefix is stripped from a value that is not a known name, so
                    // a value carrying that prefix toggles the bare ID.
                    var station = KnownChargeStationsOcpp.ContainsKey(point) ? KnownChargeStationsOcpp[point] : point.Replace(StationNotFoundPrefix, "");
                    if (!currentIdTag.AllowedChargingPoints.Contains(station))
                    {
                        currentIdTag.AllowedChargingPoints.Add(station);
                    }
                    else
                    {
                        currentIdTag.AllowedChargingPoints.Remove(station);
                    }
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Clears the selected tag's allowed list and republishes it. The value is ignored; nothing
        /// happens if no tag is selected.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePointsNone(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null)
            {
                currentIdTag.AllowedChargingPoints.Clear();
                SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
            }
        }

        /// <summary>
        /// Replaces the selected tag's allowed list with every known station ID and republishes it.
        /// Stations not in KnownChargeStationsOcpp are dropped from the list.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePointsAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null)
            {
                currentIdTag.AllowedChargingPoints.Clear();
                // IDs are added in the map's enumeration order. Two names sharing an ID add that
                // ID twice.
                foreach (var station in KnownChargeStationsOcpp.Values)
                {
                    currentIdTag.AllowedChargingPoints.Add(station);
                }
                SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
            }
        }

        /// <summary>
        /// Sets whether the selected tag's access is also limited by calendar. Only the flag on the
        /// copy changes here.
        /// </summary>
        private void SPHandler_IdTag_RestrictByCalendar(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                PrintMessageToDebugSp("Update calendar restriction for selected id-tag to " + (SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                if (currentIdTag != null)
                {
                    currentIdTag.RestrictAccessByCalendar = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Stores the mail address string on the selected tag as given; no parsing or validation is
        /// done here.
        /// </summary>
        private void SPHandler_IdTag_MailAddress(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                PrintMessageToDebugSp("Update mail address for selected id-tag to " + (string)SydefenValueConverter.ConvertToStringDotNetType(value));
                if (currentIdTag != null)
                {
                    currentIdTag.MailAddresses = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets whether a mail goes out after each transaction for the selected tag.
        /// </summary>
        private void SPHandler_IdTag_SendMailAfterTransaction(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                PrintMessageToDebugSp("Update send after transaction for selected id-tag to " + (SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                if (currentIdTag != null)
                {
                    currentIdTag.SendAfterTransaction = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets whether a monthly mail goes out for the selected tag.
        /// </summary>
        private void SPHandler_IdTag_SendMonthly(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                PrintMessageToDebugSp("Update send monthly for selected id-tag to " + (SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                if (currentIdTag != null)
                {
                    currentIdTag.SendMonthly = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets the selected tag's priority. Any numeric value is accepted and converted to Int32
        /// by SydefenValueConverter.
        /// </summary>
        private void SPHandler_IdTag_Priority(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                PrintMessageToDebugSp("Update priority for selected id-tag to " + (int)SydefenValueConverter.ConvertToInt32(value));
                if (currentIdTag != null)
                {
                    currentIdTag.Priority = (int)SydefenValueConverter.ConvertToInt32(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets the selected tag's minimum current, kept as a double with no range check here.
        /// </summary>
        private void SPHandler_IdTag_MinCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                PrintMessageToDebugSp("Update min current for selected id-tag to " + (double)SydefenValueConverter.ConvertToNumericDotNetType(value));
                if (currentIdTag != null)
                {
                    currentIdTag.MinCurrent = (double)SydefenValueConverter.ConvertToNumericDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets the selected tag's maximum current, kept as a double. Nothing here checks it
        /// against MinCurrent.
        /// </summary>
        private void SPHandler_IdTag_MaxCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                PrintMessageToDebugSp("Update max current for selected id-tag to " + (double)SydefenValueConverter.ConvertToNumericDotNetType(value));
                if (currentIdTag != null)
                {
                    currentIdTag.MaxCurrent = (double)SydefenValueConverter.ConvertToNumericDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
            }
        }

        /// <summary>
        /// Sets the selected tag's PV-only flag. The value must pass the numeric check and is then
        /// converted to a boolean.
        /// </summary>
        private void SPHandler_IdTag_PvOnly(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                PrintMessageToDebugSp("Update PV-Only for selected id-tag to " + (SydefenValueConverter.ConvertToBooleanDotNetType(value)));
                if (currentIdTag != null)
                {
                    currentIdTag.PvOnly = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else
                {
                    PrintMessageToDebugSp("Selected ID-Tag is null");
                }
                
            }
        }

        /// <summary>
        /// Applies the selected tag's edited priority, min/max current and PV-only flag to channels
        /// charging with that tag right now, then starts a DLM recalculation. The changes go into
        /// the channels' _User_Temp fields, and the stored IdTags entry is not changed here.
        /// </summary>
        private void SPHandler_IdTag_TemporarryUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A new tag created by SPHandler_IdTag_Id is not in IdTags, so it never reaches a
            // channel, and no DLM update starts.
            if(currentIdTag != null && IdTags.ContainsKey(currentIdTag.IdTag))
            {
                PrintMessageToDebugSp("Temporary update IdTag data (only priority, min current and max current) for user " + currentIdTag.Name + " <" + currentIdTag.IdTag + ">");

                PrintMessageToDebugSp("IdTag=" + currentIdTag.IdTag);
                PrintMessageToDebugSp("Name=" + currentIdTag.Name);
                PrintMessageToDebugSp("Priority=" + currentIdTag.Priority);
                PrintMessageToDebugSp("MinCurrent=" + currentIdTag.MinCurrent);
                PrintMessageToDebugSp("MaxCurrent=" + currentIdTag.MaxCurrent);

                // Hierarchical names from _fullHirarchiecalNames are used only in log messages. A
                // channel with no such entry is logged under its plain Name.
                foreach (var channelItem in _Property_Channels.Values)
                {
                    var channelName = channelItem.Name;
                    if(_fullHirarchiecalNames.ContainsKey(channelItem.ID))
                    {
                        channelName = _fullHirarchiecalNames[channelItem.ID];
                    }

                    var user = "no user";
                    var idTag = "";
                    if (channelItem.CurrentIdTag != null)
                    {
                        user = channelItem.CurrentIdTag.Name;
                        idTag = channelItem.CurrentIdTag.IdTag;
                        PrintMessageToDebugSp("check channel " + channelName + ". Current user is " + user + " <" + idTag + ">", false, true);
                        // Channels are matched by ID tag string only. Several channels can match,
                        // and each one is patched.
                        if (currentIdTag.IdTag == channelItem.CurrentIdTag.IdTag)
                        {
                            PrintMessageToDebugSp("Patched user on channel " + channelName + ".");
                            // All four values are copied to the channel's temporary user fields,
                            // whether they changed or not.
                            channelItem.Priority_User_Temp = currentIdTag.Priority;
                            channelItem.MinCurrent_User_Temp = currentIdTag.MinCurrent;
                            channelItem.MaxCurrent_User_Temp = currentIdTag.MaxCurrent;
                            channelItem.OnlySelfProducedCurrent_User_Temp = currentIdTag.PvOnly;

                            // Republishes the channel's effective limits and current tag right
                            // away, before the DLM update below runs.
                            UpdateEffectiveLimits(channelItem);
                        }
                    }
                }

                PrintMessageToDebugSp("Initiate DLM Update - SPHandler_IdTag_TemporarryUpdate");
                // One background update covers all patched channels. It runs after the loop, so
                // the DLM sees every change at once.
                Task.Factory.StartNew(() =>
                {
                    _dlm?.Update();
                });
            }
        }
    }
}
