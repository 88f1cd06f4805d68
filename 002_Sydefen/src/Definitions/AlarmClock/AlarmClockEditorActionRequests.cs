namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// What changed between an alarm clock and its editor.
    /// </summary>
    public enum AlarmClockEditorActionRequests
    {
        /// <summary>
        /// Nothing in particular: all values are current.
        /// </summary>
        NoAction,
        TimeChanged,
        Activation,
        Deactivation,
        OutputChanged,
        StartAlarmSignalChanged
    }
}
