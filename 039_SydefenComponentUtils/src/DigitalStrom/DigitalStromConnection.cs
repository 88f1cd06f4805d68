namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// Where the digitalSTROM server (dSS) is: its host and port, the timeout of a request in
    /// milliseconds and whether any server certificate is accepted (the dSS signs its own).
    /// </summary>
    public class DigitalStromConnection
    {
        public string Server { get; set; }

        public int Port { get; set; }

        public int Timeout { get; set; }

        public bool AcceptAllCertificates { get; set; }

        public DigitalStromConnection(string server, int port, int timeout, bool acceptAllCertificates)
        {
            Server = server;
            Port = port;
            Timeout = timeout;
            AcceptAllCertificates = acceptAllCertificates;
        }
    }
}
