/*
 * Registers every shared property of the OCPP component, each through one AddSpAndMqttTopic call
 * that receives the backing field by reference, the two caller flags, the component id from GetID,
 * an external name, an optional output type, the accepted input types and the SPHandler_ method
 * that reacts to incoming values. The calls fall into three shapes: output only (one Type), input
 * only (Type array plus handler), and in/out (output Type, input Type array, handler). The flag
 * for creating and adding properties is forwarded to every call. The MQTT topic-list flag is
 * forwarded only by the common block; the IdTag and database entries pass a literal false.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.ChargeHistoryBridge;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// A sydefen component for a web based OCPP server that is able to communicate with OCPP compatible charging stations.
    /// </summary>
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
		/// <summary>
		/// Inits own SharedProperties.
		/// </summary>
		/// <param name="addSps">If true own SharedProperties will be created and added.</param>
		/// <param name="createTopicList">If true mqtt list will be generated.</param>
		private void InitSharedProperties(bool addSps, bool createTopicList)
		{
			// common
			AddSpAndMqttTopic(ref _spInOutDriverOnOff, addSps, createTopicList, GetID, "Sp_DriverOnOff", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DriverOnOff, null);
			// Output-only form: only an output type is given, with no input types and no handler,
			// so incoming values have nothing here to route them to.
			AddSpAndMqttTopic(ref _spOutRunning, addSps, createTopicList, GetID, "Running", typeof(bool));
			AddSpAndMqttTopic(ref _spOutDebug, addSps, createTopicList, GetID, "Debug", typeof(string));
			AddSpAndMqttTopic(ref _spOutVerboseDebug, addSps, createTopicList, GetID, "VerboseDebug", typeof(string));
			AddSpAndMqttTopic(ref _spOutDebugMqtt, addSps, createTopicList, GetID, "DebugMqtt", typeof(string));
			AddSpAndMqttTopic(ref _spOutMqttConnected, addSps, createTopicList, GetID, "MqttConnected", typeof(bool));
			// Input-only form: the array lists the value types accepted from outside, here either
			// a plain bool or a DataPointBooleanValue, and SPHandler_DebugVerbose receives them;
			// no output type is registered.
			AddSpAndMqttTopic(ref _spInVerbose, addSps, createTopicList, GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_DebugVerbose);
			// Accepts either an untyped object or a uint, so a sender may trigger the clear with
			// any value or with a number.
			AddSpAndMqttTopic(ref _spInClearAllProfiles, addSps, createTopicList, GetID, "ClearAllProfiles", new Type[] { typeof(object), typeof(uint) }, SPHandler_ClearAllProfiles);
			// The global teach-in switch and the per-station switch below are separate properties
			// with separate handlers, so changing one does not pass through the other's handler.
			AddSpAndMqttTopic(ref _spInEnableIdTeachIn, addSps, createTopicList, GetID, "EnableIdTeachIn", new Type[] { typeof(bool) }, SPHandler_EnableIdTeachIn);
			AddSpAndMqttTopic(ref _spInEnableIdTeachInPerStation, addSps, createTopicList, GetID, "EnableIdTeachInPerStation", new Type[] { typeof(bool) }, SPHandler_EnableIdTeachPerStation);
			AddSpAndMqttTopic(ref _spOutTeachModeTagAdded, addSps, createTopicList, GetID, "TeachModeTagAdded", typeof(string));
			AddSpAndMqttTopic(ref _spInDisableConnectionCheck, addSps, createTopicList, GetID, "DisableConnectionCheck", new Type[] { typeof(bool) }, SPHandler_DisableConnectionCheck);
			AddSpAndMqttTopic(ref _spOutMessagesReduced, addSps, createTopicList, GetID, "MessagesReduced", typeof(string));
			AddSpAndMqttTopic(ref _spOutMessages, addSps, createTopicList, GetID, "Messages", typeof(string));
			AddSpAndMqttTopic(ref _spOutKnownStationNames, addSps, createTopicList, GetID, "KnownStationNames", typeof(string));
			AddSpAndMqttTopic(ref _spOutActivatedStations, addSps, createTopicList, GetID, "ActivatedStations", typeof(string));
			AddSpAndMqttTopic(ref _spOutConnectedStations, addSps, createTopicList, GetID, "ConnectedStations", typeof(string));
			AddSpAndMqttTopic(ref _spOutAvailableStations, addSps, createTopicList, GetID, "AvailableStations", typeof(string));
			AddSpAndMqttTopic(ref _spOutChargingStations, addSps, createTopicList, GetID, "ChargingStations", typeof(string));
			AddSpAndMqttTopic(ref _spOutUnknownStations, addSps, createTopicList, GetID, "UnknownStations", typeof(string));
			AddSpAndMqttTopic(ref _spOutLastRejectedId, addSps, createTopicList, GetID, "LastRejectedId", typeof(string));
			AddSpAndMqttTopic(ref _spOutLastAcceptedId, addSps, createTopicList, GetID, "LastAcceptedId", typeof(string));
			// The string input goes to SPHandler_ExportMqttTopics; the list it works on is the one
			// built from the calls whose topic-list flag is true.
			AddSpAndMqttTopic(ref _spInExportMqttTopics, addSps, createTopicList, GetID, "ExportMqttTopics", new Type[] { typeof(string) }, SPHandler_ExportMqttTopics);
			// The external names "Import" and "Export" differ from the field and handler names, so
			// anything addressing these properties from outside must use these short strings.
			AddSpAndMqttTopic(ref _spInImportUsersFile, addSps, createTopicList, GetID, "Import", new Type[] { typeof(string) }, SPHandler_ImportUsersFile); 
			AddSpAndMqttTopic(ref _spInExportUsersFile, addSps, createTopicList, GetID, "Export", new Type[] { typeof(string) }, SPHandler_ExportUsersFile);
			AddSpAndMqttTopic(ref _spInImportUsersCsv, addSps, createTopicList, GetID, "ImportUsersCsv", new Type[] { typeof(string) }, SPHandler_ImportUsersCsv);
			// The CSV export is split into an object-typed trigger input and the separate string
			// output ExportUsersCsv registered next.
			AddSpAndMqttTopic(ref _spInExportUsersCsvTrigger, addSps, createTopicList, GetID, "ExportUsersCsvTrigger", new Type[] { typeof(object) }, SPHandler_ExportUsersCsv);
			AddSpAndMqttTopic(ref _spOutExportUsersCsv, addSps, createTopicList, GetID, "ExportUsersCsv", typeof(string));
			// The sync trigger is paired with two outputs: SyncListWithAllStationsProgress as a
			// byte and SyncListWithAllStationsRunning as a bool.
			AddSpAndMqttTopic(ref _spInSyncListWithAllStations, addSps, createTopicList, GetID, "SyncListWithAllStations", new Type[] { typeof(object) }, SPHandler_SyncListWithStations);
			AddSpAndMqttTopic(ref _spOutSyncListWithAllStationsProgress, addSps, createTopicList, GetID, "SyncListWithAllStationsProgress", typeof(byte));
			AddSpAndMqttTopic(ref _spOutSyncListWithAllStationsRunning, addSps, createTopicList, GetID, "SyncListWithAllStationsRunning", typeof(bool));
			AddSpAndMqttTopic(ref _spOutCurrentTagListVersion, addSps, createTopicList, GetID, "CurrentTagListVersion", typeof(int));
			// In/out form: the same name carries an output type and accepted input types, so the
			// property can be read as a value and also set through SPHandler_LocalIp.
			AddSpAndMqttTopic(ref _spInOutLocalIp, addSps, createTopicList, GetID, "SpLocalIpAddress", typeof(string), new Type[] { typeof(string) }, SPHandler_LocalIp);
			AddSpAndMqttTopic(ref _spInOutMailerActive, addSps, createTopicList, GetID, "SpEnableMailer", typeof(bool), new Type[] { typeof(bool) }, SPHandler_MailerActive);
			AddSpAndMqttTopic(ref _spInOutSendMailsToUserOnSuspend, addSps, createTopicList, GetID, "SpSendMailsToUserOnSuspend", typeof(bool), new Type[] { typeof(bool) }, SPHandler_SendMailsToUserOnSuspend);
			AddSpAndMqttTopic(ref _spInOutSendMailsToUserOnTxDone, addSps, createTopicList, GetID, "SpSendMailsToUserOnTxDone", typeof(bool), new Type[] { typeof(bool) }, SPHandler_SendMailsToUserOnTxDone);
			AddSpAndMqttTopic(ref _spInOutAdminMail, addSps, createTopicList, GetID, "AdminEmail", typeof(string), new Type[] { typeof(string) }, SPHandler_AdminMail);
			AddSpAndMqttTopic(ref _spInOutAlternativeMail, addSps, createTopicList, GetID, "AlternativeEmail", typeof(string), new Type[] { typeof(string) }, SPHandler_AlternativeMail);
			// The external names "SendLogsNow" and "SendLastMonthLogs" do not match their field
			// names; the first routes to SPHandler_SendAllOrMonthToDateLogsToAdmin.
			AddSpAndMqttTopic(ref _spInSendMonthToDateLogsToAdmin, addSps, createTopicList, GetID, "SendLogsNow", new Type[] { typeof(bool) }, SPHandler_SendAllOrMonthToDateLogsToAdmin);
			AddSpAndMqttTopic(ref _spInSendLastMonthLogsAll, addSps, createTopicList, GetID, "SendLastMonthLogs", new Type[] { typeof(bool) }, SPHandler_SendLastPeriodLogs);
			AddSpAndMqttTopic(ref _spOutStationCountTotal, addSps, createTopicList, GetID, "StationCountTotal", typeof(int));
			AddSpAndMqttTopic(ref _spOutChargePointCountTotal, addSps, createTopicList, GetID, "ChargePointCountTotal", typeof(int));
			AddSpAndMqttTopic(ref _spOutChargePointCountOnline, addSps, createTopicList, GetID, "ChargePointCountOnline", typeof(int));
			// Several count fields named ChargePointCount are published under names starting with
			// StationCount, here and in the lines up to the Charging count, so the field name does
			// not predict the external name.
			AddSpAndMqttTopic(ref _spOutChargePointCountTotalNotAvailable, addSps, createTopicList, GetID, "StationCountTotalNotAvailable", typeof(int));
			AddSpAndMqttTopic(ref _spOutStationCountOnline, addSps, createTopicList, GetID, "StationCountOnline", typeof(int));
			AddSpAndMqttTopic(ref _spOutChargePointCountAvailable, addSps, createTopicList, GetID, "StationCountAvailable", typeof(int));
			AddSpAndMqttTopic(ref _spOutChargePointCountOccupied, addSps, createTopicList, GetID, "StationCountOccupied", typeof(int));
			AddSpAndMqttTopic(ref _spOutChargePointCountCharging, addSps, createTopicList, GetID, "StationCountCharging", typeof(int));
			// StationsCalendar and UsersCalendar share SPHandler_Calendar, so any change to that
			// handler affects both calendars alike.
			AddSpAndMqttTopic(ref _spInOutStationsCalendar, addSps, createTopicList, GetID, "StationsCalendar", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, SPHandler_Calendar);
			AddSpAndMqttTopic(ref _spInOutUsersCalendar, addSps, createTopicList, GetID, "UsersCalendar", typeof(CalendarToEditorData), new Type[] { typeof(CalendarToEditorData) }, SPHandler_Calendar);
			// Both bridge properties exchange structured bridge data objects in both directions
			// rather than primitive values, each with its own handler.
			AddSpAndMqttTopic(ref _spInOutChargePointBridge, addSps, createTopicList, GetID, "ChargePointBridge", typeof(ChargeStationBridgeData), new Type[] { typeof(ChargeStationBridgeData) }, SPHandler_ChargePointBridge);
			AddSpAndMqttTopic(ref _spInOutChargeHistoryBridge, addSps, createTopicList, GetID, "ChargeHistoryBridge", typeof(ChargeHistoryBridgeData), new Type[] { typeof(ChargeHistoryBridgeData) }, SPHandler_ChargeHistoryBridge);

			AddSpAndMqttTopic(ref _spOutUserFileExported, addSps, createTopicList, GetID, "UserFileExported", typeof(string));

			// Object-typed input: only the arrival of a value is registered, with no specific
			// value type.
			AddSpAndMqttTopic(ref _spInResetAllStationsMeters, addSps, createTopicList, GetID, "ResetAllStationsMeters", new Type[] { typeof(object) }, SPHandler_ResetAllStationsMeters);
			#region IdTag

			// From here on the topic-list flag is a literal false: with addSps true these
			// properties are still created, but with createTopicList true they still do not enter
			// the MQTT topic list.
			AddSpAndMqttTopic(ref _spIdTag_Ids, addSps, false, GetID, "IdTag_Ids", typeof(string));


			// Each IdTag field from here to the mail settings is an in/out property, so the
			// current value can be published and also edited through its own SPHandler_IdTag_
			// method.
			AddSpAndMqttTopic(ref _spIdTag_Id, addSps, false, GetID, "IdTag_Id", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_Id);

			AddSpAndMqttTopic(ref _spIdTag_Username, addSps, false, GetID, "IdTag_Username", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_Username);

			AddSpAndMqttTopic(ref _spIdTag_ExpirationDate, addSps, false, GetID, "IdTag_ExpirationDate", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_ExpirationDate);

			AddSpAndMqttTopic(ref _spIdTag_RestrictToChargePoints, addSps, false, GetID, "IdTag_RestrictToChargePoints", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_RestrictToChargePoints);

			AddSpAndMqttTopic(ref _spIdTag_AllowedChargePoints, addSps, false, GetID, "IdTag_AllowedChargePoints", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_AllowedChargePoints);

			// The output type is null, so this and the next four entries are inputs only, even
			// though they use the in/out overload.
			AddSpAndMqttTopic(ref _spIdTag_ToggleAllowedChargePoint, addSps, false, GetID, "IdTag_ToggleAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_ToggleAllowedChargePoint);

			AddSpAndMqttTopic(ref _spIdTag_AddAllowedChargePoints, addSps, false, GetID, "IdTag_AddAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_AddAllowedChargePoints);

			AddSpAndMqttTopic(ref _spIdTag_RemoveAllowedChargePoint, addSps, false, GetID, "IdTag_RemoveAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_RemoveAllowedChargePoint);

			// The None and All entries take object-typed values and route them to their own
			// handlers.
			AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsNone, addSps, false, GetID, "IdTag_AllowedChargePointsNone", null, new Type[] { typeof(object) }, SPHandler_IdTag_AllowedChargePointsNone);

			AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsAll, addSps, false, GetID, "IdTag_AllowedChargePointsAll", null, new Type[] { typeof(object) }, SPHandler_IdTag_AllowedChargePointsAll);

			// The cast picks the in/out overload while passing no input types and no handler,
			// which leaves this an output-only string.
			AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsList, addSps, false, GetID, "IdTag_AllowedChargePointsList", typeof(string), (Type[])null, null);

			AddSpAndMqttTopic(ref _spIdTag_RestrictByCalendar, addSps, false, GetID, "IdTag_RestrictByCalendar", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_RestrictByCalendar);

			AddSpAndMqttTopic(ref _spIdTag_MailAddress, addSps, false, GetID, "IdTag_MailAddress", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_MailAddress);

			AddSpAndMqttTopic(ref _spIdTag_SendMailAfterTransaction, addSps, false, GetID, "IdTag_SendMailAfterTransaction", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_SendMailAfterTransaction);

			AddSpAndMqttTopic(ref _spIdTag_SendMonthly, addSps, false, GetID, "IdTag_SendMonthly", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_SendMonthly);

			// Store and Delete are bool inputs with no output type, each handled by its own
			// handler.
			AddSpAndMqttTopic(ref _spIdTag_Store, addSps, false, GetID, "IdTag_Store", new Type[] { typeof(bool) }, SPHandler_IdTag_Store);

			AddSpAndMqttTopic(ref _spIdTag_Delete, addSps, false, GetID, "IdTag_Delete", new Type[] { typeof(bool) }, SPHandler_IdTag_Delete);
			#endregion IdTag

			// The database entries also pass false for the topic list, so like the IdTag block
			// they are never in the exported MQTT list.
			AddSpAndMqttTopic(ref _spInExportDataBase, addSps, false, GetID, "ExportDataBase", new Type[] { typeof(string) }, SPHandler_ExportDataBase);

			AddSpAndMqttTopic(ref _spInImportDataBase, addSps, false, GetID, "ImportDataBase", new Type[] { typeof(string) }, SPHandler_ImportDataBase);

			AddSpAndMqttTopic(ref _spInClearDataBase, addSps, false, GetID, "ClearDataBase", new Type[] { typeof(object)}, SPHandler_ClearDataBase);

			// Object-typed trigger with no output; being the last call here, it is the last
			// property registered.
			AddSpAndMqttTopic(ref _spInCreateLogfilesFromDatabase, addSps, false, GetID, "CreateLogfilesFromDatabase", new Type[] { typeof(object) }, SPHandler_CreateLogfilesFromDatabase);
		}
    }
}
