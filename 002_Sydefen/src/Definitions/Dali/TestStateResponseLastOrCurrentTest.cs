namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The test of a test state word (its bits 8-10).
    /// </summary>
    public enum TestStateResponseLastOrCurrentTest
    {
        None = 0,
        FunctionTest = 1,
        DurationTest = 2,
        PartialDurationTest = 3,
        EmergencyMode = 4,
        Invalid = 7
    }
}
