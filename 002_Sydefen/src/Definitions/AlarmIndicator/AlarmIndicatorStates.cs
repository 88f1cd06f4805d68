namespace Sydefen.Definitions.AlarmIndicator
{
    /// <summary>
    /// State of an alarm indicator.
    /// </summary>
    public enum AlarmIndicatorStates
    {
        ALARM_NOT_TRIGGERED
    }
}
