namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// A session on the dSS: the connection and the session token the calls carry (empty until
    /// the login).
    /// </summary>
    public class DigitalStromSessionConnection
    {
        public DigitalStromConnection Connection { get; set; }

        public string SessionToken { get; set; } = "";

        public DigitalStromSessionConnection(string server, int port, int timeout, bool acceptAllCertificates)
        {
            Connection = new DigitalStromConnection(server, port, timeout, acceptAllCertificates);
        }
    }
}
