namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What the fault manager display asks the fault manager to do.
    /// </summary>
    public enum FaultmanagerDisplayActionRequests
    {
        None = 0,
        ActionCallbacksActive,
        MessageConfirmed,
        MessageParked,
        MessageUnparkAll,
        MessageHistoryExportRequested,
        MessageDefinitionsExportRequested,
        MessageDefinitionsImportRequested,
        MessageDefinitionsUpdated,
        PrintEmailRequest,
        PrintReportRequest,
        CreateUserLogEntry,
        CreateUserLogEntryInHistory,
        RequestMessageLists
    }
}
