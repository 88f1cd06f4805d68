namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Tests a DALI emergency-lighting device runs.
    /// </summary>
    public enum DaliTestCommands
    {
        /// <summary>
        /// No test.
        /// </summary>
        None,
        StartFunctionTest,
        StartDurationTest,
        BatteryCheck,
        /// <summary>
        /// A partial duration test (the battery discharged for part of the rated time).
        /// </summary>
        PartialTest,
        /// <summary>
        /// A test of a record whose kind is not known.
        /// </summary>
        Unknown,
        // The names the DALI manager's views and records give the same tests.
        FunctionTest = StartFunctionTest,
        FunctionalTest = StartFunctionTest,
        DALI_FT = StartFunctionTest,
        DurationTest = StartDurationTest,
        DALI_DT = StartDurationTest,
        PartialDurationTest = PartialTest,
        DALI_PT = PartialTest,
        BatteryTest = BatteryCheck,
        BatterieTest = BatteryCheck,
        BatteryStateRequest = BatteryCheck,
        DALI_BT = BatteryCheck
    }
}
