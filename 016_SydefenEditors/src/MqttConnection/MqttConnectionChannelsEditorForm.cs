/*
 * Edits a keyed list of MQTT connection channels as flat rows in a DevExpress tree list. Setting
 * EditValue copies the entries, seeds _NextEntryID from the highest numeric key and fills the rows
 * through MqttConnectionChannelListToTreeList. Reading EditValue builds a fresh list from the rows
 * through TreeListToMqttConnectionChannelList. New and Delete change the rows and set _Modified,
 * which the Cancel handler checks, while Import and Export move the rows through XML with
 * XmlSerializer. Cell values are read by column AbsoluteIndex, so every object array passed to
 * AppendNode must follow the column order set in InitializeComponent.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Definitions.MqttCommon;
using System.Xml.Serialization;
using System.IO;

namespace Sydefen.Editors.MqttConnection
{
    public class MqttConnectionChannelsEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// ID for the next new row, and never lowered. The EditValue setter raises it to the
        /// highest key and then adds one, Import raises it past any imported ID, and New adds one
        /// after each use.
        /// </summary>
        int _NextEntryID = 0;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Holds the working data while the form is open: the EditValue setter writes the channels
        /// into it and the getter reads them back out of it.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// Names handed to EditorUtils.GenerateChannelName when New creates a row. The EditValue
        /// setter copies the incoming list into it, and the getter copies it into a new list again.
        /// </summary>
        StringList _UnallowedNames = new StringList();
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcServer;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Server;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_Port;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUser;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_User;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPassword;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Password;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseWebsocket;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Websocket;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseTls;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Tls;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAcceptAnyCertificate;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditAceptAnyCert;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcServerCertificate;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCertificate;
        private TreeListColumn tcEnable;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;

        /// <summary>
        /// Import looks up channels here by name so an imported channel can keep the SPID of the
        /// channel with that name.
        /// </summary>
        MqttConnectionChannelList _MqttConnectionChannelEntryList = new MqttConnectionChannelList();  // this is just the starting value, the actual value is set by the EditValue property


        /// <summary>
        /// Set by New and Delete; btnCancel_Click uses it to decide whether to ask before closing.
        /// </summary>
        bool _Modified = false;

        private System.ComponentModel.IContainer components = null;

        public MqttConnectionChannelsEditorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
        }

        /// <summary>
        /// The getter and setter do not share an object: what the caller passes in is copied into
        /// rows, and what it reads is rebuilt from the rows.
        /// </summary>
        public MqttConnectionChannelList EditValue
        {
            get
            {
                // A new list is built on every read, so changing the returned list does not change
                // the form.
                MqttConnectionChannelList slist = new MqttConnectionChannelList();
                TreeListToMqttConnectionChannelList(treeList1.Nodes, slist);
                slist.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    slist.UnallowedNames.AddRange(_UnallowedNames);
                }
                return slist;
            }
            set
            {
                // A null value is ignored and the current rows stay as they are.
                if (value != null)
                {
                    _MqttConnectionChannelEntryList.Clear();
                    // Every key must parse as an integer, or Convert.ToInt32 throws. For example,
                    // keys "2" and "5" leave _NextEntryID at 5 if it started lower, and the
                    // increment below makes it 6.
                    foreach (string k in value.Keys)
                    {
                        _MqttConnectionChannelEntryList.Add(k, value[k]);
                        int eintnr = Convert.ToInt32(k);
                        if (eintnr > _NextEntryID)
                        {
                            _NextEntryID = eintnr;
                        }
                    }

                    // Adds one after the scan so that new rows start one past the highest key, or
                    // one past the earlier value if that was higher.
                    _NextEntryID++;
                    MqttConnectionChannelListToTreeList(_MqttConnectionChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Appends a root row with a generated name and the next ID, then focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any cell still being edited, so the values copied from the focused row
                // below include it.
                treeList1.PostEditor();
                string name = EditorUtils.GenerateChannelName(treeList1,
                    tcName.AbsoluteIndex,
                    "",
                    InvisibleRes.MQTTCONNECTION_CHANNEL_NAME_BASE,
                    _UnallowedNames,
                    "000"
                );
                // Defaults, kept when there is no focused row to copy from.
                int port = 1883;
                bool use_tls = false;
                bool enable = true;
                bool use_sock = false;
                bool accept_any_cert = true;
                string user = "", pass = "";

                // Copies port, enable, user, password and the three flags from the focused row;
                // server and certificate start empty. With no focused row, node.GetValue throws
                // and the empty catch keeps the defaults. A null cell converts to 0 or false.
                try
                {
                    TreeListNode node = treeList1.FocusedNode;
                    port = Convert.ToUInt16(node.GetValue(tcPort.AbsoluteIndex));
                    enable = Convert.ToBoolean(node.GetValue(tcEnable.AbsoluteIndex));
                    user = Convert.ToString(node.GetValue(tcUser.AbsoluteIndex));
                    pass = Convert.ToString(node.GetValue(tcPassword.AbsoluteIndex));
                    use_tls = Convert.ToBoolean(node.GetValue(tcUseTls.AbsoluteIndex));
                    use_sock = Convert.ToBoolean(node.GetValue(tcUseWebsocket.AbsoluteIndex));
                    accept_any_cert = Convert.ToBoolean(node.GetValue(tcAcceptAnyCertificate.AbsoluteIndex));

                }
                catch
                {
                }

                bool inUse = false;
                // Values in column order: Name, Enable, Server, Port, User, Password, Websocket,
                // TLS, AcceptAnyCertificate, Certificate, InUse, SPID, ID. A null parent makes it
                // a root row.
                TreeListNode newNode = treeList1.AppendNode(new object[] { name, 
                        enable,
                        "", 
                        port, 
                        user, 
                        pass, 
                        use_sock,
                        use_tls,
                        accept_any_cert,
                        "",
                        inUse, 
                        new SharedPropertyID(),
                        _NextEntryID }, 
                    null);
                // Advanced only after the row exists, so the value just used is not handed out
                // again.
                _NextEntryID++;
                treeList1.FocusedNode = newNode;
                _Modified = true;
            }
            catch (System.Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The selected nodes are copied into a separate list first, so deleting does not
                // change the collection being walked. MultiSelect is on, so several rows can go at
                // once.
                if (treeList1.Selection.Count > 0)
                {
                    List<TreeListNode> nodesToDelete = new System.Collections.Generic.List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        nodesToDelete.Add(treeList1.Selection[i]);
                    }
                    foreach (TreeListNode node in nodesToDelete)
                    {
                        treeList1.DeleteNode(node);
                    }
                    _Modified = true;
                }
            }
            catch (System.Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Walks only the nodes passed in, with no recursion into children. Each row becomes one
        /// channel keyed by its ID as a string. A row whose values throw is logged and left out.
        /// </summary>
        public void TreeListToMqttConnectionChannelList(TreeListNodes nodes, MqttConnectionChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                MqttConnectionChannel chan = new MqttConnectionChannel();
                try
                {
                    string help1 = (string)(node.GetValue(tcName.AbsoluteIndex));
                    if (help1 != null)
                    {
                        chan.Name = help1;
                    }

                    // Direct casts throw if the cell holds another type, and the catch then leaves
                    // the whole row out.
                    chan.SPID = (SharedPropertyID) node.GetValue(tcSPID.AbsoluteIndex);

                    chan.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    chan.Name = Convert.ToString((node.GetValue(tcName.AbsoluteIndex)));
                    chan.Enable = Convert.ToBoolean(node.GetValue(tcEnable.AbsoluteIndex));
                    chan.Server = Convert.ToString(node.GetValue(tcServer.AbsoluteIndex));
                    // A value outside 0 to 65535 throws OverflowException here, and the row is
                    // left out through the catch.
                    chan.Port = Convert.ToUInt16(node.GetValue(tcPort.AbsoluteIndex));
                    chan.User = Convert.ToString(node.GetValue(tcUser.AbsoluteIndex));
                    chan.Password = Convert.ToString(node.GetValue(tcPassword.AbsoluteIndex));
                    chan.UseWebsocket = Convert.ToBoolean(node.GetValue(tcUseWebsocket.AbsoluteIndex));
                    chan.UseTls = Convert.ToBoolean(node.GetValue(tcUseTls.AbsoluteIndex));
                    chan.AcceptAnyCerificate = Convert.ToBoolean(node.GetValue(tcAcceptAnyCertificate.AbsoluteIndex));
                    chan.ServerCertificate = Convert.ToString(node.GetValue(tcServerCertificate.AbsoluteIndex));

                    // The key is the ID as text, the same form the EditValue setter parses back
                    // with Convert.ToInt32.
                    ssel.Add(chan.ID.ToString(), chan);
                }
                catch (System.Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces all rows with the given channels. Clearing first means that calling it again
        /// replaces the rows instead of adding to them.
        /// </summary>
        public void MqttConnectionChannelListToTreeList(MqttConnectionChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            ArrayList sortlist = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                MqttConnectionChannel chan = ssel[key];
                sortlist.Add(chan);
            }
            // Rows follow CompareStringsWithDigits applied to the channel objects, not the order
            // of the keys.
            IComparer cmpr = new CompareStringsWithDigits();
            sortlist.Sort(cmpr);

            for (int i = 0; i < sortlist.Count; i++)
            {
                MqttConnectionChannel chan = (MqttConnectionChannel)sortlist[i];
                // A parent of -1 adds the node at root level. The values follow the same column
                // order as in btnNew_ItemClick.
                TreeListNode newNode = treeList1.AppendNode(new object[] { chan.Name, 
                        chan.Enable,
                        chan.Server, 
                        chan.Port,
                        chan.User,
                        chan.Password,
                        chan.UseWebsocket,
                        chan.UseTls,
                        chan.AcceptAnyCerificate,
                        chan.ServerCertificate,
                        chan.GetInUse(), 
                        chan.SPID,
                        chan.ID }, 
                    -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// If rows were added or deleted, DataChanged.CheckYesNo asks first. A Yes answer closes
        /// with Cancel, and any other answer closes with OK, the same result as the Okay button.
        /// With no changes the form closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch (System.Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
        }

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int col = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Replaces all rows with channels read from a chosen XML file. The rows are filled once
        /// inside the try and again after SPIDs are reassigned.
        /// </summary>
        private void Import()
        {
            TextReader sr = null;

            OpenFileDialog ofd = new OpenFileDialog();
            MqttConnectionChannelList sslist = new MqttConnectionChannelList();

            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                bool success = false;
                try
                {
                    sr = new StreamReader(ofd.FileName);
                    XmlSerializer s = new XmlSerializer(sslist.GetType());
                    sslist = (MqttConnectionChannelList)s.Deserialize(sr);
                    success = true;
                    MqttConnectionChannelListToTreeList(sslist, treeList1);
                }
                catch (System.Exception exc)
                {
                    // A read or parse failure is only logged. success stays false, so the SPID
                    // pass and the second fill are skipped.
                    SimpleTrace.Error("MqttConnection Channel Editor - Error importing channels: " + exc.Message);
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }

                if (success)
                {
                    // The first channel in _MqttConnectionChannelEntryList with the same Name
                    // gives its SPID to the imported one; a channel with no match gets a new
                    // SharedPropertyID. The match uses the list passed through EditValue, not the
                    // current rows.
                    foreach (MqttConnectionChannel chansel in sslist.Values)
                    {
                        MqttConnectionChannel orgSsel = null;

                        foreach (MqttConnectionChannel orgSselTmp in _MqttConnectionChannelEntryList.Values)
                        {
                            if (chansel.Name == orgSselTmp.Name)
                            {
                                orgSsel = orgSselTmp;
                                break;
                            }
                        }

                        if (orgSsel != null)
                        {
                            chansel.SetSPID(orgSsel.GetSPID());
                        }
                        else
                        {
                            chansel.SetSPID(new SharedPropertyID());
                        }
                        // For example, with imported IDs 4 and 9 and _NextEntryID at 6, it ends at
                        // 10.
                        if (chansel.ID >= _NextEntryID)
                        {
                            _NextEntryID = chansel.ID + 1;
                        }

                    }

                    // A second fill is needed because the first one ran before SetSPID, so the
                    // SPID column would still hold the values from the file.
                    MqttConnectionChannelListToTreeList(sslist, treeList1);
                }
            }
        }

        /// <summary>
        /// Writes the current rows, rebuilt through TreeListToMqttConnectionChannelList, to the
        /// chosen file. Errors are shown and logged, and the writer is closed in finally on both
        /// paths.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                MqttConnectionChannelList slist = new MqttConnectionChannelList();
                TreeListToMqttConnectionChannelList(treeList1.Nodes, slist);

                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(sfd.FileName);
                    XmlSerializer s = new XmlSerializer(slist.GetType());
                    s.Serialize(tw, slist);
                }
                catch (System.Exception exc)
                {
                    MsgBoxes.Error(exc.ToString());
                    SimpleTrace.Error("MqttConnection Channel Editor: Error exporting channels/events." + exc.ToString());
                }
                finally
                {
                    if (tw != null)
                    {
                        tw.Close();
                    }
                }
            }
        }

        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
        }

        private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
        {
        }





        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The columns are added Name through ID, the order the AppendNode arrays depend on. The
        /// port spinner is limited to 1 to 65536. The help, import and export bar items are created
        /// with Visibility set to Never.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttConnectionChannelsEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcEnable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcServer = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Server = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_Port = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_User = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPassword = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Password = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcUseWebsocket = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Websocket = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcUseTls = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Tls = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAcceptAnyCertificate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditAceptAnyCert = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcServerCertificate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditCertificate = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Server)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_User)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Password)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Websocket)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Tls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAceptAnyCert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCertificate)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 17;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcEnable,
            this.tcServer,
            this.tcPort,
            this.tcUser,
            this.tcPassword,
            this.tcUseWebsocket,
            this.tcUseTls,
            this.tcAcceptAnyCertificate,
            this.tcServerCertificate,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEdit_Server,
            this.repositoryItemSpinEdit_Port,
            this.repositoryItemTextEdit_User,
            this.repositoryItemTextEdit_Password,
            this.repositoryItemCheckEdit_Websocket,
            this.repositoryItemCheckEdit_Tls,
            this.repositoryItemCheckEditAceptAnyCert,
            this.repositoryItemTextEditCertificate,
            this.repositoryItemCheckEdit1});
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ValidateOnEnterKey = true;
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcEnable
            // 
            resources.ApplyResources(this.tcEnable, "tcEnable");
            this.tcEnable.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcEnable.FieldName = "Enable";
            this.tcEnable.Name = "tcEnable";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // tcServer
            // 
            resources.ApplyResources(this.tcServer, "tcServer");
            this.tcServer.ColumnEdit = this.repositoryItemTextEdit_Server;
            this.tcServer.FieldName = "Broker address";
            this.tcServer.Name = "tcServer";
            // 
            // repositoryItemTextEdit_Server
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Server, "repositoryItemTextEdit_Server");
            this.repositoryItemTextEdit_Server.Name = "repositoryItemTextEdit_Server";
            // 
            // tcPort
            // 
            resources.ApplyResources(this.tcPort, "tcPort");
            this.tcPort.ColumnEdit = this.repositoryItemSpinEdit_Port;
            this.tcPort.FieldName = "Broker port";
            this.tcPort.Name = "tcPort";
            // 
            // repositoryItemSpinEdit_Port
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Port, "repositoryItemSpinEdit_Port");
            this.repositoryItemSpinEdit_Port.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_Port.Buttons"))))});
            this.repositoryItemSpinEdit_Port.MaxValue = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Port.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Port.Name = "repositoryItemSpinEdit_Port";
            // 
            // tcUser
            // 
            resources.ApplyResources(this.tcUser, "tcUser");
            this.tcUser.ColumnEdit = this.repositoryItemTextEdit_User;
            this.tcUser.FieldName = "User";
            this.tcUser.Name = "tcUser";
            // 
            // repositoryItemTextEdit_User
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_User, "repositoryItemTextEdit_User");
            this.repositoryItemTextEdit_User.Name = "repositoryItemTextEdit_User";
            // 
            // tcPassword
            // 
            resources.ApplyResources(this.tcPassword, "tcPassword");
            this.tcPassword.ColumnEdit = this.repositoryItemTextEdit_Password;
            this.tcPassword.FieldName = "Password";
            this.tcPassword.Name = "tcPassword";
            // 
            // repositoryItemTextEdit_Password
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Password, "repositoryItemTextEdit_Password");
            this.repositoryItemTextEdit_Password.Name = "repositoryItemTextEdit_Password";
            this.repositoryItemTextEdit_Password.PasswordChar = '*';
            // 
            // tcUseWebsocket
            // 
            resources.ApplyResources(this.tcUseWebsocket, "tcUseWebsocket");
            this.tcUseWebsocket.ColumnEdit = this.repositoryItemCheckEdit_Websocket;
            this.tcUseWebsocket.FieldName = "Use Websocket";
            this.tcUseWebsocket.Name = "tcUseWebsocket";
            // 
            // repositoryItemCheckEdit_Websocket
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Websocket, "repositoryItemCheckEdit_Websocket");
            this.repositoryItemCheckEdit_Websocket.Name = "repositoryItemCheckEdit_Websocket";
            // 
            // tcUseTls
            // 
            resources.ApplyResources(this.tcUseTls, "tcUseTls");
            this.tcUseTls.ColumnEdit = this.repositoryItemCheckEdit_Tls;
            this.tcUseTls.FieldName = "Use TLS Encryption";
            this.tcUseTls.Name = "tcUseTls";
            // 
            // repositoryItemCheckEdit_Tls
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Tls, "repositoryItemCheckEdit_Tls");
            this.repositoryItemCheckEdit_Tls.Name = "repositoryItemCheckEdit_Tls";
            // 
            // tcAcceptAnyCertificate
            // 
            resources.ApplyResources(this.tcAcceptAnyCertificate, "tcAcceptAnyCertificate");
            this.tcAcceptAnyCertificate.ColumnEdit = this.repositoryItemCheckEditAceptAnyCert;
            this.tcAcceptAnyCertificate.FieldName = "Accept any certificate";
            this.tcAcceptAnyCertificate.Name = "tcAcceptAnyCertificate";
            // 
            // repositoryItemCheckEditAceptAnyCert
            // 
            resources.ApplyResources(this.repositoryItemCheckEditAceptAnyCert, "repositoryItemCheckEditAceptAnyCert");
            this.repositoryItemCheckEditAceptAnyCert.Name = "repositoryItemCheckEditAceptAnyCert";
            // 
            // tcServerCertificate
            // 
            resources.ApplyResources(this.tcServerCertificate, "tcServerCertificate");
            this.tcServerCertificate.ColumnEdit = this.repositoryItemTextEditCertificate;
            this.tcServerCertificate.FieldName = "Broker Zertifikat";
            this.tcServerCertificate.Name = "tcServerCertificate";
            // 
            // repositoryItemTextEditCertificate
            // 
            resources.ApplyResources(this.repositoryItemTextEditCertificate, "repositoryItemTextEditCertificate");
            this.repositoryItemTextEditCertificate.Name = "repositoryItemTextEditCertificate";
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn2";
            this.tcInUse.Name = "tcInUse";
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "SPID";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(this.tlcID, "tlcID");
            this.tlcID.FieldName = "ID";
            this.tlcID.Name = "tlcID";
            this.tlcID.OptionsColumn.AllowMove = false;
            this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "MqttConnectionChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Server)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Port)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_User)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Password)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Websocket)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Tls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAceptAnyCert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCertificate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
