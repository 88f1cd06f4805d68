/*
 * Runs an update dialog that checks a version file on a first server and then on a fallback
 * server, downloads the installer package named in that file, shows the changelog and launches
 * msiexec on the downloaded package. The check and changelog handlers run on the UI thread. The
 * download runs in a BackgroundWorker and makes every UI change through Invoke. Events raised by
 * Updater are marshalled the same way. The field _InstallFile links the steps: a successful check
 * or a DownloadComplete event sets it, and both download and install do nothing while it is empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net;

using Sydefen.Definitions;
using Sydefen.Utils.Update;
using Sydefen.Utils;
using Sydefen.Definitions.Paths;
using Sydefen.UI.ChangeSetForm;

namespace Sydefen.UI.UpdateForm
{
    public partial class Update : DevExpress.XtraEditors.XtraForm
    {

        #region private members

        public  string _CurrentVersion
        {
            get{
                System.Reflection.Assembly assemblyInfo = System.Reflection.Assembly.GetExecutingAssembly();
                return (assemblyInfo.GetName().Version.ToString()); 
            }
        }
        public  string ServerVersion
        {
            get;
            set;            
        }
        
        /// <summary>
        /// Bare file name of the installer package, with no directory. Download combines it with a
        /// server folder and install combines it with the setup download folder.
        /// </summary>
        string _InstallFile = "";
        /// <summary>
        /// Holds the latest percentage in a field so that updateProgress can still read it after
        /// re-posting itself to the UI thread.
        /// </summary>
        int currentProgress;
        /// <summary>
        /// Worker for the current download. A new one is created on each click and it is disposed
        /// and nulled when it completes.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// These three hold the button states saved when the changelog is requested, so the
        /// changelog paths and the ErrorOccured and ChangeSet events can put the buttons back as
        /// they were. All start true, so a restore before any save enables every button.
        /// </summary>
        bool _LastBtnCheckForUpdate = true;
        bool _LastBtnDownloadState = true;
        bool _LastBtnInstallState = true;

        # endregion
        #region constructors

        public Update()
        {
            // Must run first, because the labels and buttons used below are created by
            // InitializeComponent.
            InitializeComponent();

            
            lbLocalVersion.Text = _CurrentVersion;


            // Lets check, download and changelog activity in Updater drive this form. The handlers
            // test InvokeRequired because they may be called from a thread other than the UI
            // thread.
            Updater.OnUpdaterEvent += new UpdaterEventDelegate(Updater_OnUpdaterEvent);
            Updater.OnHttpDownloadStateChanged += new Updater.HttpDownloadStateDelegate(Updater_OnHttpDownloadStateChanged);
        }

        #endregion
        #region button management

        private void Updater_OnHttpDownloadStateChanged(Updater.HttpDownloadStateEventArgs args)
        {
            try
            {
                // Values outside 0..100 are dropped, so for example -1 or 101 leave the bar
                // unchanged.
                if (args.percentDone >=0 && args.percentDone <= 100)
                {
                    this.currentProgress = args.percentDone;
                    updateProgress();
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged here; the stack trace is not.
                SimpleTrace.Error(ex.Message);
            }

        }

        private void updateProgress()
        {

            try
            {
                // When called from another thread, the method posts itself asynchronously to the
                // UI thread and returns. The posted call reads currentProgress when it runs, so
                // quick bursts of events may show only the newest value.
                if (this.progressBarControl1.InvokeRequired)
                {
                    this.progressBarControl1.BeginInvoke(new MethodInvoker(updateProgress));
                    return;
                }
                // The bar takes the integer percentage directly as its edit value.
                this.progressBarControl1.EditValue = currentProgress;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Error updateProgress: " + ex.ToString());
            }
        }

        /// <summary>
        /// Maps each Updater event to a set of button, icon and label states. Each case has a
        /// branch marshalled through Invoke for calls off the UI thread and a matching direct
        /// branch. After the switch, the local version label is refreshed whichever case ran.
        /// </summary>
        void Updater_OnUpdaterEvent(UpdaterEventArgs args)
        {

            switch (args.updateEvent)
            {
                // An update was found: download and changelog are enabled, check and install are
                // disabled, the flag icon is shown and the server version from the event is
                // displayed.
                case UpdaterEvents.UpdateAvailable :
                    if (this.InvokeRequired)
                    {
                       // Invoke is synchronous, so the raising thread waits until the UI thread
                       // has applied these changes.
                       Invoke(new MethodInvoker(delegate() { btnShowChangeSet.Enabled = true ; 
                              btnCheckForUpdates.Enabled = false ; 
                              btnDownloadUpdate.Enabled = true ; 
                              btnInstall.Enabled = false ;
                              this.peUpdateAvailableSymbol.Image = Properties.Resources.Flag_48;
                              this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                              this.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                              this.lbServerVersionText.Text = args.serverVersion;
                              this.lblMessage.Visible = false;

                       }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true; 
                        btnCheckForUpdates.Enabled = false ;
                        btnDownloadUpdate.Enabled = true ;
                        btnInstall.Enabled = false;

                        System.Drawing.Bitmap bmp = Sydefen.UI.Properties.Resources.Flag_48;
                        this.peUpdateAvailableSymbol.Image = bmp;
                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                        this.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = args.serverVersion;
                        this.lblMessage.Visible = false;
                    }
                    break;

                // No update is needed: check, download and changelog are enabled, install is
                // disabled and the OK icon is shown.
                case UpdaterEvents.UpdateNotAvailable :
                    if (this.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(delegate() { btnShowChangeSet.Enabled = true ; 
                                                            btnCheckForUpdates.Enabled = true ;
                                                            btnDownloadUpdate.Enabled = true ;
                                                            btnInstall.Enabled = false;
                                                            this.peUpdateAvailableSymbol.Image = Properties.Resources.Ok_48; 
                                                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                                                            this.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                                                            this.lbServerVersionText.Text = args.serverVersion;
                                                            this.lblMessage.Visible = false;
                       }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = true;
                        btnDownloadUpdate.Enabled = true;
                        btnInstall.Enabled = false;

                        this.peUpdateAvailableSymbol.Image = Properties.Resources.Ok_48;
                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                        this.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = args.serverVersion;
                        this.lblMessage.Visible = false;

                    }

                    break;

                case UpdaterEvents.DownloadComplete:
                    // The event's info is stored as the installer file name before the states
                    // change, so btnInstall_Click can combine it with the setup download folder.
                    _InstallFile = args.info;
                    // The button belongs to this form, so its InvokeRequired answer is the same as
                    // the form's.
                    if (this.btnInstall.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(delegate()
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = false;
                            btnDownloadUpdate.Enabled = false;
                            btnInstall.Enabled = true;

                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                            this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                            this.lblMessage.Visible = false;
                        }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = false;
                        btnDownloadUpdate.Enabled = false;
                        btnInstall.Enabled = true;

                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                        this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                        this.lblMessage.Visible = false;

                        btnInstall.Enabled = true;
                    }
                    break;

                // Download stays enabled so the user can retry; check and install are disabled.
                case UpdaterEvents.DownloadFailed:
                    if (this.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(delegate()
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = false;
                            btnDownloadUpdate.Enabled = true;
                            btnInstall.Enabled = false;

                            this.lblMessage.Visible = false;

                            this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;
                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;
                        }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = false;
                        btnDownloadUpdate.Enabled = true;
                        btnInstall.Enabled = false;

                        this.lblMessage.Visible = false;

                        this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;
                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;

                    }
                    break;
                // Puts back the button states saved by btnShowChangeSet_Click rather than fixed
                // states, then shows the download-failed warning for any Updater error.
                case UpdaterEvents.ErrorOccured:
                    
                    if (this.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(delegate()
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = _LastBtnCheckForUpdate;
                            btnDownloadUpdate.Enabled = _LastBtnDownloadState;
                            btnInstall.Enabled = _LastBtnInstallState;
                            this.lblMessage.Visible = false;

                            btnShowChangeSet.Enabled = true;

                        }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = _LastBtnCheckForUpdate;
                        btnDownloadUpdate.Enabled = _LastBtnDownloadState;
                        btnInstall.Enabled = _LastBtnInstallState;
                        this.lblMessage.Visible = false;

                        btnShowChangeSet.Enabled = true;

                    }
                    // This call runs outside the Invoke, on whatever thread raised the event.
                    MsgBoxes.Warning(Sydefen.Resources.UserMessages.DOWNLOAD_FAILED);

                    break;

                // Restores the saved button states and opens the changelog file whose path arrives
                // in args.info.
                case UpdaterEvents.ChangeSet:

                    if (this.InvokeRequired)
                    {
                        Invoke(new MethodInvoker(delegate()
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = _LastBtnCheckForUpdate;
                            btnDownloadUpdate.Enabled = _LastBtnDownloadState;
                            btnInstall.Enabled = _LastBtnInstallState;
                            this.lblMessage.Visible = false;

                            // ShowChangeSet shows a modal dialog, so this Invoke keeps the raising
                            // thread waiting until the viewer closes.
                            ShowChangeSet(args.info);

                        }));
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = _LastBtnCheckForUpdate;
                        btnDownloadUpdate.Enabled = _LastBtnDownloadState;
                        btnInstall.Enabled = _LastBtnInstallState;
                        this.lblMessage.Visible = false;

                        ShowChangeSet(args.info);

                    }
                    break;

            }

            if (lbLocalVersion.InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate()
                {
                    // Gives the same value as _CurrentVersion, read again from the assembly.
                    lbLocalVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                }));
            }
            else
            {
                lbLocalVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Opens the viewer modally only when the file exists. A missing path does nothing, and any
        /// exception from the viewer is logged, not rethrown.
        /// </summary>
        private void ShowChangeSet(string filePath)
        {

            try
            {
                if (File.Exists(filePath))
                {
                    ChangeSetViewerForm form = new ChangeSetViewerForm(filePath);
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Moves the download off the UI thread so the form stays responsive during the transfer.
        /// </summary>
        private void btnDownloadUpdate_Click(object sender, EventArgs e)
        {
            bw = new BackgroundWorker();
            bw.DoWork+=new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Detaches both handlers and disposes the worker so the next click starts with a fresh
        /// one. RunWorkerCompleted is raised on the UI thread because RunWorkerAsync was called
        /// from there.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.Dispose();
                bw = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, which is why DoDownload makes every UI change through
        /// Invoke.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            DoDownload();

        }

        /// <summary>
        /// Tries the first server and then the fallback server, and sets the buttons by the result.
        /// A successful download enables install; failure on both servers re-enables download for a
        /// retry.
        /// </summary>
        private void DoDownload()
        {
            try
            {
                // Without a file name from an earlier check or event, nothing is downloaded and
                // the UI is left as it was.
                if (string.IsNullOrEmpty(_InstallFile))
                    return;

                // Invoke is synchronous, so the buttons are locked before the download starts.
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_STARTED;
                    this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_STARTED;
                    btnShowChangeSet.Enabled = false;
                    btnCheckForUpdates.Enabled = false;
                    btnDownloadUpdate.Enabled = false;
                    btnInstall.Enabled = false;
                    this.lblMessage.Visible = true;

                }));

                // DownloadUpdate fills in the failure text here; this method does not display it.
                string error = string.Empty;

                if (!string.IsNullOrEmpty(_InstallFile))
                {

                    // The URL is the server folder followed directly by the file name, so the
                    // folder string must end with a slash.
                    bool downloaded = DownloadUpdate("http://primary-update.example/download/online-update3/", _InstallFile, ref error);

                    if (!downloaded) 
                    {
                        // The fallback server is tried only after the first one fails, and its
                        // failure text replaces the first attempt's.
                        downloaded = DownloadUpdate("http://secondary-update.example/online-update3/", _InstallFile, ref error);
                        if (!downloaded)
                        {
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                btnShowChangeSet.Enabled = true;
                                btnCheckForUpdates.Enabled = false;
                                btnDownloadUpdate.Enabled = true;
                                btnInstall.Enabled = false;
                                this.lblMessage.Visible = false;

                                this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;
                                this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_FAILED;
                            }));
                        }
                        else
                        {
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                btnShowChangeSet.Enabled = true;
                                btnCheckForUpdates.Enabled = false;
                                btnDownloadUpdate.Enabled = false;
                                btnInstall.Enabled = true;

                                this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                                this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                                this.lblMessage.Visible = false;

                            }));
                        }
                    }
                    else
                    {
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = false;
                            btnDownloadUpdate.Enabled = false;
                            btnInstall.Enabled = true;

                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                            this.Text = Sydefen.Resources.UserMessages.DOWNLOAD_COMPLETED;
                            this.lblMessage.Visible = false;

                        }));
                    }



                } // if (!string.IsNullOrEmpty(_InstallFile))
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Error btnDownloadUpdate_Click: " + ex.ToString());
            }
        }

        /// <summary>
        /// Downloads folder plus fileName into the setup download folder synchronously. It returns
        /// false and sets error on any exception. It is called from the worker thread because the
        /// blocking DownloadFile would otherwise freeze the form.
        /// </summary>
        private bool DownloadUpdate(string url, string fileName,ref string error)
        {
            bool retVal = true;
            WebClient client = new WebClient();
            try
            {
                // Disables the whole form and shows the marquee bar while the transfer runs. The
                // finally block undoes this on success and on failure.
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.Enabled = false;
                    this.mPBar.Visible = true;
                    this.btnInstall.Visible = false;

                }));
                
                // For example, a folder "dir/" and a name "setup.msi" give "dir/setup.msi".
                System.Uri uri = new System.Uri(string.Format("{0}{1}", url, fileName));
                string localPath = Path.Combine(PathDef.SetupDownloadFolder,fileName);
                if (!Directory.Exists(PathDef.SetupDownloadFolder))
                {
                    Directory.CreateDirectory(PathDef.SetupDownloadFolder);
                }

                // An earlier copy has its attributes reset to Normal and is moved aside under a
                // timestamped name, so the download writes a new file at the same path.
                if (File.Exists(localPath)) 
                {
                    File.SetAttributes(localPath, FileAttributes.Normal);
                    Rename(localPath);
                }

                client.DownloadFile(uri, localPath);


            }
            catch (Exception ex)
            {
                // Uses the inner exception's message when there is one, otherwise the outer one.
                error = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                retVal = false;
            }
            finally
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.Enabled = true;
                    this.mPBar.Visible = false;
                    this.btnInstall.Visible = true;

                }));
                
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

            }

            return retVal;
        }

        /// <summary>
        /// Moves the file to name_yyyy-MM-dd_hh-mm-ss.ext in the same folder, so setup.msi becomes
        /// setup_ followed by the stamp and then .msi. Failures, such as a target name that already
        /// exists, are only logged at debug level.
        /// </summary>
        private void Rename(string fileName)
        {
            try
            {
                string fn = Path.GetFileNameWithoutExtension(fileName);
                string ext = Path.GetExtension(fileName);
                string dir = Path.GetDirectoryName(fileName);

                System.IO.File.Move(fileName, Path.Combine(dir, fn + "_" + DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss") + ext));
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// Runs on the UI thread. It shows a busy state, reads current_version.txt from the first
        /// server and, only if that fails, from the fallback server, then compares the local and
        /// server versions and sets the buttons.
        /// </summary>
        private void btnCheckForUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.CHECK_FOR_UPDATE;
                this.Text = Sydefen.Resources.UserMessages.CHECK_FOR_UPDATE;
                btnShowChangeSet.Enabled = false;
                btnCheckForUpdates.Enabled = false;
                btnDownloadUpdate.Enabled = false;
                btnInstall.Enabled = false;
                this.lblMessage.Visible = true;

                string version = string.Empty;
                string filename = string.Empty;

                // When the first server succeeds, control goes to the outer else branch; the
                // nested branch handles the fallback server.
                if (!GetCurrentVersionInfo("http://primary-update.example/download/online-update3/", "current_version.txt", ref version, ref filename))
                {
                    if (GetCurrentVersionInfo("http://secondary-update.example/online-update3/", "current_version.txt", ref version, ref filename))
                    {
                        Version currentVersion = new Version(_CurrentVersion);
                        Version serverVersion = new Version(version);

                        if (currentVersion.CompareTo(serverVersion) < 0)
                        {
                            //newer version available
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = false;
                            btnDownloadUpdate.Enabled = true;
                            btnInstall.Enabled = false;

                            this.peUpdateAvailableSymbol.Image = Properties.Resources.Flag_48;
                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                            this.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                            this.lbServerVersionText.Text = version;
                            this.lblMessage.Visible = false;

                            // Within this handler, only the update-available branches store the
                            // file name; the no-update branches keep any earlier value.
                            _InstallFile = filename;
                        }
                        else
                        {
                            btnShowChangeSet.Enabled = true;
                            btnCheckForUpdates.Enabled = true;
                            btnDownloadUpdate.Enabled = true;
                            btnInstall.Enabled = false;

                            this.peUpdateAvailableSymbol.Image = Properties.Resources.Ok_48;
                            this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                            this.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                            this.lbServerVersionText.Text = version;
                            this.lblMessage.Visible = false;

                        }
                    }
                    else
                    {
                        // Both servers failed: only check and changelog are enabled again, and no
                        // failure text is shown.
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = true;
                        btnDownloadUpdate.Enabled = false;
                        btnInstall.Enabled = false;
                        this.lblMessage.Visible = false;
                    }
                }
                else
                {
                    Version currentVersion = new Version(_CurrentVersion);
                    Version serverVersion = new Version(version);

                    if (currentVersion.CompareTo(serverVersion) < 0)
                    {
                        //newer version available
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = false;
                        btnDownloadUpdate.Enabled = true;
                        btnInstall.Enabled = false;

                        this.peUpdateAvailableSymbol.Image = Properties.Resources.Flag_48;
                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                        this.Text = Sydefen.Resources.UserMessages.UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = version;
                        this.lblMessage.Visible = false;

                        _InstallFile = filename;
                    }
                    else
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = true;
                        btnDownloadUpdate.Enabled = true;
                        btnInstall.Enabled = false;

                        this.peUpdateAvailableSymbol.Image = Properties.Resources.Ok_48;
                        this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                        this.Text = Sydefen.Resources.UserMessages.NO_UPDATE_AVAILABLE;
                        this.lbServerVersionText.Text = version;
                        this.lblMessage.Visible = false;

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Error btnCheckForUpdates_Click: " + ex.ToString());
            }
        }

        /// <summary>
        /// Downloads a small text file and takes the version and the installer name from it. Any
        /// exception, including a parse failure, makes it return false.
        /// </summary>
        private bool GetCurrentVersionInfo(string url, string versionInfoFile, ref string version, ref string filename)
        {
            bool retVal = true;
            byte[] data = new byte[0];
            WebClient client = new WebClient();
            try
            {
                System.Uri uri = new System.Uri(string.Format("{0}{1}", url, versionInfoFile));
               
                using (MemoryStream ms = new MemoryStream(client.DownloadData(uri)))
                {
                    data = ms.ToArray();
                }

                // Decodes the bytes with the Windows-1252 code page.
                Encoding encoding =Encoding.GetEncoding(1252);
                string str = encoding.GetString(data);

                // Splits on each newline character separately, so "\r\n" leaves empty entries
                // between lines. These match neither keyword and are skipped.
                string[] lines = str.Split(Environment.NewLine.ToCharArray());
                foreach (string s in lines)
                {
                    if (s.ToLower().Contains("version"))
                    {
                        version = s.Split(':')[1];
                    }
                    else if (s.ToLower().Contains("file"))
                    {
                        // Path.GetFileName keeps only the last segment, so the download URL and
                        // the local path are built from a bare name.
                        filename = Path.GetFileName(s.Split(':')[1]);
                    }
                }


            }
            catch 
            {
                retVal = false;
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

            }

            return retVal;
        }

        /// <summary>
        /// Needs a file name from a check or a download event. It launches the package from the
        /// setup download folder and closes the form at once, without waiting for msiexec.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                if (_InstallFile != "")
                {
                    Install(Path.Combine(PathDef.SetupDownloadFolder, _InstallFile), string.Empty);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Error btnInstall_Click: " + ex.ToString());
            }
        }

        public void Install(String file, String RequestedFeatures) 
        {
            // Quotes are stripped from the path so it stays one quoted argument. For example, file
            // D:\s\setup.msi with empty features gives " /i "D:\s\setup.msi"". RequestedFeatures
            // is appended as it is, so it needs its own leading space.
            String args = " /i \"" + (file ?? string.Empty).Replace("\"", string.Empty) + "\"" + RequestedFeatures;

            ProcessStartInfo psi = new ProcessStartInfo("msiexec", args);
            // With shell execute off, msiexec is started directly as a process rather than through
            // the shell.
            psi.UseShellExecute = false;
            System.Diagnostics.Process.Start(psi);
        }

        
		/// <summary>
		/// Runs on the UI thread. It saves the button states, locks every button, fetches
		/// changelog.txt into the temp folder from the first server or else the fallback, restores
		/// the saved states and opens the viewer.
		/// </summary>
		private void btnShowChangeSet_Click(object sender, EventArgs e)
		{
			try
			{
                // The snapshot must be taken before the buttons are disabled below, or every later
                // restore would disable them all.
                this._LastBtnCheckForUpdate = this.btnCheckForUpdates.Enabled;
                this._LastBtnDownloadState = this.btnDownloadUpdate.Enabled;
                this._LastBtnInstallState = this.btnInstall.Enabled;
                btnShowChangeSet.Enabled = false;
				btnCheckForUpdates.Enabled= false;
                btnDownloadUpdate.Enabled= false;
                btnInstall.Enabled= false;
                this.lbUpdateAvailableText.Text = Sydefen.Resources.UserMessages.GET_CHANGELOG;
                this.Text = Sydefen.Resources.UserMessages.GET_CHANGELOG;
                this.lblMessage.Visible = true;

                string filePath = string.Empty;
                bool done = GetChangesetFile("http://primary-update.example/download/online-update3/", "changelog.txt", ref filePath);
                if (done )
                {
                    btnShowChangeSet.Enabled = true;
                    btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                    btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                    btnInstall.Enabled = this._LastBtnInstallState;
                    this.lblMessage.Visible = false;
                    ShowChangeSet(filePath);
                }
                else
                {
                    done = GetChangesetFile("http://secondary-update.example/online-update3/", "changelog.txt", ref filePath);
                    if (done)
                    {
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                        btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                        btnInstall.Enabled = this._LastBtnInstallState;
                        this.lblMessage.Visible = false;
                        ShowChangeSet(filePath);
                    }
                    else
                    {
                        // Neither server delivered the file: the buttons are restored, and no
                        // viewer or message is shown.
                        btnShowChangeSet.Enabled = true;
                        btnCheckForUpdates.Enabled = this._LastBtnCheckForUpdate;
                        btnDownloadUpdate.Enabled = this._LastBtnDownloadState;
                        btnInstall.Enabled = this._LastBtnInstallState;
                        this.lblMessage.Visible = false;
                        btnShowChangeSet.Enabled = true;
                    }

                }


			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
        
        /// <summary>
        /// Saves the file in the temp folder under its own name, so each fetch writes to the same
        /// path. fileName is set before the download, so on failure it still holds that path while
        /// the method returns false.
        /// </summary>
        private bool GetChangesetFile(string url, string ChangeSetFileName, ref string fileName)
        {
            bool retVal = true;

            WebClient client = new WebClient();
            try
            {
                String URL = string.Format("{0}{1}", url, ChangeSetFileName);
                fileName = Path.Combine(Path.GetTempPath(),ChangeSetFileName);

                client.DownloadFile(URL, Path.Combine(fileName));
               
            }
            catch (Exception)
            {
                retVal = false;
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

            }
            return retVal;
        }

        /// <summary>
        /// Shows the busy label and asks Updater to fetch the changeset into the temp folder; this
        /// handler opens no viewer itself.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.lblMessage.Visible = true;
            Sydefen.Utils.Update.Updater.GetChangeSetFile(Path.GetTempPath());
        }
        # endregion

    } //partial class Update : DevExpress.XtraEditors.XtraForm {
} //namespace Sydefen.UI.UpdateForm {
