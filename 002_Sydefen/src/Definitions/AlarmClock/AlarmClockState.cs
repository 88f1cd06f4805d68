namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// State of an alarm clock: waiting for its time, ringing, snoozing, or switched off by the
    /// user until the next alarm.
    /// </summary>
    public enum AlarmClockState
    {
        Init,
        Running,
        Snoozing,
        Off
    }
}
