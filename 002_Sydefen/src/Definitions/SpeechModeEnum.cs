namespace Sydefen.Definitions
{
    /// <summary>
    /// How spoken announcements are played: queued one after the other, or by the system's own
    /// speech output. Kept as a number in the settings ("Common/Speech/Mode").
    /// </summary>
    public enum SpeechModeEnum
    {
        queued,
        System
    }
}
