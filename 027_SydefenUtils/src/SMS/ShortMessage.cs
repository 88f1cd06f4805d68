namespace Sydefen.Utils.SMS
{
    /// <summary>
    /// An SMS read from the modem's storage: its index there, its status, the sender, the
    /// alphabet field, the time it was sent and its text (all as the modem lists them).
    /// </summary>
    public class ShortMessage
    {
        public string Index { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public string Sender { get; set; } = string.Empty;
        public string Alphabet { get; set; } = string.Empty;
        public string Sent { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
    }
}
