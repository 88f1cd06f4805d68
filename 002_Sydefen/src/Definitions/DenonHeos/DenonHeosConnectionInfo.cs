namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// Where the HEOS device listens for its command line (telnet, port 1255) and how long a
    /// request waits for its reply (Timeout, in milliseconds).
    /// </summary>
    public class DenonHeosConnectionInfo
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; } = 1255;

        public int Timeout { get; set; } = 5000;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
    }
}
