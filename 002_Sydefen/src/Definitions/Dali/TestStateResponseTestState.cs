namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The state of the test of a test state word (its bits 11-12).
    /// </summary>
    public enum TestStateResponseTestState
    {
        NotStarted = 0,
        Running = 1,
        Paused = 2,
        Finished = 3
    }
}
