namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// What the alarm clock editor asks its component to do.
    /// </summary>
    public enum AlarmClockEditorActionRequests
    {
        NoAction
    }
}
