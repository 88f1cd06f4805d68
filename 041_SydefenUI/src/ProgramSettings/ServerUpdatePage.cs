/*
 * Provides a settings page that finds a newer setup package, downloads it and starts its
 * installation. Version news comes in two ways: Reload starts an asynchronous check whose results
 * arrive through Updater_OnUpdaterEvent, while the check button reads a version text file directly
 * from a primary host and falls back to a backup host. Each path sets which of the check,
 * download, install and changelog buttons are enabled, and they share _InstallFile,
 * versionAlreadyDownloaded and the saved button states. Downloads run on a BackgroundWorker and
 * pass UI changes back through Invoke. Install then hands the chosen package to msiexec.
 */
namespace Sydefen.UI.ProgramSettings {
using System.ComponentModel;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Settings;
using Sydefen.Resources;
using Sydefen.UI.ChangeSetForm;
using Sydefen.Utils;
using Sydefen.Utils.AssemblyTools;
using Sydefen.Utils.SetupTools;
using Sydefen.Utils.Update;
using Sydefen.Utils.FTP;

public partial class ServerUpdatePage : DevExpress.XtraEditors.XtraUserControl, IConfigurationSettingsPage {
    #region Attributes

    /// <summary>
    /// Last download percentage. The progress handlers write it on the thread that raises the
    /// event, and only after checking it lies in 0..100. updateProgress reads it on the UI thread.
    /// </summary>
    private int currentProgress;
    /// <summary>
    /// Name or path of the setup package that download and install act on. It is set by the
    /// NewVersionAvailable and DownloadCompleted events, by the check button and by
    /// ServerVersionNewerThanLocalVersion. Both DoDownload and btnInstall_Click do nothing while it
    /// is empty.
    /// </summary>
    private string _InstallFile = "";
    /// <summary>
    /// Table returned by GetPageChanges. Nothing in this class adds entries, so the page always
    /// reports no changed settings.
    /// </summary>
    private System.Collections.Hashtable dummy = new System.Collections.Hashtable();
    /// <summary>
    /// Version of the setup already in the download folder. The parameterless constructor gives
    /// 0.0, which the label code reads as "no download found". Reload and btnCheckForUpdates_Click
    /// refresh it.
    /// </summary>
    private System.Version versionAlreadyDownloaded = new System.Version();
    /// <summary>
    /// These three flags hold the check, download and install button states saved by
    /// btnShowChangelog_Click before it disables everything. That method, and the ConditionFailed
    /// and ChangeSetReceived events, restore them. They start as true, so a restore with no earlier
    /// save enables all three.
    /// </summary>
    private bool _LastBtnCheckForUpdate = true;
    private bool _LastBtnDownloadState = true;
    private bool _LastBtnInstallState = true;
    #endregion // Attributes

    #region Properties 

    /// <summary>
    /// Version string of the running assembly in dotted form. btnCheckForUpdates_Click parses it
    /// into a System.Version to compare with the server's version.
    /// </summary>
    public string _CurrentVersion {
        get {
            Assembly assebly = Assembly.GetExecutingAssembly();
            return assebly.GetName().Version.ToString();
        }
    }

    public string ServerVersion { get; set; }
    #endregion // Properties

    #region Construction and Initialisation

    /// <summary>
    /// Subscribes to the Updater's static events. Their handlers may run on a non-UI thread, which
    /// is why every handler below checks InvokeRequired before touching controls.
    /// </summary>
    public ServerUpdatePage() {
        this.InitializeComponent();
        Updater.OnUpdaterEvent += new UpdaterEventDelegate(Updater_OnUpdaterEvent);
        Updater.OnHttpDownloadStateChanged += new Updater.HttpDownloadStateDelegate(Updater_OnHttpDownloadStateChanged);
    }

    /// <summary>
    /// Drops percentages outside 0..100, so a report of -1 leaves the bar unchanged. Exceptions are
    /// logged, not thrown, so a UI failure does not reach the code raising the event.
    /// </summary>
    private void Updater_OnHttpDownloadStateChanged(Sydefen.Utils.Update.Updater.HttpDownloadStateEventArgs args) {
        try {
            if((args.percentDone >= 0) && (args.percentDone <= 100)) {
                this.currentProgress = args.percentDone;
                this.updateProgress();
            }
        } catch(Exception e) {
            SimpleTrace.Error(e.Message);
        }
    }

