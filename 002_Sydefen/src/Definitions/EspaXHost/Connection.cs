namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Where and as whom the ESPA-X host logs in: the server's address and port, user and password,
    /// the session the server gave (empty for a new login) and how long to wait for an answer
    /// (milliseconds).
    /// </summary>
    public class Connection
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; }

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string SessionId { get; set; } = string.Empty;

        public int Timeout { get; set; } = 5000;
    }
}
