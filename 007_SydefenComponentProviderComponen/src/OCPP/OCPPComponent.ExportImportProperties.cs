/*
 * Handles the shared-property requests that export and import data for the OCPP component: the
 * calculated MQTT topic list, the ID tag (user) list, calendar appointments, runtime configuration
 * values and DLM commands. A user import flows from a file or CSV text into ImportIdTags, which
 * replaces IdTags only if every line parses. It then rebuilds and persists _Property_Users, bumps
 * ListVersion, rebuilds the calendar resource lists and pushes them to the calendar editors, and
 * finally writes idtags.csv and republishes the known tags. Calendar data coming from an editor
 * replaces the stations, users or per-station appointment list, links changed occurrences to their
 * recurring pattern, and stores the list under a "CalendarAppointments_" key. Every editor is then
 * refreshed. All loads and stores go through _RTConfigValues, which ConnectToRTConfigDataStore
 * must set first. DLM values pass several guards and are then handled on a separate task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using Sydefen.LayerCommunication.SharedProperties.Facade;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.LicensingEntities;
using Sydefen.Definitions.MqttClient;
using Sydefen.KernelIntegration.OCPP.Facade;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.UserManagement;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.LayerConfiguration.KernelIntegration.Calendar.Facade;
using Sydefen.LayerConfiguration.KernelIntegration.MqttClient.Facade;
using Sydefen.LayerConfiguration.KernelIntegration.OCPP.Facade;
using Sydefen.Definitions.Common;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent
    {
        #region Export/Import of calculated MQTT topics

        /// <summary>
        /// Writes every calculated topic as a subscribe-only text channel to a CSV file, by default
        /// OCPP\mqttTopics.csv in the service folder. Any exception is swallowed without a debug
        /// message, so a failed export can show no output at all.
        /// </summary>
        private void SPHandler_ExportMqttTopics(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                string path = PathDef.SydefenServiceFolder + @"\OCPP\mqttTopics.csv";

                // Only a string value overrides the default path; any other value type keeps the
                // service-folder path.
                if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
                    path = (string)Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);

                // Calls both init routines without adding shared properties but with
                // createTopicList set, before the loop below reads _topics.
                InitSharedProperties(addSps: false, createTopicList: true); InitDynamicProperties(addSps: false, createTopicList: true);

                MqttClientChannelList mqttChannels = new MqttClientChannelList();
                // Channel IDs start at 1 and increase once per topic, so three topics get IDs 1, 2
                // and 3.
                var counter = 1;

                foreach (var item in _topics)
                {
                    MqttClientChannel mqttChannel = new MqttClientChannel()
                    {
                        ID = counter++,
                        Topic = MqttBaseTopic + "/" + item,
                        Subscribe = true,
                        Publish = false,
                        Retain = _Property_MqttRetain,
                        CodingType = CodingTypes.Text
                    };

                    mqttChannels.AddCandidate(mqttChannel);
                }

                // Once the channel list is built, the export no longer depends on _topics.
                _topics.Clear(); // in case of exception, clear anyway

                string errorMessage;
                // ExportCsv reports success as its return value and the reason for a failure
                // through errorMessage. Both outcomes are logged together with the path.
                if (Sydefen.Definitions.MqttClient.HelperFunctions.ExportCsv(path, mqttChannels, includeBaseTopic: false, baseTopic: "", errorMessage: out errorMessage))
                {
                    PrintMessageToDebugSp("Export of MQTT topics to file <" + path + "> done.");
                }
                else
                {
                    PrintMessageToDebugSp("Export of MQTT topics to file <" + path + "> failed: " + errorMessage);
                }
            }
            catch { }
        }

        #endregion

        #region export/import of the Id Tag List (user list)

        /// <summary>
        /// Only string values start the export. An empty string reaches StoreIdTagsToFile as an
        /// empty filename and so falls back to the default idtags.csv path.
        /// </summary>
        void SPHandler_ExportUsersFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
            {
                var filename = (string)Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);
                StoreIdTagsToFile(filename, printVerboseOnly: false);
            }
        }

        /// <summary>
        /// Reads the file line by line, imports it, republishes the CSV and syncs all stations.
        /// These last two steps also run when ImportIdTags rejected the content, in which case they
        /// resend the unchanged list. A missing file is only reported, and non-string values are
        /// ignored.
        /// </summary>
        void SPHandler_ImportUsersFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
            {
                var filename = (string)Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);

                if (File.Exists(filename))
                {
                    var content = File.ReadAllLines(filename);
                    ImportIdTags(content, oldRuntimeDataImport: false);
                    SendUserListToSp();
                    SyncListToStations(); // to every charging point
                }
                else
                {
                    PrintMessageToDebugSp("Error importing file " + filename + " - File not found.", error: true);
                }
            }
        }

        /// <summary>
        /// Serializes the current IdTags with IdTagData.GetCsvLines and publishes them as one text
        /// joined by Environment.NewLine on _spOutExportUsersCsv.
        /// </summary>
        private void SendUserListToSp()
        {
            List<string> content = IdTagData.GetCsvLines(IdTags);
            SetSp(_spOutExportUsersCsv, string.Join(Environment.NewLine, content), true);
        }

        /// <summary>
        /// Any incoming value triggers the export; the value itself is not used.
        /// </summary>
        void SPHandler_ExportUsersCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SendUserListToSp();
        }

        void SPHandler_ImportUsersCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
            {
                var content = (string)Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);
                // Turns CRLF into LF before splitting, so Windows and Unix line endings give the
                // same lines. A trailing newline leaves an empty last element, which is passed on
                // to ImportCsvLines.
                ImportIdTags(content.Replace("\r\n", "\n").Split('\n'), oldRuntimeDataImport: false);
                SendUserListToSp();
                SyncListToStations(); // to every charging point
            }
        }

        /// <summary>
        /// Replaces the ID tag list all or nothing: IdTags changes only when ImportCsvLines reports
        /// success, otherwise the corrupt lines are logged and the current list stays. In both
        /// cases the list is then written to the default file and the known tags are resent. With
        /// oldRuntimeDataImport set, the name-to-guid lookup stays empty, and neither the version
        /// bump nor the calendar refresh runs.
        /// </summary>
        private void ImportIdTags(string[] lines, bool oldRuntimeDataImport = false)
        {
            // Hands the current name-to-guid pairs to ImportCsvLines. When two tags share a name,
            // only the first one found is kept in the lookup.
            Dictionary<string, Guid> guidLookUp = new Dictionary<string, Guid>();

            if (!oldRuntimeDataImport)
            {
                lock (IdTags)
                {
                    foreach (var tagH in IdTags.Values)
                    {
                        if (!guidLookUp.ContainsKey(tagH.Name))
                        {
                            guidLookUp.Add(tagH.Name, tagH.guid);
                        }
                    }
                }
            }

            Dictionary<string, IdTagData> IdTagsTmp;
            List<string> corruptEntries;

            if (IdTagData.ImportCsvLines(lines, out IdTagsTmp, out corruptEntries, oldRuntimeDataImport, guidLookUp))
            {
                lock (IdTags)
                {
                    // The whole dictionary reference is swapped rather than edited in place.
                    IdTags = IdTagsTmp;
                }

                // The mailer is optional and only gets the new tags when it exists.
                if (_mailer != null)
                    _mailer.UpdateIdtags(IdTags);


                // _Property_Users is rebuilt from scratch, with channel IDs starting at 0. A tag
                // without an expiration date is stored with DateTime.MaxValue.
                _Property_Users = new IdTagChannelList();
                var counter = 0;
                foreach (var entry in IdTagsTmp.Values)
                {
                    IdTagChannel cChannel = new IdTagChannel()
                    {
                        ID = counter++,
                        IdTag = entry.IdTag,
                        Name = entry.Name,
                        ExpirationDate = (entry.ExpirationDate.HasValue ? entry.ExpirationDate.Value : DateTime.MaxValue),
                        RestrictAccessToSpecificChargingPoints = entry.RestrictAccessToSpecificChargingPoints,
                        AllowedChargingPoints = entry.AllowedChargingPoints,
                        RestrictAccessByCalendar = entry.RestrictAccessByCalendar,
                        MailAddresses = entry.MailAddresses,
                        SendAfterTransaction = entry.SendAfterTransaction,
                        SendMonthly = entry.SendMonthly,
                        Guid = entry.guid
                    };

                    _Property_Users.AddCandidate(cChannel);
                }

                // Attaches the current station channels to the user list before it is persisted
                // under the "Users" key.
                _Property_Users.Stations = this._Property_Channels;
                ConfigValuesStore("Users", _Property_Users);

                // A runtime-db import is only logged. A user import also increments and publishes
                // ListVersion and stores it as a runtime value. GenerateResourceListForCalendar
                // must run before SendDataToCalendarEditor, because the latter sends
                // _UserListForCalendarEditor, which the former rebuilds.
                if (oldRuntimeDataImport)
                {
                    PrintMessageToDebugSp(string.Format("(IDTags) Imported id tags from runtime db ({0} id tags)", _Property_Users.Count), false, false);
                }
                else
                {
                    PrintMessageToDebugSp(string.Format("(IDTags) ID Tag import succeeded ({0} id tags)", _Property_Users.Count), false, false);
                    ListVersion++;
                    SetSp(_spOutCurrentTagListVersion, ListVersion, true);
                    RuntimeValuesStore("ListVersion");

                    this.GenerateResourceListForCalendar();
                    this.SendDataToCalendarEditor();
                }
            }
            else // some errors are found!
            {
                // Builds one text line per corrupt entry for the error message.
                string corrupt = "";
                foreach (var item in corruptEntries)
                {
                    corrupt += item + Environment.NewLine;
                }

                PrintMessageToDebugSp("(IDTags) Found some errors in the following lines. Do not update internal list: \r\n" + corrupt, error: true);

                // dont't publish list in this case
            }

            // Runs after both branches; a null filename makes StoreIdTagsToFile use the default
            // path.
            StoreIdTagsToFile(null, false);
            SendKnownIdTags();
        }

        

        private bool StoreIdTagsToFile(string filename = null, bool printVerboseOnly = false)
        {
            bool retVal = false;
            if (string.IsNullOrEmpty(filename))
            {
                filename = PathDef.SydefenServiceFolder + @"\OCPP\idtags.csv";
            }

            // The CSV lines are built outside the try block, so an exception from GetCsvLines is
            // not caught here.
            List<string> lines = IdTagData.GetCsvLines(IdTags);
            try
            {

                if (!Path.IsPathRooted(filename))
                    filename = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + filename;

                File.WriteAllLines(filename, lines);

                retVal = true;

                PrintMessageToDebugSp("(IDTags) User export done. Stored to file <" + filename + ">", false, printVerboseOnly);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("(IDTags) Error during export of user data: " + ex.Message, true, false);
            }

            // The resolved filename is sent even when writing failed, so listeners get the path
            // that was attempted.
            if (_spOutUserFileExported != null)
                _spOutUserFileExported.SendValue(filename);

            return retVal;
        }

        /// <summary>
        /// Publishes a tab-separated table with the header "User\tID Tag". It holds one row per
        /// current tag, then one row per tag from _DB.GetIdTags(), whose names are prefixed with
        /// OldStationsPrefix. Rows are added for both sources, so a tag known in both appears
        /// twice. Afterwards the current tag selection is cleared.
        /// </summary>
        private void SendKnownIdTags()
        {
            var sp = _spIdTag_Ids;

            string s = "User\tID Tag";
            var idTags = new List<string>();

            foreach (var idTag in this.IdTags.Keys)
            {
                if (!idTags.Contains(idTag))
                    idTags.Add(idTag);

                // The header makes s non-empty from the start, so every row is preceded by a
                // newline.
                if (s != "")
                    s += Environment.NewLine;
                s += IdTags[idTag].Name + "\t" + idTag;
            }

            // The names of these older tags come straight from the _DB dictionary values, not from
            // IdTags.
            var oldTags = _DB.GetIdTags();

            foreach (var idTag in oldTags.Keys)
            {
                if (!idTags.Contains(idTag))
                    idTags.Add(idTag);

                if (s != "")
                    s += Environment.NewLine;
                s += OldStationsPrefix + oldTags[idTag] + "\t" + idTag;
            }

            if (sp != null)
                sp.SendValue(s);

            // Resets the selected tag: currentIdTag becomes null, text fields get "", and flag
            // fields get null. Each property may be missing, hence the null checks.
            currentIdTag = null;
            if (_spIdTag_Id != null)
                _spIdTag_Id.SendValue("");
            if (_spIdTag_AllowedChargePoints != null)
                _spIdTag_AllowedChargePoints.SendValue("");
            if (_spIdTag_AllowedChargePointsList != null)
                _spIdTag_AllowedChargePointsList.SendValue("");
            if (_spIdTag_ExpirationDate != null)
                _spIdTag_ExpirationDate.SendValue("");
            if (_spIdTag_MailAddress != null)
                _spIdTag_MailAddress.SendValue("");
            if (_spIdTag_RestrictByCalendar != null)
                _spIdTag_RestrictByCalendar.SendValue(null);
            if (_spIdTag_RestrictToChargePoints != null)
                _spIdTag_RestrictToChargePoints.SendValue(null);
            if (_spIdTag_SendMailAfterTransaction != null)
                _spIdTag_SendMailAfterTransaction.SendValue(null);
            if (_spIdTag_SendMonthly != null)
                _spIdTag_SendMonthly.SendValue(null);
            if (_spIdTag_Username != null)
                _spIdTag_Username.SendValue("");
        }

        #endregion

        #region calendar import/export/merge

        /// <summary>
        /// Rebuilds two calendar output lists, one for users and one for stations. Each starts with
        /// an "ALL" entry with a fixed guid, followed only by entries whose calendar restriction is
        /// enabled. Users are shown in Azure and stations in their configured color. An exception
        /// on one entry is traced and only that entry is skipped.
        /// </summary>
        private void GenerateResourceListForCalendar()
        {
            _UserListForCalendarEditor.Clear();

            CalendarOutput co = new CalendarOutput();
            co.ID = AllUsersGuid;
            co.Name = "ALL";
            _UserListForCalendarEditor.AddCandidate(co);

            foreach (var tag in this.IdTags.Values)
            {
                if (tag.RestrictAccessByCalendar)
                {
                    try
                    {
                        co = new CalendarOutput();
                        co.Name = tag.Name + " (" + tag.IdTag + ")";
                        co.ID = tag.guid;
                        var selectedColor = System.Drawing.Color.Azure;
                        // Converts the System.Drawing color to a WPF media color by copying its A,
                        // R, G and B components.
                        co.OutputColor = System.Windows.Media.Color.FromArgb(selectedColor.A, selectedColor.R, selectedColor.G, selectedColor.B);
                        _UserListForCalendarEditor.AddCandidate(co);
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("OCPP Component GenerateIdTagListForCalendar() Exception: " + ex.Message);
                    }
                }
            }

            /* StationsListForCalendarEditor */

            _StationsListForCalendarEditor.Clear();

            // Reuses the variable co; the stations list gets its own "ALL" entry keyed by
            // AllStationsGuid.
            co = new CalendarOutput();
            co.ID = AllStationsGuid;
            co.Name = "ALL";
            _StationsListForCalendarEditor.AddCandidate(co);

            foreach (var channel in this._Property_Channels.Values)
            {
                if (channel.ExtendedSettingsToUse.RestrictByCalendar)
                {
                    try
                    {
                        co = new CalendarOutput();
                        co.Name = channel.Name + " (" + channel.StationId + ")";
                        co.ID = channel.Guid;
                        co.OutputColor = channel.ExtendedSettingsToUse.Color;
                        _StationsListForCalendarEditor.AddCandidate(co);
                    }
                    catch (Exception ex)
                    {
                        // This message uses the same text as the user list, so a trace line alone
                        // does not show which list failed.
                        Sydefen.Definitions.SimpleTrace.Error("OCPP Component GenerateIdTagListForCalendar() Exception: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one packet per station, with the user list as outputs and a Clone() of that
        /// station's appointments, to its editor shared property and to the charge point bridge. It
        /// then sends a station-wide packet and a user-wide packet. An exception stops the
        /// remaining packets and is logged.
        /// </summary>
        private void SendDataToCalendarEditor(bool IsSimpleCalendarPacket = false)
        {
            try
            {
                foreach (var station in this._Property_Channels.Values)
                {
                    CalendarToEditorData data = new CalendarToEditorData();
                    data.IgnoreUserManagement = true; // otherwise, the calendar editor might not display data
                    data.IsSimpleCalendarPacket = IsSimpleCalendarPacket;
                    data.Sender = CalendarDataSender.Component;
                    data.Outputs = _UserListForCalendarEditor;
                    data.Appointments = (CalendarAppointmentList)station._Appointments.Clone();

                    // Finds the station's editor property by an internal name built from the
                    // station name, the "SpSuffixCalendarEditor" suffix and -1.
                    SetSp(this.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(station.Name,
                        "SpSuffixCalendarEditor", -1)), data, true, false);

                    SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.CalendarEditor, data);
                }

                {
                    CalendarToEditorData data = new CalendarToEditorData();
                    data.IgnoreUserManagement = true; // otherwise, the calendar editor might not display data
                    data.IsSimpleCalendarPacket = IsSimpleCalendarPacket;
                    data.Sender = CalendarDataSender.Component;
                    data.Outputs = _StationsListForCalendarEditor;
                    data.Appointments = (CalendarAppointmentList)_StationsAppointments.Clone();
                    SetSp(_spInOutStationsCalendar, data, true, false);
                }

                {
                    CalendarToEditorData data = new CalendarToEditorData();
                    data.IgnoreUserManagement = true; // otherwise, the calendar editor might not display data
                    data.IsSimpleCalendarPacket = IsSimpleCalendarPacket;
                    data.Sender = CalendarDataSender.Component;
                    data.Outputs = _UserListForCalendarEditor;
                    data.Appointments = (CalendarAppointmentList)_GlobalUsersAppointments.Clone();
                    SetSp(_spInOutUsersCalendar, data, true, false);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception in SendDataToCalendarEditor(): " + ExceptionHelper.GetaAllMessages(ex), false);
            }
        }

        /// <summary>
        /// Editor changes arrive here and are always forwarded to the bridge. The decoupled method
        /// lets other callers turn that forwarding off.
        /// </summary>
        private void SPHandler_Calendar(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            this.SPHandler_Decoupled_Calendar(value, sharedProperty, true);
        }

        /// <summary>
        /// Casts the value to editor data; a failed cast is caught and traced. Recurring
        /// appointments get their recurrence info restored from the stored XML and are renamed to
        /// the recurrence Id. The rebuilt list then replaces the stations list, the users list or
        /// one station's list, depending on the property name. An unknown or unused station returns
        /// early, before all editors would be refreshed.
        /// </summary>
        private void SPHandler_Decoupled_Calendar(object value, SharedProperty sharedProperty, bool sendToBridge)
        {
            CalendarToEditorData data = null;
            try
            {
                data = (CalendarToEditorData)value;

                CalendarAppointmentList appointments = new CalendarAppointmentList();

                if (data.Appointments != null)
                {
                    foreach (CalendarAppointment calApp in data.Appointments.Values)
                    {
                        if (calApp.Appointment.DevXpressAppointment.RecurrenceInfo != null)
                        {
                            try
                            {
                                // A failed XML parse is only traced; the name below is still set
                                // from the current RecurrenceInfo.Id.
                                calApp.Appointment.DevXpressAppointment.RecurrenceInfo.FromXml(calApp.Appointment.ReccurrenceInfoXml);
                            }
                            catch (Exception ex)
                            {
                                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                            }
                            calApp.Name = calApp.Appointment.DevXpressAppointment.RecurrenceInfo.Id.ToString();
                        }

                        appointments.AddCandidate(calApp);
                    }
                }

                if (sharedProperty.Name.Equals("StationsCalendar"))
                {
                    _StationsAppointments = appointments;
                    FillAppointmmentInternalChangedOccurenceList(_StationsAppointments);
                    // AppointmentsStore(null) writes both global lists, even though only one of
                    // them changed.
                    AppointmentsStore(null);
                }
                else if (sharedProperty.Name.Equals("UsersCalendar"))
                {
                    _GlobalUsersAppointments = appointments;
                    FillAppointmmentInternalChangedOccurenceList(_GlobalUsersAppointments);
                    AppointmentsStore(null);
                }
                else
                {
                    var chargePoint = GetStation(sharedProperty);
                    if (chargePoint == null)
                        return;
                    if (!chargePoint.UseInProject)
                        return;

                    chargePoint._Appointments = appointments;
                    FillAppointmmentInternalChangedOccurenceList(chargePoint._Appointments);
                    // Per-station lists are stored under "CalendarAppointments_" plus the station
                    // id.
                    AppointmentsStore(chargePoint);

                    if (sendToBridge)
                    {
                        SendDataToChargePointBridge(chargePoint, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.CalendarEditor, data);
                    }
                }

                this.SendDataToCalendarEditor(data.IsSimpleCalendarPacket);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// With a station, loads "CalendarAppointments_&lt;StationId&gt;" while locked on that
        /// station's current list. Without one, loads the GLOBAL and GLOBAL_USERS lists. A null
        /// result keeps the current list. ConfigValuesLoad does not check _RTConfigValues, so
        /// loading before a connection throws, and that is caught and traced here.
        /// </summary>
        private void AppointmentsLoad(OCPPChannel chargePoint)
        {
            if (chargePoint != null)
            {
                lock (chargePoint._Appointments)
                {
                    try
                    {
                        CalendarAppointmentList appointments = (CalendarAppointmentList)ConfigValuesLoad("CalendarAppointments_" + chargePoint.StationId);

                        if (appointments != null)
                        {
                            chargePoint._Appointments = appointments;
                            FillAppointmmentInternalChangedOccurenceList(chargePoint._Appointments);
                        }
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("OCPP: Error loading calendar appointments for charge point " + chargePoint.StationId + ": " + ex.Message);
                    }
                }
            }
            else
            {
                try
                {
                    CalendarAppointmentList appointments = (CalendarAppointmentList)ConfigValuesLoad("CalendarAppointments_GLOBAL");

                    if (appointments != null)
                    {
                        _StationsAppointments = appointments;
                        FillAppointmmentInternalChangedOccurenceList(_StationsAppointments);
                    }

                    // The users list is loaded only if the stations list load did not throw, since
                    // both share one try block.
                    appointments = (CalendarAppointmentList)ConfigValuesLoad("CalendarAppointments_GLOBAL_USERS");

                    if (appointments != null)
                    {
                        _GlobalUsersAppointments = appointments;
                        FillAppointmmentInternalChangedOccurenceList(_GlobalUsersAppointments);
                    }
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error("OCPP: Error loading global calendar appointments: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// For each changed or deleted occurrence, looks up its recurring pattern by the guid taken
        /// from the recurrence XML and adds the occurrence to that pattern's ChangedOccurances.
        /// Occurrences whose pattern is not in the list are skipped.
        /// </summary>
        private void FillAppointmmentInternalChangedOccurenceList(CalendarAppointmentList appointments)
        {
            foreach (CalendarAppointment app in appointments.Values)
            {
                if (app.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence ||
                    app.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.DeletedOccurrence)
                {
                    // If the guid cannot be parsed, the lookup key is the string form of
                    // Guid.Empty.
                    string correspondingID = GetCorrespondingAppointmentId(app).ToString();

                    if (appointments.Contains(correspondingID))
                    {
                        appointments[correspondingID].ChangedOccurances.Add(app.Appointment);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text between the first pair of double quotes in the recurrence XML, parsed
        /// as a Guid. For example, &lt;R Id="G" X="1" /&gt; drops everything up to the first quote
        /// and the final character, leaving G" X="1" /, then cuts at the next quote to get G. Other
        /// appointment types, or any failure, give Guid.Empty.
        /// </summary>
        private Guid GetCorrespondingAppointmentId(CalendarAppointment changedOccurance)
        {
            Guid correspondingId = Guid.Empty;

            if (changedOccurance.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.ChangedOccurrence ||
                    changedOccurance.Appointment.DevXpressAppointment.Type == DevExpress.XtraScheduler.AppointmentType.DeletedOccurrence)
            {
                try
                {
                    string reccurenceInfoXml = changedOccurance.Appointment.ReccurrenceInfoXml;

                    int indx = reccurenceInfoXml.IndexOf("\"");
                    // Length - indx - 2 skips the opening quote and also drops the last character
                    // of the XML string.
                    reccurenceInfoXml = reccurenceInfoXml.Substring(indx + 1, reccurenceInfoXml.Length - indx - 2);
                    indx = reccurenceInfoXml.IndexOf("\"");
                    string guid = reccurenceInfoXml.Substring(0, indx);

                    correspondingId = Guid.Parse(guid);
                }
                catch (Exception)
                {
                }
            }
            return correspondingId;
        }

        /// <summary>
        /// Mirrors AppointmentsLoad and uses the same keys: one station under its StationId, or
        /// both global lists when chargePoint is null. Exceptions are traced, not rethrown.
        /// </summary>
        private void AppointmentsStore(OCPPChannel chargePoint)
        {
            if (chargePoint != null)
            {
                lock (chargePoint._Appointments)
                {
                    try
                    {
                        ConfigValuesStore("CalendarAppointments_" + chargePoint.StationId, chargePoint._Appointments);
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                    }
                }
            }
            else
            {
                try
                {
                    ConfigValuesStore("CalendarAppointments_GLOBAL", _StationsAppointments);
                    ConfigValuesStore("CalendarAppointments_GLOBAL_USERS", _GlobalUsersAppointments);
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }

        #endregion calendar import/export

        #region IDataConfigAccess interface implementation

        /// <summary>
        /// Attaches the runtime config store. Stores are silently skipped while it is null, but
        /// loads need it to be set.
        /// </summary>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Values are keyed by this component's AutoIncrementID plus the name.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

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

        /// <summary>
        /// Lists every config key this component persists: fixed names plus one appointment key per
        /// station, matching the keys used by AppointmentsStore. If enumerating the channels
        /// throws, the names added so far are returned.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList names = new StringList();

            names.Add("Channels");
            names.Add("Connection");
            names.Add("EnableMailer");
            names.Add("SendMailOnEvSuspend");
            names.Add("SendMailToUsers");
            names.Add("EMailSendTo");
            names.Add("EMailSendToUnknownUser");
            names.Add("Users");
            names.Add("CalendarAppointments_GLOBAL");
            names.Add("CalendarAppointments_GLOBAL_USERS");

            try
            {
                foreach (var channel in this._Property_Channels.Values)
                {
                    names.Add("CalendarAppointments_" + channel.StationId);
                }
            }
            catch
            {
            }

            return names;
        }

        /// <summary>
        /// Passes the DLM value on only when the driver is active and the station exists, is used
        /// in the project and is switched on. A failed cast is logged and leaves dlmData null,
        /// which HandleDlm then ignores. The work runs on a task, so this handler returns before
        /// the command completes.
        /// </summary>
        private void SPHandler_Dlm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            OCPPChannel channel = GetStation(sharedProperty);
            if (channel == null)
                return;
            if (!channel.UseInProject)
                return;

            if (!channel.StationOnOff)
                return;

            int connector = GetConnector(sharedProperty);

            DLMStationData dlmData = null;
            try
            {
                dlmData = (DLMStationData)value;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_Dlm() Exception converting SP value: " + ex.Message, true);
            }

            Task.Factory.StartNew(() => HandleDlm(channel, connector, dlmData));
        }

        /// <summary>
        /// Ignores data sent from a file and dispatches on the command. A missing connection,
        /// meaning the station is offline, changes how most commands are applied. Any exception,
        /// such as a parameter that does not convert, is caught and logged.
        /// </summary>
        private void HandleDlm(OCPPChannel channel, int connector, DLMStationData dlmData)
        {
            if (dlmData != null)
            {
                string error;
                ChargePoint connection = GetConnection(channel); // might be null if station is offline!
                try
                {
                    if (dlmData.Sender == DLMStationData.DlmDataSender.File)
                        return;

                    switch (dlmData.Command)
                    {
                        case DLMStationData.DlmDataCommand.SetMaxCurrent:

                            double targetCurrent = Convert.ToDouble(dlmData.Parameter);

                            // Acts only when the target differs. Online, the ramp-checking path
                            // applies it. Offline, it is set locally: connector 0 also sets
                            // connectors 1 to N, and on a one-connector station connector 1 also
                            // sets connector 0. For example, connector 0 with 16 on a
                            // two-connector station sets connectors 0, 1 and 2 to 16.
                            if (channel.GetMaxCurrent(connector) != targetCurrent)
                            {
                                if (connection != null)
                                {
                                    SetMaxCurrent_CheckRamp(channel, connector, connection, targetCurrent, "HandleDlm", out error, isAutomatic: true);
                                }
                                else
                                {
                                    channel.SetMaxCurrent(connector, targetCurrent);
                                    if (connector == 0)
                                    {
                                        for (int i = 1; i <= channel.NumberOfConenctors; i++) { channel.SetMaxCurrent(i, targetCurrent); }
                                    }
                                    else if (channel.NumberOfConenctors == 1)
                                    {
                                        channel.SetMaxCurrent(0, targetCurrent);
                                    }
                                }
                            }

                            break;
                        case DLMStationData.DlmDataCommand.EnableStation:
                        case DLMStationData.DlmDataCommand.SuspendStation:

                            // Both commands take their target state from Parameter; only
                            // SuspendStation asks SetEnableSystem to check afterwards. Nothing is
                            // sent while the controller holds the disable.
                            bool enable = Convert.ToBoolean(dlmData.Parameter);

                            if (channel.GetEnabled(connector) != enable)
                            {

                                ChangeAvailabilityRequestType type = (enable == true ? ChangeAvailabilityRequestType.Operative : ChangeAvailabilityRequestType.Inoperative);

                                if (channel.GetDisabledState(connector) != OCPPChannel.DisableSource.Controller)
                                {
                                    bool checkAfterwards = (dlmData.Command == DLMStationData.DlmDataCommand.SuspendStation ? true : false);

                                    if (connection != null)
                                    {
                                        // Online, the local disable flag changes only if
                                        // SetEnableSystem reports success.
                                        if (SetEnableSystem(channel, connector, connection, type, checkAfterwards))
                                        {
                                            channel.LocallyDisableConnector(connector, !enable, OCPPChannel.DisableSource.User);
                                        }
                                    }
                                    else
                                    {
                                        // channel has no connection -- set manual locally the system
                                        channel.SetEnabled(connector, enable);
                                        // Offline, the state is set locally and the resulting
                                        // enable value is reported to the bridge.
                                        channel.LocallyDisableConnector(connector, !enable, OCPPChannel.DisableSource.User);
                                        SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.Enable, channel.GetEnabled(connector));
                                    }
                                }
                                else
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(connection, connector) + " (HandleDlm) Do not send ChangeAvalibility() request as the connector/system was disabled by the remote controller", false, true);
                                }
                            }

                            break;
                        case DLMStationData.DlmDataCommand.LocalTransactionStop:
                            // Stopping a transaction needs a connection; offline stations ignore
                            // this command.
                            if (connection != null)
                            {
                                if (_ocpp.RemoteStopTransaction(connection, channel.GetCurrentTransactionId(connector), out RemoteStopTransactionResponse confirmation, out error))
                                {
                                    PrintMessageToDebugSp(string.Format("{0} (HandleDlm) DLM request RemoteStopTransaction() succeeded for connector {1}", GetDebugHeader(connection, connector), connector), false, true);
                                }
                                else
                                {
                                    PrintMessageToDebugSp(string.Format("{0} (HandleDlm) DLM request RemoteStopTransaction() failed for connector {1}: {2}", GetDebugHeader(connection, connector), connector, error));
                                }
                            }
                            break;

                        case DLMStationData.DlmDataCommand.UnpreferredOrPreferred:
                            bool isPreferred = Convert.ToBoolean(dlmData.Parameter);
                            // ValueChanged is checked on connector 0, and the bridge is notified
                            // with the DLM sender only when the preferred flag actually changed.
                            if (channel.ValueChanged("Preferred", isPreferred, 0))
                            {
                                SetSp(_spInOutChargePointBridge, new ChargeStationBridgeData(
                                    ChargeStationBridgeDataSender.SydefenDlm, channel.Name,
                                    connector)
                                {
                                    DataKey = ChargeStationBridgeDataKeys.Prefered,
                                    DataValue = isPreferred
                                });
                            }
                            break;

                        // Cable lock state and unknown commands are accepted without any action.
                        case DLMStationData.DlmDataCommand.CableLockState:
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures in every command branch, including a parameter that Convert
                    // cannot turn into the expected type.
                    PrintMessageToDebugSp("SPHandler_Dlm() Exception: " + ex.Message, true);
                }
            }
        }
    }
}
