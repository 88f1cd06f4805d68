namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// Priority of a push notification (a channel's Priority as a number). The services of the
    /// portal take the five levels -2 (lowest) to 2 (emergency), which the files name in three
    /// spellings; the older channel names (LowMinArdu, Low, NotSpecified, Normal, Emergency) are
    /// the same five levels. The switchboard (IFTTT) service has levels of its own, from 10 on;
    /// a channel moved between the two has its priority mapped by the channel trimmer.
    /// </summary>
    public enum NotificationPriority
    {
        Undefined = -99,
        lowest = -2,
        low = -1,
        normal = 0,
        high = 1,
        emergency = 2,
        LOWEST = lowest,
        LOW = low,
        NORMAL = normal,
        HIGH = high,
        EMERGENCY = emergency,
        LowMinArdu = lowest,
        Low = low,
        NotSpecified = normal,
        Normal = high,
        Emergency = emergency,
        SwitchboardMin = 10,
        SwitchboardMinArdu = 11,
        SwitchboardLow = 12,
        SwitchboardNormal = 13,
        SwitchboardHigh = 14,
        SwitchboardVeryHigh = 15,
        SwitchboardUrgent = 16,
        SwitchboardEmergency = 17
    }
}
