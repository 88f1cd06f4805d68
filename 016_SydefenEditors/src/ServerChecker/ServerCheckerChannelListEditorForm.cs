/*
 * Provides a DevExpress dialog for editing a list of server-checker channels as rows of a tree
 * list. A caller loads a channel list through the EditValue setter. The setter keeps a private
 * copy of the list, raises the next free ID past every loaded key and fills the tree. Toolbar
 * buttons add, delete, import and export rows, and the EditValue getter rebuilds a fresh list from
 * the tree rows. The field order used to build each row matches the designer's column order, so
 * both must change together.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ServerChecker;
using Sydefen.Resources;
using Sydefen.Utils;
using DevExpress.XtraSplashScreen;

namespace Sydefen.Editors.ServerChecker
{
    public partial class ServerCheckerChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Names passed to every channel-name generation call. They are replaced from EditValue on
        /// load and copied into each list the getter returns.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// The list as last loaded through EditValue. Import matches new channels against it by
        /// name; the tree, not this list, is the source of edited values.
        /// </summary>
        private ServerCheckerChannelList _ServerCheckerChannelEntryList = new ServerCheckerChannelList();


        /// <summary>
        /// The combo items are the same three resource strings that the two connection-type mapping
        /// methods compare against, so a row's text always maps back to an enum value.
        /// </summary>
        public ServerCheckerChannelListEditorForm()
        {
            this.InitializeComponent();

            this.repositoryItemComboBoxConnectionType.Items.Clear();
            this.repositoryItemComboBoxConnectionType.Items.Add(InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP);
            this.repositoryItemComboBoxConnectionType.Items.Add(InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_PING);
            this.repositoryItemComboBoxConnectionType.Items.Add(InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP);
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            
        
        }

        // The designer wires the cell editors to this handler; the edited values are taken from
        // the tree when the form closes.
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The getter builds a new list from the top-level tree rows on every read, so each read
        /// reflects the tree's current state. The setter ignores null, and each key must parse as
        /// an integer or Convert.ToInt32 throws.
        /// </summary>
        public ServerCheckerChannelList EditValue
        {
            get
            {
                // Rows that fail to convert are traced and left out, so the result can hold fewer
                // channels than the tree shows.
                ServerCheckerChannelList wListList = new ServerCheckerChannelList();

                this.TreeListToServerCheckerChannelList(this.treeList1.Nodes, wListList);

                // A new StringList is always attached, so the result is never without unallowed
                // names even when the field is null.
                wListList.UnallowedNames = new StringList();
                if(this._UnallowedNames != null)
                {
                    wListList.UnallowedNames.AddRange(this._UnallowedNames);
                }

                return wListList;
            }
            set
            {
                if(value != null)
                {
                    // Clearing first makes each assignment replace the earlier contents instead of
                    // adding to them.
                    this._ServerCheckerChannelEntryList.Clear();
                    foreach(String wKeyString in value.Keys)
                    {
                        this._ServerCheckerChannelEntryList.Add(wKeyString, value[wKeyString]);
                        Int32 wID = Convert.ToInt32(wKeyString);
                        // The counter is compared against its own current value, so it never goes
                        // down. Example: starting at 0 with keys "3" and "7", it becomes 7 here
                        // and 8 after the loop.
                        if(wID > this._NextEntryID)
                        {
                            this._NextEntryID = wID;
                        }
                    }
                    // Moving one past the highest key means the next added row cannot reuse a
                    // loaded ID.
                    this._NextEntryID = this._NextEntryID + 1;

                    // The tree is rebuilt from the private copy, sorted.
                    this.ServerCheckerChannelListToTreeList(this._ServerCheckerChannelEntryList, this.treeList1);

                    this._UnallowedNames.Clear();
                    if(value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only when called from Dispose(), not from the
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }
 
        #endregion
        
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerCheckerChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditAddress = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcConnectionType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxConnectionType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcCheckInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditCheckInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcTimeout = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditTimeout = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxConnectionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCheckInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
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
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 7;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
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
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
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
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcAddress,
            this.tcConnectionType,
            this.tcPort,
            this.tcCheckInterval,
            this.tcTimeout,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditAddress,
            this.repositoryItemComboBoxConnectionType,
            this.repositoryItemSpinEditPort,
            this.repositoryItemSpinEditCheckInterval,
            this.repositoryItemSpinEditTimeout});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Channel Name";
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
            // tcAddress
            // 
            resources.ApplyResources(this.tcAddress, "tcAddress");
            this.tcAddress.ColumnEdit = this.repositoryItemTextEditAddress;
            this.tcAddress.FieldName = "Addresse";
            this.tcAddress.Name = "tcAddress";
            resources.ApplyResources(this.repositoryItemTextEditAddress, "repositoryItemTextEditAddress");
            this.repositoryItemTextEditAddress.Name = "repositoryItemTextEditAddress";
            // 
            // tcConnectionType
            // 
            resources.ApplyResources(this.tcConnectionType, "tcConnectionType");
            this.tcConnectionType.ColumnEdit = this.repositoryItemComboBoxConnectionType;
            this.tcConnectionType.FieldName = "Connection Type";
            this.tcConnectionType.Name = "tcConnectionType";
            this.tcConnectionType.Tag = "multiselect";
            // 
            // repositoryItemComboBoxConnectionType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxConnectionType, "repositoryItemComboBoxConnectionType");
            this.repositoryItemComboBoxConnectionType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxConnectionType.Buttons")))),
            });
            this.repositoryItemComboBoxConnectionType.Name = "repositoryItemComboBoxConnectionType";
            this.repositoryItemComboBoxConnectionType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxConnectionType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPort
            // 
            resources.ApplyResources(this.tcPort, "tcPort");
            this.tcPort.ColumnEdit = this.repositoryItemSpinEditPort;
            this.tcPort.FieldName = "Port";
            this.tcPort.Name = "tcPort";
            this.tcPort.Tag = "multiselect";
            // 
            // repositoryItemSpinEditPort
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPort, "repositoryItemSpinEditPort");
            this.repositoryItemSpinEditPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditPort.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditPort.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditPort.Name = "repositoryItemSpinEditPort";
            this.repositoryItemSpinEditPort.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcCheckInterval
            // 
            resources.ApplyResources(this.tcCheckInterval, "tcCheckInterval");
            this.tcCheckInterval.ColumnEdit = this.repositoryItemSpinEditCheckInterval;
            this.tcCheckInterval.FieldName = "Check Interval [min]";
            this.tcCheckInterval.Name = "tcCheckInterval";
            this.tcCheckInterval.Tag = "multiselect";
            // 
            // repositoryItemSpinEditCheckInterval
            // 
            resources.ApplyResources(this.repositoryItemSpinEditCheckInterval, "repositoryItemSpinEditCheckInterval");
            this.repositoryItemSpinEditCheckInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditCheckInterval.MaxValue = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.repositoryItemSpinEditCheckInterval.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditCheckInterval.Name = "repositoryItemSpinEditCheckInterval";
            this.repositoryItemSpinEditCheckInterval.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTimeout
            // 
            resources.ApplyResources(this.tcTimeout, "tcTimeout");
            this.tcTimeout.ColumnEdit = this.repositoryItemSpinEditTimeout;
            this.tcTimeout.FieldName = "Timeout";
            this.tcTimeout.Name = "tcTimeout";
            this.tcTimeout.Tag = "multiselect";
            // 
            // repositoryItemSpinEditTimeout
            // 
            resources.ApplyResources(this.repositoryItemSpinEditTimeout, "repositoryItemSpinEditTimeout");
            this.repositoryItemSpinEditTimeout.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditTimeout.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.repositoryItemSpinEditTimeout.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditTimeout.Name = "repositoryItemSpinEditTimeout";
            this.repositoryItemSpinEditTimeout.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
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
            // ServerCheckerChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ServerCheckerChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ServerCheckerChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxConnectionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCheckInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Events

        /// <summary>
        /// Designer-created controls. Column order in treeList1 is name, address, connection type,
        /// port, check interval, timeout, in use, SPID and ID, and every row value array follows
        /// that order.
        /// </summary>
        private IContainer components;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private BarButtonItem btnNew;
        private BarButtonItem btnDelete;
        private Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private RepositoryItemTextEdit repositoryItemTextEditName;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// ID given to the next row created by the New button. Loading and import raise it past
        /// existing IDs.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Set by the New and Delete buttons and read by the Cancel button to decide whether to ask
        /// about unsaved changes.
        /// </summary>
        private bool _Modified = false;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private SplashScreenManager splashScreenManager1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private RepositoryItemTextEdit repositoryItemTextEditAddress;
        private RepositoryItemComboBox repositoryItemComboBoxConnectionType;
        private RepositoryItemSpinEdit repositoryItemSpinEditPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcConnectionType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCheckInterval;
        private RepositoryItemSpinEdit repositoryItemSpinEditCheckInterval;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTimeout;
        private RepositoryItemSpinEdit repositoryItemSpinEditTimeout;

        /// <summary>
        /// Appends a row with default values, gives it the next ID and focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            { 
                // Commits any cell still being edited, so name generation sees the current names
                // in the tree.
                treeList1.PostEditor();
                // Starts from an empty name and passes the name column, the resource name base,
                // the unallowed names and the "000" pattern.
                String wName = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "", InvisibleRes.SERVERCHECKER_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
                String wAddress = "127.0.0.1";
                // Port 1 is the lowest value the port spin editor allows; the port is only
                // editable for TCP rows anyway.
                Int32 wPort = 1;
                Int32 wCheckInterval = 10;
                Int32 wTimeout = 5;
                String wConnectionType = this.GetConnectionTypeEnumStringValue(ConnectionType.Ping);
                Boolean wInUse = false;
                // Order must match the column order: name, address, type, port, interval, timeout,
                // in use, SPID, ID.
                Object[] wValues = { wName,
                                   wAddress,
                                   wConnectionType,
                                   wPort,
                                   wCheckInterval,
                                   wTimeout,
                                   wInUse,
                                   new SharedPropertyID(),
                                   this._NextEntryID
                               };
                // A null parent appends the row at the root level, which is the only level read
                // back by TreeListToServerCheckerChannelList.
                TreeListNode wNode = this.treeList1.AppendNode(wValues, null);
                // Incremented only after a successful append, so a failure leaves the counter
                // unchanged.
                this._NextEntryID++;
                treeList1.FocusedNode = wNode;
                this._Modified = true;                
            }
            catch(Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts an enum value to the display string shown in the combo. A value outside the
        /// three cases yields an empty string.
        /// </summary>
        private String GetConnectionTypeEnumStringValue(ConnectionType type)
        {
            String wEnumValue = String.Empty;

            switch(type)
            {
                case ConnectionType.HTTP:
                    {
                        wEnumValue = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP;
                        break;
                    }
                case ConnectionType.Ping:
                    {
                        wEnumValue = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_PING;
                        break;
                    }
                case ConnectionType.TCP:
                    {
                        wEnumValue = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP;
                        break;
                    }
            }

            return wEnumValue;
        }

        /// <summary>
        /// Reverse of GetConnectionTypeEnumStringValue. Any text that matches none of the three
        /// strings, including null, falls back to Ping.
        /// </summary>
        private ConnectionType GetConnectionTypeEnumValue(String sValue)
        {
            ConnectionType wEnumValue = ConnectionType.Ping;
            if(sValue == InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP)
            {
                wEnumValue = ConnectionType.HTTP;
            }
            else if(sValue == InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_PING)
            {
                wEnumValue = ConnectionType.Ping;
            }
            else if(sValue == InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP)
            {
                wEnumValue = ConnectionType.TCP;
            }

            return wEnumValue;
        }


        /// <summary>
        /// Removes only the focused row, even though the tree allows selecting several rows.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if(this.treeList1.FocusedNode != null)
                {
                    this.treeList1.Nodes.Remove(treeList1.FocusedNode);
                    this._Modified = true;
                }
            }
            catch(Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Reads only the given node collection without descending into children, keying each
        /// channel by its ID as a string. The casts require the row layout produced by the two
        /// row-building methods.
        /// </summary>
        public void TreeListToServerCheckerChannelList(TreeListNodes nodes, ServerCheckerChannelList ssel)
        {
            foreach(TreeListNode wNode in nodes)
            {
                ServerCheckerChannel wServerCheckerChannel = new ServerCheckerChannel();
                try
                {
                    String wName = (String)wNode.GetValue(this.tcName.AbsoluteIndex);
                    // A null name leaves the channel's default name in place instead of
                    // overwriting it.
                    if(wName != null)
                    {
                        wServerCheckerChannel.Name = wName;
                    }
                    wServerCheckerChannel.SPID = (SharedPropertyID)wNode.GetValue(this.tcSPID.AbsoluteIndex);
                    wServerCheckerChannel.ID = (Int32)wNode.GetValue(this.tlcID.AbsoluteIndex);

                    wServerCheckerChannel.Address = (String)wNode.GetValue(this.tcAddress.AbsoluteIndex);
                    wServerCheckerChannel.ConnectionType = this.GetConnectionTypeEnumValue((String)wNode.GetValue(this.tcConnectionType.AbsoluteIndex));
                    // Convert is used because spin editors may store edited values as decimal
                    // rather than the Int32 written when the row was built.
                    wServerCheckerChannel.Port = Convert.ToInt32(wNode.GetValue(this.tcPort.AbsoluteIndex));
                    wServerCheckerChannel.CheckInterval = Convert.ToInt32(wNode.GetValue(this.tcCheckInterval.AbsoluteIndex));
                    wServerCheckerChannel.Timeout = Convert.ToInt32(wNode.GetValue(this.tcTimeout.AbsoluteIndex));

                    ssel.Add(wServerCheckerChannel.ID.ToString(), wServerCheckerChannel);
                }
                catch(System.Exception ex)
                {
                    // A row with a missing or wrongly typed value is traced and skipped; the
                    // remaining rows are still converted.
                    SimpleTrace.Error(ex.ToString());
                    continue;
                }
            }
        }

        /// <summary>
        /// Clears the tree and appends one root row per channel, after sorting the channels with
        /// CompareStringsWithDigits. The tl argument is not read; treeList1 is always the tree that
        /// gets filled.
        /// </summary>
        public void ServerCheckerChannelListToTreeList(ServerCheckerChannelList ssel, TreeList tl)
        {
            this.treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList wSortedList = new ArrayList();

            foreach(String wKey in ssel.Keys)
            {
                ServerCheckerChannel wServerCheckerChannel = ssel[wKey];
                wSortedList.Add(wServerCheckerChannel);
            }
            // Sorting happens here, not in the source list, so row order is independent of key
            // order.
            IComparer myComparer = new Utils.Sorting.CompareStringsWithDigits();
            wSortedList.Sort(myComparer);

            for(int i = 0; i < wSortedList.Count; i++)
            {
                ServerCheckerChannel wServerCheckerChannel = (ServerCheckerChannel)wSortedList[i];
                Object[] wValues = { wServerCheckerChannel.Name,
                                   wServerCheckerChannel.Address,
                                   this.GetConnectionTypeEnumStringValue(wServerCheckerChannel.ConnectionType),
                                   wServerCheckerChannel.Port,
                                   wServerCheckerChannel.CheckInterval,
                                   wServerCheckerChannel.Timeout,
                                   wServerCheckerChannel.GetInUse(),
                                   wServerCheckerChannel.SPID,
                                   wServerCheckerChannel.ID
                               };
                // Parent ID -1 appends the node at the root level.
                TreeListNode wNode = this.treeList1.AppendNode(wValues, -1);

            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// With no changes the dialog closes as Cancel. After changes it asks through
        /// DataChanged.CheckYesNo: Yes closes as Cancel, and any other answer closes as OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if(this._Modified)
                {
                    DialogResult wResult = Utils.DataChanged.CheckYesNo((IWin32Window)this);
                    switch(wResult)
                    {
                        case DialogResult.Yes:
                        {
                            this.DialogResult = DialogResult.Cancel;
                            break;
                        }
                        default:
                        {
                            this.DialogResult = DialogResult.OK;
                            break;
                        }
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch(Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the typed name with the result of GenerateChannelName for that text. If
        /// generation throws, the error is only traced and the typed text stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                String newName = (String)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, newName, InvisibleRes.SERVERCHECKER_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the port editor only on rows whose connection type is TCP; every other column
        /// stays editable. Example: on a Ping row, clicking the port cell opens no editor.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode wNode = this.treeList1.FocusedNode;
            Int32 wFocusedColumIndex  = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            // Convert.ToString turns a null cell into an empty string, which maps to Ping and so
            // blocks the port editor.
            ConnectionType wEnum = this.GetConnectionTypeEnumValue(Convert.ToString(wNode.GetValue(this.tcConnectionType.AbsoluteIndex)));
            if(wFocusedColumIndex == this.tcPort.AbsoluteIndex && wEnum != ConnectionType.TCP)
            {
                e.Cancel = true;
            }
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Export();
        }

        /// <summary>
        /// Reads an XML-serialized channel list and replaces the tree rows with it. Each channel
        /// reuses the SPID of a loaded channel with the same name, or gets a new one. Any read or
        /// parse error is only traced, so the tree keeps its previous rows.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader tr = null;
            OpenFileDialog fileDialog2 = new OpenFileDialog();
            ServerCheckerChannelList newExportList = new ServerCheckerChannelList();

            fileDialog2.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fileDialog2.DefaultExt = "xml";

            if(fileDialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    tr = new System.IO.StreamReader(fileDialog2.FileName);
                    XmlSerializer xmlSerialize = new XmlSerializer(newExportList.GetType());
                    newExportList = (ServerCheckerChannelList)xmlSerialize.Deserialize(tr);

                    foreach(ServerCheckerChannel wNewChannel in newExportList.Values)
                    {
                        ServerCheckerChannel wOldChannel = null;
                        // The comparison uses the list loaded through EditValue, not the rows
                        // currently in the tree. The first name match wins.
                        foreach(ServerCheckerChannel wChannel in this._ServerCheckerChannelEntryList.Values)
                        {
                            if(wNewChannel.Name == wChannel.Name)
                            {
                                wOldChannel = wChannel;
                                break;
                            }
                        }

                        if(wOldChannel != null)
                        {
                            wNewChannel.SetSPID(wOldChannel.GetSPID());
                        }
                        else
                        {
                            wNewChannel.SetSPID(new SharedPropertyID()); 
                        }

                        // Keeps rows added after the import from colliding with imported IDs.
                        // Example: imported IDs 2 and 9 with the counter at 5 leave it at 10.
                        if(wNewChannel.ID >= this._NextEntryID)
                        {
                            this._NextEntryID = wNewChannel.ID + 1;
                        }
                    }

                    this.ServerCheckerChannelListToTreeList(newExportList, this.treeList1);
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("ServerChecker Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    // Closes the reader even when deserialization throws.
                    if(tr != null)
                    {
                        tr.Close();
                    }
                }
            }
        }
        
        /// <summary>
        /// Serializes the current top-level tree rows to the chosen XML file, in the format Import
        /// reads. Rows that fail conversion are left out, and write errors are shown and traced.
        /// </summary>
        private void Export()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fileDialog.DefaultExt = "xml";

            if(fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ServerCheckerChannelList wServerCheckerChannelEntryList = new ServerCheckerChannelList();
                // Built from the tree at export time, so unsaved edits are included.
                this.TreeListToServerCheckerChannelList(this.treeList1.Nodes, wServerCheckerChannelEntryList);

                System.IO.TextWriter tw = null;
                try
                {
                    tw = new System.IO.StreamWriter(fileDialog.FileName);
                    XmlSerializer xmlSerialize = new XmlSerializer(wServerCheckerChannelEntryList.GetType());
                    xmlSerialize.Serialize(tw, wServerCheckerChannelEntryList);
                }
                catch(Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("ServerChecker Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    // Closing flushes and releases the file even after a serialization error.
                    if(tw != null)
                    {
                        tw.Close();
                    }
                }
            }
        }
    };
    #endregion
}
