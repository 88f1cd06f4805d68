namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What a view of the DALI manager asks its component to do.
    /// </summary>
    public enum DaliManagerActionRequests
    {
        RequestHistory,
        RequestBatchHistory,
        ReloadHistory,
        ReloadBatchHistory,
        StartTestsFromHistory,
        TriggerStopTest,
        StopAllTests,
        StopBatchOfTest,
        StartAllTests_Function,
        StartAllTests_Discharge,
        StartAllTests_PartialDischarge,
        StartAllTests_Batterie,
        StartBatchOfTest_Function,
        StartBatchOfTest_Discharge,
        StartBatchOfTest_PartialDischarge,
        StartBatchOfTest_Battery
    }
}
