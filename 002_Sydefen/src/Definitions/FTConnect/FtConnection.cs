using System;

namespace Sydefen.Definitions.FTConnect
{
    /// <summary>
    /// Where the door controller is reached: the SSH server in front of it, its port and login,
    /// the host key it must show, and the controller's port that is forwarded to the local port.
    /// </summary>
    [Serializable]
    public class FtConnection
    {
        public string Server { get; set; } = string.Empty;

        public int RemotePort { get; set; } = 22;

        public int LocalPort { get; set; }

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Fingerprint of the SSH server's host key; the tunnel is only opened to this server.
        /// </summary>
        public string SshHostKey { get; set; } = string.Empty;
    }
}
