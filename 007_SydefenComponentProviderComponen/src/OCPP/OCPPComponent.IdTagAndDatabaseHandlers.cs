/*
 * Handles shared-property writes for the OCPP component: mail settings, a reset of every
 * connector's total energy meter, switching the driver on or off, editing id tags, and exporting,
 * importing, clearing or rebuilding logfiles from the database. The id-tag handlers all work on
 * one selection held in currentIdTag. Writing the Id property loads a stored entry or starts a
 * blank one, the field handlers change that selection, and Store either writes it into IdTags and
 * persists it (true) or discards it and blanks the editing properties (false).
 * SendAllowedChargePointsList renders the selection's allowed list against KnownChargeStationsOcpp
 * after each list change. Database work runs on background tasks, and most of those tasks discard
 * exceptions.
 */
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Utils.Conversion;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Linq;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Xml;
using System.Web;
using Sydefen.Component.Definitions.Communication.Data;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using System.Globalization;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Sydefen.ComponentProvider.Components.TextIO;
using MySql.Data.MySqlClient;
using Sydefen.ComponentProvider.Components.DLMv2;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// Component to comumunicate through messages to one or multiple charge points. 
    /// </summary>
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {

        #region Property handling

        #region SPHandler:

        /// <summary>
        /// Mirrors a boolean into the mail configuration and persists it under the
        /// "SendMailToUsers" config key; a non-boolean value is ignored entirely, so the property
        /// is not updated either.
        /// </summary>
        private void SPHandler_SendMailsToUserOnTxDone(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Set value to SP
                SetSp(sharedProperty, value, false, true);

                // Update data;
                Boolean conv = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // The log line and the config write happen only when the flag actually changes, so
                // writing the same value again only refreshes the property.
                if (!_Property_SendMailsConfiguration.SendToUsersAfterTxDone.Equals(conv))
                {
                    _Property_SendMailsConfiguration.SendToUsersAfterTxDone = conv;
                    PrintMessageToDebugSp("(Mail) SendMailsToUserOnTxDone=" + String.Format("{0}.", _Property_SendMailsConfiguration.SendToUsersAfterTxDone), false);

                    // Store value 
                    ConfigValuesStore("SendMailToUsers", _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
                }
            }

        }
        /// <summary>
        /// Replaces the admin recipient string and persists it under "EMailSendTo" on every write,
        /// even when the value is unchanged, then rebuilds the live mailer's recipient list if a
        /// mailer exists.
        /// </summary>
        private void SPHandler_AdminMail(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                // Set value to SP
                SetSp(sharedProperty, value, false, true);

                // Update data;
                String mailAddresses = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                _Property_SendMailsConfiguration.MailAddresses_Admin = mailAddresses;

                // Store value 
                ConfigValuesStore("EMailSendTo", _Property_SendMailsConfiguration.MailAddresses_Admin);

                // Update even send list
                if (_mailer != null)
                {
                    // The list is cleared before it is refilled, so recipients removed from the
                    // string stop receiving mail at once rather than after a restart.
                    _mailer.SendToAdresses.Clear();
                    string[] mailAdrTmp = _Property_SendMailsConfiguration.MailAddresses_Admin.Split(new Char[] { ';' });
                    // Splits on ';', keeps only parts containing '@' and skips repeats; for
                    // example "a@x;b;a@x" leaves just "a@x" in the list.
                    foreach (string adr in mailAdrTmp.Where(s => s.Contains("@")).Where(s => !_mailer.SendToAdresses.Contains(s)))
                    {
                        _mailer.SendToAdresses.Add(adr);
                    }
                }
            }
        }
        /// <summary>
        /// Stores the recipient string used for unknown users under "EMailSendToUnknownUser";
        /// unlike the admin address, it does not change the mailer's recipient list.
        /// </summary>
        private void SPHandler_AlternativeMail(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                // Set value to SP
                SetSp(sharedProperty, value, false, true);

                // Update data;
                String mailAddresses = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                _Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative = mailAddresses;

                // Store value 
                ConfigValuesStore("EMailSendToUnknownUser", _Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative);
            }
        }

        /// <summary>
        /// SharedProperty Handler to trigger a reset of the "TotalEnergy" meters in the database.
        /// </summary>
        /// <param name="value">Value from SP</param>
        /// <param name="timestamp">Current timestsamp</param>
        /// <param name="sharedProperty">SP</param>
        private void SPHandler_ResetAllStationsMeters(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Set value to SP
            SetSp(sharedProperty, value, false, true);

            // Reset the value of the energy meters
            foreach (OCPPChannel channel in this._Property_Channels.Values)
            {
                // Connectors are numbered from 1 up to and including NumberOfConenctors, so a
                // channel with 2 connectors handles indices 1 and 2.
                for (int conIdx = 1; conIdx <= channel.NumberOfConenctors; conIdx++)
                {
                    // A connector whose meter may not be changed right now is logged and skipped,
                    // while the loop goes on with the remaining connectors and channels.
                    if (!EnergyMeterChangeAllowed(channel, conIdx))
                    {
                        this.PrintMessageToDebugSp(GetDebugHeader(GetConnection(channel), conIdx) + " SetTotalEnergy can not be performed during charging.", false);
                        continue;
                    }

                    // After the reset, the first and last transaction timestamps and the total
                    // energy are read back from the channel and pushed to their per-connector
                    // properties, so the displayed values match the reset state.
                    channel.ResetTotalEnergy(conIdx);
                    this.UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "FirstTransactionTimestamp", conIdx), channel.GetFirstTransactionTimestamp(conIdx), false);
                    this.UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "LastTransactionTimestamp", conIdx), channel.GetLastTransactionTimestamp(conIdx), false);
                    this.UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeter", conIdx), channel.GetTotalEnergy(conIdx, false), false);

                    // Send to electric vehicle bridge
                    SendDataToChargePointBridge(channel, conIdx, ChargeStationBridgeDataKeys.TotalEnergyMeter, channel.GetTotalEnergy(conIdx, false));
                    SendDataToChargePointBridge(channel, conIdx, ChargeStationBridgeDataKeys.TotalEnergyMeterResetTimestamp, channel.GetTotalEnergy(conIdx, true));
                }
            }

            // Store afterwards:
            RuntimeValuesStore("FirstTransactionTimestamps");
            // The stores run once after all channels are done, not per connector, and they run
            // even if every connector was skipped.
            RuntimeValuesStore("LastTransactionTimestamps");
            RuntimeValuesStore("TotalEnergyMeters");
            RuntimeValuesStore("TotalEnergyAtReset");
            this.PrintMessageToDebugSp("Reset total energy meters of all stations done.", true);
        }

        /// <summary>
        /// Starts or stops the driver only on a change of state: true while already active, or
        /// false while inactive, only updates the property.
        /// </summary>
        private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.SetSp(sharedProperty, value, false, true);
                Boolean DriverActivate = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // InitOCPP and CleanUp run on background tasks, so the handler returns at once and
                // DriverActivated is set before that work finishes.
                if (DriverActivate && !this.DriverActivated)
                {
                    // Activate CP Bridge
                    Task.Factory.StartNew(new Action(() =>
                    {
                        InitOCPP();
                    }));
                }
                else if (!DriverActivate && this.DriverActivated)
                {
                    // Deactivate CP Bridge
                    Task.Factory.StartNew(new Action(() =>
                    {
                        CleanUp();
                    }));
                }
                DriverActivated = DriverActivate;
            }
        }

        /// <summary>
        /// Selects the id tag to edit and pushes its fields to the editing properties; the
        /// null-conditional calls skip any editing property that is not set up.
        /// </summary>
        private void SPHandler_IdTag_Id(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String idTag = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (IdTags.ContainsKey(idTag))
                {
                    // Assigns the entry returned by IdTags itself rather than a copy made here,
                    // and the edit handlers then change that object.
                    this.currentIdTag = IdTags[idTag];
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                    _spIdTag_ExpirationDate?.SendValue(currentIdTag.ExpirationDate);
                    _spIdTag_MailAddress?.SendValue(currentIdTag.MailAddresses);
                    _spIdTag_RestrictByCalendar?.SendValue(currentIdTag.RestrictAccessByCalendar);
                    _spIdTag_RestrictToChargePoints?.SendValue(currentIdTag.RestrictAccessToSpecificChargingPoints);
                    _spIdTag_SendMailAfterTransaction?.SendValue(currentIdTag.SendAfterTransaction);
                    _spIdTag_SendMonthly?.SendValue(currentIdTag.SendMonthly);
                    _spIdTag_Username?.SendValue(currentIdTag.Name);
                }
                else
                {
                    // An unknown id starts a blank entry carrying only the id and an empty allowed
                    // list; it is not added to IdTags until Store is written with true.
                    this.currentIdTag = new IdTagData() { IdTag = idTag };
                    SendAllowedChargePointsList(new List<string>());
                    _spIdTag_ExpirationDate?.SendValue(currentIdTag.ExpirationDate);
                    _spIdTag_MailAddress?.SendValue(currentIdTag.MailAddresses);
                    _spIdTag_RestrictByCalendar?.SendValue(currentIdTag.RestrictAccessByCalendar);
                    _spIdTag_RestrictToChargePoints?.SendValue(currentIdTag.RestrictAccessToSpecificChargingPoints);
                    _spIdTag_SendMailAfterTransaction?.SendValue(currentIdTag.SendAfterTransaction);
                    _spIdTag_SendMonthly?.SendValue(currentIdTag.SendMonthly);
                    _spIdTag_Username?.SendValue(currentIdTag.Name);
                }
            }
        }
        /// <summary>
        /// Like the other field handlers, this does nothing while no id tag is selected, and it
        /// changes only the selection without echoing any property.
        /// </summary>
        private void SPHandler_IdTag_Username(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value) && currentIdTag != null)
            {
                String idTag = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                this.currentIdTag.Name = idTag;
            }
        }
        private void SPHandler_IdTag_ExpirationDate(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String idTag = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (currentIdTag != null)
                {
                    DateTime tmp;
                    // Parses with en-US rules, so numeric dates are read month first; text that
                    // does not parse leaves the previous expiration date unchanged.
                    if (DateTime.TryParse(idTag, System.Globalization.CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out tmp))
                    {
                        currentIdTag.ExpirationDate = tmp;
                    }
                }
            }
        }
        private void SPHandler_IdTag_RestrictToChargePoints(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && currentIdTag != null)
            {
                currentIdTag.RestrictAccessToSpecificChargingPoints = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }
        /// <summary>
        /// Replaces the allowed list with the comma-separated entries and drops empty pieces, so
        /// "A,,B," becomes [A, B]; the rendered list is not re-sent here.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePoints(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String idTag = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (currentIdTag != null)
                {
                    string[] newList = idTag.Split(new char[] { ',' });
                    currentIdTag.AllowedChargingPoints = new List<string>();
                    foreach (string s in newList)
                    {
                        if (!String.IsNullOrEmpty(s))
                        {
                            currentIdTag.AllowedChargingPoints.Add(s);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes to the rendered list property need no handling, because that property is produced
        /// by SendAllowedChargePointsList.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePointsList(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // No housekeeping needed
        }

        /// <summary>
        /// Adds one charge point and re-sends the list; a value already present changes nothing,
        /// and unlike remove and toggle an empty string is not rejected.
        /// </summary>
        private void SPHandler_IdTag_AddAllowedChargePoints(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String chargePoint = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (currentIdTag != null && !currentIdTag.AllowedChargingPoints.Contains(chargePoint))
                {
                    currentIdTag.AllowedChargingPoints.Add(chargePoint);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Removes one charge point and re-sends the list; empty values and entries that are not in
        /// the list are ignored.
        /// </summary>
        private void SPHandler_IdTag_RemoveAllowedChargePoint(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String chargePoint = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!String.IsNullOrEmpty(chargePoint) && currentIdTag != null && currentIdTag.AllowedChargingPoints.Contains(chargePoint))
                {
                    currentIdTag.AllowedChargingPoints.Remove(chargePoint);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Takes text from the Name column of the rendered list and flips that station's membership
        /// in the allowed list.
        /// </summary>
        private void SPHandler_IdTag_ToggleAllowedChargePoint(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                String chargePoint = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (!String.IsNullOrEmpty(chargePoint) && currentIdTag != null)
                {
                    // A known name maps to its station ID; otherwise the prefix given to unknown
                    // rows is removed, so toggling the Name-column text of an unknown row turns it
                    // back into the stored ID and removes it.
                    string chargePointNaming = KnownChargeStationsOcpp.ContainsKey(chargePoint) ? KnownChargeStationsOcpp[chargePoint] : chargePoint.Replace(StationNotFoundPrefix, "");
                    if (!currentIdTag.AllowedChargingPoints.Contains(chargePointNaming))
                    {
                        currentIdTag.AllowedChargingPoints.Add(chargePointNaming);
                    }
                    else
                    {
                        currentIdTag.AllowedChargingPoints.Remove(chargePointNaming);
                    }
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                }
            }
        }

        /// <summary>
        /// Empties the allowed list and re-sends the rendered view; the value that was written is
        /// not examined.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePointsNone(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null)
            {
                currentIdTag.AllowedChargingPoints.Clear();
                SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
            }
        }

        /// <summary>
        /// Replaces the allowed list with every station ID in KnownChargeStationsOcpp, in that
        /// collection's order.
        /// </summary>
        private void SPHandler_IdTag_AllowedChargePointsAll(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null)
            {
                currentIdTag.AllowedChargingPoints.Clear();
                foreach (string chargePoint in KnownChargeStationsOcpp.Values)
                {
                    currentIdTag.AllowedChargingPoints.Add(chargePoint);
                }
                SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
            }
        }

        /// <summary>
        /// Builds a tab-separated table with a header row and one row per known station, marked X
        /// when allowed, then joins the rows with CRLF; it also sends the comma-joined list in the
        /// form the AllowedChargePoints handler parses.
        /// </summary>
        private void SendAllowedChargePointsList(List<string> allowedChargingPoints)
        {
            List<String> SpList = new List<string>() { "Allowed\tID\tName" };

            foreach (KeyValuePair<string, String> knownStation in KnownChargeStationsOcpp)
            {
                // Known entries with an empty key or value get no row, so they cannot be toggled
                // from the table.
                if (!String.IsNullOrEmpty(knownStation.Value) && !String.IsNullOrEmpty(knownStation.Key))
                {
                    SpList.Add((allowedChargingPoints.Contains(knownStation.Value) ? "X" : "") + "\t" + knownStation.Value + "\t" + knownStation.Key);
                }
            }

            // Handle charging points that are allowed but unknown (not listed in the channels list) => Add them for the moment to the output list to allow them to be deleted.
            foreach (string userCp in allowedChargingPoints)
            {
                // Allowed IDs that match no known station get an X row whose Name column carries
                // StationNotFoundPrefix; e.g. known {Garage: CP1} with allowed [CP1, CP9] gives
                // "X\tCP1\tGarage" and "X\tCP9\t" followed by the prefix and "CP9".
                if (!String.IsNullOrEmpty(userCp))
                {
                    if (!KnownChargeStationsOcpp.Values.Contains(userCp))
                    {
                        SpList.Add("X\t" + userCp + "\t" + StationNotFoundPrefix + userCp);
                    }
                }
            }

            _spIdTag_AllowedChargePointsList?.SendValue(String.Join("\r\n", SpList));
            _spIdTag_AllowedChargePoints?.SendValue(string.Join(",", allowedChargingPoints));
        }

        private void SPHandler_IdTag_RestrictByCalendar(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && currentIdTag != null)
            {
                currentIdTag.RestrictAccessByCalendar = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_IdTag_MailAddress(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value) && currentIdTag != null)
            {
                currentIdTag.MailAddresses = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
            }
        }
        private void SPHandler_IdTag_SendMailAfterTransaction(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && currentIdTag != null)
            {
                currentIdTag.SendAfterTransaction = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }
        private void SPHandler_IdTag_SendMonthly(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && currentIdTag != null)
            {
                currentIdTag.SendMonthly = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// With true, saves the selection into IdTags and persists it; with false, drops the
        /// selection and blanks every editing property, sending "" to text fields and null to
        /// boolean ones; nothing happens without a selection.
        /// </summary>
        private void SPHandler_IdTag_Store(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && currentIdTag != null)
            {
                Boolean store = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (store)
                {
                    // Store in list/file/database/...
                    bool newEntryAdded = false;
                    // An existing key is overwritten and a new key is added, so a second Store of
                    // the same id updates instead of throwing.
                    if (IdTags.ContainsKey(currentIdTag.IdTag))
                    {
                        IdTags[currentIdTag.IdTag] = currentIdTag;
                        this.PrintMessageToDebugSp("(IDTags) Updated IdTag data for <" + currentIdTag.IdTag + ">", false);
                    }
                    else
                    {
                        newEntryAdded = true;
                        IdTags.Add(currentIdTag.IdTag, currentIdTag);
                        this.PrintMessageToDebugSp("(IDTags) Added IdTag data for <" + currentIdTag.IdTag + ">", false);
                    }

                    // Print out the stored configuration
                    this.PrintMessageToDebugSp("(IDTags) IdTag=" + currentIdTag.IdTag, false);
                    this.PrintMessageToDebugSp("(IDTags) Name=" + currentIdTag.Name, false);
                    this.PrintMessageToDebugSp("(IDTags) Priority=" + String.Format("{0}", currentIdTag.Priority), false);
                    this.PrintMessageToDebugSp("(IDTags) MinCurrent=" + String.Format("{0}", currentIdTag.MinCurrent), false);
                    this.PrintMessageToDebugSp("(IDTags) MaxCurrent=" + String.Format("{0}", currentIdTag.MaxCurrent), false);
                    this.PrintMessageToDebugSp("(IDTags) RestrictAccessByCalendar=" + String.Format("{0}", currentIdTag.RestrictAccessByCalendar), false);
                    this.PrintMessageToDebugSp("(IDTags) RestrictAccessToSpecificChargingPoints=" + String.Format("{0}", currentIdTag.RestrictAccessToSpecificChargingPoints), false);
                    this.PrintMessageToDebugSp("(IDTags) AllowedChargingPoints=" + String.Format("{0}", currentIdTag.AllowedChargingPoints), false);
                    this.PrintMessageToDebugSp("(IDTags) MailAddresses=" + currentIdTag.MailAddresses, false);
                    this.PrintMessageToDebugSp("(IDTags) SendAfterTransaction=" + String.Format("{0}", currentIdTag.SendAfterTransaction), false);
                    this.PrintMessageToDebugSp("(IDTags) SendMonthly=" + String.Format("{0}", currentIdTag.SendMonthly), false);

                    // Persists by turning the whole IdTags collection into CSV lines and passing
                    // them to ImportIdTags.
                    ImportIdTags(IdTagData.GetCsvLines(IdTags, true, true).ToArray(), false);

                    // The known-id list is re-sent only when a key was added, while the user list
                    // is refreshed after every store.
                    if (newEntryAdded) { SendKnownIdTags(); }           // List has to be updated if there is something new in it.
                    SendUserListToSp();
                }
                else
                {
                    // Reset data
                    this.currentIdTag = null;
                    _spIdTag_Id?.SendValue("");
                    _spIdTag_AllowedChargePoints?.SendValue("");
                    _spIdTag_AllowedChargePointsList?.SendValue("");
                    _spIdTag_ExpirationDate?.SendValue("");
                    _spIdTag_MailAddress?.SendValue("");
                    _spIdTag_RestrictByCalendar?.SendValue(null);
                    _spIdTag_RestrictToChargePoints?.SendValue(null);
                    _spIdTag_SendMailAfterTransaction?.SendValue(null);
                    _spIdTag_SendMonthly?.SendValue(null);
                    _spIdTag_Username?.SendValue("");
                }
            }
        }
        /// <summary>
        /// Deletes the selected id from IdTags and persists the rest through the same CSV import as
        /// Store; the written value is not examined.
        /// </summary>
        private void SPHandler_IdTag_Delete(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null && IdTags.ContainsKey(currentIdTag.IdTag))
            {
                IdTags[currentIdTag.IdTag] = currentIdTag;
                // currentIdTag is not cleared, so a later Store with true adds the deleted entry
                // back.
                IdTags.Remove(currentIdTag.IdTag);
                this.PrintMessageToDebugSp("(IDTags) Delete IdTag data for <" + currentIdTag.IdTag + ">", false);

                ImportIdTags(IdTagData.GetCsvLines(IdTags, true, true).ToArray(), false);
                SendKnownIdTags();           // List has to be updated if there is something new in it.
                SendUserListToSp();
            }
        }

        /// <summary>
        /// The LogfileRecreationRunning flag makes writes ignored while a rebuild is in progress;
        /// it is cleared after RecreateLogfiles returns or throws, because the exception is
        /// discarded.
        /// </summary>
        private void SPHandler_CreateLogfilesFromDatabase(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!LogfileRecreationRunning)
            {
                // Set guard
                LogfileRecreationRunning = true;

                this.PrintMessageToDebugSp("Creating logfiles from database ... ", true);

                Task.Factory.StartNew(new Action(() =>
                {
                    try
                    {
                        RecreateLogfiles();
                    }
                    catch (Exception)
                    {
                    }
                    LogfileRecreationRunning = false;
                }));
            }
        }


        /// <summary>
        /// Exports three files whose names come from the given path; for "C:\exp\data.csv" these
        /// are data.csv, data_users.csv and data_runtime.csv, all in that folder.
        /// </summary>
        private void SPHandler_ExportDataBase(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    try
                    {

                        string file = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                        FileInfo f = new FileInfo(file);
                        string directory = f.Directory.FullName;
                        // Without an extension, the path is used as given and the suffixes are
                        // appended directly, e.g. "data" gives "data_users".
                        string fileWithoutExtension = file;
                        if (!string.IsNullOrEmpty(f.Extension))
                        {
                            // LastIndexOf finds the final occurrence of the extension, so only the
                            // trailing extension is cut off before the suffix is inserted.
                            int idx = f.FullName.LastIndexOf(f.Extension);
                            fileWithoutExtension = f.FullName.Substring(0, idx);
                        }
                        string userExportFile = fileWithoutExtension + "_users" + f.Extension;
                        string runtimeExportFile = fileWithoutExtension + "_runtime" + f.Extension;

                        // Runs database, id tags, then runtime data; an exception stops the
                        // remaining steps and is discarded, so no failure message comes from this
                        // handler.
                        this.ExportDatabase(file, false);
                        this.StoreIdTagsToFile(userExportFile, false);
                        this.ExportRuntimeData(runtimeExportFile, false);
                    }
                    catch (Exception)
                    {
                    }
                }));
            }
        }
        /// <summary>
        /// Imports from the same three file names that the export handler derives, beginning with
        /// the database file.
        /// </summary>
        private void SPHandler_ImportDataBase(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    try
                    {

                        string file = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                        FileInfo f = new FileInfo(file);
                        string directory = f.Directory.FullName;

                        string fileWithoutExtension = f.FullName;
                        if (!string.IsNullOrEmpty(f.Extension))
                        {
                            int idx = f.FullName.LastIndexOf(f.Extension);
                            fileWithoutExtension = f.FullName.Substring(0, idx);
                        }
                        string userExportFile = fileWithoutExtension + "_users" + f.Extension;
                        string runtimeExportFile = fileWithoutExtension + "_runtime" + f.Extension;

                        this.ImportDatabase(file);
                        // A missing users file is logged and skipped, but the runtime import is
                        // still attempted; after a users import the list is synced to the
                        // stations.
                        if (File.Exists(userExportFile))
                        {
                            this.ImportIdTags(File.ReadAllLines(userExportFile), false);
                            SyncListToStations();
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Error importing file " + userExportFile + " - File not found.", true);
                        }

                        // Runs even when the users file was missing; any exception ends the task
                        // and is discarded.
                        this.ImportRuntimeData(runtimeExportFile);
                    }
                    catch (Exception)
                    {
                    }
                }));
            }
        }
        /// <summary>
        /// Clears the database on a background task whatever value is written; the task has no
        /// exception handling of its own.
        /// </summary>
        private void SPHandler_ClearDataBase(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                ClearDatabase();
            }));
        }


        #endregion
        #endregion
    }
}
