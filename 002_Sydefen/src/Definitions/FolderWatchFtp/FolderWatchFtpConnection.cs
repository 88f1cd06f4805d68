using System;

namespace Sydefen.Definitions.FolderWatchFtp
{
    /// <summary>
    /// An FTP server files are uploaded to: address, port, account, the folder on the server, and
    /// the protocol (SFTP, or FTP with no, explicit or implicit TLS; any certificate accepted or
    /// not).
    /// </summary>
    [Serializable]
    public class FolderWatchFtpConnection : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; } = 21;

        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The folder on the server the files go to.
        /// </summary>
        public string SubFolder { get; set; } = string.Empty;

        public bool UseSftp { get; set; }

        public bool UseEncryption { get; set; }

        /// <summary>
        /// With encryption: explicit TLS (AUTH TLS), else implicit.
        /// </summary>
        public bool EncryptionExplicit { get; set; } = true;

        public bool AcceptAnyCert { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Server) ? string.Empty : Server + ":" + Port + "/" + SubFolder;
        }
    }
}
