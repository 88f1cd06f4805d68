/*
 * Gives the solar forecast component a typed view of its configuration and declares the state it
 * keeps at run time. Each _Property_ member reads or writes one entry of the base component's
 * value store under a fixed string key, and casts the stored object to the member's type. The
 * fields hold forecast settings, shared property handles, price and measurement series,
 * time-simulation values and publishing state; most are filled by field initializers when an
 * instance is created. The IDataConfigAccess members attach a ConfigDbAccessManager and read and
 * write values through it under this instance's AutoIncrementID, so ConnectToRTConfigDataStore
 * must run before ConfigValuesLoad.
 */
using Sydefen.Definitions.SunForecast;
using static Sydefen.ComponentProvider.Components.SunForecast.ForecastClientDwd1_MOSMIX_L;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Base;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Log;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Converter;
using Sydefen.Utils.Encryption;
using Sydefen.Utils.Extensions;
using Sydefen.Utils.FileIO;
using Sydefen.Utils.FTP;
using Sydefen.Utils.Logging;
using Sydefen.Utils.TimeTools;
using Newtonsoft.Json;
using NLog.LayoutRenderers.Wrappers;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Timers;
using Sydefen.ComponentUtils.SunForecast.ForecastResponse;
using System.Data;
using System.Reflection.Emit;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using Sydefen.Utils.Binary;
using Sydefen.ComponentUtils.SunForecast.Forecasts;
using Sydefen.ComponentUtils.SunForecast.Forecasts.Base;
using Sydefen.ComponentUtils.SunForecast.Forecasts.DwdKmlMosmixIcon;
using Sydefen.ComponentUtils.SunForecast.Forecasts.DwdKmlMosmixICON.Models;
using static Sydefen.Definitions.SunForecast.EnergyPriceChannelList;

namespace Sydefen.ComponentProvider.Components.SunForecast
{
    public partial class SunForecastComponent : SydefenComponent, IDataConfigAccess
    {
        #region Property definitions

        /// <summary>
        /// The getter casts whatever GetValue returns for "Channels" to ChannelList. A stored null
        /// comes back as null, but an object of another type makes the cast throw
        /// InvalidCastException. The string-typed properties below behave the same way.
        /// </summary>
        public ChannelList _Property_Channels
        {
            get
            {
                return (Sydefen.Definitions.SunForecast.ChannelList)base.GetValue("Channels");
            }
            set
            {
                base.SetValue("Channels", value);
            }
        }

        public PanelGroupList _Property_PanelGroups
        {
            get
            {
                return (Sydefen.Definitions.SunForecast.PanelGroupList)base.GetValue("PanelGroups");
            }
            set
            {
                base.SetValue("PanelGroups", value);
            }
        }

        public EnergyPriceChannelList _Property_EnergyPrices
        {
            get
            {
                return (Sydefen.Definitions.SunForecast.EnergyPriceChannelList)base.GetValue("EnergyPrices");
            }
            set
            {
                base.SetValue("EnergyPrices", value);
            }
        }
        
        public string _Property_YLabel
        {
            get
            {
                return (string)base.GetValue("YLabel");
            }
            set
            {
                base.SetValue("YLabel", value);
            }
        }

        public bool _Property_TimeVertical
        {
            get
            {
                return (bool)base.GetValue("TimeVertical");
            }
            set
            {
                base.SetValue("TimeVertical", value);
            }
        }

        public PlacerAlgorithm _Property_AppointmentAlgorithm
        {
            get
            {
                return (Sydefen.Definitions.SunForecast.PlacerAlgorithm)base.GetValue("AppointmentAlgorithm");
            }
            set
            {
                base.SetValue("AppointmentAlgorithm", value);
            }
        }

        /// <summary>
        /// The getter unboxes the stored object with (int). If "UpdateInterval" holds null, this
        /// throws NullReferenceException. If it holds a boxed value of another numeric type, such
        /// as a long, it throws InvalidCastException, because unboxing needs the exact type. The
        /// other int, bool and double properties in this region follow the same rule.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get
            {
                return (int)base.GetValue("UpdateInterval");
            }
            set
            {
                base.SetValue("UpdateInterval", value);
            }
        }

