using System;

namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// How the Lutron component reaches its processor: TCP server, port and send timeout (ms).
    /// </summary>
    [Serializable]
    public class ConnectionConfig
    {
        public string TcpServer { get; set; }

        public int TcpPort { get; set; }

        public int TcpTimeout { get; set; }
    }
}
