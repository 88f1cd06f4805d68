using System;

namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// How the Lutron component reaches its processor: the kind of connection, TCP server, port,
    /// send timeout (ms) and the login.
    /// </summary>
    [Serializable]
    public class ConnectionConfig : ICloneable
    {
        public string TcpServer { get; set; }

        public int TcpPort { get; set; }

        public int TcpTimeout { get; set; }

        public ConnectionType ConnectionType { get; set; }

        /// <summary>
        /// Login of the integration access point (LAP).
        /// </summary>
        public string User { get; set; }

        public string Password { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
