using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// One OCPP charge point of the local controller (a channel of the OCPP component): its
    /// settings (station id, connectors, version, heartbeat, the external backend it is proxied
    /// to, the extended settings) and, at run time only, its connection and transaction state per
    /// connector.
    /// </summary>
    [Serializable]
    public partial class OCPPChannel : SharedPropertyCandidateEntry
    {
        #region enums

        /// <summary>
        /// Who disabled a connector (set it inoperative).
        /// </summary>
        public enum DisableSource
        {
            NotDisabled,
            DisabledByLocalController,
            DisabledByBackend,
            /// <summary>
            /// Disabled by a user (a shared property or the editor).
            /// </summary>
            User,
            /// <summary>
            /// Disabled at the station itself.
            /// </summary>
            station,
            // The names the component gives the values above.
            Enabled = NotDisabled,
            Controller = DisabledByLocalController,
            ManualDisabledRemote = DisabledByBackend,
        }

        #endregion enums

        #region settings

        public string StationId { get; set; } = "";

        public Version Version { get; set; } = Version.V16;

        public int NumberOfConenctors { get; set; } = 1;

        /// <summary>
        /// Seconds between two heartbeats the station is told; 0 means 60.
        /// </summary>
        public int HeartbeatInterval { get; set; } = 60;

        public bool UseInProject { get; set; } = true;

        public bool StationOnOff { get; set; } = true;

        public bool SupportsTriggerMessage { get; set; } = true;

        /// <summary>
        /// Transactions are authorized here even while an external backend is connected.
        /// </summary>
        public bool LocalAuthorization { get; set; } = false;

        /// <summary>
        /// Every message of the backend goes to the station unchanged.
        /// </summary>
        public bool FullTransparentProxy { get; set; } = false;

        public bool UseExternalBackend { get; set; } = false;

        public OCPPProxyConfig BackendConfig { get; set; }

        public OcppExtendedSettings ExtendedSettings { get; set; } = new OcppExtendedSettings();

        public int ID { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public double MinCurrent { get; set; } = 6;

        public double MaxCurrent { get; set; } = 16;

        /// <summary>
        /// ID tags are checked (authorized) before a transaction starts.
        /// </summary>
        public bool AuthorizationActive { get; set; } = false;

        /// <summary>
        /// The configuration file is sent to the station when it connects.
        /// </summary>
        public bool SetConfigurationOnConnection { get; set; } = false;

        public string ConfigFile { get; set; } = "";

        /// <summary>
        /// The presets file of the extended settings ("Manual" or empty: none).
        /// </summary>
        public string PresetsFile { get; set; } = "";

        /// <summary>
        /// The ID of the OCPPDisableConfiguration in effect; 0: the component's DisableConfiguration.
        /// </summary>
        public int DisableConfigurationId { get; set; } = 0;

        /// <summary>
        /// The ID of the external backend (OCPPProxyConfig.ID); 0: none.
        /// </summary>
        public int ProxyBackendId { get; set; } = 0;

        /// <summary>
        /// The extended settings in effect.
        /// </summary>
        [XmlIgnore]
        public OcppExtendedSettings ExtendedSettingsToUse
        {
            get { return _ExtendedSettingsApplied ?? ExtendedSettings ?? (ExtendedSettings = new OcppExtendedSettings()); }
        }

        #endregion settings

        #region run time state

        [NonSerialized]
        private bool _Connected;

        [XmlIgnore]
        public bool Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }

        /// <summary>
        /// Connection to the external backend: null while it is being opened.
        /// </summary>
        [XmlIgnore]
        public bool? BackendConnected { get; set; } = false;

        /// <summary>
        /// The close of a replaced connection does not mark the station disconnected.
        /// </summary>
        [XmlIgnore]
        public bool SkipCloseTasks { get; set; }

        /// <summary>
        /// The last boot notification of the station (the frame), sent again to a backend that
        /// connects later.
        /// </summary>
        [XmlIgnore]
        public string BootNotification { get; set; } = "";

        /// <summary>
        /// Start and stop transaction frames kept while the backend was not connected.
        /// </summary>
        [XmlIgnore]
        public List<string> BufferedStartStopTransactions
        {
            get { return _BufferedStartStopTransactions ?? (_BufferedStartStopTransactions = new List<string>()); }
            set { _BufferedStartStopTransactions = value; }
        }

        [NonSerialized]
        private List<string> _BufferedStartStopTransactions = new List<string>();

        [XmlIgnore]
        public string LastMeterValueMessageNotForwardedToBackendBecauseOfReducedMeterIntervall { get; set; } = "";

        [XmlIgnore]
        public string LastMeterValueMessageIdForwardedToBackend { get; set; } = "";

        [NonSerialized]
        private Dictionary<int, string> _LastStatusNotifications = new Dictionary<int, string>();

        [NonSerialized]
        private Dictionary<int, DisableSource> _DisabledStates = new Dictionary<int, DisableSource>();

        [NonSerialized]
        private Dictionary<int, TransactionIdMapping> _TransactionIdMappings = new Dictionary<int, TransactionIdMapping>();

        [NonSerialized]
        private List<StartTransactionData> _StartTransactions = new List<StartTransactionData>();

        [NonSerialized]
        private Dictionary<int, TransactionData> _Transactions = new Dictionary<int, TransactionData>();

        private Dictionary<int, string> LastStatusNotifications
        {
            get { return _LastStatusNotifications ?? (_LastStatusNotifications = new Dictionary<int, string>()); }
        }

        private Dictionary<int, DisableSource> DisabledStates
        {
            get { return _DisabledStates ?? (_DisabledStates = new Dictionary<int, DisableSource>()); }
        }

        private Dictionary<int, TransactionIdMapping> TransactionIdMappings
        {
            get { return _TransactionIdMappings ?? (_TransactionIdMappings = new Dictionary<int, TransactionIdMapping>()); }
        }

        private List<StartTransactionData> StartTransactions
        {
            get { return _StartTransactions ?? (_StartTransactions = new List<StartTransactionData>()); }
        }

        private Dictionary<int, TransactionData> Transactions
        {
            get { return _Transactions ?? (_Transactions = new Dictionary<int, TransactionData>()); }
        }

        #endregion run time state

        #region status notifications

        public void SetLastStatusNotification(int connectorId, string message)
        {
            lock (LastStatusNotifications)
            {
                LastStatusNotifications[connectorId] = message;
            }
        }

        /// <summary>
        /// The last status notification frame of the connector, null when none came yet.
        /// </summary>
        public string GetLastStatusNotification(int connectorId)
        {
            lock (LastStatusNotifications)
            {
                string message;
                return LastStatusNotifications.TryGetValue(connectorId, out message) ? message : null;
            }
        }

        #endregion status notifications

        #region availability

        public DisableSource GetDisabledState(int connectorId)
        {
            lock (DisabledStates)
            {
                DisableSource source;
                return DisabledStates.TryGetValue(connectorId, out source) ? source : DisableSource.NotDisabled;
            }
        }

        /// <summary>
        /// Marks the connector disabled by the source, or enabled again.
        /// </summary>
        public void LocallyDisableConnector(int connectorId, bool disable, DisableSource source = DisableSource.User)
        {
            lock (DisabledStates)
            {
                DisabledStates[connectorId] = disable ? source : DisableSource.NotDisabled;
            }
        }

        #endregion availability

        #region transactions

        /// <summary>
        /// Keeps a StartTransaction request until the backend answered it.
        /// </summary>
        public void SetTransactionStartData(string messageId, int connectorId, int meterStart, string idTag)
        {
            lock (StartTransactions)
            {
                StartTransactions.RemoveAll(s => s.MessageId == messageId);
                StartTransactions.Add(new StartTransactionData { MessageId = messageId, ConnectorId = connectorId, MeterValueStart = meterStart, IdTag = idTag });
            }
        }

        public StartTransactionData GetStartTransactionData(string messageId)
        {
            lock (StartTransactions)
            {
                return StartTransactions.FirstOrDefault(s => s.MessageId == messageId);
            }
        }

        public List<string> GetTransactionStartMessageIds()
        {
            lock (StartTransactions)
            {
                return StartTransactions.Select(s => s.MessageId).ToList();
            }
        }

        public void UpdateTransactionIdBackendMapping(int connectorId, long backendTransactionId)
        {
            lock (TransactionIdMappings)
            {
                TransactionIdMapping mapping;
                if (!TransactionIdMappings.TryGetValue(connectorId, out mapping))
                {
                    mapping = new TransactionIdMapping { local = -1 };
                    TransactionIdMappings[connectorId] = mapping;
                }
                mapping.backend = backendTransactionId;
            }
        }

        public TransactionIdMapping GetTransactionIdBackendMapping(int connectorId)
        {
            lock (TransactionIdMappings)
            {
                TransactionIdMapping mapping;
                return TransactionIdMappings.TryGetValue(connectorId, out mapping) ? mapping : null;
            }
        }

        /// <summary>
        /// Messages of a transaction go to the backend unless the connector's transaction was
        /// authorized here (it has a local transaction id mapped to the backend's).
        /// </summary>
        public bool ForwardTxMessage(int connectorId)
        {
            return GetTransactionIdBackendMapping(connectorId) == null;
        }

        public TransactionData GetTransactionDataByTransactionId(long transactionId)
        {
            lock (Transactions)
            {
                return Transactions.Values.FirstOrDefault(t => t.TransactionId == transactionId);
            }
        }

        #endregion transactions

        #region ISharedPropertyCandidate

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            OCPPChannel other = (OCPPChannel)isc;
            Name = other.Name;
            StationId = other.StationId;
            Version = other.Version;
            NumberOfConenctors = other.NumberOfConenctors;
            HeartbeatInterval = other.HeartbeatInterval;
            UseInProject = other.UseInProject;
            StationOnOff = other.StationOnOff;
            SupportsTriggerMessage = other.SupportsTriggerMessage;
            LocalAuthorization = other.LocalAuthorization;
            FullTransparentProxy = other.FullTransparentProxy;
            UseExternalBackend = other.UseExternalBackend;
            BackendConfig = (OCPPProxyConfig)other.BackendConfig?.Clone();
            ExtendedSettings = (OcppExtendedSettings)other.ExtendedSettings?.Clone();
            ID = other.ID;
            Guid = other.Guid;
            MinCurrent = other.MinCurrent;
            MaxCurrent = other.MaxCurrent;
            AuthorizationActive = other.AuthorizationActive;
            SetConfigurationOnConnection = other.SetConfigurationOnConnection;
            ConfigFile = other.ConfigFile;
            PresetsFile = other.PresetsFile;
            DisableConfigurationId = other.DisableConfigurationId;
            ProxyBackendId = other.ProxyBackendId;
        }

        public object Clone()
        {
            OCPPChannel clone = new OCPPChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion ISharedPropertyCandidate
    }
}
