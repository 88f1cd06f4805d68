namespace Sydefen.Definitions
{
    /// <summary>
    /// How spoken messages are played: queued one after another or by the system's speech.
    /// </summary>
    public enum SpeechModeEnum
    {
        queued,
        System
    }
}
