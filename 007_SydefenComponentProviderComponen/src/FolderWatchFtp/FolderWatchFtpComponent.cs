using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Utils.FTP;

namespace Sydefen.ComponentProvider.Components.FolderWatchFtp
{
    /// <summary>
    /// Watches the folders of its channels ("FoldersToWatch") and hands the files changed since the
    /// last sync on to an FTP server ("FtpConnection"). A sync runs at startup (SyncAtStartup), every
    /// UpdateInterval hours (CyclicUpdate) and on the SPUpdate trigger, in three stages per folder:
    /// copy, zip, upload. The stages are named by the data points only; this does the plainest thing
    /// each name implies: Copy takes the changed files into a staging folder (so a file still being
    /// written is not sent half), Zip packs a folder's staged files into one archive
    /// "&lt;channel&gt;_&lt;yyyyMMdd_HHmmss&gt;.zip", Upload sends the archive to the server's
    /// SubFolder/&lt;channel&gt;. A file counts as changed when its size or write time differs from
    /// the cache of the last sync (SPClearCache forgets it, so every file is sent again).
    /// </summary>
    public class FolderWatchFtpComponent : SydefenComponent
    {
        #region Property Declaration

        public FolderWatchFtpChannelList _Property_FoldersToWatch
        {
            get { return (FolderWatchFtpChannelList)GetValue("FoldersToWatch"); }
            set { SetValue("FoldersToWatch", value); }
        }

        public FolderWatchFtpConnection _Property_FtpConnection
        {
            get { return (FolderWatchFtpConnection)GetValue("FtpConnection"); }
            set { SetValue("FtpConnection", value); }
        }

