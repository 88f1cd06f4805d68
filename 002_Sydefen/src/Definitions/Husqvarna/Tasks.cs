namespace Sydefen.Definitions.Husqvarna
{
    /// <summary>
    /// The actions of a mower, under the wrapper's and the component's names.
    /// </summary>
    public enum Tasks
    {
        START_TIMER,
        start = START_TIMER,
        RESUME_SCHEDULE,
        resumeSchedule = RESUME_SCHEDULE,
        PAUSE,
        pause = PAUSE,
        PARK,
        park = PARK,
        PARK_UNTIL_NEXT_TIMER,
        parkUntilNextSchedule = PARK_UNTIL_NEXT_TIMER,
        PARK_UNTIL_FURTHER_NOTICE,
        parkUntilFurtherNotice = PARK_UNTIL_FURTHER_NOTICE
    }
}
