/*
 * Implements IFtpClient over SFTP with one SSH.NET SftpClient that authenticates by user name and
 * password. MakeDirectory, UploadFile, DownloadFile and CheckObjectExist first connect or reuse
 * the open session through ConnectAndCheckConnection and report a failed connection through
 * connectionError, while ListDirectory uses the client as it is. Transfers run through local
 * FileStreams with a 4096-byte client buffer. The operations catch exceptions and return false
 * with the message in errorMessage, and the session stays open between calls until Disconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;
using FluentFTP;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Sydefen.Utils.FTP
{
        /// <summary>
        /// Sftp-File-Transfer-Client using composer ssh.net
        /// </summary>
        internal class FtpClientImplementationRenciSsh : IFtpClient
        {

                /// <summary>
                /// The one SFTP client for this object's lifetime. It is created in the constructor
                /// and afterwards only connected and disconnected, never replaced.
                /// </summary>
                private SftpClient _client;

                public event FTPDownloadStateDelegate OnDownloadStateChanged;

                private int lastProgress = -1;

                public FtpClientImplementationRenciSsh(string host, int port, string user, string password)
                {
                        // Builds password authentication data; no network activity happens until
                        // ConnectAndCheckConnection calls Connect.
                        PasswordConnectionInfo connectioninfo = new PasswordConnectionInfo(host, port, user, password);

                        _client = new SftpClient(connectioninfo);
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
                                // The listing is copied to a list, and only each entry's Name is
                                // returned, without the directory part.
                                List<SftpFile> files = _client.ListDirectory(path).ToList();
                                foreach (SftpFile file in files)
                                {
                                        objects.Add(file.Name);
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
                                        connectionError = !ConnectAndCheckConnection("", out socketMessage);
                                        if (!connectionError)
                                        {
                                                // The inner catch keeps CreateDirectory failures,
                                                // such as a directory that already exists, apart
                                                // from connection problems. In that case success and
                                                // connectionError both stay false, and errorMessage
                                                // holds the exception message.
                                                try
                                                {
                                                        _client.CreateDirectory(directoryPath);
                                                        success = true;
                                                }
                                                catch (Exception e)
                                                {
                                                        errorMessage = e.Message;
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
                ///  Überträgt eine lokale Datei zum FTP-Server
                /// </summary>
                public bool UploadFile(string remotePath, string localFile, bool bSolutionInfo, out bool connectionError, out string errorMessage, string fnRemote = "")
                {
                        // The "inner" and "outer" prefixes in errorMessage separate failures
                        // during the transfer from failures before it, such as FileInfo rejecting
                        // an invalid localFile path.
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
                                                // For example, remotePath "in" with localFile
                                                // "C:\tmp\a.zip" gives "in/a.zip", or "in/b.zip"
                                                // when fnRemote is "b.zip".
                                                var remoteFile = remotePath + "/" + info.Name;
                                                if (!string.IsNullOrEmpty(fnRemote))
                                                {
                                                        remoteFile = remotePath + "/" + fnRemote;
                                                }

                                                try
                                                {
                                                        // FileMode.Open without a FileAccess argument opens
                                                        // the local file for reading and writing. A
                                                        // read-only file, or one opened elsewhere for
                                                        // writing, therefore fails here and is reported with
                                                        // the inner prefix.
                                                        using (var fileStream = new FileStream(localFile, FileMode.Open))
                                                        {
                                                                // 4 * 1024 = 4096 bytes. The value is set on the
                                                                // shared client, so it also applies to later
                                                                // transfers.
                                                                _client.BufferSize = 4 * 1024;
                                                                // uploadCallback receives the number of bytes
                                                                // uploaded so far; its body is empty, so uploads
                                                                // raise no progress events.
                                                                _client.UploadFile(fileStream, remoteFile, uploadCallback);
                                                        }

                                                        success = true;
                                                }
                                                catch (Exception e)
                                                {
                                                        errorMessage = "FTPClient(RenciSsh)-UploadFile() inner Exception: " + ExceptionHelper.GetaAllMessages(e);
                                                }
                                        }
                                }
                        }
                        catch (Exception e)
                        {
                                errorMessage = "FTPClient(RenciSsh)-UploadFile() outer Exception: " + ExceptionHelper.GetaAllMessages(e);
                        }

                        return success;
                }

                private void uploadCallback(ulong obj)
                {
                }

                /// <summary>
                ///  Download einer Datei vom FTP-Server
                /// </summary>
                public bool DownloadFile(string url, string filename, DownloadType type, out byte[] downloadedData, string pathToStore, out bool connectionError, out string errorMessage)
                {
                        // connectionError is true only when the session could not be opened;
                        // download failures give false with connectionError false.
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
                                                        // In-memory downloads are staged in a new temporary
                                                        // file from GetTempFileName, which is not deleted
                                                        // here.
                                                        pathToStore = Path.GetTempFileName();
                                                }

                                                Action<FtpProgress> progress = p => {
                                                        if (p.Progress == 1)
                                                        {
                                                                SendDownloadState(100);
                                                        }
                                                        else
                                                        {
                                                                SendDownloadState((int)(p.Progress * 100));
                                                        }
                                                };

                                                try
                                                {
                                                        // FileMode.Create makes a missing DIRECT_TO_DISK
                                                        // target and empties an existing one, so no old
                                                        // bytes remain beyond the downloaded length.
                                                        using (var fileStream = new FileStream(pathToStore, FileMode.Create))
                                                        {
                                                                _client.BufferSize = 4 * 1024;
                                                                // filename is the remote path. The whole file is
                                                                // streamed into fileStream, and the using block
                                                                // closes it before the temporary file is read back.
                                                                _client.DownloadFile(filename, fileStream);
                                                        }

                                                        success = true;
                                                }
                                                catch (Exception e)
                                                {
                                                        errorMessage = e.Message;
                                                }

                                                // The temporary file is read even when the download
                                                // threw, so downloadedData can hold partial data
                                                // while the method returns false. A failure in this
                                                // read is caught by the outer handler.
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
                        // success becomes true only through a matching directory entry; a failed
                        // connection or listing error leaves it false.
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
                                                // Only directory entries are matched, by exact name,
                                                // so a regular file called fileOrDirName yields
                                                // false. For example, url "upd" and "a" give true
                                                // only when "upd" contains a directory "a".
                                                List<SftpFile> files = _client.ListDirectory(url).ToList();

                                                foreach (SftpFile file in files)
                                                {
                                                        if (file.IsDirectory && file.Name == fileOrDirName)
                                                        {
                                                                success = true;
                                                                break;
                                                        }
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
                                        // An open session is reused. Otherwise Connect is called,
                                        // and the result is the connection state afterwards.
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
                        // Errors while disconnecting are swallowed. The client object is kept, so
                        // the next operation that goes through ConnectAndCheckConnection connects
                        // it again.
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