        /// <summary>
        /// Hours between two cyclic syncs (1 to 168, a week).
        /// </summary>
        public UInt16 _Property_UpdateInterval
        {
            get { return (UInt16)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        public bool _Property_CyclicUpdate
        {
            get { return (bool)GetValue("CyclicUpdate"); }
            set { SetValue("CyclicUpdate", value); }
        }

        public bool _Property_SyncAtStartup
        {
            get { return (bool)GetValue("SyncAtStartup"); }
            set { SetValue("SyncAtStartup", value); }
        }

        public bool _Property_Active
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        #endregion

        #region Fields

        private SharedProperty _spOutDebug, _spOutInProgress, _spOutZipInProgress, _spOutZipProgress, _spOutZipProgressInfo;
        private SharedProperty _spOutCopyInProgress, _spOutCopyProgress, _spOutCopyProgressInfo;
        private SharedProperty _spOutUploadInProgress, _spOutUploadProgress, _spOutUploadProgressInfo;
        private SharedProperty _spOutProgress, _spOutProgressInfo, _spOutDone, _spOutError, _spInOutInterval, _spInOutCyclicUpdate;
        private SharedProperty _spOutNextSync, _spOutLastSyncDuration, _spOutLastSyncFileCount, _spOutLastSyncErrorPercentage;
        private SharedProperty _spOutLastSyncSuccessPercentage, _spOutLastSyncDataCount, _spOutCombinedFileCount, _spOutCombinedUploads;
        private SharedProperty _spOutCombinedDataCount, _spOutConnectionState, _spOutCurrentFile;

        /// <summary>
        /// Size and write time of every file as the last sync saw it, by full path.
        /// </summary>
        private readonly Dictionary<string, string> _syncedFiles = new Dictionary<string, string>();
        private readonly object _syncLock = new object();
        private Timer _cycleTimer;
        private DateTime _nextSync = DateTime.MaxValue;
        private volatile bool _cancel;
        private int _running;
        private bool _verbose;
        private long _combinedFileCount, _combinedUploads, _combinedDataCount;

        #endregion

        public FolderWatchFtpComponent()
        {
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("FoldersToWatch", typeof(FolderWatchFtpChannelList), InteraptionGrouping.None, new FolderWatchFtpChannelList());
            AddProperty("FtpConnection", typeof(FolderWatchFtpConnection), InteraptionGrouping.None, new FolderWatchFtpConnection());
            AddProperty("UpdateInterval", typeof(UInt16), InteraptionGrouping.None, (UInt16)24);
            AddProperty("CyclicUpdate", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("SyncAtStartup", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("DriverOnOff", typeof(bool), InteraptionGrouping.None, true);

            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "SPDebug", typeof(string));
            SharedProperties.AddSharedProperty(GetID, "DebugVerbose", null, new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            _spOutInProgress = SharedProperties.AddSharedProperty(GetID, "SPInProgress", typeof(bool));
            _spOutZipInProgress = SharedProperties.AddSharedProperty(GetID, "SPZipInProgress", typeof(bool));
            _spOutZipProgress = SharedProperties.AddSharedProperty(GetID, "ZipProgress", typeof(int));
            _spOutZipProgressInfo = SharedProperties.AddSharedProperty(GetID, "ZipProgressInfo", typeof(string));
            _spOutCopyInProgress = SharedProperties.AddSharedProperty(GetID, "SPCopyInProgress", typeof(bool));
            _spOutCopyProgress = SharedProperties.AddSharedProperty(GetID, "CopyProgress", typeof(int));
            _spOutCopyProgressInfo = SharedProperties.AddSharedProperty(GetID, "CopyProgressInfo", typeof(string));
            _spOutUploadInProgress = SharedProperties.AddSharedProperty(GetID, "SPUploadInProgress", typeof(bool));
            _spOutUploadProgress = SharedProperties.AddSharedProperty(GetID, "UploadProgress", typeof(int));
            _spOutUploadProgressInfo = SharedProperties.AddSharedProperty(GetID, "UploadProgressInfo", typeof(string));
            _spOutProgress = SharedProperties.AddSharedProperty(GetID, "SPProgress", typeof(int));
            _spOutProgressInfo = SharedProperties.AddSharedProperty(GetID, "ProgressInfo", typeof(string));
            _spOutDone = SharedProperties.AddSharedProperty(GetID, "SPDone", typeof(bool));
            _spOutError = SharedProperties.AddSharedProperty(GetID, "SPError", typeof(bool));
            SharedProperties.AddSharedProperty(GetID, "SPUpdate", null, new[] { typeof(object) }, SPHandler_Update);
            _spInOutInterval = SharedProperties.AddSharedProperty(GetID, "SPInterval", typeof(int), new[] { typeof(int) }, SPHandler_Interval);
            _spInOutCyclicUpdate = SharedProperties.AddSharedProperty(GetID, "SPCyclicUpdate", typeof(bool), new[] { typeof(bool) }, SPHandler_CyclicUpdate);
            SharedProperties.AddSharedProperty(GetID, "SPClearCache", null, new[] { typeof(object) }, SPHandler_ClearCache);
            SharedProperties.AddSharedProperty(GetID, "SPCancel", null, new[] { typeof(object) }, SPHandler_Cancel);
            _spOutNextSync = SharedProperties.AddSharedProperty(GetID, "SPNextSync", typeof(string));
            _spOutLastSyncDuration = SharedProperties.AddSharedProperty(GetID, "SPLastSyncDuration", typeof(int));
            _spOutLastSyncFileCount = SharedProperties.AddSharedProperty(GetID, "LastSyncFileCount", typeof(int));
            _spOutLastSyncErrorPercentage = SharedProperties.AddSharedProperty(GetID, "LastSyncErrorPercentage", typeof(double));
            _spOutLastSyncSuccessPercentage = SharedProperties.AddSharedProperty(GetID, "LastSyncSuccessPercentage", typeof(double));
            _spOutLastSyncDataCount = SharedProperties.AddSharedProperty(GetID, "LastSyncDataCount", typeof(long));
            _spOutCombinedFileCount = SharedProperties.AddSharedProperty(GetID, "CombinedFileCount", typeof(long));
            _spOutCombinedUploads = SharedProperties.AddSharedProperty(GetID, "CombinedUploads", typeof(long));
            _spOutCombinedDataCount = SharedProperties.AddSharedProperty(GetID, "CombinedDataCount", typeof(long));
            SharedProperties.AddSharedProperty(GetID, "CombinedReset", null, new[] { typeof(object) }, SPHandler_CombinedReset);
            _spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool));
            _spOutCurrentFile = SharedProperties.AddSharedProperty(GetID, "CurrentFile", typeof(string));
        }

        /// <summary>
        /// Each watched folder has its "&lt;name&gt;ChangedFiles" and "&lt;name&gt;CurrentFile"
        /// outputs (kept in step by the channel trimmer when the editor changes the list).
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (FolderWatchFtpChannel channel in _Property_FoldersToWatch.Values)
            {
                foreach (string spName in new[] { channel.Name + "ChangedFiles", channel.Name + "CurrentFile" })
                {
                    if (!SharedProperties.ExistSharedProperty(spName))
                    {
                        SharedProperties.AddSharedProperty(GetID, spName, typeof(string));
                    }
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            if (_Property_Active)
            {
                Start();
            }
        }

        public override void TurnOff()
        {
            Stop();
            base.TurnOff();
        }

        public override void Dispose()
        {
            Stop();
            base.Dispose();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _spInOutInterval?.SendValue((int)_Property_UpdateInterval);
            _spInOutCyclicUpdate?.SendValue(_Property_CyclicUpdate);
            _spOutInProgress?.SendValue(_running != 0);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (success)
            {
                return true;
            }
            try
            {
                success = true;
                switch (sInternalPropertyName)
                {
                    case "FoldersToWatch":
                        ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, (FolderWatchFtpChannelList)value, _Property_FoldersToWatch, CommunicationFacade);
                        break;
                    case "FtpConnection":
                        _Property_FtpConnection = (FolderWatchFtpConnection)((FolderWatchFtpConnection)value).Clone();
                        break;
                    case "UpdateInterval":
                        _Property_UpdateInterval = Convert.ToUInt16(value);
                        ScheduleNextSync();
                        break;
                    case "CyclicUpdate":
                        _Property_CyclicUpdate = Convert.ToBoolean(value);
                        ScheduleNextSync();
                        break;
                    case "SyncAtStartup":
                        _Property_SyncAtStartup = Convert.ToBoolean(value);
                        break;
                    case "DriverOnOff":
                        _Property_Active = Convert.ToBoolean(value);
                        if (_Property_Active) Start(); else Stop();
                        break;
                    default:
                        success = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                success = false;
            }
            return success;
        }

        #region Shared property handlers

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _verbose = value is DataPointBooleanValue dp ? dp.GetBoolean() : Convert.ToBoolean(value);
        }

        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_Property_Active)
            {
                SyncInBackground();
            }
        }

