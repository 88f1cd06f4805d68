using System;

namespace Sydefen.Definitions.FolderWatchFtp
{
    /// <summary>
    /// An (S)FTP server files are published to: server, port, user, password, the sub folder, and
    /// the transport (SFTP, or FTP plain or with explicit or implicit TLS, optionally accepting
    /// any certificate).
    /// </summary>
    [Serializable]
    public class FolderWatchFtpConnection
    {
        public string Server { get; set; } = "";

        public int Port { get; set; } = 21;

        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";

        public string SubFolder { get; set; } = "";

        public bool UseSftp { get; set; }

        public bool UseEncryption { get; set; }

        public bool EncryptionExplicit { get; set; } = true;

        public bool AcceptAnyCert { get; set; }
    }
}