        public string _Property_ApiKey
        {
            get
            {
                return (string)base.GetValue("ApiKey");
            }
            set
            {
                base.SetValue("ApiKey", value);
            }
        }

        /// <summary>
        /// The store must hold a boxed double here. A value stored as the int 8 makes the (double)
        /// unboxing throw, while 8.0 reads back as expected.
        /// </summary>
        public double _Property_Longitude
        {
            get
            {
                return (double)base.GetValue("Longitude");
            }
            set
            {
                base.SetValue("Longitude", value);
            }
        }

        public double _Property_Latitude
        {
            get
            {
                return (double)base.GetValue("Latitude");
            }
            set
            {
                base.SetValue("Latitude", value);
            }
        }

        public int _Property_Timeout
        {
            get
            {
                return (int)base.GetValue("Timeout");
            }
            set
            {
                base.SetValue("Timeout", value);
            }
        }

        public bool _Property_PublishImages
        {
            get
            {
                return (bool)base.GetValue("PublishImages");
            }
            set
            {
                base.SetValue("PublishImages", value);
            }
        }

        /// <summary>
        /// The key is "BaseLinePower", not the property name. It is also the first string
        /// GetPropertyNames returns, so the two stay in step only if both are edited together.
        /// </summary>
        public int _Property_BasePowerConsumption
        {
            get
            {
                return (int)base.GetValue("BaseLinePower");
            }
            set
            {
                base.SetValue("BaseLinePower", value);
            }
        }

        public bool _Property_AddAppointmentsToDiagrams
        {
            get
            {
                // The key is spelled "AddAppointmnetsToDiagrams" and differs from the property
                // name. GetValue and SetValue look up this exact string, so changing the spelling
                // here alone would point the property at a different entry.
                return (bool)base.GetValue("AddAppointmnetsToDiagrams");
            }
            set
            {
                base.SetValue("AddAppointmnetsToDiagrams", value);
            }
        }

        public bool _Property_AddPowerSumToDiagrams
        {
            get
            {
                return (bool)base.GetValue("AddPowerSumToDiagrams");
            }
            set
            {
                base.SetValue("AddPowerSumToDiagrams", value);
            }
        }

        public int _Property_ResolutionX
        {
            get
            {
                return (int)base.GetValue("ResolutionX");
            }
            set
            {
                base.SetValue("ResolutionX", value);
            }
        }

        public int _Property_ResolutionY
        {
            get
            {
                return (int)base.GetValue("ResolutionY");
            }
            set
            {
                base.SetValue("ResolutionY", value);
            }
        }

        public int _Property_FontsizeTitle
        {
            get
            {
                return (int)base.GetValue("FontsizeTitle");
            }
            set
            {
                base.SetValue("FontsizeTitle", value);
            }
        }

        public int _Property_FontsizeText
        {
            get
            {
                return (int)base.GetValue("FontsizeText");
            }
            set
            {
                base.SetValue("FontsizeText", value);
            }
        }

        public int _Property_FontsizeAxis
        {
            get
            {
                return (int)base.GetValue("FontsizeAxis");
            }
            set
            {
                base.SetValue("FontsizeAxis", value);
            }
        }

        public int _Property_OffsetLableX
        {
            get
            {
                return (int)base.GetValue("OffsetLableX");
            }
            set
            {
                base.SetValue("OffsetLableX", value);
            }
        }

        public int _Property_OffsetLableY
        {
            get
            {
                return (int)base.GetValue("OffsetLableY");
            }
            set
            {
                base.SetValue("OffsetLableY", value);
            }
        }

        public int _Property_MarginLeft
        {
            get
            {
                return (int)base.GetValue("MarginLeft");
            }
            set
            {
                base.SetValue("MarginLeft", value);
            }
        }