    /// <summary>
    /// Same filter and hand-off to updateProgress as the HTTP handler, but it logs the full
    /// exception text instead of only the message.
    /// </summary>
    private void ClientTools_OnDownloadStateChanged(FTPDownloadStateEventArgs args) {
        try {
            if((args.percentDone >= 0) && (args.percentDone <= 100)) {
                this.currentProgress = args.percentDone;
                this.updateProgress();
            }
        } catch(Exception e) {
            SimpleTrace.Error("Error ClientTools_OnDownloadStateChanged: " + e.ToString());
        }
    }

    /// <summary>
    /// Compares the server version with the setup already downloaded, not with the running
    /// assembly. For example, server 5.1 against downloaded 5.0 gives CompareTo 1 and returns true.
    /// Server 5.1 against downloaded 5.1 gives 0 and returns false.
    /// </summary>
    private bool ServerVersionNewerThanLocalVersion(System.Version serverVersion) {
        if(serverVersion.CompareTo(this.versionAlreadyDownloaded) > 0) {
            return true;
        } else {
            // When the server has nothing newer than the file on disk, the install target becomes
            // the full-setup file in the download folder, so Install can use it without a new
            // download.
            this._InstallFile = System.IO.Path.Combine(PathDef.SetupDownloadFolder, SetupDefinitions.SYDEFEN_FULLSETUP_FILENAME);
            return false;
        }
    }

