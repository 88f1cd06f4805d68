namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// The resource keys some descriptions name through constants: "Type_Property" is the key
    /// "Type.Property" of GetPropertyName and GetPropertyDescription.
    /// </summary>
    public partial class PDRes
    {
        public const string FileLogger_Active = "FileLogger.Active";
        public const string FileLogger_AppendMode = "FileLogger.AppendMode";
        public const string FileLogger_AutoBackup = "FileLogger.AutoBackup";
        public const string FileLogger_BackupDateTimeFormat = "FileLogger.BackupDateTimeFormat";
        public const string FileLogger_BackupFileName = "FileLogger.BackupFileName";
        public const string FileLogger_Channels = "FileLogger.Channels";
        public const string FileLogger_DEBUG = "FileLogger.DEBUG";
        public const string FileLogger_DateFormat = "FileLogger.DateFormat";
        public const string FileLogger_Filename = "FileLogger.Filename";
        public const string FileLogger_Gateway = "FileLogger.Gateway";
        public const string FileLogger_LogDate = "FileLogger.LogDate";
        public const string FileLogger_LogHeader = "FileLogger.LogHeader";
        public const string FileLogger_LogNumber = "FileLogger.LogNumber";
        public const string FileLogger_LogTime = "FileLogger.LogTime";
        public const string FileLogger_LogType = "FileLogger.LogType";
        public const string FileLogger_SPInBackupImpuls = "FileLogger.SPInBackupImpuls";
        public const string FileLogger_SPOutBackupFileName = "FileLogger.SPOutBackupFileName";
        public const string FileLogger_SPOutSendImpulse = "FileLogger.SPOutSendImpulse";
        public const string FileLogger_SP_Active = "FileLogger.SP_Active";
        public const string FileLogger_SP_LogLine = "FileLogger.SP_LogLine";
        public const string FileLogger_SP_SaveImpulse = "FileLogger.SP_SaveImpulse";
        public const string FileLogger_SaveTrigger = "FileLogger.SaveTrigger";
        public const string FileLogger_Separator = "FileLogger.Separator";
        public const string FileLogger_SpInFileName = "FileLogger.SpInFileName";
        public const string FileLogger_TimeFormat = "FileLogger.TimeFormat";
        public const string FileLogger_ValueCulture = "FileLogger.ValueCulture";
        public const string FileLogger_ZipBackup = "FileLogger.ZipBackup";

        public const string ModbusIp_Port = "ModbusIp.Port";

        public const string ModbusNew_LastReadTime = "ModbusNew.LastReadTime";
        public const string ModbusNew_OnlyReadConnectedObjects = "ModbusNew.OnlyReadConnectedObjects";
        public const string ModbusNew_UpdateInProgress = "ModbusNew.UpdateInProgress";
        public const string ModbusNew_UseBlockRead = "ModbusNew.UseBlockRead";

        public const string Modbus_AutoDisconnect = "Modbus.AutoDisconnect";
        public const string Modbus_AutoSendAutoStart = "Modbus.AutoSendAutoStart";
        public const string Modbus_AutoSendDelay = "Modbus.AutoSendDelay";
        public const string Modbus_AutoUpdateAutoStart = "Modbus.AutoUpdateAutoStart";
        public const string Modbus_AutoUpdateDelay = "Modbus.AutoUpdateDelay";
        public const string Modbus_Connected = "Modbus.Connected";
        public const string Modbus_CyclicPingCheck = "Modbus.CyclicPingCheck";
        public const string Modbus_CyclicRequestAllChannels = "Modbus.CyclicRequestAllChannels";
        public const string Modbus_CyclicSendAllChannels = "Modbus.CyclicSendAllChannels";
        public const string Modbus_Debug = "Modbus.Debug";
        public const string Modbus_DriverOnOff = "Modbus.DriverOnOff";
        public const string Modbus_Mode = "Modbus.Mode";
        public const string Modbus_PingCheckIntervall = "Modbus.PingCheckIntervall";
        public const string Modbus_PingState = "Modbus.PingState";
        public const string Modbus_SingleRequestAllChannels = "Modbus.SingleRequestAllChannels";
        public const string Modbus_SingleSendAllChannels = "Modbus.SingleSendAllChannels";
        public const string Modbus_Timeout = "Modbus.Timeout";

        public const string NestedListComponent_ChannelList = "NestedListComponent.ChannelList";
        public const string NestedListComponent_Structure = "NestedListComponent.Structure";

        public const string OpcUaClient_ConnectionCheckInterval = "OpcUaClient.ConnectionCheckInterval";
        public const string OpcUaClient_ConnectionState = "OpcUaClient.ConnectionState";
        public const string OpcUaClient_Debug = "OpcUaClient.Debug";
        public const string OpcUaClient_DebugVerbose = "OpcUaClient.DebugVerbose";
        public const string OpcUaClient_DriverOnOff = "OpcUaClient.DriverOnOff";
        public const string OpcUaClient_MessageCount = "OpcUaClient.MessageCount";
        public const string OpcUaClient_Nodes = "OpcUaClient.Nodes";
        public const string OpcUaClient_PerformSubscriptionPerObject = "OpcUaClient.PerformSubscriptionPerObject";
        public const string OpcUaClient_ReadOnInit = "OpcUaClient.ReadOnInit";
        public const string OpcUaClient_RetryInterval = "OpcUaClient.RetryInterval";
        public const string OpcUaClient_ServerEndpoint = "OpcUaClient.ServerEndpoint";
        public const string OpcUaClient_SessionTimeout = "OpcUaClient.SessionTimeout";
        public const string OpcUaClient_SubscribeAllObjects = "OpcUaClient.SubscribeAllObjects";
        public const string OpcUaClient_UseInternalDeadbandCheck = "OpcUaClient.UseInternalDeadbandCheck";

        public const string SydefenComponent_LockedBySp = "SydefenComponent.LockedBySp";

        // The keys the descriptions of SiemensLogo and WagoPfc name in capitals: "Type.PROPERTY".
        public const string SIEMENSLOGO_AUTOSENDAUTOSTART = "SiemensLogo.AUTOSENDAUTOSTART";
        public const string SIEMENSLOGO_AUTOSENDDELAY = "SiemensLogo.AUTOSENDDELAY";
        public const string SIEMENSLOGO_AUTOUPDATEAUTOSTART = "SiemensLogo.AUTOUPDATEAUTOSTART";
        public const string SIEMENSLOGO_AUTOUPDATEDELAY = "SiemensLogo.AUTOUPDATEDELAY";
        public const string SIEMENSLOGO_CONNECTED = "SiemensLogo.CONNECTED";
        public const string SIEMENSLOGO_CYCLICPING = "SiemensLogo.CYCLICPING";
        public const string SIEMENSLOGO_CYCLICREQUESTALLCHANNELS = "SiemensLogo.CYCLICREQUESTALLCHANNELS";
        public const string SIEMENSLOGO_CYCLICSENDALLCHANNELS = "SiemensLogo.CYCLICSENDALLCHANNELS";
        public const string SIEMENSLOGO_DEBUG = "SiemensLogo.DEBUG";
        public const string SIEMENSLOGO_DEVICEID = "SiemensLogo.DEVICEID";
        public const string SIEMENSLOGO_DRIVERONOFF = "SiemensLogo.DRIVERONOFF";
        public const string SIEMENSLOGO_IPADDRESS = "SiemensLogo.IPADDRESS";
        public const string SIEMENSLOGO_NUMBER_OF_ANALOG_INPUT_REGISTERS = "SiemensLogo.NUMBER_OF_ANALOG_INPUT_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_ANALOG_MERKER_REGISTERS = "SiemensLogo.NUMBER_OF_ANALOG_MERKER_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_ANALOG_OUTPUT_REGISTERS = "SiemensLogo.NUMBER_OF_ANALOG_OUTPUT_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_DIGITAL_INPUT_REGISTERS = "SiemensLogo.NUMBER_OF_DIGITAL_INPUT_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_DIGITAL_MERKER_REGISTERS = "SiemensLogo.NUMBER_OF_DIGITAL_MERKER_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_DIGITAL_OUTPUT_REGISTERS = "SiemensLogo.NUMBER_OF_DIGITAL_OUTPUT_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_VARIABLE_BITS_REGISTERS = "SiemensLogo.NUMBER_OF_VARIABLE_BITS_REGISTERS";
        public const string SIEMENSLOGO_NUMBER_OF_VARIABLE_WORD_REGISTERS = "SiemensLogo.NUMBER_OF_VARIABLE_WORD_REGISTERS";
        public const string SIEMENSLOGO_PINGCHECKINTERVALL = "SiemensLogo.PINGCHECKINTERVALL";
        public const string SIEMENSLOGO_PINGSTATE = "SiemensLogo.PINGSTATE";
        public const string SIEMENSLOGO_PORT = "SiemensLogo.PORT";
        public const string SIEMENSLOGO_SENDONCHANGE = "SiemensLogo.SENDONCHANGE";
        public const string SIEMENSLOGO_SINGLEREQUESTALLCHANNELS = "SiemensLogo.SINGLEREQUESTALLCHANNELS";
        public const string SIEMENSLOGO_SINGLESENDALLCHANNELS = "SiemensLogo.SINGLESENDALLCHANNELS";
        public const string SIEMENSLOGO_TIMEOUT = "SiemensLogo.TIMEOUT";
        // The keys the Veldaza descriptions name: "Veldaza.Property".
        public const string VELDAZA_DEBUG = "Veldaza.Debug";
        public const string VELDAZA_DEVICES = "Veldaza.Devices";
        public const string VELDAZA_DRIVERONOFF = "Veldaza.DriverOnOff";
        public const string VELDAZA_PASSWORD = "Veldaza.Password";
        public const string VELDAZA_PORT = "Veldaza.Port";
        public const string VELDAZA_TOKENINVALIDATIONTIME = "Veldaza.TokenInvalidationTime";
        public const string VELDAZA_USER = "Veldaza.User";
        public const string VELDAZA_USESSL = "Veldaza.UseSSL";
        public const string WAGOPFC_AUTODISCONNECT = "WagoPfc.AUTODISCONNECT";
        public const string WAGOPFC_AUTOSENDAUTOSTART = "WagoPfc.AUTOSENDAUTOSTART";
        public const string WAGOPFC_AUTOSENDDELAY = "WagoPfc.AUTOSENDDELAY";
        public const string WAGOPFC_AUTOUPDATEAUTOSTART = "WagoPfc.AUTOUPDATEAUTOSTART";
        public const string WAGOPFC_AUTOUPDATEDELAY = "WagoPfc.AUTOUPDATEDELAY";
        public const string WAGOPFC_CHANNELS = "WagoPfc.CHANNELS";
        public const string WAGOPFC_CONNECTED = "WagoPfc.CONNECTED";
        public const string WAGOPFC_CONTROLLER_TYPE = "WagoPfc.CONTROLLER_TYPE";
        public const string WAGOPFC_CYCLICPING = "WagoPfc.CYCLICPING";
        public const string WAGOPFC_CYCLICREQUESTALLCHANNELS = "WagoPfc.CYCLICREQUESTALLCHANNELS";
        public const string WAGOPFC_CYCLICSENDALLCHANNELS = "WagoPfc.CYCLICSENDALLCHANNELS";
        public const string WAGOPFC_DEBUG = "WagoPfc.DEBUG";
        public const string WAGOPFC_DEVICEID = "WagoPfc.DEVICEID";
        public const string WAGOPFC_DRIVERONOFF = "WagoPfc.DRIVERONOFF";
        public const string WAGOPFC_IPADDRESS = "WagoPfc.IPADDRESS";
        public const string WAGOPFC_MODE = "WagoPfc.MODE";
        public const string WAGOPFC_PINGCHECKINTERVALL = "WagoPfc.PINGCHECKINTERVALL";
        public const string WAGOPFC_PINGSTATE = "WagoPfc.PINGSTATE";
        public const string WAGOPFC_PORT = "WagoPfc.PORT";
        public const string WAGOPFC_SENDONCHANGE = "WagoPfc.SENDONCHANGE";
        public const string WAGOPFC_SINGLEREQUESTALLCHANNELS = "WagoPfc.SINGLEREQUESTALLCHANNELS";
        public const string WAGOPFC_SINGLESENDALLCHANNELS = "WagoPfc.SINGLESENDALLCHANNELS";
        public const string WAGOPFC_TIMEOUT = "WagoPfc.TIMEOUT";
    }
}
