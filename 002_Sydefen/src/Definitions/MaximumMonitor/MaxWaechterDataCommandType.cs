using System.Runtime.Serialization;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// What a MaxWaechterData carries between the maximum monitor, its editor component and the
    /// editor's view. The three name some values differently: the monitor's names (Edi...) come
    /// first, the editor component's and the view's names of the same value follow as aliases.
    /// </summary>
    [DataContract]
    public enum MaxWaechterDataCommandType
    {
        [EnumMember] None = 0,

        // Device settings and the output list.
        [EnumMember] EdiSetDeviceSettings = 1,
        SetMaxWaechterData = EdiSetDeviceSettings,
        Settings_Data_Request = EdiSetDeviceSettings,
        [EnumMember] EdiSetOutputList = 2,
        UpdateMaximumMonitorOutputSettings = EdiSetOutputList,
        LineData = EdiSetOutputList,

        // Alarms and events (Alarm, Trend, Zaehler, EVU_Syncron).
        [EnumMember] EdiEmergencyModeExtern = 3,
        Alarm_Extern = EdiEmergencyModeExtern,
        [EnumMember] EdiExternSyncImpuls = 4,
        SynchronImpulse = EdiExternSyncImpuls,
        [EnumMember] EdiAlarmSyncImpuls = 5,
        Alarm_Syncronimpuls = EdiAlarmSyncImpuls,
        [EnumMember] EdiAlarmLossEnergyImpuls = 6,
        Alarm_Zaehlerimpuls = EdiAlarmLossEnergyImpuls,
        [EnumMember] EdiAlarmDoubleRateBridge = 7,
        Alarm_Tarifbruecke = EdiAlarmDoubleRateBridge,
        /// <summary>
        /// The setpoint is exceeded.
        /// </summary>
        [EnumMember] EdiAlarmEmergencyModeExtern = 8,
        AlarmSollwertueberschreitung = EdiAlarmEmergencyModeExtern,
        Alarm_Sollwertueberschreitung = EdiAlarmEmergencyModeExtern,
        [EnumMember] EdiAlarmTrend = 9,
        Trendueberschreitung = EdiAlarmTrend,
        [EnumMember] EdiSetTimerEnergyImpulseTrue = 10,
        Counter_Impuls = EdiSetTimerEnergyImpulseTrue,
        [EnumMember] EdiSetTimerEnergyImpulseFalse = 11,
        [EnumMember] Alarm_Arbeitimpuls = 12,
        [EnumMember] Alarm_Leistungsimpuls = 13,

        // Setpoint source (MAX_Source) and calculated powers (display_...).
        [EnumMember] EdiMaximumSourceSwitch = 14,
        SetMAXSource = EdiMaximumSourceSwitch,
        Max_Source_Setting = EdiMaximumSourceSwitch,
        [EnumMember] EdiCalculationValues = 15,
        SetDisplayParameterMonitor = EdiCalculationValues,
        Refresh_Display = EdiCalculationValues,

        // Outputs (SPID, SPName, spValue): switched, blocked by hand.
        [EnumMember] EdiControlAdapterShares = 16,
        SetBMTSwitchOffState = EdiControlAdapterShares,
        SP_Switch = EdiControlAdapterShares,
        [EnumMember] EdiOutputBlockOutput = 17,
        SetBMTDisableState = EdiOutputBlockOutput,
        Blockoutput_Switch = EdiOutputBlockOutput,

        // Log lines (LogString) and the event list (EventOutputList).
        [EnumMember] EventList = 18,
        NewLogMessage = EventList,
        [EnumMember] NewMessage = 19,
        [EnumMember] EventOutputeSend = 20,
        [EnumMember] EventOutputeReceived = 21,

        // Measuring period, emergency mode, pre-warning, meter monitoring, low tariff.
        [EnumMember] EdiStartPeriod = 22,
        StartMaximumMonitor = EdiStartPeriod,
        [EnumMember] EdiStopPeriod = 23,
        StopMaximumMonitor = EdiStopPeriod,
        [EnumMember] EdiSetTimerPeriodEnd = 24,
        [EnumMember] EdiActiviateEmergencyMode = 25,
        SetNotbetrAutomatik = EdiActiviateEmergencyMode,
        NotBetriebAktiviert = EdiActiviateEmergencyMode,
        [EnumMember] EdiDeaktiviateEmergencyMode = 26,
        SetNotbetrService = EdiDeaktiviateEmergencyMode,
        NotBetriebDeaktiviert = EdiDeaktiviateEmergencyMode,
        [EnumMember] EdiActiviateMaxWarn = 27,
        Warnung_Sollwert_aktiv = EdiActiviateMaxWarn,
        [EnumMember] EdiDeaktiviateMaxWarn = 28,
        Warnung_Sollwert_nichtaktiv = EdiDeaktiviateMaxWarn,
        [EnumMember] EdiActiviateLifeCheck = 29,
        [EnumMember] EdiDeaktiviateLifeCheck = 30,
        [EnumMember] EdiTariffOrActivationSwitch = 31,
        [EnumMember] EdiActiviateNiederTarifSwitching = 32,
        [EnumMember] EdiDeaktiviateNiederTarifSwitching = 33,

        /// <summary>
        /// The whole state, as the editor component gives it to a view that opens.
        /// </summary>
        [EnumMember] GetMaxWaechterData = 34,
        UpdateAllData = GetMaxWaechterData
    }
}
