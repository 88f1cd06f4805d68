namespace Sydefen.Definitions.AlarmIndicator
{
    /// <summary>
    /// State of an alarm indicator. The component and its view name the states differently; each
    /// pair of names is one value: no alarm yet (Undefined), a fault that waits for its
    /// acknowledgement (Error), an acknowledged fault (Confirmed), an ended fault that waits for
    /// its acknowledgement (ConfirmationNeededBlinking), an ended and acknowledged fault
    /// (AlarmGone).
    /// </summary>
    public enum AlarmIndicatorStates
    {
        Undefined,
        ALARM_NOT_TRIGGERED = Undefined,
        Error,
        ALARM_TRIGGERED = Error,
        Confirmed,
        ALARM_CONFIRMED = Confirmed,
        ConfirmationNeededBlinking,
        ALARM_CONFIRMED_NOT_TRIGGERED = ConfirmationNeededBlinking,
        AlarmGone,
        ALARM_ENDED_CONFIRMED = AlarmGone
    }
}
