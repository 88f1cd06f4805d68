/*
 * Gives callers one FTP-style API over several transport implementations chosen at construction:
 * plain or TLS FtpWebRequest, FluentFTP with no, explicit or implicit encryption, or an SSH.NET
 * client. Almost every public call checks the chosen IFtpClient for null, forwards to it and turns
 * exceptions into a false result plus an error message. MakeDirectoryIfNotExists walks a path one
 * segment at a time with CheckObjectExist and MakeDirectory. It records each existing prefix in a
 * folder cache that later calls consult unless forced to ask the server. Uploads can run on a
 * BackgroundWorker, whose completion raises OnUploadFinished with the remote path, and download
 * progress from the implementation is re-raised through OnDownloadStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ComponentModel;

using Sydefen.Definitions;

namespace Sydefen.Utils.FTP
{
    public class FtpClient
    {
        /// <summary>
        /// Set once by the constructor's switch; every other member works through this
        /// implementation.
        /// </summary>
        private IFtpClient _client;

        public event FTPDownloadStateDelegate OnDownloadStateChanged;
        public event FTPUploadCompletedDelegate OnUploadFinished;

        /// <summary>
        /// Remote folder prefixes known to exist, each stored with a leading slash such as "/data"
        /// and "/data/logs"; emptied only by ClearExistingFolderCache.
        /// </summary>
        List<string> ExistingFolders = new List<string>();
        /// <summary>
        /// Starts at -1 so the first reported percentage always differs from it and gets raised.
        /// </summary>
        int lastProgress = -1;

        public FtpClient(ClientType type, string host, int port, string user, string password, bool acceptAnyCertificate = false)
        {
            // A type not listed here leaves _client null, and the event subscription at the end of
            // the constructor then throws a NullReferenceException.
            switch(type)
            {
                case ClientType.DotNetFtpWebRequestNoEncryption:
                    _client = new FtpClientImplementationFtpWebRequest(host, port, user, password, false);
                    break;
                case ClientType.DotNetFtpWebRequestEncryption:
                    _client = new FtpClientImplementationFtpWebRequest(host, port, user, password, true);
                    break;
                case ClientType.FluentFtpNoEncryption:
                    // acceptAnyCertificate matters only for the encrypted FluentFTP modes; without
                    // encryption it is passed as false.
                    _client = new FtpClientImplementationFluentFtp(host, port, user, password, FluentFTP.FtpEncryptionMode.None, false);
                    break;
                case ClientType.FluentFtpExplicitEncryption:
                    _client = new FtpClientImplementationFluentFtp(host, port, user, password, FluentFTP.FtpEncryptionMode.Explicit, acceptAnyCertificate);
                    break;
                case ClientType.FluentFtpImplicitEncryption:
                    _client = new FtpClientImplementationFluentFtp(host, port, user, password, FluentFTP.FtpEncryptionMode.Implicit, acceptAnyCertificate);
                    break;
                case ClientType.RenciSsh:
                    _client = new FtpClientImplementationRenciSsh(host, port, user, password);
                    break;
            }

            // Lets progress from whichever implementation was chosen reach this class's own
            // OnDownloadStateChanged subscribers.
            _client.OnDownloadStateChanged += _client_OnDownloadStateChanged;
        }

        void _client_OnDownloadStateChanged(FTPDownloadStateEventArgs args)
        {
            OnDownloadStateChanged?.Invoke(args);
        }

        /// <summary>
        /// After clearing, a path that was cached is walked against the server again on its next
        /// MakeDirectoryIfNotExists call.
        /// </summary>
        public void ClearExistingFolderCache()
        {
            ExistingFolders.Clear();
        }

        public bool ListDirectory(string path, out List<string> objects, out string errorMessage)
        {
            return _client.ListDirectory(path, out objects, out errorMessage);
        }

        /// <summary>
        /// Returns true at once when the whole path is cached and forceRemoteCheck is false;
        /// otherwise checks each segment on the server from the root down and creates missing ones.
        /// Example "/data/logs": CheckObjectExist("", "data"), MakeDirectory("/data") if absent,
        /// cache "/data"; then CheckObjectExist("/data", "logs"), and so on. Because the cache
        /// holds slash-prefixed paths, only a directoryPath written as "/data/logs" can hit the
        /// shortcut later.
        /// </summary>
        public bool MakeDirectoryIfNotExists(string directoryPath, bool forceRemoteCheck, out bool connectionError, out string errorMessage)
        {
            errorMessage = "";
            connectionError = false;

            if(!forceRemoteCheck && ExistingFolders.Contains(directoryPath))
                return true;

            bool ok = true;
            string[] splitted = directoryPath.Split('/');
            string builder = "";
            for (int i = 0; i < splitted.Length; i++)
            {
                // Empty segments from leading, trailing or doubled slashes are skipped, so
                // "/a//b/" is handled like "/a/b".
                if (splitted[i] != "")
                {
                    if(!CheckObjectExist(builder, splitted[i], out connectionError, out errorMessage))
                    {
                        if (!MakeDirectory(builder + "/" + splitted[i], out connectionError, out errorMessage))
                        {
                            // When creation fails the segment is checked once more, so a folder
                            // that exists anyway still counts as success; either way the loop
                            // stops here and later segments are neither processed nor cached.
                            ok = CheckObjectExist(builder, splitted[i], out connectionError, out errorMessage);
                            break;
                        }
                    }
                    // Reached only when the segment existed or was just created, so the cache
                    // never holds a folder whose creation failed.
                    builder += "/" + splitted[i];
                    if (!ExistingFolders.Contains(builder))
                        ExistingFolders.Add(builder);
                }
            }

            return ok;
        }

        /// <summary>
        /// Returns true when _client is null, and only WebException is caught here; other
        /// exceptions from the implementation reach the caller.
        /// </summary>
        public bool MakeDirectory(string directoryPath, out bool connectionError, out string errorMessage)
        {
            bool ok = true;
            connectionError = false;
            errorMessage  = "";
            try
            {
                if (_client != null)
                {
                    ok = _client.MakeDirectory(directoryPath, out connectionError, out errorMessage);
                }
            }
            catch (WebException eh)
            {
                errorMessage = eh.Message;
                ok = false;
            }
            return ok;
        }
        /// <summary>
        /// Packs the arguments into a dictionary for bw_DoWork and returns at once; the "FileName"
        /// entry carries bSolutionInfo as the text "Guid" or "local".
        /// </summary>
        public void UploadFileInBackground(string remotePath, string localFile, string ftpUser, string ftpPassword, bool bSolutionInfo = false)
        {
            try
            {
                Dictionary<string, string> di = new Dictionary<string, string>();
                di.Add("remotePath", remotePath);
                di.Add("localFile", localFile);
                di.Add("FileName", bSolutionInfo == true ? "Guid" : "local");

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerAsync(di);
                bw.RunWorkerCompleted += OnUploadCompleted;
            }
            catch
            {

            }
        }
        /// <summary>
        /// e.Result stays null when the upload fails or bw_DoWork throws before setting it, and
        /// OnUploadFinished is then not raised.
        /// </summary>
        void OnUploadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
                OnUploadFinished?.Invoke(e.Result.ToString());
        }

        /// <summary>
        /// Runs on the BackgroundWorker's thread; any exception, including a missing dictionary
        /// key, is swallowed and leaves e.Result null.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string error = string.Empty;
                Dictionary<string, string> input = e.Argument as Dictionary<string, string>;

                // Turns the "Guid"/"local" marker back into the bSolutionInfo flag.
                bool b1 = input["FileName"].Contains("Guid") == true ? true : false;
                bool tmp;
                bool uploaded = UploadFile(input["remotePath"], input["localFile"], b1, out tmp,out error);
                // The remote path is returned only when the upload succeeded; a failure is traced
                // and leaves the result null.
                if (uploaded)
                    e.Result = input["remotePath"];
                else
                    SimpleTrace.Error("FTP Client: Upload failed (" + error + ")");
            }
            catch
            {

            }
        }
        /// <summary>
        /// An empty RemoteFn selects the implementation overload without a remote file name. A null
        /// _client returns true with nothing uploaded; exceptions become false with a prefixed
        /// message in error.
        /// </summary>
        public bool UploadFile(string remotePath, string localFile, bool bSolutionInfo, out bool connectionError, out string error, string RemoteFn = "")
        {
            bool ok = true;
            connectionError = false;
            error = "";

            try
            {
                if (_client != null)
                {
                    if (string.IsNullOrEmpty(RemoteFn))
                    {
                        ok = _client.UploadFile(remotePath, localFile, bSolutionInfo, out connectionError, out error);
                    }
                    else
                    {
                        ok = _client.UploadFile(remotePath, localFile, bSolutionInfo, out connectionError, out error, RemoteFn);
                    }
                }
            }
            catch (Exception e)
            {
                ok = false;
                error = "FTPClient-UploadFile() Exception: " + ExceptionHelper.GetaAllMessages(e);
            }
            return ok;
        }

        /// <summary>
        /// Keeps the file in memory; pathToStore is passed as null since nothing is written to
        /// disk.
        /// </summary>
        public bool DownloadFileToMemory(string url, string filename, out byte[] downloadedData, out bool connectionError, out string errorMessage)
        {
            return DownloadFile(url, filename, DownloadType.BUFFER_IN_MEMORY, out downloadedData, null, out connectionError, out errorMessage);
        }

        /// <summary>
        /// Writes the file under pathToStore and discards the byte array; errorMessage is ref here
        /// but is passed on as out, so its incoming value is always overwritten.
        /// </summary>
        public bool DownloadFileToDisk(string url, string filename, string pathToStore, out bool connectionError, ref string errorMessage)
        {
            byte[] downloadedData;
            return DownloadFile(url, filename, DownloadType.DIRECT_TO_DISK, out downloadedData, pathToStore, out connectionError, out errorMessage);
        }

        /// <summary>
        /// Shared by both download modes. downloadedData starts as an empty array so callers get a
        /// non-null buffer when _client is null, and unlike MakeDirectory and UploadFile a null
        /// _client gives false here. Exceptions are traced and turned into false.
        /// </summary>
        bool DownloadFile(string url, string filename, DownloadType type, out byte[] downloadedData, string pathToStore, out bool connectionError, out string errorMessage)
        {
            bool ok = false;
            connectionError = false;
            errorMessage = "";
            downloadedData = new byte[0];

            try
            {
                if (_client != null)
                {
                    ok = _client.DownloadFile(url, filename, type, out downloadedData, pathToStore, out connectionError, out errorMessage);
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                SimpleTrace.Error("FTP Client: Error (" + e.Message + ")");
            }

            return ok;
        }

        /// <summary>
        /// Raises OnDownloadStateChanged only when the value differs from the previous call and
        /// clamps values above 100; for example 40, 40, 55 raises two events, and 120 is sent as
        /// 100. The last value is stored even when nobody is subscribed.
        /// </summary>
        void SendDownloadState(int percentDone)
        {
            if (lastProgress != percentDone)
            {
                if (OnDownloadStateChanged != null)
                {
                    if (percentDone > 100)
                        percentDone = 100;

                    FTPDownloadStateEventArgs args = new FTPDownloadStateEventArgs();
                    args.percentDone = percentDone;
                    OnDownloadStateChanged.Invoke(args);
                }
            }
            lastProgress = percentDone;
        }

        /// <summary>
        /// url is the parent folder and filename the entry inside it, as MakeDirectoryIfNotExists
        /// calls it with ("/data", "logs"). Returns false when _client is null or the call throws;
        /// the exception message is traced and returned.
        /// </summary>
        public bool CheckObjectExist(string url, string filename, out bool connectionError, out string errorMessage)
        {
            bool ok = false;
            connectionError = false;
            errorMessage = "";

            try
            {
                if (_client != null)
                {
                    ok = _client.CheckObjectExist(url, filename, out connectionError, out errorMessage);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("FTP Client: Error (" + e.Message + ")");
                errorMessage = e.Message;
            }

            return ok;
        }

        /// <summary>
        /// Same pattern as CheckObjectExist, but exceptions are only returned as text, not traced.
        /// </summary>
        public bool ConnectAndCheckConnection(string url, out string errorMessage)
        {
            bool ok = false;
            errorMessage = "";

            try
            {
                if (_client != null)
                {
                    ok = _client.ConnectAndCheckConnection(url, out errorMessage);
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return ok;
        }

        public void Disconnect()
        {
            _client.Disconnect();
        }
    }
}
