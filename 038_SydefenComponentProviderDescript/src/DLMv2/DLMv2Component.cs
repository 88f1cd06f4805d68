namespace Sydefen.ComponentProvider.Descriptions.DLMv2
{
    /// <summary>
    /// The load management component (007's DLMv2Component) as its description names it: the
    /// component's type name and the names of its properties and data points, which the
    /// component registers under these texts. The descriptions do not reference the components'
    /// assembly.
    /// </summary>
    public static class DLMv2Component
    {
        public const string AdminEmail = "AdminEmail";
        public const string Algorithm = "Algorithm";
        public const string AlternativeEmail = "AlternativeEmail";
        public const string ApplyReserveOnlyOnMeasurementInvalid = "ApplyReserveOnlyOnMeasurementInvalid";
        public const string AtLeastOneChildActive = "AtLeastOneChildActive";
        public const string Channels = "Channels";
        public const string ChargeHistoryBridge = "ChargeHistoryBridge";
        public const string Countdown = "Countdown";
        public const string Culture = "Culture";
        public const string CyclicUpdateInterval = "CyclicUpdateInterval";
        public const string DateTimeFormat = "DateTimeFormat";
        public const string Debug = "Debug";
        public const string DebugAlgoVerbose = "DebugAlgoVerbose";
        public const string DebugComponent = "DebugComponent";
        public const string DebugMqtt = "DebugMqtt";
        public const string DebugVerbose = "DebugVerbose";
        public const string DlmBridge = "DlmBridge";
        public const string DriverOnOff = "DriverOnOff";
        public const string EMailSendTo = "EMailSendTo";
        public const string EMailSettings = "EMailSettings";
        public const string EnableMailer = "EnableMailer";
        public const string ExportMqttTopics = "ExportMqttTopics";
        public const string ExternalMeasurementValiation = "ExternalMeasurementValiation";
        public const string IdTagData = "IdTagData";
        public const string KnownDistributions = "KnownDistributions";
        public const string LimitTo4KW = "LimitTo4KW";
        public const string MinMeassurementChange = "MinMeassurementChange";
        public const string MinimumDeactivationTime = "MinimumDeactivationTime";
        public const string MqttBaseTopic = "MqttBaseTopic";
        public const string MqttConnected = "MqttConnected";
        public const string MqttConnection = "MqttConnection";
        public const string MqttRetain = "MqttRetain";
        public const string OffsetSharing = "OffsetSharing";
        public const string SendLastMonthLogs = "SendLastMonthLogs";
        public const string SendMailsConfiguration = "SendMailsConfiguration";
        public const string Seperator = "Seperator";
        public const string SpDriverOnOff = "SpDriverOnOff";
        public const string SpEnableMailer = "SpEnableMailer";
        public const string SpSendMailsToUserOnSuspend = "SpSendMailsToUserOnSuspend";
        public const string SpSendMailsToUserOnTxDone = "SpSendMailsToUserOnTxDone";
        public const string StartRemainingCurrentSharing = "StartRemainingCurrentSharing";
        public const string StartupDelay = "StartupDelay";
        public const string UpdateIntervalAfterReactivation = "UpdateIntervalAfterReactivation";
        public const string UpdateTrigger = "UpdateTrigger";
        public const string UseLatestMeassurementAsIntervalMaximum = "UseLatestMeassurementAsIntervalMaximum";
        public const string UserExport = "UserExport";
        public const string UserExportCsv = "UserExportCsv";
        public const string UserFileExported = "UserFileExported";
        public const string UserImport = "UserImport";
        public const string UserImportCsv = "UserImportCsv";
        public const string UsersCsv = "UsersCsv";
    }
}
