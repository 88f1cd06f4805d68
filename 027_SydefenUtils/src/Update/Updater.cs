/*
 * Static update client that reads a version file from an update server, compares it with the
 * running version, and fetches a changelog or an installer. Results go out through OnUpdaterEvent
 * and download progress through OnHttpDownloadStateChanged. Every fetch goes through
 * DownLoadFileHttp, which tries the primary server first and the mirror second. The entry points
 * store their arguments in the static fields _CurrentVersion and _DownloadPath, so the latest
 * call's values apply to all later work. Version checks and changelog downloads run on thread-pool
 * threads, while the installer transfer is a WebClient async operation whose completion handler
 * raises the final event.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.FTP;
using Sydefen.Utils.Files;
using System;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;

namespace Sydefen.Utils.Update
{
    public static class Updater
    {
        /// <summary>
        /// keep track of version of the client we want to update
        /// </summary>
        private static string _CurrentVersion = "";
        /// <summary>
        /// Target folder for both the changelog and the installer. GetChangeSetFile and
        /// InitiateAsyncDownload each overwrite it.
        /// </summary>
        private static string _DownloadPath = "";
        /// <summary>
        /// Held during the changelog and installer downloads, so those two never overlap. The
        /// standalone version check in DoVersionCheck runs without it.
        /// </summary>
        static object ServerLock = new object();


        /// <summary>
        /// callbac functions to catch how much of an update has been downloaded
        /// </summary>
        /// <param name="args"></param>
        public delegate void HttpDownloadStateDelegate(HttpDownloadStateEventArgs args);
        public class HttpDownloadStateEventArgs : EventArgs
        {
            /// <summary>
            /// Percentage handed to OnHttpDownloadStateChanged, capped at 100 by SendDownloadState.
            /// </summary>
            public int percentDone;
        }
        /// <summary>
        /// make sure we comunicate back with who initated the updater
        /// </summary>
        public static event UpdaterEventDelegate OnUpdaterEvent = null;
        /// <summary>
        /// make sure we comunicate back with who initated the updater via http download
        /// </summary>
        public static event HttpDownloadStateDelegate OnHttpDownloadStateChanged = null;

        private static BackgroundWorker bw = null;

        /// <summary>
        /// kicks off an asynch download of the changelog
        /// </summary>
        /// <param name="DownloadPath"></param>
        public static void GetChangeSetFile(string DownloadPath)
        {
            // The queued callback reads _DownloadPath only when it runs, so a call made in between
            // can change the target folder.
            _DownloadPath = DownloadPath;
            WaitCallback callBack = DownloadChangeSetFile;
            ThreadPool.QueueUserWorkItem(callBack, null);
        }
        /// <summary>
        /// this function kicks of an asynch version check
        /// </summary>
        /// <param name="currentVersion"></param>
        public static void InitiateAsyncNewVersionCheck(string currentVersion)
        {
            // DoVersionCheck runs on a thread-pool thread, so OnUpdaterEvent handlers are called
            // off the caller's thread.
            _CurrentVersion = currentVersion;
            WaitCallback callBack = DoVersionCheck;
            ThreadPool.QueueUserWorkItem(callBack, null);
        }
        /// <summary>
        /// kick off the download in a ansynch style
        /// </summary>
        /// <param name="currentVersion"></param>
        /// <param name="downloadPath"></param>
        public static void InitiateAsyncDownload(string currentVersion, string downloadPath)
        {
            // Nothing is queued here: the version lookup blocks the calling thread, and only the
            // file transfer itself runs asynchronously.
            _CurrentVersion = currentVersion;
            _DownloadPath = downloadPath;
            DoDownloadHttp();
        }
        /// <summary>
        /// check if there is a new version available online and if yes, download it asynchronously
        /// </summary>
        private static void DoDownloadHttp()
        {
            UpdaterEventArgs args = new UpdaterEventArgs();
            string errorMessage = "";
            string filename = "";
            string serverVersion = "";
            try
            {
                // A failed lookup and a server version that is not newer both produce
                // UPDATE_DOWNLOAD_FAILED here, carrying whatever errorMessage the lookup left.
                if (!NewVersionAvailable(_CurrentVersion, ref serverVersion, ref filename, ref errorMessage))
                {
                    args.updateEvent = UpdaterEvents.UPDATE_DOWNLOAD_FAILED;
                    args.info = errorMessage;
                    if (OnUpdaterEvent != null) OnUpdaterEvent(args);
                }
                else
                {
                    // DownloadLatestVersion repeats the lookup under ServerLock and only starts
                    // the transfer. Success is reported later by client_DownloadFileCompleted, so
                    // nothing is raised on this path.
                    if (!DownloadLatestVersion(ref filename, ref errorMessage))
                    {
                        args.updateEvent = UpdaterEvents.UPDATE_DOWNLOAD_FAILED;
                        args.info = errorMessage;
                        if (OnUpdaterEvent != null) OnUpdaterEvent(args);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// check if there is a new version available online and if yes, download it asynchronously
        /// </summary>
        private static void DoDownload(object state)
        {
            UpdaterEventArgs args = new UpdaterEventArgs();
            string errorMessage = "";
            string filename = "";
            try
            {
                if (!DownloadLatestVersion(ref filename, ref errorMessage))
                {
                    args.updateEvent = UpdaterEvents.UPDATE_DOWNLOAD_FAILED;
                    args.info = errorMessage;
                }
                if (OnUpdaterEvent != null) OnUpdaterEvent(args);
            }
            catch (ThreadAbortException tae)
            {
                // ResetAbort cancels the pending abort, so the exception is not rethrown at the
                // end of the catch. The error is only logged.
                Thread.ResetAbort();
                SimpleTrace.Error("Updater: Error (" + tae.Message + ")");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Updater: Error (" + ex.Message + ")");
            }

        }
        /// <summary>
        /// gets the latest info from the update server and compares with the current build version
        ///  on the client, tell the application who called it if a new version exists or not
        /// </summary>
        private static void DoVersionCheck(object state)
        {
            string serverVersion = "";
            string filename = "";
            string errorMessage = "";
            try
            {
                UpdaterEventArgs args = new UpdaterEventArgs();
                // The Version constructors inside NewVersionAvailable throw on malformed strings.
                // That exception reaches the generic catch below, and no event is raised.
                if (NewVersionAvailable(_CurrentVersion, ref serverVersion, ref filename, ref errorMessage))
                {
                    args.updateEvent = UpdaterEvents.NEW_UPDATE_AVAILABLE;
                    args.info = serverVersion;
                    args.serverVersion = serverVersion;
                    args.fileName = filename;
                }
                else
                {
                    args.updateEvent = UpdaterEvents.NO_UPDATE_AVAILABLE;
                    // NO_UPDATE_AVAILABLE covers both an up-to-date client and a failed lookup,
                    // and serverVersion is whatever the lookup produced, possibly empty.
                    args.info = errorMessage;
                    args.serverVersion = serverVersion;
                }
                if (OnUpdaterEvent != null)
                    OnUpdaterEvent(args);
            }
            catch (ThreadAbortException tae)
            {
                Thread.ResetAbort();
                SimpleTrace.Error("Updater: Error (" + tae.Message + ")");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Updater: Error (" + ex.Message + ")");
            }
        }
        /// <summary>
        /// download the changesetfile for the new version
        /// </summary>
        private static void DownloadChangeSetFile(object state)
        {
            string filepath = "";
            string errorMessage = string.Empty;
            UpdaterEventArgs args = new UpdaterEventArgs();
            // Runs on the thread-pool thread queued by GetChangeSetFile. It reports either
            // COMPLETED with the file path or FAILED with the message.
            if (ChangeSetFileFtpDownload(ref filepath, ref errorMessage))
            {
                args.updateEvent = UpdaterEvents.CHANGESET_DOWNLOAD_COMPLETED;
                args.info = filepath;
            }
            else
            {
                args.updateEvent = UpdaterEvents.CHANGESET_DOWNLOAD_FAILED;
                args.info = errorMessage;
            }
            if (OnUpdaterEvent != null)
                OnUpdaterEvent(args);
        }


        /// <summary>
        /// Fetches changelog.txt over HTTP with bAsync false, so the call blocks until the file is
        /// on disk in _DownloadPath. errorMessage keeps the message of the last failed attempt.
        /// filePath is set to the expected location even when both attempts fail, so callers must
        /// check the return value.
        /// </summary>
        private static bool ChangeSetFileFtpDownload(ref string filePath, ref string errorMessage)
        {
            bool bSucess = false;
            byte[] dummy = new byte[0];

            lock (ServerLock) // Locking Monitor
            {
                try
                {
                    bSucess = DownLoadFileHttp("http://www.update-primary.example/download/online-update3/", "changelog.txt", DownloadType.DIRECT_TO_DISK, ref dummy, _DownloadPath, ref errorMessage, false);
                    if (!bSucess)
                        bSucess = DownLoadFileHttp("http://update-mirror.example/online-update3/", "changelog.txt", DownloadType.DIRECT_TO_DISK, ref dummy, _DownloadPath, ref errorMessage, false);

                    filePath = System.IO.Path.Combine(_DownloadPath, "changelog.txt");
                }
                catch (Exception ex)
                {
                    errorMessage = ex.ToString();
                    SimpleTrace.Error(ex.ToString());
                }
            }
            return bSucess;

        }
        /// <summary>
        /// download the latest version from the server to the download path
        /// </summary>
        /// <returns></returns>
        public static bool DownloadLatestVersion(ref string downloadedFilePath, ref string errorMessage)
        {
            bool bSucess = false;
            string serverVersion = "";
            string filename = "";
            byte[] dummy = new byte[0];

            lock (ServerLock) // Locking Monitor
            {
                try
                {
                    // The version is looked up again here, so this method also works when called
                    // directly. The installer file name comes from the server's version file, not
                    // from the caller.
                    if (NewVersionAvailable(_CurrentVersion, ref serverVersion, ref filename, ref errorMessage))
                    {
                        // With bAsync true, a true result means the transfer has started, not
                        // finished. Errors during the transfer arrive in
                        // client_DownloadFileCompleted, so the mirror is tried only when starting
                        // the transfer fails.
                        bSucess = DownLoadFileHttp("http://www.update-primary.example/download/online-update3/", filename, DownloadType.DIRECT_TO_DISK, ref dummy, _DownloadPath, ref errorMessage, true);
                        if (!bSucess)
                            bSucess = DownLoadFileHttp("http://update-mirror.example/online-update3/", filename, DownloadType.DIRECT_TO_DISK, ref dummy, _DownloadPath, ref errorMessage, true);

                        // This is where the file will land once the transfer completes.
                        downloadedFilePath = System.IO.Path.Combine(_DownloadPath, filename);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Updater: Error (" + ex.Message + ")");
                }
            }

            return bSucess;
        }
        /// <summary>
        /// pluck new version number from the server. If higher than the parameter return true else return false
        /// </summary>
        /// <param name="localVersion"></param>
        /// <returns></returns>
        public static bool NewVersionAvailable(string localVersion, ref string serverVersion, ref string filename, ref string errorMessage)
        {
            bool newAvailable = false;
            if (GetCurrentVersionInfo(ref serverVersion, ref filename, ref errorMessage) == true)
            {
                Version local = new Version(localVersion);
                Version server = new Version(serverVersion);

                if (local.CompareTo(server) < 0)
                {
                    newAvailable = true;
                }
            }

            return newAvailable;
        }
        /// <summary>
        /// query the update server for version info
        /// </summary>
        /// <param name="version"></param>
        /// <param name="filename"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool GetCurrentVersionInfo(ref string version, ref string filename, ref string errorMessage)
        {
            bool bSucess = false;
            byte[] Data = new byte[0];

            // The version file is read synchronously into memory, so no storage path is passed.
            bSucess = DownLoadFileHttp("http://www.update-primary.example/download/online-update3/", "current_version.txt", DownloadType.BUFFER_IN_MEMORY, ref Data, null, ref errorMessage, false);
            if (!bSucess)
                bSucess = DownLoadFileHttp("http://update-mirror.example/online-update3/", "current_version.txt", DownloadType.BUFFER_IN_MEMORY, ref Data, null, ref errorMessage, false);

            if (bSucess)
            {
                try
                {
                    Encoding encoding = Encoding.GetEncoding(1252);
                    string Text = encoding.GetString(Data);

                    // The bytes were decoded as code page 1252. Splitting on '\r' and '\n' as
                    // separate characters leaves empty entries, which match neither keyword and
                    // are skipped.
                    string[] lines = Text.Split(Environment.NewLine.ToCharArray());
                    foreach (string line in lines)
                    {
                        if (line.ToLower().Contains("version"))
                        {
                            version = line.Split(':')[1];
                        }
                        else if (line.ToLower().Contains("file"))
                        {
                            filename = System.IO.Path.GetFileName(line.Split(':')[1]);
                        }
                    }
                    if (filename != "" && version != "")
                    {
                        bSucess = true;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    SimpleTrace.Error("Updater: Error (" + ex.Message + ")");
                }


            }
            return bSucess;
        }
        /// <summary>
        /// start installing a new file using the windows installer
        /// </summary>
        /// <param name="file"></param>
        public static void Install(string file, string RequestedFeatures)
        {
            // RequestedFeatures is appended with no separator, so it must start with a space. The
            // file path is quoted so paths containing spaces stay one argument.
            string arguments = " /i \"" + file + "\"" + RequestedFeatures;

            ProcessStartInfo installInfo = new ProcessStartInfo("msiexec", arguments);

            // msiexec is started directly as a process, and the method returns without waiting for
            // the installer.
            installInfo.UseShellExecute = false;
            Process.Start(installInfo);
        }
        /// <summary>
        /// A little extra function to work out the installer version of the download setup
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static Version GetLastestDownloadedSetupVersion(string FileName)
        {
            System.Version version = new System.Version();
            
            try
            {
                // The setup download folder is created as a side effect, even when FileName points
                // elsewhere.
                if (!System.IO.Directory.Exists(PathDef.SetupDownloadFolder))
                    System.IO.Directory.CreateDirectory(PathDef.SetupDownloadFolder);

                if (System.IO.File.Exists(FileName))
                {
                    // Reads the installer's ProductVersion property through SetupTools. If the
                    // file is missing, version stays at 0.0.
                    version = Version.Parse(SetupTools.SetupTools.GetProperty(FileName, "ProductVersion"));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Error GetLastestDownloadedSetupVersion(): " + ex.ToString());
                // Any failure here, including an unreadable or unparsable ProductVersion, deletes
                // FileName and returns 0.0.
                FileFunctions.DeleteFile(FileName);
            }

            return version;
        }


        #region " Upload/ Download Files "
        /// <summary>
        /// download CHM help files from the update server
        /// </summary>
        public static bool DoDownLoadHelpFiles()
        {
            // Downloads both help files synchronously into the install directory and returns false
            // on any error. In that case the first file may already have been written.
            bool bSucess = false;
            WebClient client = new WebClient();
            try
            {
                // The base address ends with '/', so Path.Combine adds no extra separator.
                string filename = Path.Combine("http://www.update-primary.example/download/online-update3/", "SCADA_30_EN.chm");
                string path = Path.Combine(SetupTools.SetupTools.GetInstallDir(), "SCADA_30_EN.chm");
                client.DownloadFile(filename, path);

                filename = Path.Combine("http://www.update-primary.example/download/online-update3/", "SCADA_30_DE.chm");
                path = Path.Combine(SetupTools.SetupTools.GetInstallDir(), "SCADA_30_DE.chm");
                client.DownloadFile(filename, path);
                bSucess = true;
            }
            catch
            {
                bSucess = false;
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }
            }
            return bSucess;
        }
        /// <summary>
        /// Sends every download through one routine. The address is url and filename joined with no
        /// separator, so url must end with '/'. BUFFER_IN_MEMORY fills downloadedData and ignores
        /// pathToStore. DIRECT_TO_DISK writes to pathToStore/filename, either blocking or, with
        /// bAsync, returning once the transfer is queued. An exception while building the address
        /// or starting the download returns false with the message in errorMessage.
        /// </summary>
        private static bool DownLoadFileHttp(string url, string filename, DownloadType type, ref byte[] downloadedData, string pathToStore, ref string errorMessage, bool bAsync = true)
        {
            bool Sucess = true;
            Uri oFile;
            WebClient client = new WebClient();

            try
            {
                #region " check type "
                oFile = new Uri(string.Format("{0}{1}", url, filename));
                if (type == DownloadType.BUFFER_IN_MEMORY)
                {
                    using (MemoryStream dataStream = new MemoryStream(client.DownloadData(oFile)))
                    {
                        downloadedData = dataStream.ToArray();
                    }
                }
                else if (type == DownloadType.DIRECT_TO_DISK)
                {
                    if (bAsync)
                    {
                        // Removing each handler before adding it keeps it from being attached
                        // twice.
                        client.DownloadProgressChanged -= client_DownloadProgressChanged;
                        client.DownloadProgressChanged += client_DownloadProgressChanged;
                        client.DownloadFileCompleted -= client_DownloadFileCompleted;
                        client.DownloadFileCompleted += client_DownloadFileCompleted;
                    }
                    if (bAsync)
                    {
                        // tmpFileName is static and read by client_DownloadFileCompleted, so
                        // overlapping async downloads report the most recent path.
                        tmpFileName = Path.Combine(pathToStore, filename);
                        // Sending 0% first lets listeners see the start before any WebClient
                        // progress event arrives.
                        SendDownloadState(0);
                        client.DownloadFileAsync(oFile, String.Format("{0}/{1}", pathToStore, filename));
                    }
                    else
                        client.DownloadFile(oFile, String.Format("{0}/{1}", pathToStore, filename));
                }
                #endregion
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
                errorMessage = excp.Message;
                Sucess = false;
            }
            return Sucess;
        }

        static string tmpFileName = string.Empty;
        /// <summary>
        /// Starts at -1 so the first percentage reported, usually 0, differs from it and is sent.
        /// </summary>
        private static int lastProgress = -1;
        private static void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SendDownloadState(e.ProgressPercentage);
        }

        private static void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            UpdaterEventArgs args = new UpdaterEventArgs();
            // This handler is the only place UPDATE_DOWNLOAD_COMPLETED is raised.
            if (e.Error != null || e.Cancelled)
            {
                args.updateEvent = UpdaterEvents.UPDATE_DOWNLOAD_FAILED;
                args.info = e.Error != null ? e.Error.Message : "Download cancelled";
            }
            else
            {
                args.updateEvent = UpdaterEvents.UPDATE_DOWNLOAD_COMPLETED;
                args.info = tmpFileName;
            }
            if (OnUpdaterEvent != null)
                OnUpdaterEvent(args);
        }

        /// <summary>
        /// update listeners who have registered on the interface about the download progress
        /// </summary>
        /// <param name="percentDone"></param>
        private static void SendDownloadState(int percentDone)
        {
            // Repeated percentages are dropped, so reports of 0, 0, 5 reach listeners as 0 and 5.
            // lastProgress carries over between downloads and is updated even when nobody listens.
            if (lastProgress != percentDone)
            {
                if (OnHttpDownloadStateChanged != null)
                {
                    // Values above 100 are capped only in the event; lastProgress stores the raw
                    // value.
                    if (percentDone > 100)
                    {
                        percentDone = 100;
                    }
                    HttpDownloadStateEventArgs args = new HttpDownloadStateEventArgs();
                    args.percentDone = percentDone;
                    OnHttpDownloadStateChanged(args);
                }
            }
            lastProgress = percentDone;
        }
        #endregion
    }
}
