/*
 * Registers the property descriptions for the "OCPPComponent" type and then fixes the order of its
 * settings entries. InitPropertyDescriptions first runs the inherited registration and then makes
 * one AddPropertyDescription call per property. Each call passes the type name, the property name,
 * the results of PDRes.GetPropertyName and PDRes.GetPropertyDescription for a key string, the
 * rights flags and, in some calls, a validation rule or null. SortProperties runs last: it calls
 * AddBasicProperties and then hands a subset of the registered names to AddToSortOrder under the
 * settings category.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.OCPP
{

    /// <summary>
    /// Subclass of ComponentTypePropertyDescriptions. Its only state is whatever the base class
    /// collects through AddPropertyDescription, AddBasicProperties and AddToSortOrder.
    /// </summary>
    public class OCPPComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Runs in three phases: the inherited registration, the calls for this type, and then
        /// SortProperties. Sorting comes last so that every name it passes to AddToSortOrder has
        /// already been registered above.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Called before any call below, so entries registered by the base class are in place
            // before the OCPP entries are added next to them.
            base.InitPropertyDescriptions();

            // Of all the entries, only Channels combines two flags, Write and IsRuntimeProperty,
            // joined with a bitwise OR. It also uses the shorter overload that takes no validation
            // argument.
            AddPropertyDescription("OCPPComponent", "Channels", PDRes.GetPropertyName("OCPP.Channels"), PDRes.GetPropertyDescription("OCPP.Channels"), ePropertyRights.Write | ePropertyRights.IsRuntimeProperty);
            // Passes an explicit null as the sixth argument, so no validation rule is attached.
            // The five-argument form on the line above leaves this argument out.
            AddPropertyDescription("OCPPComponent", "Meters", PDRes.GetPropertyName("OCPP.Meters"), PDRes.GetPropertyDescription("OCPP.Meters"), ePropertyRights.Write, null);
            AddPropertyDescription("OCPPComponent", "DisableConfigurations", PDRes.GetPropertyName("OCPP.DisableConfigurations"), PDRes.GetPropertyDescription("OCPP.DisableConfigurations"), ePropertyRights.Write, null);
            // ProxyBackends is the last entry with write rights. Every call from the next group to
            // the end of the method passes ePropertyRights.None.
            AddPropertyDescription("OCPPComponent", "ProxyBackends", PDRes.GetPropertyName("OCPP.ProxyBackends"), PDRes.GetPropertyDescription("OCPP.ProxyBackends"), ePropertyRights.Write, null);


            // From here on every entry passes ePropertyRights.None. Apart from RampInterval, none
            // of them passes a validation rule either.
            AddPropertyDescription("OCPPComponent", "Users", PDRes.GetPropertyName("OCPP.Users"), PDRes.GetPropertyDescription("OCPP.Users"), ePropertyRights.None);
            // The property name "Seperator" is used as it stands, both here and in SortProperties.
            // The two strings must stay identical so that the sort entry refers to this
            // description.
            AddPropertyDescription("OCPPComponent", "Seperator", PDRes.GetPropertyName("OCPP.Seperator"), PDRes.GetPropertyDescription("OCPP.Seperator"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "Culture", PDRes.GetPropertyName("OCPP.Culture"), PDRes.GetPropertyDescription("OCPP.Culture"), ePropertyRights.None);
            // DateTimeFormat and Culture are registered here in the reverse of the order in which
            // SortProperties lists them. The order of registration does not decide where they
            // appear in the sort order.
            AddPropertyDescription("OCPPComponent", "DateTimeFormat", PDRes.GetPropertyName("OCPP.DateTimeFormat"), PDRes.GetPropertyDescription("OCPP.DateTimeFormat"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "EMailSettings", PDRes.GetPropertyName("OCPP.EMailSettings"), PDRes.GetPropertyDescription("OCPP.EMailSettings"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "UseGlobalTransactionId", PDRes.GetPropertyName("OCPP.UseGlobalTransactionId"), PDRes.GetPropertyDescription("OCPP.UseGlobalTransactionId"), ePropertyRights.None);
            // ClearProfilesOnInit is a separate name from ClearAllProfiles, which is registered
            // further down. Only ClearProfilesOnInit is handed to AddToSortOrder.
            AddPropertyDescription("OCPPComponent", "ClearProfilesOnInit", PDRes.GetPropertyName("OCPP.ClearProfilesOnInit"), PDRes.GetPropertyDescription("OCPP.ClearProfilesOnInit"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "Connection", PDRes.GetPropertyName("OCPP.Connection"), PDRes.GetPropertyDescription("OCPP.Connection"), ePropertyRights.None);

            // "DisableConfiguration" is a different string from "DisableConfigurations" registered
            // above with write rights. Each has its own description and its own sort entry.
            AddPropertyDescription("OCPPComponent", "DisableConfiguration", PDRes.GetPropertyName("OCPP.DisableConfiguration"), PDRes.GetPropertyDescription("OCPP.DisableConfiguration"), ePropertyRights.None);
            // DriverOnOff is listed last in SortProperties. Its resource key is used again for the
            // Sp_DriverOnOff entry further down.
            AddPropertyDescription("OCPPComponent", "DriverOnOff", PDRes.GetPropertyName("OCPP.DriverOnOff"), PDRes.GetPropertyDescription("OCPP.DriverOnOff"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "InitializeStations", PDRes.GetPropertyName("OCPP.InitializeStations"), PDRes.GetPropertyDescription("OCPP.InitializeStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "DefaultExpiration", PDRes.GetPropertyName("OCPP.DefaultExpiration"), PDRes.GetPropertyDescription("OCPP.DefaultExpiration"), ePropertyRights.None);
            // RampInterval is the only entry with a validation rule: an IntegerRangeValidationRule
            // built with the bounds 5 and 30. A value such as 3 lies below the lower bound and 45
            // lies above the upper one.
            AddPropertyDescription("OCPPComponent", "RampInterval", PDRes.GetPropertyName("OCPP.RampInterval"), PDRes.GetPropertyDescription("OCPP.RampInterval"), ePropertyRights.None, new IntegerRangeValidationRule(5, 30));
            // The key "OCPP.EnableMailer" is used again for SpEnableMailer, so both properties
            // receive the same name and description text.
            AddPropertyDescription("OCPPComponent", "EnableMailer", PDRes.GetPropertyName("OCPP.EnableMailer"), PDRes.GetPropertyDescription("OCPP.EnableMailer"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "SendMailsConfiguration", PDRes.GetPropertyName("OCPP.SendMailsConfiguration"), PDRes.GetPropertyDescription("OCPP.SendMailsConfiguration"), ePropertyRights.None);
            // GnuplotConfiguration is placed in SortProperties directly after GeneratePlots, not
            // next to EnableMailer where it is registered here.
            AddPropertyDescription("OCPPComponent", "GnuplotConfiguration", PDRes.GetPropertyName("OCPP.GnuplotConfiguration"), PDRes.GetPropertyDescription("OCPP.GnuplotConfiguration"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ActivateBackup", PDRes.GetPropertyName("OCPP.ActivateBackup"), PDRes.GetPropertyDescription("OCPP.ActivateBackup"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "CloseAllConnectionsOnUnexpectedReconnect", PDRes.GetPropertyName("OCPP.CloseAllConnectionsOnUnexpectedReconnect"), PDRes.GetPropertyDescription("OCPP.CloseAllConnectionsOnUnexpectedReconnect"), ePropertyRights.None);
            // UseUserDefinedConnection and UserDefinedConnection are two names that differ only by
            // a leading "Use". SortProperties places them next to each other.
            AddPropertyDescription("OCPPComponent", "UseUserDefinedConnection", PDRes.GetPropertyName("OCPP.UseUserDefinedConnection"), PDRes.GetPropertyDescription("OCPP.UseUserDefinedConnection"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "UserDefinedConnection", PDRes.GetPropertyName("OCPP.UserDefinedConnection"), PDRes.GetPropertyDescription("OCPP.UserDefinedConnection"), ePropertyRights.None);

            // Registered on its own here, and listed in SortProperties just before the MQTT
            // settings.
            AddPropertyDescription("OCPPComponent", "StopTransactionIfCalendarBecomeInvalid", PDRes.GetPropertyName("OCPP.StopTransactionIfCalendarBecomeInvalid"), PDRes.GetPropertyDescription("OCPP.StopTransactionIfCalendarBecomeInvalid"), ePropertyRights.None);

            AddPropertyDescription("OCPPComponent", "GeneratePlots", PDRes.GetPropertyName("OCPP.GeneratePlots"), PDRes.GetPropertyDescription("OCPP.GeneratePlots"), ePropertyRights.None);
            // PlotTemplate is registered, but SortProperties never passes it to AddToSortOrder,
            // unlike GeneratePlots on the line above.
            AddPropertyDescription("OCPPComponent", "PlotTemplate", PDRes.GetPropertyName("OCPP.PlotTemplate"), PDRes.GetPropertyDescription("OCPP.PlotTemplate"), ePropertyRights.None);

            // OnlyLogValidTransactions is placed in SortProperties between ActivateBackup and
            // GeneratePlots.
            AddPropertyDescription("OCPPComponent", "OnlyLogValidTransactions", PDRes.GetPropertyName("OCPP.OnlyLogValidTransactions"), PDRes.GetPropertyDescription("OCPP.OnlyLogValidTransactions"), ePropertyRights.None);

            AddPropertyDescription("OCPPComponent", "PublishImages", PDRes.GetPropertyName("OCPP.PublishImages"), PDRes.GetPropertyDescription("OCPP.PublishImages"), ePropertyRights.None);
            // UserPublishUrlBase is listed in SortProperties after the user-defined connection
            // pair, not next to PublishImages.
            AddPropertyDescription("OCPPComponent", "UserPublishUrlBase", PDRes.GetPropertyName("OCPP.UserPublishUrlBase"), PDRes.GetPropertyDescription("OCPP.UserPublishUrlBase"), ePropertyRights.None);

            // MQTT related
            AddPropertyDescription("OCPPComponent", "MqttConnection", PDRes.GetPropertyName("OCPP.MqttConnection"), PDRes.GetPropertyDescription("OCPP.MqttConnection"), ePropertyRights.None);
            // MqttBaseTopic and MqttRetain are the MQTT settings that follow MqttConnection in
            // SortProperties.
            AddPropertyDescription("OCPPComponent", "MqttBaseTopic", PDRes.GetPropertyName("OCPP.MqttBaseTopic"), PDRes.GetPropertyDescription("OCPP.MqttBaseTopic"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "MqttRetain", PDRes.GetPropertyName("OCPP.MqttRetain"), PDRes.GetPropertyDescription("OCPP.MqttRetain"), ePropertyRights.None);
            // MqttConnected is also an MQTT value, registered under the same type name as the
            // entries above.
            AddPropertyDescription("OCPPComponent", "MqttConnected", PDRes.GetPropertyName("OCPP.MqttConnected"), PDRes.GetPropertyDescription("OCPP.MqttConnected"), ePropertyRights.None);

            // None of the names from Running to the end of this method, and not MqttConnected
            // above, are passed to AddToSortOrder. They are only described, never given a settings
            // position.
            AddPropertyDescription("OCPPComponent", "Running", PDRes.GetPropertyName("OCPP.Running"), PDRes.GetPropertyDescription("OCPP.Running"), ePropertyRights.None);
            // Debug, VerboseDebug, DebugMqtt and DebugVerbose are four distinct strings.
            // VerboseDebug and DebugVerbose hold the same words in reverse order, each with its
            // own key.
            AddPropertyDescription("OCPPComponent", "Debug", PDRes.GetPropertyName("OCPP.Debug"), PDRes.GetPropertyDescription("OCPP.Debug"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "VerboseDebug", PDRes.GetPropertyName("OCPP.VerboseDebug"), PDRes.GetPropertyDescription("OCPP.VerboseDebug"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "DebugMqtt", PDRes.GetPropertyName("OCPP.DebugMqtt"), PDRes.GetPropertyDescription("OCPP.DebugMqtt"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "DebugVerbose", PDRes.GetPropertyName("OCPP.DebugVerbose"), PDRes.GetPropertyDescription("OCPP.DebugVerbose"), ePropertyRights.None);
            // ClearAllProfiles uses its own key, distinct from ClearProfilesOnInit registered
            // above.
            AddPropertyDescription("OCPPComponent", "ClearAllProfiles", PDRes.GetPropertyName("OCPP.ClearAllProfiles"), PDRes.GetPropertyDescription("OCPP.ClearAllProfiles"), ePropertyRights.None);
            // EnableIdTeachIn, EnableIdTeachInPerStation and TeachModeTagAdded each use a key that
            // matches the property name.
            AddPropertyDescription("OCPPComponent", "EnableIdTeachIn", PDRes.GetPropertyName("OCPP.EnableIdTeachIn"), PDRes.GetPropertyDescription("OCPP.EnableIdTeachIn"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "EnableIdTeachInPerStation", PDRes.GetPropertyName("OCPP.EnableIdTeachInPerStation"), PDRes.GetPropertyDescription("OCPP.EnableIdTeachInPerStation"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "TeachModeTagAdded", PDRes.GetPropertyName("OCPP.TeachModeTagAdded"), PDRes.GetPropertyDescription("OCPP.TeachModeTagAdded"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "DisableConnectionCheck", PDRes.GetPropertyName("OCPP.DisableConnectionCheck"), PDRes.GetPropertyDescription("OCPP.DisableConnectionCheck"), ePropertyRights.None);
            // Sp_DriverOnOff is a separate property name, but it is passed the key
            // "OCPP.DriverOnOff". Its name and description text therefore match the DriverOnOff
            // entry.
            AddPropertyDescription("OCPPComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("OCPP.DriverOnOff"), PDRes.GetPropertyDescription("OCPP.DriverOnOff"), ePropertyRights.None);

            // Messages and MessagesReduced are two separate entries, each with a key that matches
            // its own name.
            AddPropertyDescription("OCPPComponent", "Messages", PDRes.GetPropertyName("OCPP.Messages"), PDRes.GetPropertyDescription("OCPP.Messages"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "MessagesReduced", PDRes.GetPropertyName("OCPP.MessagesReduced"), PDRes.GetPropertyDescription("OCPP.MessagesReduced"), ePropertyRights.None);
            // The station entries from ConnectedStations to ChargingStations each use the property
            // name as the key after the "OCPP." prefix.
            AddPropertyDescription("OCPPComponent", "ConnectedStations", PDRes.GetPropertyName("OCPP.ConnectedStations"), PDRes.GetPropertyDescription("OCPP.ConnectedStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "KnownStationNames", PDRes.GetPropertyName("OCPP.KnownStationNames"), PDRes.GetPropertyDescription("OCPP.KnownStationNames"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "UnknownStations", PDRes.GetPropertyName("OCPP.UnknownStations"), PDRes.GetPropertyDescription("OCPP.UnknownStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ActivatedStations", PDRes.GetPropertyName("OCPP.ActivatedStations"), PDRes.GetPropertyDescription("OCPP.ActivatedStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "AvailableStations", PDRes.GetPropertyName("OCPP.AvailableStations"), PDRes.GetPropertyDescription("OCPP.AvailableStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ChargingStations", PDRes.GetPropertyName("OCPP.ChargingStations"), PDRes.GetPropertyDescription("OCPP.ChargingStations"), ePropertyRights.None);
            // StationsCalendar and UsersCalendar are registered next to each other, each with its
            // own key.
            AddPropertyDescription("OCPPComponent", "StationsCalendar", PDRes.GetPropertyName("OCPP.StationsCalendar"), PDRes.GetPropertyDescription("OCPP.StationsCalendar"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "UsersCalendar", PDRes.GetPropertyName("OCPP.UsersCalendar"), PDRes.GetPropertyDescription("OCPP.UsersCalendar"), ePropertyRights.None);
            // ChargePointBridge and ChargeHistoryBridge are registered one after the other, each
            // under its own key.
            AddPropertyDescription("OCPPComponent", "ChargePointBridge", PDRes.GetPropertyName("OCPP.ChargePointBridge"), PDRes.GetPropertyDescription("OCPP.ChargePointBridge"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ChargeHistoryBridge", PDRes.GetPropertyName("OCPP.ChargeHistoryBridge"), PDRes.GetPropertyDescription("OCPP.ChargeHistoryBridge"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "UserFileExported", PDRes.GetPropertyName("OCPP.UserFileExported"), PDRes.GetPropertyDescription("OCPP.UserFileExported"), ePropertyRights.None);
            // LastAcceptedId and LastRejectedId form a pair, each with its own key.
            AddPropertyDescription("OCPPComponent", "LastAcceptedId", PDRes.GetPropertyName("OCPP.LastAcceptedId"), PDRes.GetPropertyDescription("OCPP.LastAcceptedId"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "LastRejectedId", PDRes.GetPropertyName("OCPP.LastRejectedId"), PDRes.GetPropertyDescription("OCPP.LastRejectedId"), ePropertyRights.None);
            // SyncListWithAllStations, SyncListWithAllStationsRunning and
            // SyncListWithAllStationsProgress share a common prefix, and each has a key that
            // matches its name.
            AddPropertyDescription("OCPPComponent", "SyncListWithAllStations", PDRes.GetPropertyName("OCPP.SyncListWithAllStations"), PDRes.GetPropertyDescription("OCPP.SyncListWithAllStations"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "SyncListWithAllStationsRunning", PDRes.GetPropertyName("OCPP.SyncListWithAllStationsRunning"), PDRes.GetPropertyDescription("OCPP.SyncListWithAllStationsRunning"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "SyncListWithAllStationsProgress", PDRes.GetPropertyName("OCPP.SyncListWithAllStationsProgress"), PDRes.GetPropertyDescription("OCPP.SyncListWithAllStationsProgress"), ePropertyRights.None);
            // CurrentTagListVersion and ExportMqttTopics each use a key that matches the property
            // name.
            AddPropertyDescription("OCPPComponent", "CurrentTagListVersion", PDRes.GetPropertyName("OCPP.CurrentTagListVersion"), PDRes.GetPropertyDescription("OCPP.CurrentTagListVersion"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ExportMqttTopics", PDRes.GetPropertyName("OCPP.ExportMqttTopics"), PDRes.GetPropertyDescription("OCPP.ExportMqttTopics"), ePropertyRights.None);

            // Here the key differs from the property name: "Import" is described by
            // "OCPP.ImportUserFile" and "Export", on the next line, by "OCPP.ExportUserFile".
            // Renaming either side on its own would break this mapping.
            AddPropertyDescription("OCPPComponent", "Import", PDRes.GetPropertyName("OCPP.ImportUserFile"), PDRes.GetPropertyDescription("OCPP.ImportUserFile"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "Export", PDRes.GetPropertyName("OCPP.ExportUserFile"), PDRes.GetPropertyDescription("OCPP.ExportUserFile"), ePropertyRights.None);
            // ImportUsersCsv, ExportUsersCsvTrigger and ExportUsersCsv each get their own key. The
            // trigger and the export value are two separate descriptions.
            AddPropertyDescription("OCPPComponent", "ImportUsersCsv", PDRes.GetPropertyName("OCPP.ImportUsersCsv"), PDRes.GetPropertyDescription("OCPP.ImportUsersCsv"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ExportUsersCsvTrigger", PDRes.GetPropertyName("OCPP.ExportUsersCsvTrigger"), PDRes.GetPropertyDescription("OCPP.ExportUsersCsvTrigger"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ExportUsersCsv", PDRes.GetPropertyName("OCPP.ExportUsersCsv"), PDRes.GetPropertyDescription("OCPP.ExportUsersCsv"), ePropertyRights.None);

            AddPropertyDescription("OCPPComponent", "ResetAllStationsMeters", PDRes.GetPropertyName("OCPP.ResetAllStationsMeters"), PDRes.GetPropertyDescription("OCPP.ResetAllStationsMeters"), ePropertyRights.None);
            // The property "SendLogsNow" takes its text from the key
            // "OCPP.SendMonthToDateLogsToAdmin", not from a key built from its own name.
            AddPropertyDescription("OCPPComponent", "SendLogsNow", PDRes.GetPropertyName("OCPP.SendMonthToDateLogsToAdmin"), PDRes.GetPropertyDescription("OCPP.SendMonthToDateLogsToAdmin"), ePropertyRights.None);
            // SendLastMonthLogs uses a key that matches its name, unlike SendLogsNow on the line
            // above.
            AddPropertyDescription("OCPPComponent", "SendLastMonthLogs", PDRes.GetPropertyName("OCPP.SendLastMonthLogs"), PDRes.GetPropertyDescription("OCPP.SendLastMonthLogs"), ePropertyRights.None);
            // The four counters from StationCountTotal to ChargePointCountOnline use keys that
            // match their names.
            AddPropertyDescription("OCPPComponent", "StationCountTotal", PDRes.GetPropertyName("OCPP.StationCountTotal"), PDRes.GetPropertyDescription("OCPP.StationCountTotal"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "StationCountOnline", PDRes.GetPropertyName("OCPP.StationCountOnline"), PDRes.GetPropertyDescription("OCPP.StationCountOnline"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ChargePointCountTotal", PDRes.GetPropertyName("OCPP.ChargePointCountTotal"), PDRes.GetPropertyDescription("OCPP.ChargePointCountTotal"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ChargePointCountOnline", PDRes.GetPropertyName("OCPP.ChargePointCountOnline"), PDRes.GetPropertyDescription("OCPP.ChargePointCountOnline"), ePropertyRights.None);
            // The four StationCount names from this line onward are described by keys with a
            // ChargePointCount prefix. For example, StationCountAvailable reads
            // "OCPP.ChargePointCountAvailable".
            AddPropertyDescription("OCPPComponent", "StationCountTotalNotAvailable", PDRes.GetPropertyName("OCPP.ChargePointCountTotalNotAvailable"), PDRes.GetPropertyDescription("OCPP.ChargePointCountTotalNotAvailable"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "StationCountAvailable", PDRes.GetPropertyName("OCPP.ChargePointCountAvailable"), PDRes.GetPropertyDescription("OCPP.ChargePointCountAvailable"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "StationCountOccupied", PDRes.GetPropertyName("OCPP.ChargePointCountOccupied"), PDRes.GetPropertyDescription("OCPP.ChargePointCountOccupied"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "StationCountCharging", PDRes.GetPropertyName("OCPP.ChargePointCountCharging"), PDRes.GetPropertyDescription("OCPP.ChargePointCountCharging"), ePropertyRights.None);

            // SpLocalIpAddress uses its own name as the key. The Sp entries on the following lines
            // use keys without the Sp prefix.
            AddPropertyDescription("OCPPComponent", "SpLocalIpAddress", PDRes.GetPropertyName("OCPP.SpLocalIpAddress"), PDRes.GetPropertyDescription("OCPP.SpLocalIpAddress"), ePropertyRights.None);
            // SpSendMailsToUserOnTxDone reads "OCPP.SendMailsToUserOnTxDone".
            // SpSendMailsToUserOnSuspend on the next line reads "OCPP.SendMailOnEvSuspend", a key
            // whose wording differs from its property name.
            AddPropertyDescription("OCPPComponent", "SpSendMailsToUserOnTxDone", PDRes.GetPropertyName("OCPP.SendMailsToUserOnTxDone"), PDRes.GetPropertyDescription("OCPP.SendMailsToUserOnTxDone"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "SpSendMailsToUserOnSuspend", PDRes.GetPropertyName("OCPP.SendMailOnEvSuspend"), PDRes.GetPropertyDescription("OCPP.SendMailOnEvSuspend"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "SpEnableMailer", PDRes.GetPropertyName("OCPP.EnableMailer"), PDRes.GetPropertyDescription("OCPP.EnableMailer"), ePropertyRights.None);
            // AdminEmail and AlternativeEmail each use a key that matches the property name.
            AddPropertyDescription("OCPPComponent", "AdminEmail", PDRes.GetPropertyName("OCPP.AdminEmail"), PDRes.GetPropertyDescription("OCPP.AdminEmail"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "AlternativeEmail", PDRes.GetPropertyName("OCPP.AlternativeEmail"), PDRes.GetPropertyDescription("OCPP.AlternativeEmail"), ePropertyRights.None);

            // The four database entries, ExportDataBase, ImportDataBase, ClearDataBase and
            // CreateLogfilesFromDatabase, each use a key that matches their names.
            AddPropertyDescription("OCPPComponent", "ExportDataBase", PDRes.GetPropertyName("OCPP.ExportDataBase"), PDRes.GetPropertyDescription("OCPP.ExportDataBase"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ImportDataBase", PDRes.GetPropertyName("OCPP.ImportDataBase"), PDRes.GetPropertyDescription("OCPP.ImportDataBase"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "ClearDataBase", PDRes.GetPropertyName("OCPP.ClearDataBase"), PDRes.GetPropertyDescription("OCPP.ClearDataBase"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "CreateLogfilesFromDatabase", PDRes.GetPropertyName("OCPP.CreateLogfilesFromDatabase"), PDRes.GetPropertyDescription("OCPP.CreateLogfilesFromDatabase"), ePropertyRights.None);

            // Every IdTag_ entry from here to the end is registered under "OCPPComponent" but
            // takes its text from a key with the "DLMv2." prefix, not the "OCPP." prefix.
            AddPropertyDescription("OCPPComponent", "IdTag_Ids", PDRes.GetPropertyName("DLMv2.IdTag_Ids"), PDRes.GetPropertyDescription("DLMv2.IdTag_Ids"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_Id", PDRes.GetPropertyName("DLMv2.IdTag_Id"), PDRes.GetPropertyDescription("DLMv2.IdTag_Id"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_Username", PDRes.GetPropertyName("DLMv2.IdTag_Username"), PDRes.GetPropertyDescription("DLMv2.IdTag_Username"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_ExpirationDate", PDRes.GetPropertyName("DLMv2.IdTag_ExpirationDate"), PDRes.GetPropertyDescription("DLMv2.IdTag_ExpirationDate"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_RestrictToChargePoints", PDRes.GetPropertyName("DLMv2.IdTag_RestrictToChargePoints"), PDRes.GetPropertyDescription("DLMv2.IdTag_RestrictToChargePoints"), ePropertyRights.None);
            // IdTag_AllowedChargePoints sits next to IdTag_RestrictToChargePoints. The related
            // list operations follow as a separate block.
            AddPropertyDescription("OCPPComponent", "IdTag_AllowedChargePoints", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePoints"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePoints"), ePropertyRights.None);

            // The list and its operations (add, none, all, toggle, remove) each get their own
            // entry, with keys that match their names after the DLMv2 prefix.
            AddPropertyDescription("OCPPComponent", "IdTag_AllowedChargePointsList", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsList"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsList"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_AddAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_AddAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_AddAllowedChargePoint"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_AllowedChargePointsNone", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsNone"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsNone"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_AllowedChargePointsAll", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsAll"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsAll"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_ToggleAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_ToggleAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_ToggleAllowedChargePoint"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_RemoveAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_RemoveAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_RemoveAllowedChargePoint"), ePropertyRights.None);

            // IdTag_RestrictByCalendar, the mail settings, and IdTag_Store and IdTag_Delete close
            // the IdTag_ block. IdTag_Delete is the last description registered.
            AddPropertyDescription("OCPPComponent", "IdTag_RestrictByCalendar", PDRes.GetPropertyName("DLMv2.IdTag_RestrictByCalendar"), PDRes.GetPropertyDescription("DLMv2.IdTag_RestrictByCalendar"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_MailAddress", PDRes.GetPropertyName("DLMv2.IdTag_MailAddress"), PDRes.GetPropertyDescription("DLMv2.IdTag_MailAddress"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_SendMailAfterTransaction", PDRes.GetPropertyName("DLMv2.IdTag_SendMailAfterTransaction"), PDRes.GetPropertyDescription("DLMv2.IdTag_SendMailAfterTransaction"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_SendMonthly", PDRes.GetPropertyName("DLMv2.IdTag_SendMonthly"), PDRes.GetPropertyDescription("DLMv2.IdTag_SendMonthly"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_Store", PDRes.GetPropertyName("DLMv2.IdTag_Store"), PDRes.GetPropertyDescription("DLMv2.IdTag_Store"), ePropertyRights.None);
            AddPropertyDescription("OCPPComponent", "IdTag_Delete", PDRes.GetPropertyName("DLMv2.IdTag_Delete"), PDRes.GetPropertyDescription("DLMv2.IdTag_Delete"), ePropertyRights.None);


            // Must stay after the last AddPropertyDescription call, so that SortProperties runs
            // only once every description is in place.
            SortProperties();
        }

        /// <summary>
        /// Builds the sort order for this type. It starts with AddBasicProperties and then passes
        /// names one at a time, all under PropertyGroupRes.SETTINGS_CATEGORY_NAME. Only the
        /// settings-style entries appear here. Entries such as Running, the counters and the IdTag_
        /// values get no position from this method.
        /// </summary>
        private void SortProperties()
        {

            // Called before any AddToSortOrder below, so whatever it adds is handed over ahead of
            // the OCPP settings.
            AddBasicProperties();
            // Every call in this method uses the same category constant, so all of these names go
            // into a single settings group. Each call passes a name string that must equal one
            // registered above.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Meters");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisableConfigurations");
            // DisableConfiguration follows directly after DisableConfigurations, although the two
            // were registered far apart in InitPropertyDescriptions.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DisableConfiguration");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseGlobalTransactionId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InitializeStations");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ClearProfilesOnInit");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ProxyBackends");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultExpiration");
            // Users is placed among the settings here, even though it was registered with no write
            // rights.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Users");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnableMailer");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EMailSettings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendMailsConfiguration");
            // Placed just before the MQTT block, matching its position in the registration above.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopTransactionIfCalendarBecomeInvalid");
            // The MQTT settings are ordered by name only.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MqttConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MqttBaseTopic");
            // MqttConnected is registered with the other MQTT names but does not follow MqttRetain
            // here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MqttRetain");

            // "Seperator" must match the registered name character for character.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Seperator");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DateTimeFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Culture");
            // ActivateBackup, OnlyLogValidTransactions and the plot and publishing names form the
            // next run of settings. GnuplotConfiguration is placed right after GeneratePlots.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ActivateBackup");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyLogValidTransactions");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "GeneratePlots");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "GnuplotConfiguration");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishImages");
            // The user-defined connection pair is listed here, after PublishImages, with
            // UserPublishUrlBase following.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");

            // RampInterval, the only entry with a range rule, is listed near the end, with
            // CloseAllConnectionsOnUnexpectedReconnect next.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RampInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CloseAllConnectionsOnUnexpectedReconnect");
            // DriverOnOff is the last name passed. Sp_DriverOnOff, which shares its text, is not
            // given a position.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }


    }
}
