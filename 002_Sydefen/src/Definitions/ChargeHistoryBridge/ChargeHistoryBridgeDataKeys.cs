namespace Sydefen.Definitions.ChargeHistoryBridge
{
    /// <summary>
    /// What a ChargeHistoryBridgeData message is. The bridge and the backends (OCPP, DLMv2) name
    /// the same messages differently; those names are one value each.
    /// </summary>
    public enum ChargeHistoryBridgeDataKeys
    {
        None = 0,
        NONE = None,
        NotAvailable,

        // A bridge subscribes to an ID tag or a station (its name followed by "*").
        SubscriptionRequest,
        Subscribe = SubscriptionRequest,
        SubscribeIdTag = SubscriptionRequest,
        UnsubscriptionRequest,
        Unsubscribe = UnsubscriptionRequest,
        UnsubscribeIdTag = UnsubscriptionRequest,
        History_Subscribe,
        RegisterAsFetcher,
        Refresh,
        RequestTransactions,

        /// <summary>
        /// The sessions of the ID tag or station (SortedList of HistoryRecord by start time).
        /// </summary>
        HistoryData,
        EnergyHistory = HistoryData,
        TransactionHistory = HistoryData,

        /// <summary>
        /// The energy of a running session: "idTag;transactionId;energy".
        /// </summary>
        EnergyUpdate,
        UpdateCurrentTransactionEnergy = EnergyUpdate,
        CurrentTransactionEnergy = EnergyUpdate,

        /// <summary>
        /// The consumption plots (see HistoryRecord.PlotFileInfos).
        /// </summary>
        PlotFilesWriteBackAfterSingleSession,
        ConsumptionPlots = PlotFilesWriteBackAfterSingleSession
    }
}
