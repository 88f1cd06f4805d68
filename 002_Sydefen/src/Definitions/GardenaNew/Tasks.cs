namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The commands of the garden devices, under the wrapper's and the component's names.
    /// </summary>
    public enum Tasks
    {
        START_MANUAL,
        StartOverrideDuration = START_MANUAL,
        START_AUTOMATIC,
        StopOverride = START_AUTOMATIC,
        MOWER_PARK_UNTIL_NEXT_TASK,
        ParkUntilNextTask = MOWER_PARK_UNTIL_NEXT_TASK,
        MOWER_PARK_UNTIL_FURTHER_NOTICE,
        ParkUntilFurtherNotice = MOWER_PARK_UNTIL_FURTHER_NOTICE,
        START_MOWER_DURATION,
        StartOverride = START_MOWER_DURATION,
        STOP_MOWER_DURATION,
        StopUntilNextTask = STOP_MOWER_DURATION,
        PAUSE,
        Pause = PAUSE,
        UNPAUSE,
        Unpause = UNPAUSE
    }
}
