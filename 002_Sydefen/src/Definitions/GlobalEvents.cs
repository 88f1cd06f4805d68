using System;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Events of the views that the client's window handles: an alarm indicator reports an alarm
    /// (in tray and gadget mode the client shows itself).
    /// </summary>
    public static class GlobalEvents
    {
        public static event Action AlarmIndicatorAlarm;

        public static void RaiseEvent()
        {
            Action handler = AlarmIndicatorAlarm;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