        public int _Property_MarginRight
        {
            get
            {
                return (int)base.GetValue("MarginRight");
            }
            set
            {
                base.SetValue("MarginRight", value);
            }
        }

        public int _Property_MarginBottom
        {
            get
            {
                return (int)base.GetValue("MarginBottom");
            }
            set
            {
                base.SetValue("MarginBottom", value);
            }
        }

        public int _Property_MarginTop
        {
            get
            {
                return (int)base.GetValue("MarginTop");
            }
            set
            {
                base.SetValue("MarginTop", value);
            }
        }

        public string _Property_Template
        {
            get
            {
                return (string)base.GetValue("Template");
            }
            set
            {
                base.SetValue("Template", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_BackColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("BackColor");
            }
            set
            {
                base.SetValue("BackColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_ForeColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("ForeColor");
            }
            set
            {
                base.SetValue("ForeColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_PowerSumColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("PowerSumColor");
            }
            set
            {
                base.SetValue("PowerSumColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_ForecastColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("ForecastColor");
            }
            set
            {
                base.SetValue("ForecastColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_RectColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("RectColor");
            }
            set
            {
                base.SetValue("RectColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_OriginalColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("OriginalColor");
            }
            set
            {
                base.SetValue("OriginalColor", value);
            }
        }

        public Sydefen.Definitions.Colors.ColorInfo _Property_MeassurementColor
        {
            get
            {
                return (Sydefen.Definitions.Colors.ColorInfo)base.GetValue("MeassurementColor");
            }
            set
            {
                base.SetValue("MeassurementColor", value);
            }
        }

        public bool _Property_ShowYTicks
        {
            get
            {
                return (bool)base.GetValue("ShowYTicks");
            }
            set
            {
                base.SetValue("ShowYTicks", value);
            }
        }

        public bool _Property_ShowLegend
        {
            get
            {
                return (bool)base.GetValue("ShowLegend");
            }
            set
            {
                base.SetValue("ShowLegend", value);
            }
        }

        public bool _Property_LegendOutside
        {
            get
            {
                return (bool)base.GetValue("LegendOutside");
            }
            set
            {
                base.SetValue("LegendOutside", value);
            }
        }

        public bool _Property_ShowTimePassed
        {
            get
            {
                return (bool)base.GetValue("ShowTimePassed");
            }
            set
            {
                base.SetValue("ShowTimePassed", value);
            }
        }

        public bool _Property_ShowOriginalForecast
        {
            get
            {
                return (bool)base.GetValue("ShowOriginalForecast");
            }
            set
            {
                base.SetValue("ShowOriginalForecast", value);
            }
        }

        public bool _Property_ShowMeassurements
        {
            get
            {
                return (bool)base.GetValue("ShowMeassurements");
            }
            set
            {
                base.SetValue("ShowMeassurements", value);
            }
        }

        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)base.GetValue("DriverOnOff");
            }
            set
            {
                base.SetValue("DriverOnOff", value);
            }
        }

        public bool _Property_UseUserDefinedFtpConnection
        {
            get
            {
                // Reads the key "UseUserDefinedConnection", which drops "Ftp" from the property
                // name. The matching connection object below is stored under
                // "UserDefinedConnection".
                return (bool)base.GetValue("UseUserDefinedConnection");
            }
            set
            {
                base.SetValue("UseUserDefinedConnection", value);
            }
        }

        public bool _Property_UseTimestampsOnUserDefinedFtpConnection
        {
            get
            {
                return (bool)base.GetValue("UseTimestampsOnUserDefinedFtpConnection");
            }
            set
            {
                base.SetValue("UseTimestampsOnUserDefinedFtpConnection", value);
            }
        }

        /// <summary>
        /// Returns the FTP connection settings stored under "UserDefinedConnection" as a
        /// FolderWatchFtpConnection. A stored null passes through the cast as null.
        /// </summary>
        public Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection _Property_UserDefinedFtpConnection
        {
            get
            {
                return (Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection)base.GetValue("UserDefinedConnection");
            }
            set
            {
                base.SetValue("UserDefinedConnection", value);
            }
        }

        public string _Property_UserPublishUrlBase
        {
            get
            {
                return (string)base.GetValue("UserPublishUrlBase");
            }
            set
            {
                base.SetValue("UserPublishUrlBase", value);
            }
        }

        #endregion

        #region Local variables

        #region forecast settings

        private int NumberOfForcastDays = 6;
        private int AdditionalDaysToConsiderForPlacement = 2; // 2: to day and tomorow

        #endregion

        #region private variables

        /// <summary>
        /// As a nullable bool, the field has three states and starts as null, which is distinct
        /// from both true and false.
        /// </summary>
        private bool? _lastResult;
        private bool StopRequested;
        /// <summary>
        /// Starts true when an instance is created. It is a separate field from the DriverOnOff
        /// property, which lives in the base value store.
        /// </summary>
        private bool DriverActivated = true;

        /// <summary>
        /// Has no initializer, so it is null until assigned. When created with the default
        /// comparer, its string keys are compared ordinally and case-sensitively.
        /// </summary>
        private Dictionary<String, RequestSettings> _settings;     
        private bool Verbose;

        /// <summary>
        /// Created empty for each instance. Lookups are case-sensitive, Add with an existing name
        /// throws ArgumentException, and assigning through the indexer overwrites the entry.
        /// </summary>
        private Dictionary<String, String> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// SortedDictionary keeps the price entries ordered by timestamp, so enumeration runs from
        /// earliest to latest whatever the insertion order. Each DateTime key can hold only one
        /// price.
        /// </summary>
        private SortedDictionary<DateTime, Double> _prices = new SortedDictionary<DateTime, double>();

        private CyclicTimerProvider _cyclicTimerProvider;
        /// <summary>
        /// Both timer ids hold Guid.Empty until they are assigned.
        /// </summary>
        private Guid _secondTimerGuid;
        private Guid _minuteTimerGuid;

        /// <summary>
        /// Holds the last request data set to be reused after the driver restarts.
        /// </summary>
        private ForecastResponse _lastForecast;

        #endregion

        #region client thread private variables

        /// <summary>
        /// volatile makes each read see the latest write from any thread. It does not make a read
        /// followed by a write atomic, so checking the flag and then setting it are still two
        /// separate steps that other threads can interleave.
        /// </summary>
        private volatile bool UpdateActive;

        #endregion

        /// <summary>
        /// Public, not readonly, and created empty for each instance, so outside code can read the
        /// list and also replace it. The editor list on the next line stays private.
        /// </summary>
        public CalendarAppointmentList _Appointments = new CalendarAppointmentList();
        private CalendarOutputList _ChannelListForCalendarEditor = new CalendarOutputList();

        public CalendarAppointmentList _ChannelRestrictionAppointments = new CalendarAppointmentList();
        private CalendarOutputList _ChannelRestrictionListForCalendarEditor = new CalendarOutputList();
        
        #region Shared properties

        /// <summary>
        /// None of the SharedProperty fields has an initializer, so each stays null until assigned.
        /// Member access on one before then throws NullReferenceException.
        /// </summary>
        private SharedProperty _spInTimeSimulation;
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInOutCalendar;
        private SharedProperty _spInOutRestrictionCalendar;

        /// <summary>
        /// indicates whether the update was successfull since the driver created
        /// </summary>
        private SharedProperty _spOutUpdateSucceeded;
        private SharedProperty _spOutUpdateInProgress;
        private SharedProperty _spOutUpdateDuration;

        private SharedProperty _spOutUpdateSucceededAppointments;
        private SharedProperty _spOutUpdateInProgressAppointments;
        private SharedProperty _spOutUpdateDurationAppointments;

        private SharedProperty _spOutUpdateSucceededPlots;
        private SharedProperty _spOutUpdateInProgressPlots;
        private SharedProperty _spOutUpdateDurationPlots;

        private SharedProperty _spInPriceListCsv;
        private SharedProperty _spInPriceListCsvDelayed;
        private SharedProperty _spInUpdate;

        private SharedProperty _spOutResponse;
        private SharedProperty _spOutLimit;
        private SharedProperty _spOutLimitPeriod;
        private SharedProperty _spOutLimitRemaining;
        private SharedProperty _spOutPlace;
        private SharedProperty _spOutTimezone;
        private SharedProperty _spOutPower;
        private SharedProperty _spOutEnergy;

        private SharedProperty _spInOutAddAppointmnetsToDiagrams;
        private SharedProperty _spInOutAddPowerSumToDiagrams;
        private SharedProperty _spInClearAppointments;        
        private SharedProperty _spInClearAndUpdateToday;
        private SharedProperty _spInClearAndRefreshWithLastData;
        private SharedProperty _spInOutBaselinePower;
        private SharedProperty _spOutFirstForecastForTodayCsv;

        private SharedProperty _spInOutAddYTicksToDiagrams;
        private SharedProperty _spInOutAddLegendToDiagrams;
        private SharedProperty _spInOutLegendOutside;
        private SharedProperty _spInOutAddTimePassedToDiagrams;
        private SharedProperty _spInOutAddOriginalForecastToDiagrams;
        private SharedProperty _spInOutAddMeassurementsToDiagrams;

        private SharedProperty _spInMeassuredValue;

        private SharedProperty _spOutYesterdayUrlFile;
        private SharedProperty _spOutYesterdayUrlHttp;

        /// <summary>
        /// Three levels of Int32 keys lead to one SharedProperty. The outer dictionary is null
        /// until assigned, and indexing a missing key at any level throws KeyNotFoundException;
        /// TryGetValue avoids that.
        /// </summary>
        private Dictionary<Int32, Dictionary<Int32, Dictionary<Int32, SharedProperty>>> PowerForcastHourSps;
        private Dictionary<Int32, Dictionary<Int32, Dictionary<Int32, SharedProperty>>> EnergyForcastHourSps;

        /// <summary>
        /// Each daily map is keyed by a single Int32 and, like the hourly maps, is null until
        /// assigned.
        /// </summary>
        private Dictionary<Int32, SharedProperty> EnergyDaylyForcastSps;
        private Dictionary<Int32, SharedProperty> PowerMaxDaylyForcastSps;
        private Dictionary<Int32, SharedProperty> PowerMeanDaylyForcastSps;
        private Dictionary<Int32, SharedProperty> PowerMeanSunHoursDaylyForcastSps;

        private Dictionary<Int32, SharedProperty> DaylyForcastFileUrlSps;
        private Dictionary<Int32, SharedProperty> DaylyForcastHttpUrlSps;

        #endregion

        #endregion

        #region config local variables

        /// <summary>
        /// Access to the RT config store
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;

        #endregion

        #region runtime state

        /// <summary>
        /// Null until a delayed import list is assigned. The valid date on the next line is kept
        /// alongside it.
        /// </summary>
        private EnergyPriceChannelList _delayedPriceImportList;
        /// <summary>
        /// Starts at DateTime.MinValue, which is earlier than any real timestamp, so comparing it
        /// with a real date treats it as already past.
        /// </summary>
        private DateTime _delayedPriceImportValidDate = DateTime.MinValue;
        /// <summary>
        /// Starts at DateTime.MaxValue, which is later than any real timestamp, so the first real
        /// time compared with it is always the earlier one.
        /// </summary>
        private DateTime firstTrigger = DateTime.MaxValue;
        /// <summary>
        /// Null until a timer is created. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread rather than the creating thread, so state touched from its handler is shared
        /// across threads.
        /// </summary>
        private System.Timers.Timer delayedScriptProcessingTimer;

        private bool TimeSimulation_Mode;
        /// <summary>
        /// Starts at DateTime.MinValue, while the mode flag above starts false.
        /// </summary>
        private DateTime TimeSimulation_Time = DateTime.MinValue;

        private int _TotalInstalledPower;
        private int minuteTimerValue;

        /// <summary>
        /// DateTime.Now is read in local time when the instance is constructed, so this field
        /// starts at the creation time, unlike the MinValue fields around it.
        /// </summary>
        private DateTime _LastUpdate = DateTime.Now;
        /// <summary>
        /// DateTime.MinValue.Date equals DateTime.MinValue, because MinValue already falls at
        /// midnight. The .Date keeps the value a pure date for comparison with other .Date values.
        /// </summary>
        private DateTime _lastUpdateDate = DateTime.MinValue.Date;
        private DateTime _blockUpdateUntil = DateTime.MinValue;

        /// <summary>
        /// A private lock object created for each instance. No outside code can reach it, so only
        /// this class can lock on it, and two instances never share the same lock.
        /// </summary>
        private object ChannelAppointmentsLock = new object();
        /// <summary>
        /// Created empty, with case-sensitive string keys. Each key maps to at most one Channel.
        /// </summary>
        private Dictionary<String, Sydefen.Definitions.SunForecast.Channel> _activeChannels = new Dictionary<string, Sydefen.Definitions.SunForecast.Channel>();

        private bool firstStart = true;
        private bool _evenOdd = true;

        private DateTime FirstValuesDate = DateTime.MinValue.Date;
        /// <summary>
        /// All three series are SortedDictionary instances. Each keeps its timestamps in ascending
        /// order and holds at most one value per DateTime.
        /// </summary>
        private SortedDictionary<DateTime, Double> OriginalValuesOfToday = new SortedDictionary<DateTime, double>();
        private SortedDictionary<DateTime, Double> MeassuredValuesTemp = new SortedDictionary<DateTime, double>();
        private SortedDictionary<DateTime, Double> MeassuredValues = new SortedDictionary<DateTime, double>();

        private DateTime CurrentImageDate = DateTime.MinValue.Date;
        private string CurrentImage = "";

        /// <summary>
        /// Null until a client is assigned.
        /// </summary>
        private Sydefen.Utils.FTP.FtpClient _FtpClient;
        /// <summary>
        /// Set for each instance by the initializer. It is neither const nor readonly, so it can be
        /// reassigned later.
        /// </summary>
        private string componentName = "energyManagerSolar";

        #endregion

        #region DriverInitialize

        /// <summary>
        /// Only calls the base constructor. Every field initializer in this class runs before the
        /// base constructor body, so all initialized state already exists when base code runs.
        /// </summary>
        public SunForecastComponent()
            : base()
        {
        }

        #endregion

        #region IDataConfigAccess implementation

        /// <summary>
        /// Stores the manager reference as given, and a later call replaces it. Nothing here checks
        /// for null, so passing null has the same effect as DisconnectFromRTConfigDataStore.
        /// </summary>
        public void ConnectToRTConfigDataStore(Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads sName for this instance's AutoIncrementID. Unlike ConfigValuesStore, it does not
        /// check _RTConfigValues, so calling it before connecting or after disconnecting throws
        /// NullReferenceException.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// Writes only while a manager is attached. When _RTConfigValues is null, the value is
        /// dropped with no error and no return value, so a caller cannot tell a skipped store from
        /// a completed one.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        /// <summary>
        /// Returns the attached manager, or null when none is connected, so callers need to check
        /// the result before using it.
        /// </summary>
        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Builds a new StringList on each call, with four names in a fixed order. The first three
        /// match keys used by the properties above ("BaseLinePower", "EnergyPrices", "Channels").
        /// The fourth, "RetrictionAppointments", is returned exactly as spelled.
        /// </summary>
        public StringList GetPropertyNames()
        {
            StringList l = new StringList();
            l.Add("BaseLinePower");
            l.Add("EnergyPrices");
            l.Add("Channels");
            l.Add("RetrictionAppointments");
            return l;
        }

        #endregion
    }

}
