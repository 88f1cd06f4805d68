namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What a view of the DALI manager asks its component to do.
    /// </summary>
    public enum DaliManagerActionRequests
    {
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
        StartBatchOfTest_Battery,

        // The manager component's and the DALI component's names of the same requests: the
        // manager answers the view's reloads itself and hands the others on to the DALI component.
        RequestHistory = ReloadHistory,
        RequestBatchHistory = ReloadBatchHistory,
        PostListBatch = StartTestsFromHistory,
        PostSingleStopTest = TriggerStopTest,
        StopBatchAll = StopAllTests,
        PostStopGroup = StopBatchOfTest,
        StartFunctionTestAll = StartAllTests_Function,
        StartDurationTestAll = StartAllTests_Discharge,
        StartPartialDurationTestAll = StartAllTests_PartialDischarge,
        StartBatteryTestAll = StartAllTests_Batterie,
        PostFunctionTestStartGroup = StartBatchOfTest_Function,
        PostDurationTestStartGroup = StartBatchOfTest_Discharge,
        PostPartialDurationTestStartGroup = StartBatchOfTest_PartialDischarge,
        PostBatTestStartGroup = StartBatchOfTest_Battery,

        /// <summary>
        /// The DALI component sends its devices and their display data to the manager again.
        /// </summary>
        PostDetailsList,
        PostBacInformationDevices,
        /// <summary>
        /// The user of the manager's view (Parameter: the name), and the view's log closed.
        /// </summary>
        SetUser,
        CloseLog
    }
}
