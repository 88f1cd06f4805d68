// Stand-in for FluentFTP: the enums, list items, progress and exceptions of the FTP client API (35-39 names).
using System;

namespace FluentFTP
{
    /// <summary>FTPS mode: none, implicit TLS (from the first byte), explicit TLS (AUTH TLS).</summary>
    public enum FtpEncryptionMode { None = 0, Implicit = 1, Explicit = 2 }

    public enum FtpRemoteExists { NoCheck = 0, Append = 1, Overwrite = 2, Skip = 3, AppendNoCheck = 4 }

    public enum FtpLocalExists { Resume = 0, Overwrite = 1, Skip = 2, Append = 0 }

    [Flags]
    public enum FtpVerify { None = 0, Retry = 1, Delete = 2, Throw = 4, OnlyChecksum = 8 }

    public enum FtpStatus { Failed = 0, Success = 1, Skipped = 2 }

    public enum FtpFileSystemObjectType { File = 0, Directory = 1, Link = 2 }

    public class FtpListItem
    {
        public FtpFileSystemObjectType Type { get; set; }
        /// <summary>The name without the path.</summary>
        public string Name { get; set; }
        /// <summary>The full remote path.</summary>
        public string FullName { get; set; }
        /// <summary>Size in bytes; -1 if unknown.</summary>
        public long Size { get; set; } = -1;
        public DateTime Modified { get; set; } = DateTime.MinValue;
        /// <summary>The listing line this item was read from.</summary>
        public string Input { get; set; }

        public override string ToString() { return (Type == FtpFileSystemObjectType.Directory ? "DIR  " : "FILE ") + FullName; }
    }

    /// <summary>Progress of a transfer. Progress is a percentage, 0 to 100 (-1 when the size is unknown).</summary>
    public class FtpProgress
    {
        public FtpProgress(double progress, long bytesTransferred, double transferSpeed, TimeSpan remainingTime, string localPath, string remotePath)
        {
            Progress = progress;
            TransferredBytes = bytesTransferred;
            TransferSpeed = transferSpeed;
            ETA = remainingTime;
            LocalPath = localPath;
            RemotePath = remotePath;
        }

        public double Progress { get; set; }
        public long TransferredBytes { get; set; }
        /// <summary>Bytes per second.</summary>
        public double TransferSpeed { get; set; }
        public TimeSpan ETA { get; set; }
        public string LocalPath { get; set; }
        public string RemotePath { get; set; }
    }

    public class FtpException : Exception
    {
        public FtpException(string message) : base(message) { }
        public FtpException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A command the server answered with a 4xx or 5xx reply.</summary>
    public class FtpCommandException : FtpException
    {
        public FtpCommandException(string code, string message) : base(message) { CompletionCode = code; }

        public string CompletionCode { get; private set; }
    }
}
