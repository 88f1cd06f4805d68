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
        StartAlarmSignalChanged,

        /// <summary>
        /// The user stops or postpones a ringing alarm (sent by the view).
        /// </summary>
        DismissAlarm,
        SnoozeAlarm,

        /// <summary>
        /// The view's names of the same requests.
        /// </summary>
        SetAlarmClockOptions = NoAction,
        ChangeTime = TimeChanged,
        SetActive = Activation,
        SetUnactive = Deactivation,
        SetAlarmClockOutputList = OutputChanged,
        SetAlarmState = StartAlarmSignalChanged,

        /// <summary>
        /// The alarm clock component's names of the same requests (the full state it sends at
        /// start is NoAction's).
        /// </summary>
        AlarmTimeChanged = TimeChanged,
        ActivateSched = Activation,
        DeactivateSched = Deactivation,
        SingleOutputChange = OutputChanged,
        AlarmActiveChanged = StartAlarmSignalChanged,
        EndAlarm = DismissAlarm,
        CreateAllWeeklyGroups = NoAction
    }
}
