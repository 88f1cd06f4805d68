// The resources are PDRes of Sydefen.ComponentProvider.Descriptions: a namespace Descriptions.Resources
// would hide Sydefen.Resources from the other descriptions, which name it as Resources.
// using Sydefen.ComponentProvider.Descriptions.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DLMv2
{
    /**
     * Property Deesciption for the DLM over OCPP Component.
     * */
    public class DLMComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Fills the description table by calling AddPropertyDescription once per property. Each
        /// call passes a component type name, a property name, and a display name and description
        /// fetched from PDRes under a 'DLMv2.' or 'OCPP.' key. Some calls also pass an integer
        /// fifth argument, and some a validation rule as the sixth. Most entries are keyed on
        /// DLMv2Component, and a few are keyed on OCPPComponent.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base registrations run first, so every entry below is added after whatever the
            // base class describes.
            base.InitPropertyDescriptions();
            // Channels is the only entry here whose fifth argument is not 0; the value 1032 is
            // passed to AddPropertyDescription unchanged.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Channels), PDRes.GetPropertyName("DLMv2.Channels"), PDRes.GetPropertyDescription("DLMv2.Channels"), 1032);
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.IdTagData), PDRes.GetPropertyName("DLMv2.IdTagData"), PDRes.GetPropertyDescription("DLMv2.IdTagData"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Algorithm), PDRes.GetPropertyName("DLMv2.Algorithm"), PDRes.GetPropertyDescription("DLMv2.Algorithm"));
            // The property name is a string literal rather than nameof, so the compiler does not
            // tie it to any member. The same literal is passed again in SortProperties, so both
            // must change together if the name changes.
            AddPropertyDescription(nameof(DLMv2Component), "ContinuePVChargingIfStarted", PDRes.GetPropertyName("DLMv2.ContinuePVChargingIfStarted"), PDRes.GetPropertyDescription("DLMv2.ContinuePVChargingIfStarted"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.EMailSettings), PDRes.GetPropertyName("DLMv2.EMailSettings"), PDRes.GetPropertyDescription("DLMv2.EMailSettings"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.EMailSendTo), PDRes.GetPropertyName("DLMv2.EMailSendTo"), PDRes.GetPropertyDescription("DLMv2.EMailSendTo"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MqttConnection), PDRes.GetPropertyName("DLMv2.MqttConnection"), PDRes.GetPropertyDescription("DLMv2.MqttConnection"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MqttRetain), PDRes.GetPropertyName("DLMv2.MqttRetain"), PDRes.GetPropertyDescription("DLMv2.MqttRetain"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.StartupDelay), PDRes.GetPropertyName("DLMv2.StartupDelay"), PDRes.GetPropertyDescription("DLMv2.StartupDelay"));
            // ActivateBackup and the two connection entries after it are registered under the
            // OCPPComponent type name, although their text comes from 'DLMv2.' resource keys. Any
            // lookup for them must use OCPPComponent as the type key.
            AddPropertyDescription(nameof(OCPPComponent), nameof(OCPPComponent.ActivateBackup), PDRes.GetPropertyName("DLMv2.ActivateBackup"), PDRes.GetPropertyDescription("DLMv2.ActivateBackup"));
            AddPropertyDescription(nameof(OCPPComponent), nameof(OCPPComponent.UseUserDefinedConnection), PDRes.GetPropertyName("DLMv2.UseUserDefinedConnection"), PDRes.GetPropertyDescription("DLMv2.UseUserDefinedConnection"));
            AddPropertyDescription(nameof(OCPPComponent), nameof(OCPPComponent.UserDefinedConnection), PDRes.GetPropertyName("DLMv2.UserDefinedConnection"), PDRes.GetPropertyDescription("DLMv2.UserDefinedConnection"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MqttBaseTopic), PDRes.GetPropertyName("DLMv2.MqttBaseTopic"), PDRes.GetPropertyDescription("DLMv2.MqttBaseTopic"));
            // CyclicUpdateInterval gets an IntegerRangeValidationRule with bounds 5 and 60. The 0
            // fills the fifth position so the rule can be passed sixth. For example, a value of 3
            // lies below the lower bound of 5.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.CyclicUpdateInterval), PDRes.GetPropertyName("DLMv2.CyclicUpdateInterval"), PDRes.GetPropertyDescription("DLMv2.CyclicUpdateInterval"), 0, new IntegerRangeValidationRule(5, 60));
            // Uses the same bounds, 5 and 60, as CyclicUpdateInterval, but through a separate rule
            // instance, so changing one range does not change the other.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UpdateIntervalAfterReactivation), PDRes.GetPropertyName("DLMv2.UpdateIntervalAfterReactivation"), PDRes.GetPropertyDescription("DLMv2.UpdateIntervalAfterReactivation"), 0, new IntegerRangeValidationRule(5, 60));
            // The bounds are 0 and 10, a narrower range than the two interval rules above.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MinimumDeactivationTime), PDRes.GetPropertyName("DLMv2.MinimumDeactivationTime"), PDRes.GetPropertyDescription("DLMv2.MinimumDeactivationTime"), 0, new IntegerRangeValidationRule(0, 10));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.OffsetSharing), PDRes.GetPropertyName("DLMv2.OffsetSharing"), PDRes.GetPropertyDescription("DLMv2.OffsetSharing"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.LimitTo4KW), PDRes.GetPropertyName("DLMv2.LimitTo4KW"), PDRes.GetPropertyDescription("DLMv2.LimitTo4KW"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.ApplyReserveOnlyOnMeasurementInvalid), PDRes.GetPropertyName("DLMv2.ApplyReserveOnlyOnMeasurementInvalid"), PDRes.GetPropertyDescription("DLMv2.ApplyReserveOnlyOnMeasurementInvalid"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.ExternalMeasurementValiation), PDRes.GetPropertyName("DLMv2.ExternalMeasurementValiation"), PDRes.GetPropertyDescription("DLMv2.ExternalMeasurementValiation"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.EnableMailer), PDRes.GetPropertyName("DLMv2.EnableMailer"), PDRes.GetPropertyDescription("DLMv2.EnableMailer"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UseLatestMeassurementAsIntervalMaximum), PDRes.GetPropertyName("DLMv2.UseLatestMeassurementAsIntervalMaximum"), PDRes.GetPropertyDescription("DLMv2.UseLatestMeassurementAsIntervalMaximum"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SendMailsConfiguration), PDRes.GetPropertyName("DLMv2.SendMailsConfiguration"), PDRes.GetPropertyDescription("DLMv2.SendMailsConfiguration"));
            // MinMeassurementChange has the widest range here, with bounds 0 and 1000.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MinMeassurementChange), PDRes.GetPropertyName("DLMv2.MinMeassurementChange"), PDRes.GetPropertyDescription("DLMv2.MinMeassurementChange"), 0, new IntegerRangeValidationRule(0, 1000));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DriverOnOff), PDRes.GetPropertyName("DLMv2.DriverOnOff"), PDRes.GetPropertyDescription("DLMv2.DriverOnOff"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Seperator), PDRes.GetPropertyName("DLMv2.Seperator"), PDRes.GetPropertyDescription("DLMv2.Seperator"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Culture), PDRes.GetPropertyName("DLMv2.Culture"), PDRes.GetPropertyDescription("DLMv2.Culture"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DateTimeFormat), PDRes.GetPropertyName("DLMv2.DateTimeFormat"), PDRes.GetPropertyDescription("DLMv2.DateTimeFormat"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UserImport), PDRes.GetPropertyName("DLMv2.UserImport"), PDRes.GetPropertyDescription("DLMv2.UserImport"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UserExport), PDRes.GetPropertyName("DLMv2.UserExport"), PDRes.GetPropertyDescription("DLMv2.UserExport"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UserImportCsv), PDRes.GetPropertyName("DLMv2.UserImportCsv"), PDRes.GetPropertyDescription("DLMv2.UserImportCsv"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UserExportCsv), PDRes.GetPropertyName("DLMv2.UserExportCsv"), PDRes.GetPropertyDescription("DLMv2.UserExportCsv"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UsersCsv), PDRes.GetPropertyName("DLMv2.UsersCsv"), PDRes.GetPropertyDescription("DLMv2.UsersCsv"));
            // SpDriverOnOff reuses the 'DLMv2.DriverOnOff' resource keys, so it gets the same
            // display name and description as DriverOnOff. Editing that resource entry changes the
            // text of both.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SpDriverOnOff), PDRes.GetPropertyName("DLMv2.DriverOnOff"), PDRes.GetPropertyDescription("DLMv2.DriverOnOff"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UpdateTrigger), PDRes.GetPropertyName("DLMv2.UpdateTrigger"), PDRes.GetPropertyDescription("DLMv2.UpdateTrigger"));
            // From here the resource keys do not follow the property names. Debug reads
            // 'DLMv2.DebugDlmAlgorithm', DebugAlgoVerbose reads 'DLMv2.DebugDlmAlgorithmVerbose'
            // and DebugComponent reads 'DLMv2.Debug'. Renaming a property or a key therefore means
            // checking this mapping by hand.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Debug), PDRes.GetPropertyName("DLMv2.DebugDlmAlgorithm"), PDRes.GetPropertyDescription("DLMv2.DebugDlmAlgorithm"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DebugAlgoVerbose), PDRes.GetPropertyName("DLMv2.DebugDlmAlgorithmVerbose"), PDRes.GetPropertyDescription("DLMv2.DebugDlmAlgorithmVerbose"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DebugComponent), PDRes.GetPropertyName("DLMv2.Debug"), PDRes.GetPropertyDescription("DLMv2.Debug"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.Countdown), PDRes.GetPropertyName("DLMv2.Countdown"), PDRes.GetPropertyDescription("DLMv2.Countdown"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DebugMqtt), PDRes.GetPropertyName("DLMv2.DebugMqtt"), PDRes.GetPropertyDescription("DLMv2.DebugMqtt"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.MqttConnected), PDRes.GetPropertyName("DLMv2.MqttConnected"), PDRes.GetPropertyDescription("DLMv2.MqttConnected"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.KnownDistributions), PDRes.GetPropertyName("DLMv2.KnownDistributions"), PDRes.GetPropertyDescription("DLMv2.KnownDistributions"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DlmBridge), PDRes.GetPropertyName("DLMv2.DlmBridge"), PDRes.GetPropertyDescription("DLMv2.DlmBridge"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.DebugVerbose), PDRes.GetPropertyName("DLMv2.DebugVerbose"), PDRes.GetPropertyDescription("DLMv2.DebugVerbose"));
            // AtLeastOneChildActive takes its text from the 'DLMv2.AtLeastOneStationIsCharging'
            // key, another case where the key and the property name differ.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.AtLeastOneChildActive), PDRes.GetPropertyName("DLMv2.AtLeastOneStationIsCharging"), PDRes.GetPropertyDescription("DLMv2.AtLeastOneStationIsCharging"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.ExportMqttTopics), PDRes.GetPropertyName("DLMv2.ExportMqttTopics"), PDRes.GetPropertyDescription("DLMv2.ExportMqttTopics"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.StartRemainingCurrentSharing), PDRes.GetPropertyName("DLMv2.StartRemainingCurrentSharing"), PDRes.GetPropertyDescription("DLMv2.StartRemainingCurrentSharing"));
            // SendLogsNow is given as a string literal, and its text comes from
            // 'DLMv2.SendMonthToDateLogsToAdmin'. So neither the property name nor the key is
            // checked against a member at compile time.
            AddPropertyDescription(nameof(DLMv2Component), "SendLogsNow", PDRes.GetPropertyName("DLMv2.SendMonthToDateLogsToAdmin"), PDRes.GetPropertyDescription("DLMv2.SendMonthToDateLogsToAdmin"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SendLastMonthLogs), PDRes.GetPropertyName("DLMv2.SendLastMonthLogs"), PDRes.GetPropertyDescription("DLMv2.SendLastMonthLogs"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.AdminEmail), PDRes.GetPropertyName("DLMv2.AdminEmail"), PDRes.GetPropertyDescription("DLMv2.AdminEmail"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.AlternativeEmail), PDRes.GetPropertyName("DLMv2.AlternativeEmail"), PDRes.GetPropertyDescription("DLMv2.AlternativeEmail"));
            // These four DLMv2Component properties take their text from 'OCPP.' keys and share
            // those resource entries. SpSendMailsToUserOnSuspend maps to
            // 'OCPP.SendMailOnEvSuspend', whose wording differs from the property name.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SpEnableMailer), PDRes.GetPropertyName("OCPP.EnableMailer"), PDRes.GetPropertyDescription("OCPP.EnableMailer"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SpSendMailsToUserOnTxDone), PDRes.GetPropertyName("OCPP.SendMailsToUserOnTxDone"), PDRes.GetPropertyDescription("OCPP.SendMailsToUserOnTxDone"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.SpSendMailsToUserOnSuspend), PDRes.GetPropertyName("OCPP.SendMailOnEvSuspend"), PDRes.GetPropertyDescription("OCPP.SendMailOnEvSuspend"));
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.UserFileExported), PDRes.GetPropertyName("OCPP.UserFileExported"), PDRes.GetPropertyDescription("OCPP.UserFileExported"));
            // Every IdTag_ entry from here on is a plain string literal with a matching
            // 'DLMv2.IdTag_' resource key. Because nameof is not used, the compiler does not catch
            // a typo in any of them. None of them is passed to AddToSortOrder in SortProperties.
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Ids", PDRes.GetPropertyName("DLMv2.IdTag_Ids"), PDRes.GetPropertyDescription("DLMv2.IdTag_Ids"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Id", PDRes.GetPropertyName("DLMv2.IdTag_Id"), PDRes.GetPropertyDescription("DLMv2.IdTag_Id"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Username", PDRes.GetPropertyName("DLMv2.IdTag_Username"), PDRes.GetPropertyDescription("DLMv2.IdTag_Username"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_ExpirationDate", PDRes.GetPropertyName("DLMv2.IdTag_ExpirationDate"), PDRes.GetPropertyDescription("DLMv2.IdTag_ExpirationDate"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_RestrictToChargePoints", PDRes.GetPropertyName("DLMv2.IdTag_RestrictToChargePoints"), PDRes.GetPropertyDescription("DLMv2.IdTag_RestrictToChargePoints"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_AllowedChargePoints", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePoints"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePoints"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_KnownChargePoints", PDRes.GetPropertyName("DLMv2.IdTag_KnownChargePoints"), PDRes.GetPropertyDescription("DLMv2.IdTag_KnownChargePoints"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_AllowedChargePointsList", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsList"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsList"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_AddAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_AddAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_AddAllowedChargePoint"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_RemoveAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_RemoveAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_RemoveAllowedChargePoint"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_ToggleAllowedChargePoint", PDRes.GetPropertyName("DLMv2.IdTag_ToggleAllowedChargePoint"), PDRes.GetPropertyDescription("DLMv2.IdTag_ToggleAllowedChargePoint"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_AllowedChargePointsNone", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsNone"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsNone"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_AllowedChargePointsAll", PDRes.GetPropertyName("DLMv2.IdTag_AllowedChargePointsAll"), PDRes.GetPropertyDescription("DLMv2.IdTag_AllowedChargePointsAll"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_PvOnly", PDRes.GetPropertyName("DLMv2.IdTag_PvOnly"), PDRes.GetPropertyDescription("DLMv2.IdTag_PvOnly"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_RestrictByCalendar", PDRes.GetPropertyName("DLMv2.IdTag_RestrictByCalendar"), PDRes.GetPropertyDescription("DLMv2.IdTag_RestrictByCalendar"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_MailAddress", PDRes.GetPropertyName("DLMv2.IdTag_MailAddress"), PDRes.GetPropertyDescription("DLMv2.IdTag_MailAddress"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_SendMailAfterTransaction", PDRes.GetPropertyName("DLMv2.IdTag_SendMailAfterTransaction"), PDRes.GetPropertyDescription("DLMv2.IdTag_SendMailAfterTransaction"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_SendMonthly", PDRes.GetPropertyName("DLMv2.IdTag_SendMonthly"), PDRes.GetPropertyDescription("DLMv2.IdTag_SendMonthly"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Priority", PDRes.GetPropertyName("DLMv2.IdTag_Priority"), PDRes.GetPropertyDescription("DLMv2.IdTag_Priority"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_MinCurrent", PDRes.GetPropertyName("DLMv2.IdTag_MinCurrent"), PDRes.GetPropertyDescription("DLMv2.IdTag_MinCurrent"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_MaxCurrent", PDRes.GetPropertyName("DLMv2.IdTag_MaxCurrent"), PDRes.GetPropertyDescription("DLMv2.IdTag_MaxCurrent"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Store", PDRes.GetPropertyName("DLMv2.IdTag_Store"), PDRes.GetPropertyDescription("DLMv2.IdTag_Store"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_TempUpdate", PDRes.GetPropertyName("DLMv2.IdTag_TempUpdate"), PDRes.GetPropertyDescription("DLMv2.IdTag_TempUpdate"));
            AddPropertyDescription(nameof(DLMv2Component), "IdTag_Delete", PDRes.GetPropertyName("DLMv2.IdTag_Delete"), PDRes.GetPropertyDescription("DLMv2.IdTag_Delete"));
            // ChargeHistoryBridge is a DLMv2Component property whose text is read from the
            // 'OCPP.ChargeHistoryBridge' key.
            AddPropertyDescription(nameof(DLMv2Component), nameof(DLMv2Component.ChargeHistoryBridge), PDRes.GetPropertyName("OCPP.ChargeHistoryBridge"), PDRes.GetPropertyDescription("OCPP.ChargeHistoryBridge"));
            // ExportDataBase, ImportDataBase and ClearDataBase are string-literal names registered
            // under the OCPPComponent type name, with their text read from 'DLMv2.' keys.
            AddPropertyDescription(nameof(OCPPComponent), "ExportDataBase", PDRes.GetPropertyName("DLMv2.ExportDataBase"), PDRes.GetPropertyDescription("DLMv2.ExportDataBase"));
            AddPropertyDescription(nameof(OCPPComponent), "ImportDataBase", PDRes.GetPropertyName("DLMv2.ImportDataBase"), PDRes.GetPropertyDescription("DLMv2.ImportDataBase"));
            AddPropertyDescription(nameof(OCPPComponent), "ClearDataBase", PDRes.GetPropertyName("DLMv2.ClearDataBase"), PDRes.GetPropertyDescription("DLMv2.ClearDataBase"));
            // LimitAllStationsToMinimum is also keyed on OCPPComponent and is the last description
            // added before the sort order is built.
            AddPropertyDescription(nameof(OCPPComponent), nameof(OCPPComponent.LimitAllStationsToMinimum), PDRes.GetPropertyName("DLMv2.LimitAllStationsToMinimum"), PDRes.GetPropertyDescription("DLMv2.LimitAllStationsToMinimum"));
            // Sorting runs once all the descriptions above have been added, so every name that
            // SortProperties passes has already been described by this method.
            SortProperties();
        }

        /// <summary>
        /// AddBasicProperties runs first, then 25 property names are passed one by one with the
        /// Settings category name, in the order written. Only a property name is passed, not a type
        /// name. So ActivateBackup and the two connection properties, which are described under
        /// OCPPComponent, are passed the same way as the DLMv2Component names.
        /// </summary>
        private void SortProperties()
        {
            // Whatever AddBasicProperties registers is added before any of the Settings calls
            // below.
            AddBasicProperties();

            // Some properties described above are absent from this list and get no position from
            // this method. These include Algorithm, EMailSendTo, MinimumDeactivationTime, the
            // debug flags and the IdTag_ entries.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.Channels));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.IdTagData));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.EMailSettings));
            // EnableMailer and SendMailsConfiguration follow EMailSettings directly, although
            // their descriptions were added in a different sequence. The sequence here, not the
            // one in InitPropertyDescriptions, is what reaches AddToSortOrder.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.EnableMailer));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.SendMailsConfiguration));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.MqttConnection));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.MqttBaseTopic));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.MqttRetain));
            // The two interval settings that carry the 5 to 60 rule are passed next to each other.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.CyclicUpdateInterval));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.UpdateIntervalAfterReactivation));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.ExternalMeasurementValiation));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.ApplyReserveOnlyOnMeasurementInvalid));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.UseLatestMeassurementAsIntervalMaximum));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.OffsetSharing));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.LimitTo4KW));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.MinMeassurementChange));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.StartupDelay));
            // DateTimeFormat is passed before Culture here, the opposite of their description
            // order. Seperator and Culture also have editors registered in DLMPropertyEditorInfos.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.Seperator));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.DateTimeFormat));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.Culture));
            // The three OCPPComponent-keyed settings are named through nameof on OCPPComponent, so
            // renaming those members there updates these names too.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(OCPPComponent.ActivateBackup));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(OCPPComponent.UseUserDefinedConnection));
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(OCPPComponent.UserDefinedConnection));
            // This is the same literal used in InitPropertyDescriptions. The two must stay
            // identical, since nothing else links them.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ContinuePVChargingIfStarted");
            // DriverOnOff closes the Settings list. SpDriverOnOff, which shares its display text,
            // is not listed.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, nameof(DLMv2Component.DriverOnOff));
        }
    }
}
