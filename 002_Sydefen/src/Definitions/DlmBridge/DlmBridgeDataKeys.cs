namespace Sydefen.Definitions.DlmBridge
{
    /// <summary>
    /// What a DlmBridgeData message is about. The bridge and the load manager name the
    /// no-message value and the subscriptions differently; those names are one value each.
    /// </summary>
    public enum DlmBridgeDataKeys
    {
        Undefined = 0,
        NONE = Undefined,

        // Subscriptions of a bridge to its station.
        Subscription,
        Subscribe = Subscription,
        UnSubscription,
        Unsubscribe = UnSubscription,
        RegisterAsFetcher,
        RefreshRequest,

        // Requests of the bridge and their stored values.
        Request,
        RequestMin,
        RequestBackup,
        RequestLock,
        RequestStore,
        RequestStoreMin,
        RequestStoreBackup,
        RequestStoreLock,
        RequestInfo,
        RequestData,

        // Settings of a station.
        SetBackupCurrent,
        SetMaxCurrentStation,
        SetMinCurrentStation,
        Lock,
        Enable,
        Enabled,
        IsEnabled,

        // Values of a station sent by the load manager.
        Assigned,
        AssignedCurrentStation,
        AssignedUsed,
        BackupCurrent,
        MaxCurrent,
        MaxCurrentPhase,
        MaxCurrentPhaseStation,
        MaxCurrentStation,
        MinCurrentStation,
        MaxCurrent_Live,
        MinCurrent_Live,
        MinCurrentFallback_Live,
        MAX_CURRENT_EFFECTIVE,
        MIN_CURRENT_EFFECTIVE,
        MeteredCurrent_Station,
        Meassured,
        CurrentChargeMeassurement,
        CurrentUsed,
        CurrentUnused,
        CurrentFree,
        CurrentMaximumAll,
        CurrentMaximumAssigned,
        CurrentMaximumAssignedLocal,
        CurrentMaximumMeasured,
        CurrentMaximumMeasuredExt,
        CurrentMaximumPhase,
        CurrentMaximumPhaseLocal,
        CurrentOutOther,
        CurrentOutOtherTotal,
        CurrentOutChargeTotal,
        CurrentInChargeTotal,
        CurrentOutTotal,
        CurrentOutSupply,
        OwnCurrentAll,
        OwnCurrentOther,
        OwnCurrentOut,
        BackendCurrentOther,
        BackendCurrentOut,
        Total,
        IsCharging,
        IsChargingLocal,
        ChargingChargepoints,
        ChargingChargepointsLocal,
        OwnPowerZero,
        OwnPowerZeroCounter,
        BackendPowerZero,
        BackendPowerZeroCounter,
        DistributionAtLeastOneCharging,
        DistributionAtLeastOneChargingTotal,
        DistributionChargingChargepoints,
        DistributionChargingChargepointsTotal
    }
}
