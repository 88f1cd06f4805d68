using System;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The value a charge station exchanges with the load management (DLM) over its shared
    /// property: who sent it, the command it carries with its parameter, and the station's
    /// measured state (charging, available, energy, current per phase).
    /// </summary>
    [Serializable]
    public class DLMStationData
    {
        #region enums

        /// <summary>
        /// Who sent the value. A receiver ignores what it sent itself.
        /// </summary>
        public enum DlmDataSender
        {
            NotInitialized,
            DLM,
            Dlm = DLM,
            Standalone,
            OCPP,
            File,
            Channel,
            VisualizationSetupData,
        }

        /// <summary>
        /// What the value asks for or reports; Parameter holds its argument.
        /// </summary>
        public enum DlmDataCommand
        {
            Undefined,
            NONE = Undefined,
            Enable,
            Current,
            SetCurrentInAmpere,
            SetCurrentLimit,
            SetMaxCurrent,
            ChargingEnabled,
            DisableCharging,
            ConnectOrDisconnectVehicle,
            EnableStation,
            SuspendStation,
            NotAvailable,
            PreferredCharger,
            UnpreferredOrPreferred,
            CableLockState,
            ConfigurePhaseRotation,
            PerformanceRefresh,
            PerformanceRefreshForced,
            ChargingSuspendedByEv,
            ReceivedEvSuspendRequest,
            StartTransaction,
            StartTransactionResp,
            StopTransactionResp,
            TransactionStart,
            StateMachineTransactionStop,
            LocalTransactionStop,
            OcppRemoteStartStop,
            UpdateScreen,
            InitAfterClientReconnect,
        }

        #endregion

        #region constructor

        public DLMStationData(DlmDataSender sender, string stationId, int connectorId = 1)
        {
            Sender = sender;
            StationId = stationId;
            ConnectorId = connectorId;
        }

        #endregion

        #region properties

        public DlmDataSender Sender { get; set; }

        public string StationId { get; set; }

        public int ConnectorId { get; set; }

        public DlmDataCommand Command { get; set; }

        /// <summary>
        /// The command's argument (a current, a switch state, an id tag, transaction data, ...).
        /// </summary>
        public object Parameter { get; set; }

        public bool IsCharging { get; set; }

        public bool IsAvailable { get; set; }

        /// <summary>
        /// Set on the report in which the station has just begun to charge for real.
        /// </summary>
        public bool JustSwithcedToRealChargeState { get; set; }

        public int TransactionId { get; set; }

        /// <summary>
        /// Energy of the running session, kWh.
        /// </summary>
        public double TransferedEnergySession { get; set; }

        /// <summary>
        /// Energy of the station in total, kWh.
        /// </summary>
        public double TransferedEnergyTotal { get; set; }

        /// <summary>
        /// Measured current per phase, A.
        /// </summary>
        public double CurrentPhase1 { get; set; }

        public double CurrentPhase2 { get; set; }

        public double CurrentPhase3 { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// A copy to hand on, so that later changes of this value don't reach the receiver.
        /// </summary>
        public DLMStationData Copy()
        {
            return (DLMStationData)MemberwiseClone();
        }

        #endregion
    }
}
