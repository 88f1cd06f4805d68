namespace Sydefen.ComponentUtils.PushNotificationSender.redOne
{
    /// <summary>
    /// Priority of a message to the redOne alarm server (sent as its number in the Priority element;
    /// unknown sends none). The files name the levels in two spellings.
    /// </summary>
    public enum redOneNotificationPriority
    {
        unknown = -1,
        standard = 0,
        emergency = 1,
        veryVeryHigh = 2,
        veryHigh = 3,
        high = 4,
        normal = 5,
        low = 6,
        veryLow = 7,
        veryVeryLow = 8,
        STANDARD = standard,
        EMERGENCY = emergency,
        VERYVERYHIGH = veryVeryHigh,
        VERYHIGH = veryHigh,
        HIGH = high,
        NORMAL = normal,
        LOW = low,
        VERYLOW = veryLow,
        VERYVERYLOW = veryVeryLow
    }
}
