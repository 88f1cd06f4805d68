/*
 * Implements IFtpClient on one FluentFTP client configured at construction with host, port,
 * credentials, encryption mode and certificate acceptance. MakeDirectory, UploadFile, DownloadFile
 * and CheckObjectExist first go through ConnectAndCheckConnection, which reuses an open connection
 * or connects, and they report a failed connection through connectionError. The connection then
 * stays open across calls until Disconnect. The operations catch exceptions and return false with
 * errorMessage text, while Disconnect swallows them. Download progress from FluentFTP is passed to
 * SendDownloadState, which drops repeated percentages before raising OnDownloadStateChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;
using FluentFTP;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Sydefen.Utils.FTP
{
    /// <summary>
    /// FTP-Client for SSL and explicit-SSL using Fluent-FTP
    /// </summary>
    class FtpClientImplementationFluentFtp : IFtpClient
    {
        private FluentFTP.FtpClient _client;

        public event FTPDownloadStateDelegate OnDownloadStateChanged;

        /// <summary>
        /// Last percentage passed to SendDownloadState; starting at -1 makes the first report raise
        /// an event even when it is 0. It is not reset between downloads, so a new download whose
        /// first report equals the previous download's last value raises no event for it.
        /// </summary>
        private int lastProgress = -1;

        /// <summary>
        /// Only configures the client; the connection is opened later by ConnectAndCheckConnection.
        /// </summary>
        public FtpClientImplementationFluentFtp(string host, int port, string user, string password,
            FtpEncryptionMode encryptionMode, bool acceptAnyCertificate = false)
        {
            _client = new FluentFTP.FtpClient(host, port, user, password);
            _client.EncryptionMode = encryptionMode;
            _client.ValidateAnyCertificate = acceptAnyCertificate;
        }


        #region IFtpClient Member

        /// <summary>
        /// Inhalt eines Verzeichnisses holen
        /// </summary>
        public bool ListDirectory(string path, out List<string> objects, out string errorMessage)
        {
            bool success = false;
            objects = new List<string>();
            errorMessage = "";

            try
            {
                // Calls GetListing without going through ConnectAndCheckConnection and keeps only
                // each item's Name.
                var x = _client.GetListing(path);
                foreach (var o in x)
                {
                    objects.Add(o.Name);
                }

                success = true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return success;
        }

        /// <summary>
        ///  Erzeugt ein neues Verzeichnis auf dem FTP-Server
        /// </summary>
        public bool MakeDirectory(string directoryPath, out bool connectionError, out string errorMessage)
        {
            bool success = false;
            connectionError = false;
            errorMessage = "";

            try
            {
                if (null != _client)
                {
                    string socketMessage;
                    // The connection check's own message is discarded, so errorMessage stays empty
                    // when connectionError is true.
                    connectionError = !ConnectAndCheckConnection("", out socketMessage);
                    if (!connectionError)
                    {
                        success = _client.CreateDirectory(directoryPath);
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return success;
        }

        /// <summary>
        ///  Überträgt eine lokale Datei zum FTP-Server
        /// </summary>
        public bool UploadFile(string remotePath, string localFile, bool bSolutionInfo, out bool connectionError,
            out string errorMessage, string fnRemote = "")
        {
            bool success = false;
            connectionError = false;
            errorMessage = "";

            try
            {
                if (null != _client)
                {
                    string socketMessage;
                    connectionError = !ConnectAndCheckConnection("", out socketMessage);
                    if (!connectionError)
                    {
                        FileInfo info = new FileInfo(localFile);
                        // The remote path is remotePath, a slash and the local file name, unless
                        // fnRemote is given. For example, remotePath "in" with localFile
                        // "C:\tmp\a.zip" gives "in/a.zip", and fnRemote "b.zip" gives "in/b.zip".
                        var remoteFile = remotePath + "/" + info.Name;
                        if (!string.IsNullOrEmpty(fnRemote))
                        {
                            remoteFile = remotePath + "/" + fnRemote;
                        }

                        // An existing remote file is overwritten. Any status other than Success
                        // returns false with an empty errorMessage.
                        var status = _client.UploadFile(localFile, remoteFile, FtpRemoteExists.Overwrite);
                        success = status == FtpStatus.Success;
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = "FTPClient(FluentFtp)-UploadFile() Exception: " + ExceptionHelper.GetaAllMessages(e);
            }

            return success;
        }

        /// <summary>
        ///  Download einer Datei vom FTP-Server
        /// </summary>
        public bool DownloadFile(string url, string filename, DownloadType type, out byte[] downloadedData,
            string pathToStore, out bool connectionError, out string errorMessage)
        {
            bool success = false;
            connectionError = false;

            errorMessage = "";

            downloadedData = new byte[0];

            try
            {
                if (null != _client)
                {
                    string socketMessage;
                    connectionError = !ConnectAndCheckConnection("", out socketMessage);
                    if (!connectionError)
                    {
                        if (type == DownloadType.BUFFER_IN_MEMORY)
                        {
                            // BUFFER_IN_MEMORY downloads go through a temporary file that is read back
                            // afterwards; that temporary file is not deleted here.
                            pathToStore = Path.GetTempFileName();
                        }

                        Action<FtpProgress> progress = p => {
                            // Progress is already a percentage (0 to 100). An exact 100 is mapped
                            // to 100 explicitly; other values are truncated, so 99.9 reports 99.
                            if (p.Progress == 100)
                            {
                                SendDownloadState(100);
                            }
                            else
                            {
                                SendDownloadState((int)p.Progress);
                            }
                        };

                        // filename is the remote path and pathToStore is the local target. With
                        // FtpLocalExists.Resume an existing local file is continued; the temporary
                        // file from GetTempFileName starts empty, so in-memory downloads begin at
                        // byte 0.
                        var status = _client.DownloadFile(pathToStore, filename, FtpLocalExists.Resume, FtpVerify.None,
                            progress);
                        success = status == FtpStatus.Success;

                        // The temporary file is read back even when the status was not Success, so
                        // downloadedData can then hold a partial file while the method returns
                        // false.
                        if (type == DownloadType.BUFFER_IN_MEMORY)
                            downloadedData = File.ReadAllBytes(pathToStore);
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Überprüft ob Verzeichnis oder Datei auf dem server vorhanden ist
        /// </summary>
        public bool CheckObjectExist(string url, string fileOrDirName, out bool connectionError, out string errorMessage)
        {
            bool success = false;
            connectionError = false;
            errorMessage = "";

            try
            {
                if (null != _client)
                {
                    string socketMessage;
                    connectionError = !ConnectAndCheckConnection("", out socketMessage);
                    if (!connectionError)
                    {
                        // Checks the joined path as a directory first and only then as a file; for
                        // example, url "pub" and "x.txt" give "pub/x.txt".
                        success = _client.DirectoryExists(url + "/" + fileOrDirName);
                        if (!success)
                        {
                            success = _client.FileExists(url + "/" + fileOrDirName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Überprüft ob der Server erreichbar ist
        /// </summary>
        public bool ConnectAndCheckConnection(string url, out string errorMessage)
        {
            bool success = false;
            errorMessage = "";

            try
            {
                if (null != _client)
                {
                    // An open connection is reused without contacting the server. Otherwise
                    // Connect is called, and the result is the connection state afterwards.
                    if (_client.IsConnected)
                    {
                        success = true;
                    }
                    else
                    {
                        _client.Connect();
                        success = _client.IsConnected;
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return success;
        }

        /// <summary>
        /// Trennt die Verbindung zum FTP-Server
        /// </summary>
        public void Disconnect()
        {
            // Errors while disconnecting are swallowed, so the caller gets no signal of them.
            try
            {
                if (null != _client)
                {
                    if (_client.IsConnected)
                    {
                        _client.Disconnect();
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        #endregion

        /// <summary>
        /// Verschickt Downloadstates an Observerdelegaten
        /// </summary>
        /// <param name="percentDone"></param>
        private void SendDownloadState(int percentDone)
        {
            // Raises an event only when the value differs from the last one and a handler is
            // attached. Values over 100 are clamped before raising, and lastProgress keeps the
            // clamped value, so 105 followed by 100 raises only once. Without a handler nothing is
            // raised, but lastProgress still follows the input.
            if ((lastProgress != percentDone) && (null != OnDownloadStateChanged))
            {
                if (percentDone > 100)
                    percentDone = 100;

                FTPDownloadStateEventArgs state = new FTPDownloadStateEventArgs();
                state.percentDone = percentDone;
                OnDownloadStateChanged(state);
            }


            lastProgress = percentDone;
        }
    }
}