        private void SPHandler_Interval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            int hours = Convert.ToInt32(value);
            // The same range as the property's rule: 1 hour to a week.
            if (hours >= 1 && hours <= 168)
            {
                _Property_UpdateInterval = (UInt16)hours;
                ScheduleNextSync();
            }
            _spInOutInterval.SendValue((int)_Property_UpdateInterval);
        }

        private void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _Property_CyclicUpdate = Convert.ToBoolean(value);
            ScheduleNextSync();
            _spInOutCyclicUpdate.SendValue(_Property_CyclicUpdate);
        }

        private void SPHandler_ClearCache(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            lock (_syncedFiles)
            {
                _syncedFiles.Clear();
            }
            Debug("Cache cleared: every file is sent with the next sync.", false);
        }

        private void SPHandler_Cancel(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _cancel = true;
        }

        private void SPHandler_CombinedReset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _combinedFileCount = _combinedUploads = _combinedDataCount = 0;
            SendCombined();
        }

        #endregion

        #region Driver

        private void Start()
        {
            if (_cycleTimer == null)
            {
                // Checks once a minute whether the next cyclic sync is due.
                _cycleTimer = new Timer(CycleTimerCallback, null, 60000, 60000);
            }
            ScheduleNextSync();
            if (_Property_SyncAtStartup)
            {
                SyncInBackground();
            }
        }

        private void Stop()
        {
            _cancel = true;
            _cycleTimer?.Dispose();
            _cycleTimer = null;
        }

        private void ScheduleNextSync()
        {
            _nextSync = _Property_CyclicUpdate ? DateTime.Now.AddHours(_Property_UpdateInterval) : DateTime.MaxValue;
            _spOutNextSync?.SendValue(_Property_CyclicUpdate ? _nextSync.ToString("yyyy-MM-dd HH:mm") : string.Empty);
        }

        private void CycleTimerCallback(object state)
        {
            if (_Property_Active && DateTime.Now >= _nextSync)
            {
                ScheduleNextSync();
                SyncInBackground();
            }
        }

        private void SyncInBackground()
        {
            ThreadPool.QueueUserWorkItem(_ => Sync());
        }

        /// <summary>
        /// One sync of every watched folder; a second request while one runs is dropped.
        /// </summary>
        private void Sync()
        {
            if (Interlocked.CompareExchange(ref _running, 1, 0) != 0)
            {
                Debug("A sync is already running.", false);
                return;
            }
            _cancel = false;
            Stopwatch watch = Stopwatch.StartNew();
            int fileCount = 0, uploads = 0, failed = 0;
            long dataCount = 0;
            string staging = Path.Combine(Path.GetTempPath(), "FolderWatchFtp_" + AutoIncrementID + "_" + Guid.NewGuid().ToString("N"));
            try
            {
                _spOutDone.SendValue(false);
                _spOutError.SendValue(false);
                _spOutInProgress.SendValue(true);
                List<FolderWatchFtpChannel> channels = _Property_FoldersToWatch.Values.ToList();
                FtpClient client = CreateFtpClient();
                string error;
                bool connected = client.ConnectAndCheckConnection("", out error);
                _spOutConnectionState.SendValue(connected);
                if (!connected)
                {
                    throw new IOException("FTP connection failed: " + error);
                }
                for (int i = 0; i < channels.Count && !_cancel; i++)
                {
                    FolderWatchFtpChannel channel = channels[i];
                    _spOutProgress.SendValue(i * 100 / channels.Count);
                    _spOutProgressInfo.SendValue(channel.Name + " (" + (i + 1) + "/" + channels.Count + ")");
                    Dictionary<string, string> changed = FindChangedFiles(channel);
                    SendChannel(channel, "ChangedFiles", string.Join(";", changed.Keys.Select(Path.GetFileName)));
                    if (changed.Count == 0)
                    {
                        continue;
                    }
                    string channelStaging = Path.Combine(staging, channel.Name);
                    CopyStage(changed.Keys.ToList(), channelStaging);
                    string archive = ZipStage(channel, channelStaging, staging);
                    if (_cancel)
                    {
                        break;
                    }
                    long size = new FileInfo(archive).Length;
                    if (UploadStage(client, channel, archive))
                    {
                        uploads++;
                        fileCount += changed.Count;
                        dataCount += size;
                        lock (_syncedFiles)
                        {
                            foreach (KeyValuePair<string, string> file in changed)
                            {
                                _syncedFiles[file.Key] = file.Value;
                            }
                        }
                    }
                    else
                    {
                        failed += changed.Count;
                    }
                }
                client.Disconnect();
            }
            catch (Exception ex)
            {
                failed = Math.Max(failed, 1);
                _spOutError.SendValue(true);
                Debug("Sync failed: " + ex.Message, true);
            }
            finally
            {
                try
                {
                    if (Directory.Exists(staging)) Directory.Delete(staging, true);
                }
                catch (Exception ex)
                {
                    Debug("Staging folder not removed: " + ex.Message, false);
                }
                _combinedFileCount += fileCount;
                _combinedUploads += uploads;
                _combinedDataCount += dataCount;
                int total = fileCount + failed;
                _spOutLastSyncFileCount.SendValue(fileCount);
                _spOutLastSyncDataCount.SendValue(dataCount);
                _spOutLastSyncSuccessPercentage.SendValue(total == 0 ? 100.0 : fileCount * 100.0 / total);
                _spOutLastSyncErrorPercentage.SendValue(total == 0 ? 0.0 : failed * 100.0 / total);
                _spOutLastSyncDuration.SendValue((int)watch.Elapsed.TotalSeconds);
                SendCombined();
                _spOutProgress.SendValue(100);
                _spOutCurrentFile.SendValue(string.Empty);
                _spOutInProgress.SendValue(false);
                _spOutDone.SendValue(true);
                Interlocked.Exchange(ref _running, 0);
            }
        }

        /// <summary>
        /// The files of the channel's folder (not its subfolders) whose size or write time differs
        /// from the last sync, with their new size and time.
        /// </summary>
        private Dictionary<string, string> FindChangedFiles(FolderWatchFtpChannel channel)
        {
            Dictionary<string, string> changed = new Dictionary<string, string>();
            if (!Directory.Exists(channel.Folder))
            {
                Debug("Folder not found: " + channel.Folder, true);
                return changed;
            }
            foreach (string file in Directory.GetFiles(channel.Folder))
            {
                FileInfo info = new FileInfo(file);
                string stamp = info.Length + "|" + info.LastWriteTimeUtc.Ticks;
                string synced;
                lock (_syncedFiles)
                {
                    _syncedFiles.TryGetValue(file, out synced);
                }
                if (synced != stamp)
                {
                    changed[file] = stamp;
                }
            }
            return changed;
        }

        private void CopyStage(List<string> files, string target)
        {
            _spOutCopyInProgress.SendValue(true);
            Directory.CreateDirectory(target);
            for (int i = 0; i < files.Count && !_cancel; i++)
            {
                _spOutCopyProgressInfo.SendValue(Path.GetFileName(files[i]));
                File.Copy(files[i], Path.Combine(target, Path.GetFileName(files[i])), true);
                _spOutCopyProgress.SendValue((i + 1) * 100 / files.Count);
            }
            _spOutCopyInProgress.SendValue(false);
        }

        private string ZipStage(FolderWatchFtpChannel channel, string source, string staging)
        {
            _spOutZipInProgress.SendValue(true);
            _spOutZipProgress.SendValue(0);
            string archive = Path.Combine(staging, channel.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
            _spOutZipProgressInfo.SendValue(Path.GetFileName(archive));
            new FastZip().CreateZip(archive, source, false, null);
            _spOutZipProgress.SendValue(100);
            _spOutZipInProgress.SendValue(false);
            return archive;
        }

        private bool UploadStage(FtpClient client, FolderWatchFtpChannel channel, string archive)
        {
            _spOutUploadInProgress.SendValue(true);
            _spOutUploadProgress.SendValue(0);
            string name = Path.GetFileName(archive);
            _spOutUploadProgressInfo.SendValue(name);
            _spOutCurrentFile.SendValue(name);
            SendChannel(channel, "CurrentFile", name);
            string remotePath = (_Property_FtpConnection.SubFolder ?? string.Empty).TrimEnd('/') + "/" + channel.Name;
            bool connectionError;
            string error;
            bool ok = client.MakeDirectoryIfNotExists(remotePath, false, out connectionError, out error)
                && client.UploadFile(remotePath, archive, false, out connectionError, out error);
            if (!ok)
            {
                _spOutError.SendValue(true);
                Debug("Upload of " + name + " failed: " + error, true);
            }
            _spOutConnectionState.SendValue(!connectionError);
            _spOutUploadProgress.SendValue(100);
            _spOutUploadInProgress.SendValue(false);
            SendChannel(channel, "CurrentFile", string.Empty);
            Debug("Uploaded " + name + " to " + remotePath + ": " + ok, false, true);
            return ok;
        }

        /// <summary>
        /// SFTP before the encryption flags; without encryption plain FTP, else explicit or
        /// implicit FTPS (as the plotter's user-defined connection chooses).
        /// </summary>
        private FtpClient CreateFtpClient()
        {
            FolderWatchFtpConnection connection = _Property_FtpConnection;
            ClientType clientType;
            if (connection.UseSftp)
            {
                clientType = ClientType.Sftp;
            }
            else if (!connection.UseEncryption)
            {
                clientType = ClientType.Ftp;
            }
            else if (connection.EncryptionExplicit)
            {
                clientType = ClientType.FtpsExplicit;
            }
            else
            {
                clientType = ClientType.FtpsImplicit;
            }
            return new FtpClient(clientType, connection.Server, connection.Port, connection.UserName, connection.Password, connection.AcceptAnyCert);
        }

        private void SendChannel(FolderWatchFtpChannel channel, string suffix, string value)
        {
            SharedProperties.GetSharedPropertyByInternalName(channel.Name + suffix)?.SendValue(value);
        }

        private void SendCombined()
        {
            _spOutCombinedFileCount.SendValue(_combinedFileCount);
            _spOutCombinedUploads.SendValue(_combinedUploads);
            _spOutCombinedDataCount.SendValue(_combinedDataCount);
        }

        private void Debug(string message, bool traceLog, bool verboseOnly = false)
        {
            if (!verboseOnly || _verbose)
            {
                _spOutDebug?.SendValue(message);
                if (traceLog)
                {
                    SimpleTrace.Error("FolderWatchFtp: " + message);
                }
            }
        }

        #endregion
    }
}
