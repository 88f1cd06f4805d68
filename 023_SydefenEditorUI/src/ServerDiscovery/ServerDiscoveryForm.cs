/*
 * Shows a dialog for choosing a Sydefen server from rows in a DevExpress TreeList, which are
 * filled from three sources: the saved download or upload list in the editor settings, a WCF UDP
 * discovery scan, and servers the user enters by hand. The constructor loads the saved rows and
 * credentials. The Scan button runs discovery on a BackgroundWorker, which stores the results in
 * _SIL and reports 100 percent so that the UI thread merges them into the tree. Rows are matched
 * by download address, so each server appears once. After the dialog the caller reads
 * GetSelectedServer and GetIncludeRtDb, and closing the form writes the rows and credentials back
 * to the settings file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.ServiceModel.Discovery;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraWaitForm;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.UserManagement;
using Sydefen.WcfService.ServiceContracts;
using Binding = System.ServiceModel.Channels.Binding;

namespace Sydefen.Editor.UI.ServerDiscovery
{
    public class ServerDiscoveryForm : XtraForm
    {
        #region Private Fields

        /// <summary>
        /// Chooses which saved list the form reads at construction and writes on closing: the
        /// download list when true, the upload list when false. The constructor sets it before the
        /// list is loaded.
        /// </summary>
        private bool _IsDownload;
        private bool _Autostart;
        private bool IncludeRtDb;
        private bool _Initialize;
        /// <summary>
        /// Holds the discovery result between threads: DiscoverSydefenServers assigns it on the
        /// worker thread before ReportProgress(100), and the ProgressChanged handler reads it on
        /// the UI thread. A later scan replaces it.
        /// </summary>
        private SydefenServerInfoList _SIL;

        #endregion // Private Fields

        #region Designer Fields

        private IContainer components = null;
        private TreeList treeList1;
        private TreeListColumn tlcSolution;
        private TreeListColumn tlcProject;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private TreeListColumn tlcComputer;
        private TreeListColumn tlcAddressDownload;
        private TreeListColumn tlcBindingTypeDownload;
        private SimpleButton btnScan;
        private TreeListColumn tlcAutostart;
        private BackgroundWorker backgroundWorker1;
        private ProgressPanel progressPanel1;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private TextEdit tbUserName;
        private TextEdit pbPassword;
        private TreeListColumn tlcAddressCommunication;
        private TreeListColumn tlcBindingTypeCommunication;
        private SimpleButton btnDeleteServer;
        private SimpleButton btnAdd;
        private RepositoryItemTextEdit repTextEditComputer;
        private RepositoryItemTextEdit repItemTextEditSolutionName;
        private RepositoryItemTextEdit reptTextEditProjectName;
        private RepositoryItemTextEdit repTextEditAddress;
        private RepositoryItemTextEdit repTextEditBindingUpload;
        private RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private CheckEdit chkIncludeRtDb;

        #endregion // Designer Fields

        #region Constructor

        public ServerDiscoveryForm(bool IsDownload = true)
        {
            _IsDownload = IsDownload;
            
            // Must run first, because the text boxes and the tree used below are created here and
            // are null until then.
            this.InitializeComponent();

            string sUser = EditorConfigSettingsManager.Singleton.GetServerAccountUser();
            // Both a missing and an empty stored user name fall back to the admin account name, so
            // the user box is never shown blank at start.
            if (string.IsNullOrEmpty(sUser))
                sUser = UserManagerDef.UM_USER_ADMIN;
            tbUserName.Text = sUser;
            pbPassword.Text = EditorConfigSettingsManager.Singleton.GetServerAccountPwd();

            // Runs after _IsDownload is set, so the matching saved list is loaded.
            this.GetServerListFromConfig();
        }

        /// <summary>
        /// Loads the saved server list chosen by _IsDownload and adds or updates one row per entry
        /// through the WindowDiscoveryData overload of SetServer. An exception, such as one from
        /// enumerating a null list, is only logged, and the tree keeps the rows added so far.
        /// </summary>
        private void GetServerListFromConfig()
        {
            List<WindowDiscoveryData> lServerInfo = null;
            try
            {
                if (_IsDownload)
                    lServerInfo = EditorConfigSettingsManager.Singleton.GetDownLoadServerList();
                else
                    lServerInfo = EditorConfigSettingsManager.Singleton.GetUpLoadServerList();
                // fill the listview
                foreach (WindowDiscoveryData wdd in lServerInfo)
                {
                    this.SetServer(wdd);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Merges a discovery result into the tree. Each server whose download address and download
        /// binding type match no row gets a new row with Autostart false. A server that matches has
        /// its row overwritten with the discovered values, and its Autostart is reset to false. An
        /// exception stops the merge for the rest of the list and is only logged.
        /// </summary>
        private void FillList(SydefenServerInfoList val)
        {
            try
            {
                // Set by IsNotInList only when a match is found, so the else branch always sees
                // the row that matched the current server.
                TreeListNode tln = null;

                foreach (SydefenServerInfo esi in val)
                {
                    if (IsNotInList(esi, ref tln))   // Is still completely not in the list?
                    {
                        // The value order must follow the column order set in InitializeComponent:
                        // computer, solution, project, download address, communication address,
                        // download binding, communication binding, autostart.
                        var n = treeList1.AppendNode( new object[]
                                                     {
                                                         esi.DiscoveryPacket.ComputerName,
                                                         esi.DiscoveryPacket.SolutionName,
                                                         esi.DiscoveryPacket.ProjectName,
                                                         esi.DiscoveryPacket.DownloadServerAddress,
                                                         esi.DiscoveryPacket.CommunicationServerAddress,
                                                         esi.DiscoveryPacket.DownloadBindingType,
                                                         esi.DiscoveryPacket.CommunicationBindingType,
                                                         false
                                                     }, -1);
                        this.treeList1.SetFocusedNode(n);
                    }
                    else if (tln != null)
                    {
                        // Else, we have an existing entry, but maybe the autostart flag must be changed?
                        tln.SetValue(this.tlcComputer.AbsoluteIndex, esi.DiscoveryPacket.ComputerName);
                        tln.SetValue(this.tlcSolution.AbsoluteIndex, esi.DiscoveryPacket.SolutionName);
                        tln.SetValue(tlcProject.AbsoluteIndex, esi.DiscoveryPacket.ProjectName);
                        tln.SetValue(tlcAddressCommunication, esi.DiscoveryPacket.CommunicationServerAddress);
                        tln.SetValue(tlcBindingTypeDownload, esi.DiscoveryPacket.DownloadBindingType);
                        tln.SetValue(tlcBindingTypeCommunication, esi.DiscoveryPacket.CommunicationBindingType);
                        tln.SetValue(tlcAddressDownload, esi.DiscoveryPacket.DownloadServerAddress);
                        tln.SetValue(tlcAutostart, false);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true when no row has both the same download address and the same download
        /// binding type as the server. On a match it hands the row back through tn, focuses it and
        /// stops at the first such row. A row whose address or binding cell holds null would make
        /// Equals throw here, and the caller's catch handles that.
        /// </summary>
        private bool IsNotInList(SydefenServerInfo esi, ref TreeListNode tn)
        {
            bool bRetval = true;
            // iterate over all nodes
            foreach (TreeListNode tln in treeList1.Nodes)
            {
                // Computer name und Port the same
                string strCompName = (string)tln.GetValue(tlcAddressDownload.AbsoluteIndex);
                string strBindTyp = (string)tln.GetValue(tlcBindingTypeDownload.AbsoluteIndex);
                if ((strCompName.Equals(esi.DiscoveryPacket.DownloadServerAddress)) && (strBindTyp.Equals(esi.DiscoveryPacket.DownloadBindingType)))
                {
                    tn = tln;
                    treeList1.SetFocusedNode(tln);
                    bRetval = false;
                    break;
                }
            }

            return bRetval;
        }

        #endregion // Constructor

        #region Private Methods

        /// <summary>
        /// Adds a row for a server unless a row with the same download address already exists, in
        /// which case that row is only focused and keeps its values. Unlike FillList, this match
        /// ignores the binding type. A server without a DiscoveryPacket is skipped.
        /// </summary>
        public void SetServer(SydefenServerInfo edm)
        {
            try
            {
                if (edm.DiscoveryPacket != null)
                {
                    TreeListNode tln = this.treeList1.FindNode(node => ((string)node.GetValue(tlcAddressDownload.AbsoluteIndex)).Equals(edm.DiscoveryPacket.DownloadServerAddress));
                    if (tln != null)
                    {
                        this.treeList1.SetFocusedNode(tln);
                        return;
                    }
                    var n = this.treeList1.AppendNode(new object[]
                                                    {
                                                        edm.DiscoveryPacket.ComputerName,
                                                        edm.DiscoveryPacket.SolutionName,
                                                        edm.DiscoveryPacket.ProjectName,
                                                        edm.DiscoveryPacket.DownloadServerAddress,
                                                        edm.DiscoveryPacket.CommunicationServerAddress,
                                                        edm.DiscoveryPacket.DownloadBindingType,
                                                        edm.DiscoveryPacket.CommunicationBindingType,
                                                        false
                                                    }, -1);
                    this.treeList1.SetFocusedNode(n);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Applies one saved settings entry. A row with the same download address is refreshed with
        /// the saved values, Autostart included, while its address cell is left as is. Otherwise a
        /// new row is appended, with no Autostart value given.
        /// </summary>
        private void SetServer(WindowDiscoveryData wdd)
        {
            try
            {
                TreeListNode tln = this.treeList1.FindNode(node => ((string)node.GetValue(tlcAddressDownload.AbsoluteIndex)).Equals(wdd.ServerAddress));
                if (tln != null)
                {
                    this.treeList1.SetFocusedNode(tln);
                    tln.SetValue(this.tlcComputer.AbsoluteIndex, wdd.ComputerName);
                    tln.SetValue(this.tlcSolution.AbsoluteIndex, wdd.SolutionName);
                    tln.SetValue(tlcProject.AbsoluteIndex, wdd.ProjectName);
                    tln.SetValue(tlcAddressCommunication, wdd.ServerAddressCommunication);
                    tln.SetValue(tlcBindingTypeDownload, wdd.BindingTypeDownload);
                    tln.SetValue(tlcBindingTypeCommunication, wdd.BindingTypeCommunication);
                    tln.SetValue(tlcAutostart, wdd.AutoStart);
                    return;
                }
                var n = this.treeList1.AppendNode( new object[]
                                                 {
                                                     wdd.ComputerName,
                                                     wdd.SolutionName,
                                                     wdd.ProjectName,
                                                     wdd.ServerAddress.Replace(@"Sydefen.Services", @"Sydefen.DownloadService"),
                                                     wdd.ServerAddressCommunication,
                                                     wdd.BindingTypeDownload,
                                                     wdd.BindingTypeCommunication
                                                 }, -1);
                this.treeList1.SetFocusedNode(n);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion // Private Methods

        #region Event Handler
        /// <summary>
        /// Shows the spinner and starts discovery on the worker thread, so the blocking Find call
        /// does not freeze the dialog. The panel is hidden again in the ProgressChanged handler.
        /// Calling RunWorkerAsync while a scan is still running throws, and that exception is
        /// logged and shown to the user.
        /// </summary>
        private void btnScan_Click(object sender, EventArgs e)
        {
            try
            {
                this.progressPanel1.Show(); // ... and start progress spinning!!
                backgroundWorker1.RunWorkerAsync(2000); // Start background job
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.ToString());
            }
        }

        #endregion // Event Handler

        #region Helper Methods

        /// <summary>
        /// Each found endpoint gives exactly one entry, even one without a "SydefenDiscoveryData"
        /// extension. Such an entry keeps whatever DiscoveryPacket a new SydefenServerInfo starts
        /// with. If several matching extensions exist, the last one wins.
        /// </summary>
        private SydefenServerInfoList CollectServerInfo(Collection<EndpointDiscoveryMetadata> col)
        {
            SydefenServerInfoList esil = new SydefenServerInfoList();

            // Iterate all found Enpoints
            foreach (EndpointDiscoveryMetadata ep in col)
            {
                SydefenServerInfo esi = new SydefenServerInfo();

                // Iterate all extension elements of the current endpoint
                if (ep.Extensions.Count > 0)
                {
                    foreach (XElement xe in ep.Extensions)
                    {
                        // The string converts to an XName with no namespace, so only an element
                        // named SydefenDiscoveryData without a namespace matches.
                        if (xe.Name == @"SydefenDiscoveryData")
                        {
                            esi.DiscoveryPacket = GetDiscoveryPacket(xe);

                        }
                    }
                }
                esil.Add(esi);
            }
            return esil;
        }

        /// <summary>
        /// Deserializes the packet from the element's text content, the concatenated text of its
        /// descendants, so the packet must be embedded as serialized XML text inside the extension
        /// element.
        /// </summary>
        private DiscoveryDataPacket GetDiscoveryPacket(XElement ext)
        {
            DiscoveryDataPacket data = XMLRWTools.DeserializeFromString<DiscoveryDataPacket>(typeof(DiscoveryDataPacket), ext.Value);
            return data;
        }

        /// <summary>
        /// Turns the text content of an extension element into a WCF Binding through XMLRWTools.
        /// </summary>
        private Binding GetBindingPacket(XElement ext)
        {
            Binding data = XMLRWTools.StringToBinding(ext.Value);
            return data;
        }

        #endregion // Helper Methods

        #region Properties

        /// <value><c>true</c> if this instance is autostart; otherwise, <c>false</c>.</value>
        public bool IsAutostart
        {
            get { return _Autostart; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the first selected row, not the focused one. With no selection it returns a
        /// SydefenServerInfo with no packet or credentials set, so callers must check
        /// DiscoveryPacket. Calling it also resets IsAutostart to false.
        /// </summary>
        public SydefenServerInfo GetSelectedServer()
        {
            SydefenServerInfo ret = new SydefenServerInfo();

            if (treeList1.Selection != null && treeList1.Selection.Count > 0)
            {
                // Only the first selected node is read. When several rows are selected, the others
                // are ignored.
                TreeListNode node = treeList1.Selection[0];
                if (node != null)
                {
                    DiscoveryDataPacket ddp = new DiscoveryDataPacket();
                    ddp.ComputerName = (string)node.GetValue(tlcComputer);
                    ddp.ProjectName = (string)node.GetValue(tlcProject);
                    ddp.SolutionName = (string)node.GetValue(tlcSolution);
                    ddp.DownloadServerAddress = (string)node.GetValue(tlcAddressDownload);
                    ddp.CommunicationServerAddress = (string)node.GetValue(tlcAddressCommunication);
                    ddp.CommunicationBindingType = (string)node.GetValue(tlcBindingTypeCommunication);
                    ddp.DownloadBindingType = (string)node.GetValue(tlcBindingTypeDownload);

                    _Autostart = false;
                    ret.DiscoveryPacket = ddp;
                    // The credentials come from the text boxes as they are at call time, not from
                    // the values saved in the settings.
                    ret.UserPackage = UMUtils.ToUserPackage(this.tbUserName.Text, this.pbPassword.Text);
                    ret.Data1 = UMUtils.ToDataPackage(tbUserName.Text);
                    ret.Data2 = UMUtils.ToDataExPackage(pbPassword.Text);
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the flag that chkIncludeRtDb_CheckedChanged keeps in step with the check box. It
        /// stays false until the box is changed.
        /// </summary>
        public bool GetIncludeRtDb()
        {
            return IncludeRtDb;
        }
        #endregion

        #region Events

        private void repositoryItemRadioGroup1_EditValueChanged(object sender, EventArgs e)
        {
            // Commits the radio group's value to the tree node at once, instead of waiting until
            // the cell editor closes.
            treeList1.PostEditor();
        }

        #endregion

        #region Background Worker Method

        /// <summary>
        /// Runs on the worker thread. Touching controls here is not allowed, so the result goes
        /// through _SIL and ReportProgress, which raises ProgressChanged on the UI thread. An
        /// exception from discovery is caught and logged here, so it does not reach
        /// RunWorkerCompleted as e.Error, and ReportProgress(100) is then not reached.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;

                // Get the sleep period argument.
                int sleepPeriod = (int)e.Argument;

                // Assign the result of the computation
                // to the Result property of the DoWorkEventArgs
                // object. This is will be available to the 
                // RunWorkerCompleted eventhandler.
                e.Result = DiscoverSydefenServers(worker, sleepPeriod);
                // The 100 percent report is the signal the ProgressChanged handler waits for to
                // merge _SIL and hide the spinner, so it has to come after the assignment of _SIL.
                worker.ReportProgress(100);

                // If the operation was canceled by the user,
                // set the DoWorkEventArgs.Cancel property to true.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends one UDP discovery probe, waits for the answers and turns the endpoints found into
        /// a SydefenServerInfoList in _SIL. The returned value is stored in e.Result by the caller.
        /// </summary>
        private int DiscoverSydefenServers(BackgroundWorker bw, int sleepPeriod)
        {
            int retVal = 0;

            // Find blocks until the discovery search ends. That is why it runs inside the
            // BackgroundWorker rather than on the UI thread. Only endpoints advertising
            // ISydefenServerDownloadService are returned.
            DiscoveryClient discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
            var findCriteria = new FindCriteria(typeof(ISydefenServerDownloadService));
            FindResponse findResponse = discoveryClient.Find(findCriteria);

            _SIL = this.CollectServerInfo(findResponse.Endpoints);
            return retVal;

        }

        /// <summary>
        /// Only logs. An error is written to the trace when the work was not cancelled and the
        /// worker reported an exception; the tree is not changed here.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Check to see if an error occurred in the 
                // background process.

                if (e.Cancelled != true && e.Error != null)
                {
                    string s = string.Format("An error occurred: {0}", e.Error.Message);
                    SimpleTrace.Error(s);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Runs on the UI thread. Only the 100 percent report merges the scan result into the tree.
        /// The finally block hides the spinner for every report, whatever its percentage and
        /// whether or not the merge throws.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (e.ProgressPercentage == 100)
                {
                    if (_SIL != null)
                        FillList(_SIL);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                this.progressPanel1.Hide();
            }
        }
        #endregion Background Worker Method

        #region GUI
        private void btnAddServerInfo_Click(object sender, EventArgs e)
        {
            ServerInfoInputDialog inputDialog = new ServerInfoInputDialog();
            if (inputDialog.ShowDialog() == DialogResult.OK)
            {
                DiscoveryDataPacket ddp = new DiscoveryDataPacket
                {
                    CommunicationBindingType = "System.ServiceModel.NetTcpBinding",
                    ComputerName = string.Empty,
                    ProjectName = string.Empty,
                    CommunicationServerAddress = string.Empty,
                    DownloadBindingType = "System.ServiceModel.NetTcpBinding",
                    DownloadServerAddress = String.Format(@"net.tcp://{0}:{1}/Sydefen.DownloadService",
                        inputDialog.IP, inputDialog.Port.ToString())
                };

                this.SetServer(ddp);
                
            }
        }

        /// <summary>
        /// Adds a manually entered server. An existing row with the same download address is only
        /// focused: it is not tagged and its values are not changed.
        /// </summary>
        public void SetServer(DiscoveryDataPacket ddp)
        {
            try
            {
                if (ddp != null)
                {
                    TreeListNode tln = this.treeList1.FindNode(nd => ((string)nd.GetValue(this.tlcAddressDownload.AbsoluteIndex)).Equals(ddp.DownloadServerAddress));
                    if (tln != null)
                    {
                        this.treeList1.SetFocusedNode(tln);
                        return;
                    }

                    tln = this.treeList1.AppendNode(new object[]
                                                    {
                                                        ddp.ComputerName,
                                                        ddp.SolutionName,
                                                        ddp.ProjectName,
                                                        ddp.DownloadServerAddress,
                                                        ddp.CommunicationServerAddress,
                                                        ddp.DownloadBindingType,
                                                        ddp.CommunicationBindingType,
                                                        false
                                                    }, -1);
                    tln.Tag = "manually_set"; // Set a tag to indicate that endpoint is manually set and was not discovered.
                    this.treeList1.SetFocusedNode(tln);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion // GUI
        #region Initialization

        /// <summary>
        /// Runs on every close, whether through OK, Cancel or the window's close box, so edits to
        /// the list and the credentials are saved in each case. Cells are read by the positions 0
        /// to 6, which rely on the column order in InitializeComponent. Autostart is always written
        /// as false. Any failure is only logged and does not stop the form from closing.
        /// </summary>
        private void ServerDiscoveryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Write into configfile
                // Fill WindowDiscoverData
                List<WindowDiscoveryData> wdd = new List<WindowDiscoveryData>();
                foreach (TreeListNode tln in this.treeList1.Nodes)
                {
                    wdd.Add(new WindowDiscoveryData
                    {
                        ComputerName = tln.GetValue(0) == null ? (string)tln.GetValue(0) : (string)tln.GetValue(0),
                        SolutionName = tln.GetValue(1) == null ? (string)tln.GetValue(1) : (string)tln.GetValue(1),
                        ProjectName = tln.GetValue(2) == null ? (string)tln.GetValue(2) : (string)tln.GetValue(2),
                        ServerAddress = tln.GetValue(3) == null ? (string)tln.GetValue(3) : (string)tln.GetValue(3),
                        ServerAddressCommunication = tln.GetValue(4) == null ? (string)tln.GetValue(4) : (string)tln.GetValue(4),
                        BindingTypeDownload = tln.GetValue(5) == null ? (string)tln.GetValue(5) : (string)tln.GetValue(5),
                        BindingTypeCommunication = tln.GetValue(6) == null ? (string)tln.GetValue(6) : (string)tln.GetValue(6),
                        AutoStart = false
                    });
                }
                // Write into settingsfile
                if (_IsDownload)
                    EditorConfigSettingsManager.Singleton.SetDownloadServerList(wdd);
                else
                    EditorConfigSettingsManager.Singleton.SetUploadServerList(wdd);

                // A null Text is stored as the admin account name, but an empty string is stored
                // as empty.
                string _user = this.tbUserName.Text == null ? UserManagerDef.UM_USER_ADMIN : tbUserName.Text;
                EditorConfigSettingsManager.Singleton.SetServerAccountUser(_user);
                EditorConfigSettingsManager.Singleton.SetServerAccountPwd(this.pbPassword.Text);

                ((ISettingsManager)EditorConfigSettingsManager.Singleton).SaveConfigValuesToFile();

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion // Initialization

        /// <summary>
        /// Removes the focused row, which is not always the selected one read by GetSelectedServer.
        /// Because FillList and each SetServer overload focus the last row they touched, the button
        /// deletes that row unless the user has moved the focus.
        /// </summary>
        private void btnDeleteServer_Click(object sender, EventArgs e)
        {
            try
            {
                TreeListNode tln = this.treeList1.FocusedNode;
                if (tln != null)
                {
                    this.treeList1.DeleteNode(tln);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void chkIncludeRtDb_CheckedChanged(object sender, EventArgs e)
        {
            IncludeRtDb = chkIncludeRtDb.Checked;
        }

        #region Designer

        /// <summary>
        /// Disposes the container that holds the designer components before the base form releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. The order of treeList1.Columns fixes the
        /// AbsoluteIndex values 0 to 7 that the rest of the form depends on. WorkerReportsProgress
        /// must stay true, since ReportProgress throws InvalidOperationException otherwise. btnOK
        /// and btnCancel close the dialog through their DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerDiscoveryForm));
            this.repositoryItemRadioGroup1 = new RepositoryItemRadioGroup();
            this.treeList1 = new TreeList();
            this.tlcComputer = new TreeListColumn();
            this.repTextEditComputer = new RepositoryItemTextEdit();
            this.tlcSolution = new TreeListColumn();
            this.repItemTextEditSolutionName = new RepositoryItemTextEdit();
            this.tlcProject = new TreeListColumn();
            this.reptTextEditProjectName = new RepositoryItemTextEdit();
            this.tlcAddressDownload = new TreeListColumn();
            this.repTextEditAddress = new RepositoryItemTextEdit();
            this.tlcAddressCommunication = new TreeListColumn();
            this.tlcBindingTypeDownload = new TreeListColumn();
            this.repTextEditBindingUpload = new RepositoryItemTextEdit();
            this.tlcBindingTypeCommunication = new TreeListColumn();
            this.tlcAutostart = new TreeListColumn();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.btnScan = new SimpleButton();
            this.backgroundWorker1 = new BackgroundWorker();
            this.progressPanel1 = new ProgressPanel();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.tbUserName = new TextEdit();
            this.pbPassword = new TextEdit();
            this.btnDeleteServer = new SimpleButton();
            this.btnAdd = new SimpleButton();
            this.chkIncludeRtDb = new CheckEdit();
            ((ISupportInitialize)(this.repositoryItemRadioGroup1)).BeginInit();
            ((ISupportInitialize)(this.treeList1)).BeginInit();
            ((ISupportInitialize)(this.repTextEditComputer)).BeginInit();
            ((ISupportInitialize)(this.repItemTextEditSolutionName)).BeginInit();
            ((ISupportInitialize)(this.reptTextEditProjectName)).BeginInit();
            ((ISupportInitialize)(this.repTextEditAddress)).BeginInit();
            ((ISupportInitialize)(this.repTextEditBindingUpload)).BeginInit();
            ((ISupportInitialize)(this.tbUserName.Properties)).BeginInit();
            ((ISupportInitialize)(this.pbPassword.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkIncludeRtDb.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemRadioGroup1
            // 
            this.repositoryItemRadioGroup1.GlyphAlignment = HorzAlignment.Center;
            this.repositoryItemRadioGroup1.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem()});
            this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new TreeListColumn[] {
                this.tlcComputer,
                this.tlcSolution,
                this.tlcProject,
                this.tlcAddressDownload,
                this.tlcAddressCommunication,
                this.tlcBindingTypeDownload,
                this.tlcBindingTypeCommunication,
                this.tlcAutostart});
            this.treeList1.Cursor = Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repTextEditComputer,
                this.reptTextEditProjectName,
                this.repTextEditAddress,
                this.repTextEditBindingUpload,
                this.repItemTextEditSolutionName});
            // 
            // tlcComputer
            // 
            resources.ApplyResources(this.tlcComputer, "tlcComputer");
            this.tlcComputer.ColumnEdit = this.repTextEditComputer;
            this.tlcComputer.FieldName = "Computer";
            this.tlcComputer.Name = "tlcComputer";
            // 
            // repTextEditComputer
            // 
            this.repTextEditComputer.Name = "repTextEditComputer";
            // 
            // tlcSolution
            // 
            resources.ApplyResources(this.tlcSolution, "tlcSolution");
            this.tlcSolution.ColumnEdit = this.repItemTextEditSolutionName;
            this.tlcSolution.FieldName = "Server";
            this.tlcSolution.Name = "tlcSolution";
            // 
            // repItemTextEditSolutionName
            // 
            this.repItemTextEditSolutionName.Name = "repItemTextEditSolutionName";
            // 
            // tlcProject
            // 
            resources.ApplyResources(this.tlcProject, "tlcProject");
            this.tlcProject.ColumnEdit = this.reptTextEditProjectName;
            this.tlcProject.FieldName = "Info";
            this.tlcProject.Name = "tlcProject";
            // 
            // reptTextEditProjectName
            // 
            this.reptTextEditProjectName.Name = "reptTextEditProjectName";
            // 
            // tlcAddressDownload
            // 
            resources.ApplyResources(this.tlcAddressDownload, "tlcAddressDownload");
            this.tlcAddressDownload.ColumnEdit = this.repTextEditAddress;
            this.tlcAddressDownload.FieldName = "AddressDownload";
            this.tlcAddressDownload.Name = "tlcAddressDownload";
            // 
            // repTextEditAddress
            // 
            this.repTextEditAddress.Name = "repTextEditAddress";
            this.repTextEditAddress.ReadOnly = true;
            // 
            // tlcAddressCommunication
            // 
            resources.ApplyResources(this.tlcAddressCommunication, "tlcAddressCommunication");
            this.tlcAddressCommunication.FieldName = "AddressCommunication";
            this.tlcAddressCommunication.Name = "tlcAddressCommunication";
            // 
            // tlcBindingTypeDownload
            // 
            resources.ApplyResources(this.tlcBindingTypeDownload, "tlcBindingTypeDownload");
            this.tlcBindingTypeDownload.ColumnEdit = this.repTextEditBindingUpload;
            this.tlcBindingTypeDownload.FieldName = "BindingDownload";
            this.tlcBindingTypeDownload.Name = "tlcBindingTypeDownload";
            // 
            // repTextEditBindingUpload
            // 
            this.repTextEditBindingUpload.Name = "repTextEditBindingUpload";
            this.repTextEditBindingUpload.ReadOnly = true;
            // 
            // tlcBindingTypeCommunication
            // 
            resources.ApplyResources(this.tlcBindingTypeCommunication, "tlcBindingTypeCommunication");
            this.tlcBindingTypeCommunication.FieldName = "BindingCommunication";
            this.tlcBindingTypeCommunication.Name = "tlcBindingTypeCommunication";
            // 
            // tlcAutostart
            // 
            resources.ApplyResources(this.tlcAutostart, "tlcAutostart");
            this.tlcAutostart.ColumnEdit = this.repositoryItemRadioGroup1;
            this.tlcAutostart.FieldName = "Autostart";
            this.tlcAutostart.ImageOptions.Alignment = ((StringAlignment)(resources.GetObject("tlcAutostart.ImageOptions.Alignment")));
            this.tlcAutostart.Name = "tlcAutostart";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnScan
            // 
            resources.ApplyResources(this.btnScan, "btnScan");
            this.btnScan.Name = "btnScan";
            this.btnScan.Click += new EventHandler(this.btnScan_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // progressPanel1
            // 
            resources.ApplyResources(this.progressPanel1, "progressPanel1");
            this.progressPanel1.Appearance.BackColor = Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = ((Font)(resources.GetObject("resource.Font")));
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = ((Font)(resources.GetObject("resource.Font1")));
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.Name = "progressPanel1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // tbUserName
            // 
            resources.ApplyResources(this.tbUserName, "tbUserName");
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Properties.AutoHeight = ((bool)(resources.GetObject("tbUserName.Properties.AutoHeight")));
            this.tbUserName.Properties.Mask.EditMask = resources.GetString("tbUserName.Properties.Mask.EditMask");
            this.tbUserName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbUserName.Properties.Mask.IgnoreMaskBlank")));
            this.tbUserName.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbUserName.Properties.Mask.SaveLiteral")));
            this.tbUserName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbUserName.Properties.Mask.ShowPlaceHolders")));
            this.tbUserName.Properties.NullValuePrompt = resources.GetString("tbUserName.Properties.NullValuePrompt");
            // 
            // pbPassword
            // 
            resources.ApplyResources(this.pbPassword, "pbPassword");
            this.pbPassword.Name = "pbPassword";
            this.pbPassword.Properties.AutoHeight = ((bool)(resources.GetObject("pbPassword.Properties.AutoHeight")));
            this.pbPassword.Properties.Mask.EditMask = resources.GetString("pbPassword.Properties.Mask.EditMask");
            this.pbPassword.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("pbPassword.Properties.Mask.IgnoreMaskBlank")));
            this.pbPassword.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("pbPassword.Properties.Mask.SaveLiteral")));
            this.pbPassword.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("pbPassword.Properties.Mask.ShowPlaceHolders")));
            this.pbPassword.Properties.NullValuePrompt = resources.GetString("pbPassword.Properties.NullValuePrompt");
            this.pbPassword.Properties.PasswordChar = '*';
            // 
            // btnDeleteServer
            // 
            resources.ApplyResources(this.btnDeleteServer, "btnDeleteServer");
            this.btnDeleteServer.Name = "btnDeleteServer";
            this.btnDeleteServer.Click += new EventHandler(this.btnDeleteServer_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAddServerInfo_Click);
            // 
            // chkIncludeRtDb
            // 
            resources.ApplyResources(this.chkIncludeRtDb, "chkIncludeRtDb");
            this.chkIncludeRtDb.Name = "chkIncludeRtDb";
            this.chkIncludeRtDb.Properties.Caption = resources.GetString("chkIncludeRtDb.Properties.Caption");
            this.chkIncludeRtDb.CheckedChanged += new EventHandler(this.chkIncludeRtDb_CheckedChanged);
            // 
            // ServerDiscoveryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkIncludeRtDb);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDeleteServer);
            this.Controls.Add(this.pbPassword);
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.progressPanel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.treeList1);
            this.IconOptions.Icon = ((Icon)(resources.GetObject("ServerDiscoveryForm.IconOptions.Icon")));
            this.Name = "ServerDiscoveryForm";
            this.FormClosing += new FormClosingEventHandler(this.ServerDiscoveryForm_FormClosing);
            ((ISupportInitialize)(this.repositoryItemRadioGroup1)).EndInit();
            ((ISupportInitialize)(this.treeList1)).EndInit();
            ((ISupportInitialize)(this.repTextEditComputer)).EndInit();
            ((ISupportInitialize)(this.repItemTextEditSolutionName)).EndInit();
            ((ISupportInitialize)(this.reptTextEditProjectName)).EndInit();
            ((ISupportInitialize)(this.repTextEditAddress)).EndInit();
            ((ISupportInitialize)(this.repTextEditBindingUpload)).EndInit();
            ((ISupportInitialize)(this.tbUserName.Properties)).EndInit();
            ((ISupportInitialize)(this.pbPassword.Properties)).EndInit();
            ((ISupportInitialize)(this.chkIncludeRtDb.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Designer
    }

}
