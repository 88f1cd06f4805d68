/*
 * Edits a push-notification recipient list in a DevExpress dialog, showing each recipient as a
 * flat row of name, service key, devices and numeric ID. The caller sets EditValue, which clones
 * the service configuration, adapts the toolbar to the service type, seeds the next free ID and
 * fills the tree through UsersToTreeList. Reading EditValue rebuilds a new list from the rows
 * through TreeListToUsersList. Toolbar handlers add and remove rows, load or save the list with
 * XmlSerializer, or replace the rows with receivers fetched from a portal. _NextEntryID and
 * _Modified are shared between these handlers, and the cancel button reads _Modified.
 */
using System;
using System.IO;
using System.Data;
using System.Xml.Serialization;

using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

using Sydefen.Utils;
using Sydefen.UI;
using Sydefen.Editor.WpfControls;

namespace Sydefen.Editors.PushNotificationSender
{
    public class RecipientsForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// ID handed to the next row created with the add button; the EditValue setter and the file
        /// import raise it above every loaded ID.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Set by the add and delete buttons and read by the cancel button to decide whether to ask
        /// the user before closing.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Private clone of the configuration passed in through EditValue; it stays null until the
        /// setter runs, and the portal import reads its service type, server and credentials.
        /// </summary>
        private Sydefen.Definitions.PushNotificationSender.ServiceConfiguration ServiceConfig = null;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl5;
        private DevExpress.XtraBars.BarDockControl barDockControl6;
        private DevExpress.XtraBars.BarDockControl barDockControl7;
        private DevExpress.XtraBars.BarDockControl barDockControl8;
        private DevExpress.XtraBars.BarDockControl barDockControl9;
        private DevExpress.XtraBars.BarDockControl barDockControl10;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButton_Import;
        private DevExpress.XtraBars.BarButtonItem barButton_Export;
        private DevExpress.XtraBars.BarDockControl barDockControl11;
        private DevExpress.XtraBars.BarDockControl barDockControl12;
        private DevExpress.XtraBars.BarDockControl barDockControl13;
        private DevExpress.XtraBars.BarDockControl barDockControl14;
        private DevExpress.XtraTreeList.TreeList treeList1;
        
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRecipient;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcId;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRecipientKey;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditKey;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromPortal;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDevices;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

