/*
 * Holds the OCPP component's configuration and its in-memory runtime state. Each public _Property_
 * member reads and writes a string-keyed value through GetValue and SetValue and casts it to a
 * fixed type. InitStaticProperties registers those keys with their types and defaults, then calls
 * InitSharedProperties. After that it links the channel list to the disable-configuration and
 * proxy-backend lists, and the user list to the channel list. The private fields hold state that
 * other parts of the class share: string-keyed maps to channels and connections, station lists,
 * concurrent queues for MQTT messages and charge point refreshes, shared-property handles, plain
 * lock objects and clock snapshots.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Database.OCPP;
using Sydefen.Utils.FTP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

namespace Sydefen.ComponentProvider.Components.OCPP;

/// <summary>
/// Main component of OCPP component
/// </summary>
public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
{
    /// <summary>
    /// The key is "EMailSettings", not the property name. The getter, the setter and the
    /// AddProperty call in InitStaticProperties must all use this same string.
    /// </summary>
    public EmailAccountData _PropertyEmailAccountSettings
    {
        get { return (EmailAccountData)this.GetValue("EMailSettings"); }
        set { this.SetValue("EMailSettings", value); }
    }

    /// <summary>
    /// Like every property here, the getter casts the stored object straight to its type. It
    /// therefore relies on the value under "ActivateBackup" (registered default false) really being
    /// a bool; a boxed value of another type makes the unboxing cast throw InvalidCastException.
    /// </summary>
    public bool _Property_ActivateBackup
    {
        get { return (bool)this.GetValue("ActivateBackup"); }
        set { this.SetValue("ActivateBackup", value); }
    }

    /// <summary>
    /// Registered with default true, so the option is on until it is configured otherwise.
    /// </summary>
    public bool _Property_CloseAllConnectionsOnUnexpectedReconnect
    {
        get { return (bool)this.GetValue("CloseAllConnectionsOnUnexpectedReconnect"); }
        set { this.SetValue("CloseAllConnectionsOnUnexpectedReconnect", value); }
    }

    /// <summary>
    /// Registered with default false.
    /// </summary>
    public bool _Property_OnlyLogValidTransactions
    {
        get { return (bool)this.GetValue("OnlyLogValidTransactions"); }
        set { this.SetValue("OnlyLogValidTransactions", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_GeneratePlots
    {
        get { return (bool)this.GetValue("GeneratePlots"); }
        set { this.SetValue("GeneratePlots", value); }
    }

    /// <summary>
    /// Holds a file name; the registered default is "consumptionPlotTemplate.gpl".
    /// </summary>
    public string _Property_PlotTemplate
    {
        get { return (string)this.GetValue("PlotTemplate"); }
        set { this.SetValue("PlotTemplate", value); }
    }

    /// <summary>
    /// The key is "UseUserDefinedConnection", without "Ftp", and matches the string used in
    /// AddProperty. The default is false.
    /// </summary>
    public bool _Property_UseUserDefinedFtpConnection
    {
        get { return (bool)this.GetValue("UseUserDefinedConnection"); }
        set { this.SetValue("UseUserDefinedConnection", value); }
    }

    /// <summary>
    /// Reads the key "UserDefinedConnection". Its default is a FolderWatchFtpConnection instance
    /// created once, during InitStaticProperties.
    /// </summary>
    public FolderWatchFtpConnection _Property_UserDefinedFtpConnection
    {
        get { return (FolderWatchFtpConnection)this.GetValue("UserDefinedConnection"); }
        set { this.SetValue("UserDefinedConnection", value); }
    }

    /// <summary>
    /// Registered with default false.
    /// </summary>
    public bool _Property_PublishImages
    {
        get { return (bool)this.GetValue("PublishImages"); }
        set { this.SetValue("PublishImages", value); }
    }

    /// <summary>
    /// The registered default is a fixed string that ends in a slash.
    /// </summary>
    public string _Property_UserPublishUrlBase
    {
        get { return (string)this.GetValue("UserPublishUrlBase"); }
        set { this.SetValue("UserPublishUrlBase", value); }
    }

    /// <summary>
    /// Stored as a CultureInfoSurrogate, not as a CultureInfo. The default wraps the LCID of the
    /// specific culture "de-DE".
    /// </summary>
    public CultureInfoSurrogate _Property_Culture
    {
        get { return (CultureInfoSurrogate)this.GetValue("Culture"); }
        set { this.SetValue("Culture", value); }
    }

    /// <summary>
    /// The key is spelled "Seperator" in both accessors and in AddProperty, and all three must stay
    /// identical. The default is CsvSepartor.Semicolon.
    /// </summary>
    public CsvSepartor _Property_Separator
    {
        get { return (CsvSepartor)this.GetValue("Seperator"); }
        set { this.SetValue("Seperator", value); }
    }

    /// <summary>
    /// The default "dd.MM.yyyy HH:mm:ss" puts two-digit day, month and four-digit year first,
    /// separated by dots, followed by 24-hour time with seconds.
    /// </summary>
    public string _Property_DateTimeFormat
    {
        get { return (string)this.GetValue("DateTimeFormat"); }
        set { this.SetValue("DateTimeFormat", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_StopTransactionIfCalendarBecomeInvalid
    {
        get { return (bool)this.GetValue("StopTransactionIfCalendarBecomeInvalid"); }
        set { this.SetValue("StopTransactionIfCalendarBecomeInvalid", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_EnableMailer
    {
        get { return (bool)this.GetValue("EnableMailer"); }
        set { this.SetValue("EnableMailer", value); }
    }

    /// <summary>
    /// The default is a SendMailsConfiguration instance created at registration.
    /// </summary>
    public SendMailsConfiguration _Property_SendMailsConfiguration
    {
        get { return (SendMailsConfiguration)this.GetValue("SendMailsConfiguration"); }
        set { this.SetValue("SendMailsConfiguration", value); }
    }

    /// <summary>
    /// The default is a GnuplotConfiguration instance created at registration.
    /// </summary>
    public GnuplotConfiguration _Property_GnuplotConfiguration
    {
        get { return (GnuplotConfiguration)this.GetValue("GnuplotConfiguration"); }
        set { this.SetValue("GnuplotConfiguration", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_UseGlobalTransactionId
    {
        get { return (bool)this.GetValue("UseGlobalTransactionId"); }
        set { this.SetValue("UseGlobalTransactionId", value); }
    }

    /// <summary>
    /// InitStaticProperties sets this list's Stations member to the channel list once the channels
    /// have been linked.
    /// </summary>
    public IdTagChannelList _Property_Users
    {
        get { return (IdTagChannelList)this.GetValue("Users"); }
        set { this.SetValue("Users", value); }
    }

    /// <summary>
    /// InitStaticProperties assigns this list's _disableConfigs and _ProxyBackends from the values
    /// registered under "DisableConfigurations" and "ProxyBackends".
    /// </summary>
    public OCPPChannelList _Property_Channels
    {
        get { return (OCPPChannelList)this.GetValue("Channels"); }
        set { this.SetValue("Channels", value); }
    }

    /// <summary>
    /// The default is an OCPPMeterList instance created at registration.
    /// </summary>
    public OCPPMeterList _Property_Meters
    {
        get { return (OCPPMeterList)this.GetValue("Meters"); }
        set { this.SetValue("Meters", value); }
    }

    /// <summary>
    /// The plural key "DisableConfigurations" holds an OCPPDisableConfigurationList. It is a
    /// different entry from the singular "DisableConfiguration" behind
    /// _Property_DisableConfiguration.
    /// </summary>
    public OCPPDisableConfigurationList _Property_DisableConfigs
    {
        get { return (OCPPDisableConfigurationList)this.GetValue("DisableConfigurations"); }
        set { this.SetValue("DisableConfigurations", value); }
    }

    /// <summary>
    /// The value under "ProxyBackends" is also handed to the channel list in InitStaticProperties.
    /// </summary>
    public OCPPProxyConfigList _Property_ProxyBackends
    {
        get { return (OCPPProxyConfigList)this.GetValue("ProxyBackends"); }
        set { this.SetValue("ProxyBackends", value); }
    }

    /// <summary>
    /// The default is a ConnectionConfig instance created at registration.
    /// </summary>
    public ConnectionConfig _Property_Connection
    {
        get { return (ConnectionConfig)this.GetValue("Connection"); }
        set { this.SetValue("Connection", value); }
    }

    /// <summary>
    /// The singular key "DisableConfiguration" holds one DisableConfiguration. It is not the list
    /// stored under "DisableConfigurations".
    /// </summary>
    public DisableConfiguration _Property_DisableConfiguration
    {
        get { return (DisableConfiguration)this.GetValue("DisableConfiguration"); }
        set { this.SetValue("DisableConfiguration", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_ClearProfilesOnInit
    {
        get { return (bool)this.GetValue("ClearProfilesOnInit"); }
        set { this.SetValue("ClearProfilesOnInit", value); }
    }

    /// <summary>
    /// Registered with default false.
    /// </summary>
    public bool _Property_MqttRetain
    {
        get { return (bool)this.GetValue("MqttRetain"); }
        set { this.SetValue("MqttRetain", value); }
    }

    /// <summary>
    /// The default is "MyBase/OCPP". The private MqttBaseTopic field near the end of the class is a
    /// separate string; it starts empty and nothing shown here sets it from this property.
    /// </summary>
    public string _Property_MqttBaseTopic
    {
        get { return (string)this.GetValue("MqttBaseTopic"); }
        set { this.SetValue("MqttBaseTopic", value); }
    }

    /// <summary>
    /// The default is a MqttClientConnectionConfig instance created at registration.
    /// </summary>
    public MqttClientConnectionConfig _Property_MqttConnection
    {
        get { return (MqttClientConnectionConfig)this.GetValue("MqttConnection"); }
        set { this.SetValue("MqttConnection", value); }
    }

    /// <summary>
    /// The default is false. The private DriverActivated field starts as true, and the two are
    /// separate values.
    /// </summary>
    public bool _Property_DriverOnOff
    {
        get { return (bool)this.GetValue("DriverOnOff"); }
        set { this.SetValue("DriverOnOff", value); }
    }

    /// <summary>
    /// Integer with registered default 10.
    /// </summary>
    public int _Property_DefaultExpiration
    {
        get { return (int)this.GetValue("DefaultExpiration"); }
        set { this.SetValue("DefaultExpiration", value); }
    }

    /// <summary>
    /// Registered with default true.
    /// </summary>
    public bool _Property_InitializeStations
    {
        get { return (bool)this.GetValue("InitializeStations"); }
        set { this.SetValue("InitializeStations", value); }
    }

    /// <summary>
    /// Integer with registered default 10, the same default as DefaultExpiration.
    /// </summary>
    public int _Property_RampInterval
    {
        get { return (int)this.GetValue("RampInterval"); }
        set { this.SetValue("RampInterval", value); }
    }

    /// <summary>
    /// Registers every configuration key with its type, the Default defaultness flag and a default
    /// value, then sets up shared properties and links the lists. The last three statements read
    /// Channels, DisableConfigs, ProxyBackends and Users through their getters. Those statements
    /// therefore have to stay after the AddProperty calls that register these keys.
    /// </summary>
    public override void InitStaticProperties()
    {
        // Runs the base class setup before any key of this class is added.
        base.InitStaticProperties();
        // Each default is one object created here. The list instances registered for Channels,
        // Users, DisableConfigurations and ProxyBackends are the ones the final statements link
        // together, unless something replaces them first.
        AddProperty("Channels", typeof(OCPPChannelList), Properties.PropertyFlagDefaultnessType.Default, new OCPPChannelList());
        AddProperty("Meters", typeof(OCPPMeterList), Properties.PropertyFlagDefaultnessType.Default, new OCPPMeterList());
        AddProperty("Users", typeof(IdTagChannelList), Properties.PropertyFlagDefaultnessType.Default, new IdTagChannelList());
        // Registers "Seperator" with the same spelling the _Property_Separator accessors use.
        AddProperty("Seperator", typeof(CsvSepartor), Properties.PropertyFlagDefaultnessType.Default, CsvSepartor.Semicolon);
        AddProperty("DateTimeFormat", typeof(string), Properties.PropertyFlagDefaultnessType.Default, "dd.MM.yyyy HH:mm:ss");
        // CreateSpecificCulture builds the culture object and only its LCID is passed on.
        // CultureInfoSurrogate.Create turns that LCID into the stored default.
        AddProperty("Culture", typeof(CultureInfoSurrogate), Properties.PropertyFlagDefaultnessType.Default, CultureInfoSurrogate.Create(CultureInfo.CreateSpecificCulture("de-DE").LCID));
        AddProperty("MqttConnection", typeof(MqttClientConnectionConfig), Properties.PropertyFlagDefaultnessType.Default, new MqttClientConnectionConfig());
        AddProperty("MqttBaseTopic", typeof(string), Properties.PropertyFlagDefaultnessType.Default, "MyBase/OCPP");
        AddProperty("MqttRetain", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("EMailSettings", typeof(EmailAccountData), Properties.PropertyFlagDefaultnessType.Default, new EmailAccountData());
        // UseGlobalTransactionId and ClearProfilesOnInit both default to true.
        AddProperty("UseGlobalTransactionId", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        AddProperty("ClearProfilesOnInit", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        AddProperty("DisableConfigurations", typeof(OCPPDisableConfigurationList), Properties.PropertyFlagDefaultnessType.Default, new OCPPDisableConfigurationList());
        AddProperty("ProxyBackends", typeof(OCPPProxyConfigList), Properties.PropertyFlagDefaultnessType.Default, new OCPPProxyConfigList());
        AddProperty("Connection", typeof(ConnectionConfig), Properties.PropertyFlagDefaultnessType.Default, new ConnectionConfig());
        AddProperty("DisableConfiguration", typeof(DisableConfiguration), Properties.PropertyFlagDefaultnessType.Default, new DisableConfiguration());
        // DefaultExpiration and RampInterval are both registered as int with default 10.
        AddProperty("DefaultExpiration", typeof(int), Properties.PropertyFlagDefaultnessType.Default, 10);
        AddProperty("RampInterval", typeof(int), Properties.PropertyFlagDefaultnessType.Default, 10);
        AddProperty("SendMailsConfiguration", typeof(SendMailsConfiguration), Properties.PropertyFlagDefaultnessType.Default, new SendMailsConfiguration());
        AddProperty("GnuplotConfiguration", typeof(GnuplotConfiguration), Properties.PropertyFlagDefaultnessType.Default, new GnuplotConfiguration());
        // ActivateBackup, UseUserDefinedConnection, PublishImages, OnlyLogValidTransactions and
        // DriverOnOff default to false. The remaining bool keys below default to true.
        AddProperty("ActivateBackup", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("CloseAllConnectionsOnUnexpectedReconnect", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        AddProperty("UseUserDefinedConnection", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("UserDefinedConnection", typeof(FolderWatchFtpConnection), Properties.PropertyFlagDefaultnessType.Default, new FolderWatchFtpConnection());
        AddProperty("GeneratePlots", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        // The plot template default is a bare file name with no folder part.
        AddProperty("PlotTemplate", typeof(string), Properties.PropertyFlagDefaultnessType.Default, "consumptionPlotTemplate.gpl");
        AddProperty("PublishImages", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("OnlyLogValidTransactions", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("UserPublishUrlBase", typeof(string), Properties.PropertyFlagDefaultnessType.Default, "https://custom_url/custom_path/");
        AddProperty("EnableMailer", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        AddProperty("StopTransactionIfCalendarBecomeInvalid", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);
        AddProperty("DriverOnOff", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, false);
        AddProperty("InitializeStations", typeof(bool), Properties.PropertyFlagDefaultnessType.Default, true);

        // Runs once every key above has been registered.
        InitSharedProperties(true, false);

        // Gives the channel list the disable-configuration and proxy-backend lists as they are
        // held at this moment. A later SetValue on "DisableConfigurations" or "ProxyBackends" is
        // not linked again by this method.
        _Property_Channels._disableConfigs = _Property_DisableConfigs;
        _Property_Channels._ProxyBackends = _Property_ProxyBackends;
        // Points the user list's Stations at the channel list, which by now already has its two
        // links set.
        _Property_Users.Stations = _Property_Channels;
    }

    /// <summary>
    /// Debug level constant 3; by comparison, VerboseLevel starts at 1.
    /// </summary>
    private const int DBGLVL3 = 3;
    /// <summary>
    /// Two distinct string prefixes, both starting with "z_".
    /// </summary>
    private const string OldStationsPrefix = "z_old_";
    private const string StationNotFoundPrefix = "z_notFound_";
    /// <summary>
    /// Minimum-change thresholds, all of type double: Energy and Power use 100, while Soc, Current
    /// and Voltage use 0.1.
    /// </summary>
    private const double MinChange_Energy = 100d;
    private const double MinChange_Soc = 0.1;
    private const double MinChange_Current = 0.1;
    private const double MinChange_Voltage = 0.1;
    private const double MinChange_Power = 100d;
    /// <summary>
    /// Holds the same text, "OCPP", as componentNameData.
    /// </summary>
    private const string HistorySubfolder = "OCPP";
    /// <summary>
    /// Starts at 0, before any global transaction id has been used in this instance.
    /// </summary>
    private long LastGlobalTransactionId = 0; // which id was recently used as global tranasction id

    /// <summary>
    /// Has no initializer, so it keeps its type's default value until it is assigned.
    /// </summary>
    private OCPPLocalControllerWrapper _ocpp;
    private Sydefen.Utils.TimeTools.CyclicTimerProvider _cyclicTimerProvider;

    /// <summary>
    /// The three timer ids have no initializer and keep the default Guid until assigned.
    /// </summary>
    private Guid _secondTimerGuid;
    private Guid _minuteTimerGuid;
    private Guid _rampUpTimerGuid;

    /// <summary>
    /// The mailer, history logger and MQTT wrapper have no initializer either.
    /// </summary>
    private ChargeStationMailer _mailer;
    private ChargeStationHistoryLogger _historyLogger;
    private MqttClientWrapper _mqtt;
    private bool Verbose;

    /// <summary>
    /// Starts at 10.
    /// </summary>
    private int ConnectionMailWindow = 10;
    /// <summary>
    /// Created together with the component instance, unlike the service fields above, which have no
    /// initializer.
    /// </summary>
    private OcppDatabaseAccessLayer _DB = new OcppDatabaseAccessLayer();

    /// <summary>
    /// Starts at 1.
    /// </summary>
    private int MaxCurrentProfileId = 1;
    /// <summary>
    /// ConcurrentQueue lets several threads enqueue and dequeue without an outside lock.
    /// mqttQueueRunning is volatile, so a write on one thread is seen by reads on others.
    /// mqttQueueRunningLock is a plain object with no other members.
    /// </summary>
    private ConcurrentQueue<MqttQueueObject> _mqttQueue = new ConcurrentQueue<MqttQueueObject>();
    private volatile bool mqttQueueRunning;
    private object mqttQueueRunningLock = new object();
    /// <summary>
    /// A limit of 5000 kept next to the queue. ConcurrentQueue itself has no bound, so any limit
    /// depends on code comparing against this value.
    /// </summary>
    private int MqttQueueMaxSize = 5000;

    private int VerboseLevel = 1;

    /// <summary>
    /// Starts as an empty string, not null.
    /// </summary>
    private string _LocalIp = "";
    private bool DriverActivated = true;

    /// <summary>
    /// Public fields rather than properties, so code outside the class can read and replace them
    /// directly. Both start as new CalendarAppointmentList instances.
    /// </summary>
    public CalendarAppointmentList _StationsAppointments = new CalendarAppointmentList();
    public CalendarAppointmentList _GlobalUsersAppointments = new CalendarAppointmentList();

    /// <summary>
    /// These plain Dictionary and List fields are not synchronized by themselves, unlike the
    /// concurrent queues. Their string keys use the default comparer, which is ordinal and
    /// case-sensitive.
    /// </summary>
    private Dictionary<string, OCPPChannel> _mapSerialToChannel = new Dictionary<string, OCPPChannel>();
    private Dictionary<string, ChargePoint> _mapSerialToWebsocketConnection = new Dictionary<string, ChargePoint>();
    /// <summary>
    /// Has no access modifier, so it is private.
    /// </summary>
    Dictionary<string, IdTagData> IdTags = new Dictionary<string, IdTagData>();

    /// <summary>
    /// List&lt;string&gt; does not reject duplicates, so uniqueness depends on the code that adds
    /// entries.
    /// </summary>
    private List<string> _activatedStations = new List<string>();
    private Dictionary<string, OCPPChannel> _connectedStations = new Dictionary<string, OCPPChannel>();
    private List<string> _unknownStations = new List<string>();

    private List<string> _availableChargePoints = new List<string>();
    private List<string> _chargingChargePoints = new List<string>();

    /// <summary>
    /// A string-to-string map, separate from KnownStationsHistory further down.
    /// </summary>
    private Dictionary<string, string> KnownChargeStationsOcpp = new Dictionary<string, string>();
    private List<string> _topics = new List<string>();

    /// <summary>
    /// Two separate calendar output lists, each created with the instance.
    /// </summary>
    private CalendarOutputList _UserListForCalendarEditor = new CalendarOutputList();
    private CalendarOutputList _StationsListForCalendarEditor = new CalendarOutputList();

    /// <summary>
    /// The first map holds one int per string key. The second nests a further map from int to int
    /// under each string key.
    /// </summary>
    private Dictionary<string, int> ChargeHistoryBridgeSubscriptions = new Dictionary<string, int>();
    private Dictionary<string, Dictionary<int, int>> ChargeBridgeSubscriptions = new Dictionary<string, Dictionary<int, int>>();

    /// <summary>
    /// A concurrent queue of channel and int pairs. ChargePointRefreshTaskRunning is volatile, so
    /// its latest write is visible to other threads.
    /// </summary>
    private ConcurrentQueue<KeyValuePair<OCPPChannel, int>> ChargePointRefreshQueue = new ConcurrentQueue<KeyValuePair<OCPPChannel, int>>();
    private volatile bool ChargePointRefreshTaskRunning;

    /// <summary>
    /// Keyed by SharedPropertyID, so key matching follows that type's equality.
    /// </summary>
    private Dictionary<SharedPropertyID, OCPPMeter> meterMap = new Dictionary<SharedPropertyID, OCPPMeter>();

    private Dictionary<SharedPropertyID, OCPPProxyConfig> backendMap = new Dictionary<SharedPropertyID, OCPPProxyConfig>();

    /// <summary>
    /// componentNameData "OCPP" differs from componentNameImages "OCPP_Plots". compId and compName
    /// start as empty strings.
    /// </summary>
    private string componentNameData = "OCPP";
    private string compId = "";
    private string compName = "";

    /// <summary>
    /// initLock is a plain object with no other members.
    /// </summary>
    private Dictionary<string, string> KnownStationsHistory = new Dictionary<string, string>();
    private object initLock = new object();
    /// <summary>
    /// DateTime.MaxValue is later than any real timestamp. A test such as DateTime.Now &gt;=
    /// InitTimeStamp is therefore false until a real time is assigned.
    /// </summary>
    private DateTime InitTimeStamp = DateTime.MaxValue;

    /// <summary>
    /// Read from the clock when the instance is constructed: the hour is 0 to 23 and the month 1 to
    /// 12. Each field reads DateTime.Now separately.
    /// </summary>
    private int _lastHour = DateTime.Now.Hour;
    private int _lastMonth = DateTime.Now.Month;
    private int _lastMonthsYear = DateTime.Now.Year;
    private DateTime _lastTotalRuntimeSave = DateTime.Now;
    /// <summary>
    /// Starts false.
    /// </summary>
    private bool initDone = false;

    #region localSharedProperties
    /// <summary>
    /// Shared-property handles with no access modifier, so they are private. None is assigned here.
    /// </summary>
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutDriverOnOff;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutRunning;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebug;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutVerboseDebug;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInVerbose;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInCleanKnownStationsHistory;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutDebugMqtt;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutMqttConnected;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutMessages;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutMessagesReduced;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInExportMqttTopics;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInImportUsersFile;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInExportUsersFile;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInImportUsersCsv;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInExportUsersCsvTrigger;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutExportUsersCsv;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInSyncListWithAllStations;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutSyncListWithAllStationsProgress;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutSyncListWithAllStationsRunning;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutCurrentTagListVersion;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutLocalIp;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutAdminMail;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutAlternativeMail;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutMailerActive;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutSendMailsToUserOnSuspend;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutSendMailsToUserOnTxDone;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutKnownStationNames;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutConnectedStations;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutUnknownStations;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutAvailableStations;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutActivatedStations;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargingStations;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutLastRejectedId;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutLastAcceptedId;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutStationCountTotal;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutStationCountOnline;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountTotal;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountOnline;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountTotalNotAvailable;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountAvailable;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountOccupied;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutChargePointCountCharging;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInSendMonthToDateLogsToAdmin;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInSendLastMonthLogsAll;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutStationsCalendar;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutUsersCalendar;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInResetAllStationsMeters;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutChargePointBridge;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInOutChargeHistoryBridge;

    Sydefen.Component.Definitions.Communication.SharedProperty _spOutUserFileExported;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInClearAllProfiles;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInEnableIdTeachIn;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInEnableIdTeachInPerStation;
    Sydefen.Component.Definitions.Communication.SharedProperty _spOutTeachModeTagAdded;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInDisableConnectionCheck;

    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_Ids;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_Id;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_Username;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_ExpirationDate;

    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_RestrictToChargePoints;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_AllowedChargePoints;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_ToggleAllowedChargePoint;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_AllowedChargePointsList;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_AllowedChargePointsNone;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_AllowedChargePointsAll;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_AddAllowedChargePoints;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_RemoveAllowedChargePoint;

    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_RestrictByCalendar;

    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_MailAddress;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_SendMailAfterTransaction;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_SendMonthly;

    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_Store;
    Sydefen.Component.Definitions.Communication.SharedProperty _spIdTag_Delete;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInExportDataBase;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInImportDataBase;
    Sydefen.Component.Definitions.Communication.SharedProperty _spInClearDataBase;

    Sydefen.Component.Definitions.Communication.SharedProperty _spInCreateLogfilesFromDatabase;

    #endregion

    /// <summary>
    /// true if component should be shut down
    /// </summary>
    private volatile bool stopRequested = false;
    /// <summary>
    /// Volatile like stopRequested, so a write from one thread is visible to readers on others.
    /// </summary>
    private volatile bool cleanupRunning = false;

    /// <summary>
    /// Starts at 0.
    /// </summary>
    private int ListVersion = 0;
    /// <summary>
    /// Has no initializer.
    /// </summary>
    private ConfigDbAccessManager _RTConfigValues;

    /// <summary>
    /// Both teach-in flags start false. currentIdTag is explicitly null.
    /// </summary>
    private bool TeachInMode = false;
    private bool TeachInModePerStation = false;
    private bool _DisableMessages = false;
    private IdTagData currentIdTag = null;

    /// <summary>
    /// Both flags start false.
    /// </summary>
    private bool LogfileRecreationRunning = false;
    private bool incompleteTxCheckDone = false;

    /// <summary>
    /// Maps a string key to a DateTime.
    /// </summary>
    private Dictionary<string, DateTime> LastMeterMessages = new Dictionary<string, DateTime>();

    /// <summary>
    /// A two-level map: a string key, then an int key leading to a DbIdData. MeterValueLock is a
    /// plain object with no other members.
    /// </summary>
    Dictionary<string, Dictionary<int, DbIdData>> DbIds = new Dictionary<string, Dictionary<int, DbIdData>>();
    private object MeterValueLock = new object();

    /// <summary>
    /// User and station plots are kept in separate maps keyed by string.
    /// </summary>
    private Dictionary<string, ConsumptionPlots> UserPlots = new Dictionary<string, ConsumptionPlots>();
    private Dictionary<string, ConsumptionPlots> StationPlots = new Dictionary<string, ConsumptionPlots>();

    string componentNameImages = "OCPP_Plots";
    /// <summary>
    /// Both fields have no access modifier and are therefore private. _FtpClient starts explicitly
    /// null.
    /// </summary>
    FtpClient _FtpClient = null;

    /// <summary>
    /// Keyed by long, with an int meter value per key.
    /// </summary>
    private Dictionary<long, int> LastSuspendMailMeter = new Dictionary<long, int>(); // contains the last meter reading that has been sent to the user

    /// <summary>
    /// A plain object with no other members.
    /// </summary>
    private object runtimeDb = new object();

    /// <summary>
    /// Starts as an empty list of strings. fwPreperationObject is a plain object.
    /// </summary>
    private List<string> LoadDebugMessages = new List<string>();
    private object fwPreperationObject = new object();

    /// <summary>
    /// Starts empty and is separate from _Property_MqttBaseTopic.
    /// </summary>
    private string MqttBaseTopic = "";
}
