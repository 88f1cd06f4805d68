namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// Text encodings the redOne connection can use (EncodingHelper gives the .NET encoding).
    /// </summary>
    public enum Encodings
    {
        Default,
        ASCII,
        UTF8,
        Unicode,
        Windows1252,
        ISO88591
    }
}