        public RecipientsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Hooked here rather than in InitializeComponent, so the handler is attached once the
            // designer-built controls exist.
            treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
        }

        /// <summary>
        /// Reads the focused node and column index but leaves e.Cancel untouched, so every cell
        /// editor is still allowed to open.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            int fc = ((DevExpress.XtraTreeList.TreeList) sender).FocusedColumn.AbsoluteIndex;
        }

        public Sydefen.Definitions.PushNotificationSender.RecipientList EditValue
        {
            get
            {
                // Each read builds a fresh list from the rows as they are now, so edits made since
                // the setter ran are included.
                Sydefen.Definitions.PushNotificationSender.RecipientList l = new Sydefen.Definitions.PushNotificationSender.RecipientList();
                TreeListToUsersList(treeList1.Nodes, l);
                return l;
            }
            set
            {
                // The setter needs a non-null value with a non-null ServiceConfig; the clone keeps
                // this form's copy apart from the caller's object.
                ServiceConfig = (Sydefen.Definitions.PushNotificationSender.ServiceConfiguration)value.ServiceConfig.Clone();
                if (ServiceConfig.Service == Sydefen.Definitions.PushNotificationSender.ServiceType.ConfigurableHttpSender)
                {
                    barButtonItem_ImportFromPortal.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButton_Export.Visibility               = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButton_Import.Visibility               = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButtonItemAdd.Visibility               = DevExpress.XtraBars.BarItemVisibility.Never;
                    barButtonItemDelete.Visibility            = DevExpress.XtraBars.BarItemVisibility.Never;
                    // repItemTextEditKey is the editor of both the Recipient and Key columns, so
                    // this makes both read-only for the portal-fed service, whose rows come from
                    // the portal import.
                    repItemTextEditKey.ReadOnly               = true;
                }
                else
                {
                    barButtonItem_ImportFromPortal.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    barButton_Export.Visibility               = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButton_Import.Visibility               = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButtonItemAdd.Visibility               = DevExpress.XtraBars.BarItemVisibility.Always;
                    barButtonItemDelete.Visibility            = DevExpress.XtraBars.BarItemVisibility.Always;
                }
                
                // The Devices column is shown only for the DartIoT service; its values are still
                // loaded and saved for every service.
                tcDevices.Visible = ServiceConfig.Service == Sydefen.Definitions.PushNotificationSender.ServiceType.DartIoT;
                // Raises _NextEntryID to the highest ID in the list and then adds one. Example:
                // IDs 3 and 7 with a starting value of 0 give 8; an empty list gives 1.
                foreach (Sydefen.Definitions.PushNotificationSender.Recipient r in value.Values)
                {
                    if (r.ID > _NextEntryID)
                    {
                        _NextEntryID = r.ID;
                    }
                }
                _NextEntryID++;
                UsersToTreeList(value, treeList1);
            }
        }

        #region TreeList Conversion

        /// <summary>
        /// Replaces every row with one root-level row per recipient. The value array follows the
        /// column order Recipient, Key, Devices, ID, and a parent of -1 keeps the list flat.
        /// </summary>
        public void UsersToTreeList(Sydefen.Definitions.PushNotificationSender.RecipientList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            treeList1.Nodes.Clear();

            treeList1.SuspendLayout();
            foreach (Sydefen.Definitions.PushNotificationSender.Recipient r in ssel.Values)
            {
                treeList1.AppendNode(new object[] { r.Name, r.ServiceSpecificRecipientId, r.Devices, r.ID }, -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        #region TreeList-Conversion

        /// <summary>
        /// Appends one recipient per node in the given collection, using the column indexes to read
        /// each cell. Child nodes are not visited, which matches the flat rows built by
        /// UsersToTreeList.
        /// </summary>
        public void TreeListToUsersList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Sydefen.Definitions.PushNotificationSender.RecipientList ssel)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode n in nodes)
            {
                // A row that fails to convert, for example an ID cell that Convert.ToInt32
                // rejects, is traced and skipped, and the remaining rows are still added.
                try
                {
                    string         recipient     = (string)n.GetValue(tcRecipient.AbsoluteIndex);
                    string         key           = (string)n.GetValue(tcRecipientKey.AbsoluteIndex);
                    int            id            = Convert.ToInt32(n.GetValue(tcId.AbsoluteIndex));
                    Sydefen.Definitions.PushNotificationSender.Recipient r = new Sydefen.Definitions.PushNotificationSender.Recipient();
                    r.Name = recipient;
                    r.ServiceSpecificRecipientId = key;
                    r.Devices = (string)n.GetValue(tcDevices.AbsoluteIndex);
                    r.ID = id;
                    // The recipient's numeric ID, written as text, is its key in the list.
                    ssel.Add(r.ID.ToString(), r);
                }
                catch (Exception exp)
                {
                    Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
                }
            }
        }
        #endregion
        #endregion

        #region Events

        #region Toolbar-Events
        /// <summary>
        /// Adds a placeholder row named "t.b.d." with an empty key and empty devices, using
        /// _NextEntryID as the row's ID and then advancing it.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits a cell that is still being edited before the new row takes the focus.
                treeList1.PostEditor();
                DevExpress.XtraTreeList.Nodes.TreeListNode newNode = treeList1.AppendNode(new object[] { "t.b.d.", "", "", _NextEntryID++ }, null);
                treeList1.FocusedNode = newNode;
                _Modified = true;
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
            }
        }
        
        /// <summary>
        /// Removes only the focused row and does nothing when no row has focus.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if(treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
            }
        }

        #endregion


        /// <summary>
        /// Without changes the dialog closes with Cancel. With changes, a Yes from
        /// DataChanged.CheckYesNo gives Cancel and any other answer gives OK, so the caller keeps
        /// the edited list.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                if(_Modified)
                {
                    System.Windows.Forms.DialogResult d = DataChanged.CheckYesNo(this);
                    if(d == System.Windows.Forms.DialogResult.Yes)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Marks the list as changed when a cell value changes.
        /// </summary>
        private void repItemTextEditUnit_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }

        /// <summary>
        /// Loads an XML-serialized RecipientList from a file and replaces all rows with it; nothing
        /// changes if the dialog is dismissed.
        /// </summary>
        private void barButton_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TextReader r = null;
            System.Windows.Forms.OpenFileDialog od = new System.Windows.Forms.OpenFileDialog();
            Sydefen.Definitions.PushNotificationSender.RecipientList rl = new Sydefen.Definitions.PushNotificationSender.RecipientList();
            if (od.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    r = new StreamReader(od.FileName);
                    XmlSerializer ser = new XmlSerializer(rl.GetType());
                    rl = (Sydefen.Definitions.PushNotificationSender.RecipientList)ser.Deserialize(r);
                    // Resets the counter to one more than the highest imported ID instead of
                    // keeping the older, possibly higher value. Example: IDs 2 and 5 give 6; an
                    // empty file list gives 1.
                    _NextEntryID = 1;
                    foreach (Sydefen.Definitions.PushNotificationSender.Recipient er in rl.Values)
                    {
                        if (er.ID >= _NextEntryID)
                        {
                            _NextEntryID = er.ID + 1;
                        }
                    }
                    UsersToTreeList(rl, treeList1);
                }
                catch (Exception exp)
                {
                    // An import failure is only traced, with no message box, and the rows already
                    // shown are kept.
                    Sydefen.Definitions.SimpleTrace.Error("Pushnotification Users Editor - Error importing recipients: " + exp.Message);
                }
                finally
                {
                    if (r != null)
                        r.Close();
                }

            }
        }

        /// <summary>
        /// Saves the current rows as an XML-serialized RecipientList to the chosen file.
        /// </summary>
        private void barButton_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TextWriter w = null;

            System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog();
            sd.Filter = "CSV files |*.csv";
            sd.DefaultExt = "csv";
            if (sd.ShowDialog() == DialogResult.OK)
            {
                Sydefen.Definitions.PushNotificationSender.RecipientList rl = new Sydefen.Definitions.PushNotificationSender.RecipientList();
                // The rows are collected before the writer opens, so a row skipped by
                // TreeListToUsersList is also left out of the file.
                TreeListToUsersList(treeList1.Nodes, rl);

                try
                {
                    w = new StreamWriter(sd.FileName);
                    XmlSerializer ser = new XmlSerializer(rl.GetType());
                    ser.Serialize(w, rl);
                }
                catch (Exception exp)
                {
                    MsgBoxes.Error(exp.ToString());
                    Sydefen.Definitions.SimpleTrace.Error("Pushnotification Users Editor: Error exporting recipients." + exp.ToString());
                }
                finally
                {
                    if (w != null)
                        w.Close();
                }
            }
        }

        /// <summary>
        /// Fetches receivers from the portal and replaces all rows with them. Only the configurable
        /// HTTP sender does anything here, which is also the only service for which the setter
        /// shows this button.
        /// </summary>
        private void barButtonItem_ImportFromPortal_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ServiceConfig.Service == Sydefen.Definitions.PushNotificationSender.ServiceType.ConfigurableHttpSender)
                {

                    // Uses the server, user name and password from the cloned configuration. A
                    // false result from GetReceivers is reported with the message it returns.
                    Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal.SydefenPortalPushNotification sen = new ComponentUtils.PushNotificationSender.SydefenPortal.SydefenPortalPushNotification(ServiceConfig.SydefenPortalserver, ServiceConfig.SydefenUser, ServiceConfig.SydefenPassword, 1000);
                    string msg = null;
                    Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal.GetReceiversResponse response = null;
                    bool result = sen.GetReceivers(out response, out msg);
                    if (result)
                    {
                        Sydefen.Definitions.PushNotificationSender.RecipientList receivers = new Sydefen.Definitions.PushNotificationSender.RecipientList();
                        foreach (ComponentUtils.PushNotificationSender.SydefenPortal.Receiver r in response.Receivers)
                        {
                            try
                            {
                                Sydefen.Definitions.PushNotificationSender.Recipient rp = new Sydefen.Definitions.PushNotificationSender.Recipient();
                                // Builds the display name from first name, last name and user name
                                // in parentheses, each added only when present. Example: Ann, Lee
                                // and al give "Ann Lee (al)"; a user name alone gives "(al)".
                                if (!String.IsNullOrEmpty(r.firstname))
                                {
                                    rp.Name = r.firstname;
                                }

                                if (!String.IsNullOrEmpty(r.lastname))
                                {
                                    if (!String.IsNullOrEmpty(rp.Name))
                                        rp.Name += " ";
                                    rp.Name += r.lastname;
                                }

                                if (!String.IsNullOrEmpty(r.username))
                                {
                                    if (!String.IsNullOrEmpty(rp.Name))
                                        rp.Name += " ";
                                    rp.Name += "(" + r.username + ")";
                                }
                                rp.ServiceSpecificRecipientId = r.token;
                                // IDs are given in arrival order from 0, because Count is read
                                // before each Add. A receiver that throws is skipped without using
                                // up an ID.
                                rp.ID = (int) receivers.Count;
                                receivers.Add(rp.ID.ToString(), rp);
                            }
                            catch(Exception ex)
                            {
                                Sydefen.Definitions.SimpleTrace.Error("PushNotificationSender Import Parse-Recipient Exception: " + ex.Message);
                            }
                        }
                        UsersToTreeList(receivers, treeList1);
                    }
                    else
                    {
                        MsgBoxes.Error("Error receiving Recipients: " + msg);
                    }
                }
            }
            catch(Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("PushNotificationSender Import Exception: " + ex.Message);
                MsgBoxes.Error("Import Error.");
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds components such as barManager1, before the
        /// form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. Only bar3, with its buttons and barDockControl11 to
        /// barDockControl14, is attached to barManager1; the other bars and dock controls have no
        /// manager. Button images and texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientsForm));
            bar1 = new DevExpress.XtraBars.Bar();
            bar2 = new DevExpress.XtraBars.Bar();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            barDockControl5 = new DevExpress.XtraBars.BarDockControl();
            barDockControl6 = new DevExpress.XtraBars.BarDockControl();
            barDockControl7 = new DevExpress.XtraBars.BarDockControl();
            barDockControl8 = new DevExpress.XtraBars.BarDockControl();
            barDockControl9 = new DevExpress.XtraBars.BarDockControl();
            barDockControl10 = new DevExpress.XtraBars.BarDockControl();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar3 = new DevExpress.XtraBars.Bar();
            barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButton_Import = new DevExpress.XtraBars.BarButtonItem();
            barButton_Export = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ImportFromPortal = new DevExpress.XtraBars.BarButtonItem();
            barDockControl11 = new DevExpress.XtraBars.BarDockControl();
            barDockControl12 = new DevExpress.XtraBars.BarDockControl();
            barDockControl13 = new DevExpress.XtraBars.BarDockControl();
            barDockControl14 = new DevExpress.XtraBars.BarDockControl();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcRecipient = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repItemTextEditKey = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcRecipientKey = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcDevices = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repItemTextEditKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            SuspendLayout();
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // bar2
            // 
            bar2.BarName = "Custom 1";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(btnNew)});
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar2, "bar2");
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            btnNew.Name = "btnNew";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = null;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = null;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = null;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = null;
            // 
            // barDockControl1
            // 
            barDockControl1.CausesValidation = false;
            resources.ApplyResources(barDockControl1, "barDockControl1");
            barDockControl1.Manager = null;
            // 
            // barDockControl2
            // 
            barDockControl2.CausesValidation = false;
            resources.ApplyResources(barDockControl2, "barDockControl2");
            barDockControl2.Manager = null;
            // 
            // barDockControl3
            // 
            barDockControl3.CausesValidation = false;
            resources.ApplyResources(barDockControl3, "barDockControl3");
            barDockControl3.Manager = null;
            // 
            // barDockControl4
            // 
            barDockControl4.CausesValidation = false;
            resources.ApplyResources(barDockControl4, "barDockControl4");
            barDockControl4.Manager = null;
            // 
            // barDockControl5
            // 
            barDockControl5.CausesValidation = false;
            resources.ApplyResources(barDockControl5, "barDockControl5");
            barDockControl5.Manager = null;
            // 
            // barDockControl6
            // 
            barDockControl6.CausesValidation = false;
            resources.ApplyResources(barDockControl6, "barDockControl6");
            barDockControl6.Manager = null;
            // 
            // barDockControl7
            // 
            barDockControl7.CausesValidation = false;
            resources.ApplyResources(barDockControl7, "barDockControl7");
            barDockControl7.Manager = null;
            // 
            // barDockControl8
            // 
            barDockControl8.CausesValidation = false;
            resources.ApplyResources(barDockControl8, "barDockControl8");
            barDockControl8.Manager = null;
            // 
            // barDockControl9
            // 
            barDockControl9.CausesValidation = false;
            resources.ApplyResources(barDockControl9, "barDockControl9");
            barDockControl9.Manager = null;
            // 
            // barDockControl10
            // 
            barDockControl10.CausesValidation = false;
            resources.ApplyResources(barDockControl10, "barDockControl10");
            barDockControl10.Manager = null;
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
                bar3});
            barManager1.DockControls.Add(barDockControl11);
            barManager1.DockControls.Add(barDockControl12);
            barManager1.DockControls.Add(barDockControl13);
            barManager1.DockControls.Add(barDockControl14);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                barButtonItemAdd,
                barButtonItemDelete,
                btnHelp,
                barButton_Import,
                barButton_Export,
                barButtonItem_ImportFromPortal});
            barManager1.MainMenu = bar3;
            barManager1.MaxItemId = 11;
            // 
            // bar3
            // 
            bar3.BarName = "Custom 1";
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAdd),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDelete),
                new DevExpress.XtraBars.LinkPersistInfo(btnHelp),
                new DevExpress.XtraBars.LinkPersistInfo(barButton_Import),
                new DevExpress.XtraBars.LinkPersistInfo(barButton_Export),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ImportFromPortal)});
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DisableCustomization = true;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.MultiLine = true;
            bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar3, "bar3");
            // 
            // barButtonItemAdd
            // 
            barButtonItemAdd.Id = 0;
            barButtonItemAdd.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemAdd.ImageOptions.Image")));
            barButtonItemAdd.Name = "barButtonItemAdd";
            barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem1_ItemClick);
            // 
            // barButtonItemDelete
            // 
            barButtonItemDelete.Id = 1;
            barButtonItemDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemDelete.ImageOptions.Image")));
            barButtonItemDelete.Name = "barButtonItemDelete";
            barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButton_Import
            // 
            resources.ApplyResources(barButton_Import, "barButton_Import");
            barButton_Import.Id = 5;
            barButton_Import.Name = "barButton_Import";
            barButton_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButton_Import_ItemClick);
            // 
            // barButton_Export
            // 
            resources.ApplyResources(barButton_Export, "barButton_Export");
            barButton_Export.Id = 6;
            barButton_Export.Name = "barButton_Export";
            barButton_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButton_Export_ItemClick);
            // 
            // barButtonItem_ImportFromPortal
            // 
            resources.ApplyResources(barButtonItem_ImportFromPortal, "barButtonItem_ImportFromPortal");
            barButtonItem_ImportFromPortal.Id = 10;
            barButtonItem_ImportFromPortal.Name = "barButtonItem_ImportFromPortal";
            barButtonItem_ImportFromPortal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem_ImportFromPortal_ItemClick);
            // 
            // barDockControl11
            // 
            barDockControl11.CausesValidation = false;
            resources.ApplyResources(barDockControl11, "barDockControl11");
            barDockControl11.Manager = barManager1;
            // 
            // barDockControl12
            // 
            barDockControl12.CausesValidation = false;
            resources.ApplyResources(barDockControl12, "barDockControl12");
            barDockControl12.Manager = barManager1;
            // 
            // barDockControl13
            // 
            barDockControl13.CausesValidation = false;
            resources.ApplyResources(barDockControl13, "barDockControl13");
            barDockControl13.Manager = barManager1;
            // 
            // barDockControl14
            // 
            barDockControl14.CausesValidation = false;
            resources.ApplyResources(barDockControl14, "barDockControl14");
            barDockControl14.Manager = barManager1;
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                tcRecipient,
                tcRecipientKey,
                tcDevices,
                tcId});
            treeList1.Name = "treeList1";
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                repItemTextEditKey,
                repositoryItemTextEdit1});
            // 
            // tcRecipient
            // 
            resources.ApplyResources(tcRecipient, "tcRecipient");
            tcRecipient.ColumnEdit = repItemTextEditKey;
            tcRecipient.FieldName = "Recipient";
            tcRecipient.Name = "tcRecipient";
            tcRecipient.OptionsColumn.AllowMove = false;
            tcRecipient.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcRecipient.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditKey
            // 
            resources.ApplyResources(repItemTextEditKey, "repItemTextEditKey");
            repItemTextEditKey.Name = "repItemTextEditKey";
            // 
            // tcRecipientKey
            // 
            resources.ApplyResources(tcRecipientKey, "tcRecipientKey");
            tcRecipientKey.ColumnEdit = repItemTextEditKey;
            tcRecipientKey.FieldName = "Key";
            tcRecipientKey.Name = "tcRecipientKey";
            // 
            // tcDevices
            // 
            resources.ApplyResources(tcDevices, "tcDevices");
            tcDevices.ColumnEdit = repositoryItemTextEdit1;
            tcDevices.FieldName = "Devices";
            tcDevices.Name = "tcDevices";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tcId
            // 
            resources.ApplyResources(tcId, "tcId");
            tcId.FieldName = "ID";
            tcId.Name = "tcId";
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // RecipientsForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnOkay);
            Controls.Add(btnCancel);
            Controls.Add(treeList1);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Controls.Add(barDockControl13);
            Controls.Add(barDockControl14);
            Controls.Add(barDockControl12);
            Controls.Add(barDockControl11);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "RecipientsForm";
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repItemTextEditKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
