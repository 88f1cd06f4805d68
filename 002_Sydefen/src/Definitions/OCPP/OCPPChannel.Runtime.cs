using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The run time state of an OCPP charge point that the OCPP component keeps per station and
    /// connector: transactions and their ids, energy totals, the last meter values, the current
    /// limits and ramps, availability, the local authorization list versions and the charge power
    /// history of the running session. Nothing here is saved with the project (the component keeps
    /// what must survive a restart in its own runtime store).
    /// </summary>
    public partial class OCPPChannel
    {
        #region types

        /// <summary>
        /// The ramp of the current limit of a connector: the limit to reach and when it was raised
        /// last.
        /// </summary>
        public class RampData
        {
            public double TargetCurrent { get; set; }

            public DateTime LastRampUpateTimestamp { get; set; } = DateTime.MinValue;
        }

        /// <summary>
        /// One point of the charge power history: power (W) and energy transfered (Wh).
        /// </summary>
        public class ChargePowerDatapoints
        {
            public double Power { get; set; }

            public double EnergyTransfered { get; set; }
        }

        /// <summary>
        /// Connector as the older station side code names it: the id tag waiting for a start and
        /// whether its transaction has started.
        /// </summary>
        public class ConnectorState
        {
            public int ConnectorId { get; set; }

            public string CurrentIdTag { get; set; } = "";

            public bool TransactionStarted { get; set; }
        }

        /// <summary>
        /// The connectors' states by number, each made when first asked for.
        /// </summary>
        public class ConnectorStates
        {
            private readonly Dictionary<int, ConnectorState> _States = new Dictionary<int, ConnectorState>();

            public ConnectorState this[int connectorId]
            {
                get
                {
                    lock (_States)
                    {
                        ConnectorState state;
                        if (!_States.TryGetValue(connectorId, out state))
                            _States[connectorId] = state = new ConnectorState { ConnectorId = connectorId };
                        return state;
                    }
                }
            }
        }

        #endregion types

        #region names

        /// <summary>
        /// Suffix of the shared property with the local authorization list version of a station.
        /// </summary>
        public const string SpNameSuffixLocalListVersion = "SpNameSuffixLocalListVersion";

        /// <summary>
        /// The name, with the station id when asked for (for messages).
        /// </summary>
        public string GetName(bool withStationId)
        {
            return withStationId && !string.IsNullOrEmpty(StationId) ? Name + " (" + StationId + ")" : Name;
        }

        #endregion names

        #region run time flags and timestamps

        [NonSerialized]
        private OcppExtendedSettings _ExtendedSettingsApplied;

        /// <summary>
        /// The extended settings in effect from now on (the channel's own or a presets file's).
        /// </summary>
        public void ApplyExtendedSettings(OcppExtendedSettings settings)
        {
            _ExtendedSettingsApplied = settings == null ? null : (OcppExtendedSettings)settings.Clone();
        }

        /// <summary>
        /// The external backend authorizes the station's requests and answers them (they are
        /// forwarded to it); else the local controller answers.
        /// </summary>
        [XmlIgnore]
        public bool AuthorizeOnRequest
        {
            get { return UseExternalBackend && !LocalAuthorization; }
        }

        [XmlIgnore]
        public bool BackendDisabled { get; set; }

        /// <summary>
        /// Overrides LocalAuthorization of the backend definition: true/false, or null to keep it.
        /// </summary>
        [XmlIgnore]
        public bool? BackendOverrideLocalAuthorization { get; set; }

        private bool? _BackendTemporarryOverrideLocalAuthorization;

        /// <summary>
        /// Set when a remote start of the backend is to be authorized by the backend; when it was
        /// set is kept, so the component can drop it after a while.
        /// </summary>
        [XmlIgnore]
        public bool? BackendTemporarryOverrideLocalAuthorization
        {
            get { return _BackendTemporarryOverrideLocalAuthorization; }
            set
            {
                _BackendTemporarryOverrideLocalAuthorization = value;
                BackendTemporarryOverrideLocalAuthorizationSetTs = DateTime.Now;
            }
        }

        [XmlIgnore]
        public DateTime BackendTemporarryOverrideLocalAuthorizationSetTs { get; private set; } = DateTime.MinValue;

        [XmlIgnore]
        public List<KeyValuePair<DateTime, string>> BufferedConnectionChangedMailNotifications { get; } = new List<KeyValuePair<DateTime, string>>();

        [XmlIgnore]
        public DateTime LastConnectionMailTimestamp { get; set; } = DateTime.MinValue;

        [XmlIgnore]
        public bool WasUnexpectlyDisconnected { get; set; }

        [XmlIgnore]
        public DateTime WaitForConnectionStartTimestamp { get; set; } = DateTime.MinValue;

        [XmlIgnore]
        public List<int> ConnectorsStopedOnDeactivation { get; } = new List<int>();

        [XmlIgnore]
        public bool DeactivatedDuringCharging { get; set; }

        /// <summary>
        /// Environment.TickCount of the last meter values of the station.
        /// </summary>
        [XmlIgnore]
        public int LastMeterTimeStamp { get; set; }

        /// <summary>
        /// The energy meter value last published (Wh).
        /// </summary>
        [XmlIgnore]
        public double LastMeterValue { get; set; }

        [XmlIgnore]
        public string LastRemoteStartTransactionIdTag { get; set; } = "";

        [XmlIgnore]
        public DateTime LastTxRefreshTimestamp { get; set; } = DateTime.MinValue;

        [XmlIgnore]
        public string StationSerial { get; set; } = "";

        [XmlIgnore]
        public ConcurrentDictionary<int, DLMStationData> DlmData { get; set; } = new ConcurrentDictionary<int, DLMStationData>();

        [XmlIgnore]
        public CalendarAppointmentList _Appointments { get; set; } = new CalendarAppointmentList();

        [XmlIgnore]
        public ConnectorStates Connectors { get; } = new ConnectorStates();

        #endregion run time flags and timestamps

        #region local authorization list

        [XmlIgnore]
        public List<string> LocalIds { get; set; } = new List<string>();

        /// <summary>
        /// The component's list version the station's list was last brought to.
        /// </summary>
        [XmlIgnore]
        public int GlobalListVersion { get; set; } = -1;

        /// <summary>
        /// The station's own list version after the last download.
        /// </summary>
        [XmlIgnore]
        public int StationListVersion { get; set; } = -1;

        [XmlIgnore]
        public int MaxNumberOfTagsToSync { get; set; } = int.MaxValue;

        [XmlIgnore]
        public int MaxNumberOfTagsToSyncPerRequest { get; set; } = int.MaxValue;

        /// <summary>
        /// The component's list version the station holds: the global version when the station
        /// still reports the version of the last download, else the station's own.
        /// </summary>
        public int GetGlobalListVersion(int stationListVersion)
        {
            return stationListVersion == StationListVersion ? GlobalListVersion : stationListVersion;
        }

        #endregion local authorization list

        #region reservations

        private int _LastUsedReservationId;

        /// <summary>
        /// The id the next reservation takes (0: the next free one).
        /// </summary>
        [XmlIgnore]
        public int ReservationIdDefined { get; set; }

        public int GetNextReservationId()
        {
            _LastUsedReservationId = ReservationIdDefined > 0 ? ReservationIdDefined : _LastUsedReservationId + 1;
            ReservationIdDefined = 0;
            return _LastUsedReservationId;
        }

        public int GetLastUsedReservationId()
        {
            return _LastUsedReservationId;
        }

        #endregion reservations

        #region values per connector

        private readonly Dictionary<int, int> _LastStates = new Dictionary<int, int>();
        private readonly Dictionary<int, string> _LastIdTags = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> _Enabled = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> _DisabledByCalendar = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> _DefaultProfileSet = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> _TxMessagesBlocked = new Dictionary<int, bool>();
        private readonly Dictionary<int, double> _MaxCurrents = new Dictionary<int, double>();
        private readonly Dictionary<int, double> _TempLastCurrents = new Dictionary<int, double>();
        private readonly Dictionary<int, RampData> _RampData = new Dictionary<int, RampData>();

        private static T Get<T>(Dictionary<int, T> values, int connector, T none)
        {
            lock (values)
            {
                T value;
                return values.TryGetValue(connector, out value) ? value : none;
            }
        }

        private static void Set<T>(Dictionary<int, T> values, int connector, T value)
        {
            lock (values)
            {
                values[connector] = value;
            }
        }

        /// <summary>
        /// The last status (StatusNotificationRequestStatus as int) of the connector; -1: none yet.
        /// </summary>
        public int GetLastState(int connector) { return Get(_LastStates, connector, -1); }

        public void SetLastState(int connector, int state) { Set(_LastStates, connector, state); }

        public string GetLastIdTag(int connector) { return Get(_LastIdTags, connector, ""); }

        public void SetLastIdTag(int connector, string idTag) { Set(_LastIdTags, connector, idTag ?? ""); }

        public bool GetEnabled(int connector) { return Get(_Enabled, connector, true); }

        public void SetEnabled(int connector, bool enabled) { Set(_Enabled, connector, enabled); }

        public bool IsDisabledByCalendar(int connector) { return Get(_DisabledByCalendar, connector, false); }

        public void SetDisabledByCalendar(int connector, bool disabled) { Set(_DisabledByCalendar, connector, disabled); }

        /// <summary>
        /// Marks whether the TxDefault profile of the connector is set at the station.
        /// </summary>
        public void DefaultProfile(int connector, bool isSet = false) { Set(_DefaultProfileSet, connector, isSet); }

        public bool IsDefaultProfileSet(int connector) { return Get(_DefaultProfileSet, connector, false); }

        /// <summary>
        /// While blocked, the transaction messages of the connector are not forwarded to the backend.
        /// </summary>
        public void BlockTxMessages(int connector, bool block) { Set(_TxMessagesBlocked, connector, block); }

        public bool TxMessagesBlocked(int connector) { return Get(_TxMessagesBlocked, connector, false); }

        /// <summary>
        /// The current limit last set (A); MaxCurrent until one was set.
        /// </summary>
        public double GetMaxCurrent(int connector) { return Get(_MaxCurrents, connector, MaxCurrent); }

        public void SetMaxCurrent(int connector, double current) { Set(_MaxCurrents, connector, current); }

        public double GetTempLastCurrent(int connector) { return Get(_TempLastCurrents, connector, MaxCurrent); }

        public void SetTempLastCurrent(int connector, double current) { Set(_TempLastCurrents, connector, current); }

        public RampData GetRampData(int connector)
        {
            lock (_RampData)
            {
                RampData rd;
                if (!_RampData.TryGetValue(connector, out rd))
                {
                    rd = new RampData { TargetCurrent = GetMaxCurrent(connector) };
                    _RampData[connector] = rd;
                }
                return rd;
            }
        }

        /// <summary>
        /// The current a ramp starts with (A).
        /// </summary>
        [XmlIgnore]
        public double MinimumRampStartCurrent
        {
            get { return MinCurrent; }
        }

        [XmlIgnore]
        public double? CurrentBufferedDuringRampupL1 { get; set; }

        [XmlIgnore]
        public double? CurrentBufferedDuringRampupL2 { get; set; }

        [XmlIgnore]
        public double? CurrentBufferedDuringRampupL3 { get; set; }

        #endregion values per connector

        #region meter values

        private readonly Dictionary<string, object> _Meassurements = new Dictionary<string, object>();

        private static string MeassurementKey(int connector, int phase, int measurand, int location)
        {
            return connector + "/" + phase + "/" + measurand + "/" + location;
        }

        /// <summary>
        /// Keeps a meter value by connector, phase, measurand and location (the OCPP enums as int);
        /// true when it differs from the value kept before.
        /// </summary>
        public bool SetMeassurement(int connector, int phase, int measurand, int location, object value)
        {
            string key = MeassurementKey(connector, phase, measurand, location);
            lock (_Meassurements)
            {
                object old;
                bool changed = !_Meassurements.TryGetValue(key, out old) || !Equals(old, value);
                _Meassurements[key] = value;
                return changed;
            }
        }

        /// <summary>
        /// A kept meter value, converted to the type when one is given (numbers as double
        /// parsed invariantly); null when none is kept.
        /// </summary>
        public object GetMeassurement(int connector, int phase, int measurand, int location, Type type = null)
        {
            object value;
            lock (_Meassurements)
            {
                if (!_Meassurements.TryGetValue(MeassurementKey(connector, phase, measurand, location), out value))
                    return null;
            }
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value is string && type == null ? ToDouble(value) : value;
            if (type == typeof(double))
                return ToDouble(value);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static object ToDouble(object value)
        {
            double d;
            if (value is string)
                return double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (object)d : null;
            return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion meter values

        #region last values and their events

        private readonly Dictionary<string, object> _LastValues = new Dictionary<string, object>();

        /// <summary>
        /// Raised for each value that changed (and again for all by SendAllEvents): channel, name, value.
        /// </summary>
        public event Action<OCPPChannel, string, object> OnValueChanged;

        /// <summary>
        /// Keeps the value under its name; true when it differs from the last one (numbers by more
        /// than minChange).
        /// </summary>
        public bool ValueChanged(string name, object value, double minChange = 0)
        {
            bool changed;
            lock (_LastValues)
            {
                object old;
                if (!_LastValues.TryGetValue(name, out old))
                    changed = true;
                else if (old != null && value != null && IsNumber(old) && IsNumber(value))
                {
                    double delta = Math.Abs(Convert.ToDouble(old) - Convert.ToDouble(value));
                    changed = minChange > 0 ? delta >= minChange : delta != 0;
                }
                else
                    changed = !Equals(old, value);
                if (changed)
                    _LastValues[name] = value;
            }
            if (changed)
                OnValueChanged?.Invoke(this, name, value);
            return changed;
        }

        private static bool IsNumber(object value)
        {
            return value is double || value is float || value is int || value is long || value is decimal || value is short || value is uint;
        }

        public object GetLastValue(string name)
        {
            lock (_LastValues)
            {
                object value;
                return _LastValues.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>
        /// Raises OnValueChanged again for every value kept (after a reconnection of the receiver).
        /// </summary>
        public void SendAllEvents()
        {
            List<KeyValuePair<string, object>> values;
            lock (_LastValues)
            {
                values = _LastValues.ToList();
            }
            foreach (var value in values)
                OnValueChanged?.Invoke(this, value.Key, value.Value);
        }

        #endregion last values and their events

        #region transactions

        private long _LastTransactionId;
        private readonly List<long> _FinishedTransactions = new List<long>();

        /// <summary>
        /// The running transaction of each connector.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, TransactionData> CurrentTransactions
        {
            get { return Transactions; }
        }

        [XmlIgnore]
        public Dictionary<int, DateTime> FirstTransactionTimestamps { get; } = new Dictionary<int, DateTime>();

        [XmlIgnore]
        public Dictionary<int, DateTime> LastTransactionTimestamps { get; } = new Dictionary<int, DateTime>();

        public void SetCurrentTransaction(int connectorId, long transactionId, string idTag, string user, int meterStart, DateTimeOffset? started, DateTimeOffset? startedSelfMeassured)
        {
            lock (Transactions)
            {
                Transactions[connectorId] = new TransactionData
                {
                    TransactionId = transactionId,
                    ConnectorId = connectorId,
                    IdTag = idTag ?? "",
                    User = user ?? "",
                    MeterStart = meterStart,
                    Started = started,
                    StartedSelfMeassured = startedSelfMeassured,
                };
            }
            lock (_FinishedTransactions)
            {
                _FinishedTransactions.Remove(transactionId);
            }
        }

        public TransactionData GetTransactionDataByConnector(int connectorId)
        {
            lock (Transactions)
            {
                TransactionData data;
                return Transactions.TryGetValue(connectorId, out data) ? data : null;
            }
        }

        public void RemoveTransactionData(int connectorId)
        {
            lock (Transactions)
            {
                Transactions.Remove(connectorId);
            }
        }

        /// <summary>
        /// The id of the connector's running transaction; -1: none.
        /// </summary>
        public long GetCurrentTransactionId(int connectorId)
        {
            TransactionData data = GetTransactionDataByConnector(connectorId);
            return data == null ? -1 : data.TransactionId;
        }

        /// <summary>
        /// True when the id is the connector's running transaction.
        /// </summary>
        public bool CheckCurrentTransactionId(int connectorId, long transactionId)
        {
            return GetCurrentTransactionId(connectorId) == transactionId;
        }

        public void SetCurrentTransactionMeterValue(int connectorId, long transactionId, int meterValue)
        {
            TransactionData data = GetTransactionDataByConnector(connectorId);
            if (data != null && data.TransactionId == transactionId)
                data.MeterEnd = meterValue;
        }

        public void MarkAsFinished(long transactionId)
        {
            lock (_FinishedTransactions)
            {
                if (!_FinishedTransactions.Contains(transactionId))
                    _FinishedTransactions.Add(transactionId);
            }
        }

        public bool TransactionAlreadyFinished(long transactionId)
        {
            lock (_FinishedTransactions)
            {
                return _FinishedTransactions.Contains(transactionId);
            }
        }

        /// <summary>
        /// Maps the local transaction id of the connector to the backend's.
        /// </summary>
        public void SetTransactionIdBackendMapping(int connectorId, long localTransactionId, long backendTransactionId)
        {
            lock (TransactionIdMappings)
            {
                TransactionIdMappings[connectorId] = new TransactionIdMapping { local = localTransactionId, backend = backendTransactionId };
            }
        }

        /// <summary>
        /// The last transaction id of the station's own numbering.
        /// </summary>
        public long GetLastTransactionId() { return _LastTransactionId; }

        public void SetLastTransactionId(long transactionId) { _LastTransactionId = transactionId; }

        /// <summary>
        /// Starts a transaction with the given id of the component's numbering.
        /// </summary>
        public void SetNextTransactionId(long transactionId, int connectorId, string idTag, string user, int meterStart, DateTimeOffset? started, DateTimeOffset? startedSelfMeassured)
        {
            _LastTransactionId = transactionId;
            SetCurrentTransaction(connectorId, transactionId, idTag, user, meterStart, started, startedSelfMeassured);
        }

        /// <summary>
        /// The next id of the station's own numbering; taken (and the transaction started) only
        /// when setActiveTransaction is set.
        /// </summary>
        public long GetNextTransactionId(int connectorId, bool setActiveTransaction, string idTag, string user, int meterStart, DateTimeOffset? started, DateTimeOffset? startedSelfMeassured)
        {
            long next = _LastTransactionId + 1;
            if (setActiveTransaction)
                SetNextTransactionId(next, connectorId, idTag, user, meterStart, started, startedSelfMeassured);
            return next;
        }

        public DateTime GetFirstTransactionTimestamp(int connectorId) { return Get(FirstTransactionTimestamps, connectorId, DateTime.MinValue); }

        public void SetFirstTransactionTimestamp(int connectorId, DateTime timestamp) { Set(FirstTransactionTimestamps, connectorId, timestamp); }

        public DateTime GetLastTransactionTimestamp(int connectorId) { return Get(LastTransactionTimestamps, connectorId, DateTime.MinValue); }

        public void SetLastTransactionTimestamp(int connectorId, DateTime timestamp) { Set(LastTransactionTimestamps, connectorId, timestamp); }

        /// <summary>
        /// Keeps a start or stop transaction frame for a backend that is not connected yet.
        /// </summary>
        public void AddStartStopTransactionToBackendBuffer(string message)
        {
            lock (BufferedStartStopTransactions)
            {
                BufferedStartStopTransactions.Add(message);
            }
        }

        #endregion transactions

        #region energy totals

        /// <summary>
        /// The energy meter of each connector (Wh).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, int> TotalEnergy { get; } = new Dictionary<int, int>();

        /// <summary>
        /// The meter reading of each connector when it was last reset (Wh).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, int> TotalEnergyAtReset { get; } = new Dictionary<int, int>();

        /// <summary>
        /// The connector's meter (useMeterStart: as the station counts it, the start of its next transaction) or the energy since its last
        /// reset (Wh).
        /// </summary>
        public int GetTotalEnergy(int connectorId, bool useMeterStart = false)
        {
            int total = Get(TotalEnergy, connectorId, 0);
            return useMeterStart ? total : total - GetTotalEnergyAtReset(connectorId);
        }

        public void SetTotalEnergy(int connectorId, int energy) { Set(TotalEnergy, connectorId, energy); }

        public int GetTotalEnergyAtReset(int connectorId) { return Get(TotalEnergyAtReset, connectorId, 0); }

        public void SetTotalEnergyAtReset(int connectorId, int energy) { Set(TotalEnergyAtReset, connectorId, energy); }

        /// <summary>
        /// The energy counted since the last reset restarts at 0.
        /// </summary>
        public void ResetTotalEnergy(int connectorId)
        {
            SetTotalEnergyAtReset(connectorId, Get(TotalEnergy, connectorId, 0));
        }

        /// <summary>
        /// A meter reading after the transaction ended; the meter never runs back.
        /// </summary>
        public void UpdateTotalEnergy(int connectorId, int meterValue)
        {
            if (meterValue > Get(TotalEnergy, connectorId, 0))
                SetTotalEnergy(connectorId, meterValue);
        }

        /// <summary>
        /// A meter reading less the reading at the last reset.
        /// </summary>
        public double GetResetCompensatedEnergy(int connectorId, double meterValue)
        {
            return meterValue - GetTotalEnergyAtReset(connectorId);
        }

        #endregion energy totals

        #region charge power history

        private readonly Dictionary<int, SortedDictionary<DateTime, ChargePowerDatapoints>> _ChargePowerData = new Dictionary<int, SortedDictionary<DateTime, ChargePowerDatapoints>>();
        private readonly Dictionary<int, string[]> _ChargePowerPlots = new Dictionary<int, string[]>();

        /// <summary>
        /// Adds a point (W, Wh) to the charge power history of the connector's session.
        /// </summary>
        public void AddChargePowerDataPoint(int connectorId, double power, double energyTransfered, DateTime? timestamp = null)
        {
            lock (_ChargePowerData)
            {
                SortedDictionary<DateTime, ChargePowerDatapoints> data;
                if (!_ChargePowerData.TryGetValue(connectorId, out data))
                    _ChargePowerData[connectorId] = data = new SortedDictionary<DateTime, ChargePowerDatapoints>();
                data[timestamp ?? DateTime.Now] = new ChargePowerDatapoints { Power = power, EnergyTransfered = energyTransfered };
            }
        }

        /// <summary>
        /// A copy of the connector's charge power history, oldest first.
        /// </summary>
        public SortedDictionary<DateTime, ChargePowerDatapoints> GetChargePowerData(int connectorId)
        {
            lock (_ChargePowerData)
            {
                SortedDictionary<DateTime, ChargePowerDatapoints> data;
                return _ChargePowerData.TryGetValue(connectorId, out data)
                    ? new SortedDictionary<DateTime, ChargePowerDatapoints>(data)
                    : new SortedDictionary<DateTime, ChargePowerDatapoints>();
            }
        }

        public void ResetChargePowerData(int connectorId)
        {
            lock (_ChargePowerData)
            {
                _ChargePowerData.Remove(connectorId);
            }
        }

        public void SetChargePowerPlot(int connectorId, string fileName, string httpUrl)
        {
            Set(_ChargePowerPlots, connectorId, new[] { fileName ?? "", httpUrl ?? "" });
        }

        /// <summary>
        /// The plot of the connector's last session (its file or its http address); before one
        /// was made, the empty plot's file.
        /// </summary>
        public string GetChargePowerPlot(IDs.PPCID componentId, int connectorId, bool http = false)
        {
            string[] plot = Get(_ChargePowerPlots, connectorId, null);
            if (plot == null)
                return http ? "" : GenerateChargePowerPlotEmptyFileName(componentId, connectorId);
            return http ? plot[1] : plot[0];
        }

        /// <summary>
        /// The file name of a session's plot, e.g. "OCPP12_Garage_1_TAG1_20240101-120000.png".
        /// </summary>
        public string GenerateChargePowerPlotFileName(IDs.PPCID componentId, int connectorId, string idTag, bool addTimeStamp)
        {
            return "OCPP" + componentId + "_" + Name + "_" + connectorId
                + (string.IsNullOrEmpty(idTag) ? "" : "_" + idTag)
                + (addTimeStamp ? "_" + DateTime.Now.ToString("yyyyMMdd-HHmmss") : "") + ".png";
        }

        /// <summary>
        /// The path of the connector's empty plot (in the custom web folder).
        /// </summary>
        public string GenerateChargePowerPlotEmptyFileName(IDs.PPCID componentId, int connectorId)
        {
            return Path.Combine(Paths.PathDef.ApplicationCustomWww, "OCPP" + componentId + "_" + Name + "_" + connectorId + "_empty.png");
        }

        #endregion charge power history
    }
}