    /// <summary>
    /// Turns each updater event into a set of button states, marshalling to the UI thread when
    /// needed. After the switch it always refreshes the local and downloaded version labels,
    /// including for event values that match no case.
    /// </summary>
    private void Updater_OnUpdaterEvent(UpdaterEventArgs args) {
        switch(args.updateEvent) {
            case UpdaterEvents.NewVersionAvailable: {
                    // Only this marshalled branch copies args.fileName into _InstallFile. It does
                    // so after the version comparison, so it replaces any path the comparison set.
                    if(this.btnDownloadUpdate.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = false;
                            this.btnDownloadUpdate.Enabled = true;
                            this.btnInstall.Enabled = false;
                            this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Flag_48;
                            this.lbUpdateAvailableText.Text = UserMessages.UPDATE_AVAILABLE;
                            // Enables download only when the server version is newer than the
                            // downloaded setup. Install takes the opposite state, so exactly one
                            // of the two ends up enabled.
                            this.btnDownloadUpdate.Enabled = ServerVersionNewerThanLocalVersion(System.Version.Parse(args.serverVersion));
                            this.btnInstall.Enabled = !this.btnDownloadUpdate.Enabled;
                            this.lbServerVersionText.Text = args.serverVersion;
                            this.lblMessage.Visible = false;
                            this._InstallFile = args.fileName;
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = false;
                        this.btnDownloadUpdate.Enabled = true;
                        this.btnInstall.Enabled = false;
                        this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Flag_48;
                        this.lbUpdateAvailableText.Text = UserMessages.UPDATE_AVAILABLE;
                        this.btnDownloadUpdate.Enabled = ServerVersionNewerThanLocalVersion(System.Version.Parse(args.serverVersion));
                        this.btnInstall.Enabled = !this.btnDownloadUpdate.Enabled;
                        this.lbServerVersionText.Text = args.serverVersion;
                        this.lblMessage.Visible = false;
                    }
                    break;
                }
            // No newer version: the check button is enabled again, download and install are off,
            // and the OK icon replaces the flag.
            case UpdaterEvents.NoUpdate: {
                    if(this.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = true;
                            this.btnDownloadUpdate.Enabled = false;
                            this.btnInstall.Enabled = false;
                            this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Ok_48;
                            this.lbUpdateAvailableText.Text = UserMessages.NO_UPDATE_AVAILABLE;
                            this.lbServerVersionText.Text = args.serverVersion;
                            this.lblMessage.Visible = false;
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = true;
                        this.btnDownloadUpdate.Enabled = false;
                        this.btnInstall.Enabled = false;
                        this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Ok_48;
                        this.lbUpdateAvailableText.Text = UserMessages.NO_UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = args.serverVersion;
                        this.lblMessage.Visible = false;
                    }
                    break;
                }
            // The downloaded file's path comes from args.info and is stored before marshalling, so
            // it is written on the raising thread.
            case UpdaterEvents.DownloadCompleted: {
                    this._InstallFile = args.info; 
                    if(this.btnInstall.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = false;
                            this.btnDownloadUpdate.Enabled = false;
                            this.btnInstall.Enabled = true;
                            this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_COMPLETED;
                            this.btnDownloadUpdate.Enabled = false;
                            this.lblMessage.Visible = false;
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = false;
                        this.btnDownloadUpdate.Enabled = false;
                        this.btnInstall.Enabled = true;
                        this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_COMPLETED;
                        this.btnDownloadUpdate.Enabled = false;
                        this.lblMessage.Visible = false;
                        this.btnInstall.Enabled = true;
                    }
                    break;
                }
            case UpdaterEvents.DownloadFailed: {
                    if(this.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = false;
                            this.btnDownloadUpdate.Enabled = true;
                            this.btnInstall.Enabled = false;
                            this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                            this.lblMessage.Visible = false;
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = false;
                        this.btnDownloadUpdate.Enabled = true;
                        this.btnInstall.Enabled = false;
                        this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                        this.lblMessage.Visible = false;
                    }
                    break;
                }
            // Restores the states saved by btnShowChangelog_Click instead of fixed values, then
            // shows the download-failed text.
            case UpdaterEvents.ConditionFailed: {
                    if(this.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                            this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                            this.btnInstall.Enabled = this._LastBtnInstallState;
                            this.lblMessage.Visible = false;
                            this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                        this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                        this.btnInstall.Enabled = this._LastBtnInstallState;
                        this.lblMessage.Visible = false;
                        this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                    }
                    break;
                }
            // Restores the saved button states, then opens the change set file named by args.info.
            // Control.Invoke waits for the delegate, so the raising thread blocks until the modal
            // viewer closes.
            case UpdaterEvents.ChangeSetReceived: {
                    if(this.InvokeRequired) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                            this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                            this.btnInstall.Enabled = this._LastBtnInstallState;
                            this.lblMessage.Visible = false;
                            this.ShowChangeSet(args.info);
                        }));
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                        this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                        this.btnInstall.Enabled = this._LastBtnInstallState;
                        this.lblMessage.Visible = false;
                        this.ShowChangeSet(args.info);
                    }
                    break;
                }
        }
        // local and already downloaded version
        if(this.lbLocalVersion.InvokeRequired) {
            this.Invoke(new MethodInvoker(delegate {
                this.lbLocalVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }));
        } else {
            this.lbLocalVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        if(lbPresentVersionText.InvokeRequired) {
            this.Invoke(new MethodInvoker(delegate {
                // new Version() and Version.Parse("0.0") both give major 0, minor 0 and undefined
                // build and revision, so they compare equal. That happens when no downloaded setup
                // was found.
                if(this.versionAlreadyDownloaded != System.Version.Parse("0.0")) {
                    lbPresentVersionText.Text = this.versionAlreadyDownloaded.ToString();
                } else {
                    lbPresentVersionText.Text = UserMessages.NODOWNLOADFOUND;
                }
            }));
        } else {
            if(this.versionAlreadyDownloaded != System.Version.Parse("0.0")) {
                lbPresentVersionText.Text = this.versionAlreadyDownloaded.ToString();
            } else {
                lbPresentVersionText.Text = UserMessages.NODOWNLOADFOUND;
            }
        }
    }

    /// <summary>
    /// BeginInvoke queues a call to this same method on the UI thread and returns at once, so the
    /// download thread never waits on the UI. currentProgress is read when the queued call runs, so
    /// the bar shows the latest value rather than the one at queue time.
    /// </summary>
    private void updateProgress() {
        try {
            if(this.progressBarControl1.InvokeRequired) {
                this.progressBarControl1.BeginInvoke(new MethodInvoker(this.updateProgress));
                return;
            }
            this.progressBarControl1.EditValue = currentProgress;
        } catch(Exception e) {
            SimpleTrace.Error("Error updateProgress: " + e.ToString());
        }
    }

    #endregion // Construction and Initialisation 

    #region Static

    /// <summary>
    /// Factory used to build the page: it creates a new instance and assigns the facade through the
    /// interface setter.
    /// </summary>
    public static IConfigurationSettingsPage Create(IUIFacade fac) {
        IConfigurationSettingsPage xuc = new ServerUpdatePage();
        xuc.UIFacade = fac;
        return xuc;
    }

    #endregion // Static

    #region IUIServiceUser

    /// <summary>
    /// Write-only property. Create is the only shown caller that sets it.
    /// </summary>
    public IUIFacade UIFacade {
        set { this._UIFacade = value; }
    }
    private IUIFacade _UIFacade;

    #endregion // IUIServiceUser

    #region ISettingsPage

    public Control GetControl() {
        return this;
    }

    /// <summary>
    /// The page title is the group box caption, which the designer applies from the resource file.
    /// </summary>
    public string GetTitle() {
        return groupControl1.Text;
    }

    public void SetPageValues(Hashtable htValues) {
    }

    public Hashtable GetPageChanges() {
        return dummy;
    }

    /// <summary>reload setting page and refresh items</summary>
    public void Reload() {
        // Results of this asynchronous check arrive later through Updater_OnUpdaterEvent. The next
        // line reads, synchronously, the version of the full-setup file already in the download
        // folder.
        Sydefen.Utils.Update.Updater.InitiateAsyncNewVersionCheck(AssemblyInfo.AssemblyVersion);
        this.versionAlreadyDownloaded = Sydefen.Utils.Update.Updater.GetLastestDownloadedSetupVersion(System.IO.Path.Combine(PathDef.SetupDownloadFolder, SetupDefinitions.SYDEFEN_FULLSETUP_FILENAME));
    }


    public event ApplyDelegate OnApply;

    #endregion // ISettingsPage

    #region Windows register 

    /// <summary>
    /// Worker for the current download. A new one is made per download click and released again in
    /// bw_RunWorkerCompleted.
    /// </summary>
    private System.ComponentModel.BackgroundWorker bw;

    #endregion

    #region Update Eisbär 

    /// <summary>
    /// Runs the download on a worker thread so the blocking WebClient call does not freeze the
    /// page. DoDownload applies every UI change through Invoke.
    /// </summary>
    private void btnDownloadUpdate_Click(object sender, EventArgs e) {
        bw = new System.ComponentModel.BackgroundWorker();
        bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
        bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        bw.RunWorkerAsync();
    }

    /// <summary>
    /// Unhooks both handlers and disposes the worker, so the next click starts from a fresh object.
    /// Errors from DoWork are not read here because DoDownload catches and logs its own.
    /// </summary>
    private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
        try {
            bw.DoWork -= new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.Dispose();
            bw = null;
        } catch(Exception ex) {
            SimpleTrace.Error(ex.Message);
        }
    }

    private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
        this.DoDownload();
    }


    /// <summary>
    /// Runs on the worker thread. It first disables all four buttons, then tries the primary host
    /// and, only if that fails, the backup host. If both fail the download button is enabled again;
    /// on either success the install button is enabled. Invoke blocks this thread until each UI
    /// change is applied.
    /// </summary>
    private void DoDownload() {
        try {
            this.Invoke(new MethodInvoker(delegate {
                this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_STARTED;
                this.Text = UserMessages.DOWNLOAD_STARTED;
                this.btnShowChangelog.Enabled = false;
                this.btnCheckForUpdates.Enabled = false;
                this.btnDownloadUpdate.Enabled = false;
                this.btnInstall.Enabled = false;
                this.lblMessage.Visible = false;
            }));
            // Holds the message of the last failed attempt. The backup attempt overwrites the
            // primary's message.
            string error = string.Empty;
            if(!string.IsNullOrEmpty(this._InstallFile)) {
                bool downloadSucceded = this.DownloadUpdate("http://www.update-main.example/download/online-update3/", this._InstallFile, ref error);
                if(!downloadSucceded) {
                    downloadSucceded = this.DownloadUpdate("http://update-backup.example/online-update3/", this._InstallFile, ref error);
                    if(!downloadSucceded) {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = false;
                            this.btnDownloadUpdate.Enabled = true;
                            this.btnInstall.Enabled = false;
                            this.lblMessage.Visible = false;
                            this.Text = UserMessages.DOWNLOAD_FAILED;
                            this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                        }));
                    } else {
                        this.Invoke(new MethodInvoker(delegate {
                            this.btnShowChangelog.Enabled = true;
                            this.btnCheckForUpdates.Enabled = false;
                            this.btnDownloadUpdate.Enabled = false;
                            this.btnInstall.Enabled = true;
                            this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_COMPLETED;
                            this.Text = UserMessages.DOWNLOAD_COMPLETED;
                            this.lblMessage.Visible = false;
                        }));
                    }
                } else {
                    this.Invoke(new MethodInvoker(delegate {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = false;
                        this.btnDownloadUpdate.Enabled = false;
                        this.btnInstall.Enabled = true;
                        this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_COMPLETED;
                        this.Text = UserMessages.DOWNLOAD_COMPLETED;
                        this.lblMessage.Visible = false;
                    }));
                }
            }
        } catch(Exception ex) {
            SimpleTrace.Error("Error btnDownloadUpdate_Click: " + ex.ToString());
        }
    }

    /// <summary>
    /// The URL is the base plus the file name joined with no separator, so the base must end in a
    /// slash. The file is saved under the same name in the download folder. The whole page is
    /// disabled and the marquee shown during the transfer. Failure returns false with the error
    /// set, preferring the inner exception's message when there is one.
    /// </summary>
    private bool DownloadUpdate(string url, string fileName, ref string error) {
        bool downloadSucceded = true;
        System.Net.WebClient client = new System.Net.WebClient();
        try {
            this.Invoke(new MethodInvoker(delegate {
                base.Enabled = false;
                this.marqueeProgressBarControl1.Visible = true;
                this.btnInstall.Visible = false;
            }));
            var uri = new Uri(string.Format("{0}{1}", url, fileName));
            var updatePath = System.IO.Path.Combine(PathDef.SetupDownloadFolder, fileName);
            client.DownloadFile(uri, updatePath);
        } catch(Exception e) {
            error = e.InnerException != null ? e.InnerException.Message : e.Message;
            downloadSucceded = false;
        } finally {
            // Runs on success and failure alike, so the page is always enabled again and the
            // marquee hidden after an attempt.
            this.Invoke(new MethodInvoker(() => {
                base.Enabled = true;
                this.marqueeProgressBarControl1.Visible = false;
                this.btnInstall.Visible = true;
            }));
            if(client != null) {
                client.Dispose();
                client = null;
            }
        }
        return downloadSucceded;
    }

    /// <summary>
    /// Runs synchronously on the UI thread. It saves the three button states, disables everything,
    /// then fetches the changelog from the primary host and falls back to the backup. Every branch
    /// restores the saved states, and only a successful fetch opens the viewer.
    /// </summary>
    private void btnShowChangelog_Click(object sender, EventArgs e) {
        try {
            this._LastBtnCheckForUpdate = this.btnCheckForUpdates.Enabled;
            this._LastBtnDownloadState = this.btnDownloadUpdate.Enabled;
            this._LastBtnInstallState = this.btnInstall.Enabled;
            this.btnShowChangelog.Enabled = false;
            this.btnCheckForUpdates.Enabled = false;
            this.btnDownloadUpdate.Enabled = false;
            this.btnInstall.Enabled = false;
            this.lblMessage.Visible = true;
            string fileName = string.Empty;
            bool downloadSucceded = this.GetChangesetFile("http://www.update-main.example/download/online-update3/", "changelog.txt", ref fileName);
            if(downloadSucceded) {
                this.btnShowChangelog.Enabled = true;
                this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                this.btnInstall.Enabled = this._LastBtnInstallState;
                this.lblMessage.Visible = false;
                this.ShowChangeSet(fileName);
            } else {
                downloadSucceded = this.GetChangesetFile("http://update-backup.example/online-update3/", "changelog.txt", ref fileName);
                if(downloadSucceded) {
                    this.btnShowChangelog.Enabled = true;
                    this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                    this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                    this.btnInstall.Enabled = this._LastBtnInstallState;
                    this.lblMessage.Visible = false;
                    this.ShowChangeSet(fileName);
                } else {
                    this.btnShowChangelog.Enabled = true;
                    this.btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                    this.btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                    this.btnInstall.Enabled = this._LastBtnInstallState;
                    this.lblMessage.Visible = false;
                    this.lbUpdateAvailableText.Text = UserMessages.DOWNLOAD_FAILED;
                }
            }
        } catch(Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    /// <summary>
    /// The changelog is saved in the user's temp folder under its remote name. fileName is set
    /// before the download starts, so the caller holds that path even when the method returns
    /// false. Path.Combine with one argument returns it unchanged.
    /// </summary>
    private bool GetChangesetFile(string url, string ChangeSetFileName, ref string fileName) {
        bool downloadSucceded = true;
        System.Net.WebClient client = new System.Net.WebClient();
        try {
            var uri = new Uri(string.Format("{0}{1}", url, ChangeSetFileName));
            fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), ChangeSetFileName);
            client.DownloadFile(uri, System.IO.Path.Combine(fileName));
        } catch(Exception) {
            downloadSucceded = false;
        } finally {
            if(client != null) {
                client.Dispose();
                client = null;
            }
        }
        return downloadSucceded;
    }

    /// <summary>
    /// A missing file is skipped without a message. An existing one opens in a modal viewer that
    /// blocks the caller until it is closed.
    /// </summary>
    private void ShowChangeSet(string filePath) {
        try {
            if(System.IO.File.Exists(filePath)) {
                ChangeSetViewerForm form = new ChangeSetViewerForm(filePath);
                form.ShowDialog();
            }
        } catch(Exception e) {
            SimpleTrace.Error(e.ToString());
        }
    }

    /// <summary>
    /// Reads the server's version file synchronously on the UI thread, trying the primary host and
    /// then the backup. It compares the server version with the running assembly. Parse errors from
    /// malformed version text are caught and logged below.
    /// </summary>
    private void btnCheckForUpdates_Click(object sender, EventArgs e) {
        try {
            this.lbUpdateAvailableText.Text = UserMessages.CHECK_FOR_UPDATE;
            this.Text = UserMessages.CHECK_FOR_UPDATE;
            this.btnShowChangelog.Enabled = false;
            this.btnCheckForUpdates.Enabled = false;
            this.btnDownloadUpdate.Enabled = false;
            this.btnInstall.Enabled = false;
            this.lblMessage.Visible = true;
            string version = string.Empty;
            string filename = string.Empty;
            bool downloadSucceded = this.GetCurrentVersionInfo("http://www.update-main.example/download/online-update3/", "current_version.txt", ref version, ref filename);
            if(!downloadSucceded) {
                downloadSucceded = this.GetCurrentVersionInfo("http://update-backup.example/online-update3/", "current_version.txt", ref version, ref filename);
                if(downloadSucceded) {
                    System.Version loc = new System.Version(this._CurrentVersion);
                    System.Version rem = new System.Version(version);
                    if(loc.CompareTo(rem) < 0) {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = false;
                        this.btnDownloadUpdate.Enabled = true;
                        this.btnInstall.Enabled = false;
                        this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Flag_48;
                        this.lbUpdateAvailableText.Text = UserMessages.UPDATE_AVAILABLE;
                        this.btnDownloadUpdate.Enabled = this.ServerVersionNewerThanLocalVersion(rem);
                        this.btnInstall.Enabled = !this.btnDownloadUpdate.Enabled;
                        this.lbServerVersionText.Text = version;
                        this.lblMessage.Visible = false;
                        // Set after the comparison, so the server's file name replaces the
                        // full-setup path that ServerVersionNewerThanLocalVersion may have set.
                        this._InstallFile = filename;
                    } else {
                        this.btnShowChangelog.Enabled = true;
                        this.btnCheckForUpdates.Enabled = true;
                        this.btnDownloadUpdate.Enabled = false;
                        this.btnInstall.Enabled = false;
                        this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Ok_48;
                        this.lbUpdateAvailableText.Text = UserMessages.NO_UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = version;
                        this.lblMessage.Visible = false;
                    }
                }
            } else {
                System.Version loc = new System.Version(this._CurrentVersion);
                System.Version rem = new System.Version(version);
                if(loc.CompareTo(rem) < 0) {
                    this.btnShowChangelog.Enabled = true;
                    this.btnCheckForUpdates.Enabled = false;
                    this.btnDownloadUpdate.Enabled = true;
                    this.btnInstall.Enabled = false;
                    this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Flag_48;
                    this.lbUpdateAvailableText.Text = UserMessages.UPDATE_AVAILABLE;
                    this.btnDownloadUpdate.Enabled = this.ServerVersionNewerThanLocalVersion(rem);
                    this.btnInstall.Enabled = !this.btnDownloadUpdate.Enabled;
                    this.lbServerVersionText.Text = version;
                    this.lblMessage.Visible = false;
                    this._InstallFile = filename;
                } else {
                    this.btnShowChangelog.Enabled = true;
                    this.btnCheckForUpdates.Enabled = true;
                    this.btnDownloadUpdate.Enabled = false;
                    this.btnInstall.Enabled = false;
                    this.peUpdateAvailableSymbol.Image = Sydefen.UI.Properties.Resources.Ok_48;
                    this.lbUpdateAvailableText.Text = UserMessages.NO_UPDATE_AVAILABLE;
                    this.lbServerVersionText.Text = version;
                    this.lblMessage.Visible = false;
                }
            }
            // Refreshed only after the comparison, so the comparison above used the value from the
            // previous Reload or check.
            this.versionAlreadyDownloaded = Sydefen.Utils.Update.Updater.GetLastestDownloadedSetupVersion(System.IO.Path.Combine(PathDef.SetupDownloadFolder, SetupDefinitions.SYDEFEN_FULLSETUP_FILENAME));
        } catch(Exception ex) {
            SimpleTrace.Error("Error btnCheckForUpdates_Click: " + ex.ToString());
        }
    }

    private bool GetCurrentVersionInfo(string url, string versionInfoFile, ref string version, ref string filename) {
        bool getVersioSucceded = true;
        byte[] dat = new byte[0];
        System.Net.WebClient client = new System.Net.WebClient();
        try {
            var uri = new Uri(string.Format("{0}{1}", url, versionInfoFile));
            using(System.IO.MemoryStream bw = new System.IO.MemoryStream(client.DownloadData(uri))) {
                dat = bw.ToArray();
            }
            System.Text.Encoding ascii = System.Text.Encoding.GetEncoding(1252);
            string result = ascii.GetString(dat);
            string[] sResult = result.Split(Environment.NewLine.ToCharArray());
            foreach(string s in sResult) {
                if(s.ToLower().Contains("version")) {
                    version = s.Split(new char[] { ':' })[1];
                } else if(s.ToLower().Contains("file")) {
                    filename = System.IO.Path.GetFileName(s.Split(new char[] { ':' })[1]);
                }
            }
        } catch {
            getVersioSucceded = false;
        } finally {
            if(client != null) {
                client.Dispose();
                client = null;
            }
        }
        return getVersioSucceded;
    }

    /// <summary>
    /// A name without "deploy" gets a fixed deploy-folder prefix. Path.Combine returns its second
    /// argument when that argument is absolute, so the prefixed path then wins over
    /// SetupDownloadFolder in the call to Install.
    /// </summary>
    private void btnInstall_Click(object sender, EventArgs e) {
        try {
            if(this._InstallFile != "") {
                if(!this._InstallFile.Contains("deploy")) {
                    this._InstallFile = "C:\\ProgramData\\Example Company\\EisBär 3.0\\deploy\\" + this._InstallFile;
                }
                string InstallPath = SetupTools.GetInstallDir();
                // The three feature flags and the install directory are passed to
                // BuildCommandLineArgs to build the argument string handed to Install.
                bool editor = SetupTools.IsFeatureInstalled(this._InstallFile, "SydefenEditor");
                bool client = SetupTools.IsFeatureInstalled(this._InstallFile, "SydefenClient");
                bool server = SetupTools.IsFeatureInstalled(this._InstallFile, "SydefenServer");
                string installArguments = SetupTools.BuildCommandLineArgs(editor, server, client, false, InstallPath);
                Install(System.IO.Path.Combine(PathDef.SetupDownloadFolder, this._InstallFile), installArguments);
            }
        } catch(Exception ex) {
            SimpleTrace.Error("Error btnInstall_Click: " + ex.ToString());
        }
    }

    /// <summary>
    /// Refuses any path containing a double quote, because the path is wrapped in quotes inside the
    /// msiexec argument string. The /i switch installs the package. The process starts without the
    /// shell and is not waited on; the argument string is written to the error trace before the
    /// start.
    /// </summary>
    public void Install(string file, string RequestedFeatures) {
        if(file != null && file.Contains("\"")) {
            return;
        }
        string FarbeHighlight = " /i \"" + file + "\"";
        SimpleTrace.Error("========= " + FarbeHighlight + " ======== ");
        ProcessStartInfo psi = new ProcessStartInfo("msiexec", FarbeHighlight);
        psi.UseShellExecute = false;
        Process.Start(psi);
    }

    #endregion

    #region unused interface methods

    public void SetChanges(Hashtable ht) {

    }

    #endregion
} // class
}
