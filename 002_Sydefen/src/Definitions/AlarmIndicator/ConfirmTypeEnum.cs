using System;

namespace Sydefen.Definitions.AlarmIndicator
{
    /// <summary>
    /// Which changes of an alarm need an acknowledgement: its start, its end, both or none.
    /// </summary>
    [Flags]
    public enum ConfirmTypeEnum
    {
        NONE = 0,
        CONFIRM_ALARM_TRIGGERED = 1,
        CONFIRM_ALARM_ENDED = 2
    }
}
