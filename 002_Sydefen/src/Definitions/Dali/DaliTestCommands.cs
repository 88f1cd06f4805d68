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
        BatteryCheck
    }
}
