namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// How the script component processes triggers that arrive while a run is going on: one
    /// worker thread for all runs (Single), a task per run that waits for the one before
    /// (TaskClassWithCleanSolution), or tasks without waiting (the last one).
    /// </summary>
    public enum ParalleProcessImplementation
    {
        Single,
        TaskClassWithCleanSolution,
        CopyMyGory_ThereIsNoGodInAsyncAndEverythingIsAllowedSoICanDoWhatEverIWant
    }
}
