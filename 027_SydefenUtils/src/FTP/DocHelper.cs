using System;

namespace Sydefen.Utils.FTP
{

    /// <summary>
    /// Selects the transfer implementation; the values may be stored in settings, so existing
    /// numbers must stay.
    /// </summary>
    public enum ClientType
    {
        DotNetFtpWebRequestNoEncryption = 0x00,
        DotNetFtpWebRequestEncryption = 0x01,
        FluentFtpNoEncryption = 0x02,
        Plain = FluentFtpNoEncryption,
        FluentFtpExplicitEncryption = 0x03,
        FluentFtpImplicitEncryption = 0x04,
        RenciSsh = 0x05,

        // The names the camera archive, the Gnuplot and the FTP editors give the same clients.
        StdFtpClient = DotNetFtpWebRequestNoEncryption,
        Default = DotNetFtpWebRequestNoEncryption,
        Ftp = FluentFtpNoEncryption,
        FtpTlsExplicit = FluentFtpExplicitEncryption,
        FtpsExplicit = FluentFtpExplicitEncryption,
        Ftpes = FluentFtpExplicitEncryption,
        FtpTlsImplicit = FluentFtpImplicitEncryption,
        FtpsImplicit = FluentFtpImplicitEncryption,
        Ftps = FluentFtpImplicitEncryption,
        Sftp = RenciSsh,
        // The names the OCPP component gives them.
        FTP = FluentFtpNoEncryption,
        FTPSExplicit = FluentFtpExplicitEncryption,
        FTPSImplicit = FluentFtpImplicitEncryption,
        SFTP = RenciSsh,
    }

    public enum DownloadType
    {
        /// <summary>
        /// Buffer content in Memory
        /// </summary>
        BUFFER_IN_MEMORY = 0x0,
        /// <summary>
        /// Save content directly on disk
        /// </summary>
        DIRECT_TO_DISK
    }

    /// <summary>
    /// Raised after an upload with the remote path of the uploaded file.
    /// </summary>
    public delegate void FTPUploadCompletedDelegate(string RemotePath);

    public delegate void FTPDownloadStateDelegate(FTPDownloadStateEventArgs args);

}
