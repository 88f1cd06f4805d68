/*
 * Edits a keyed list of OPC DA client channels as rows of an unbound DevExpress TreeList. Each row
 * is one server item with its deadband, sampling, direction, bit-access and data type settings.
 * Setting EditValue clones the incoming list, derives the next free row ID from its numeric keys
 * and fills the grid. Reading EditValue builds a fresh list from the grid rows. Rows are added
 * either one at a time through the item picker dialog or by recursively browsing a branch of the
 * server address space; both paths read the item's data type and access rights from the server
 * before appending. The row names, the next ID and the modified flag are shared by these paths, so
 * EditValue should be set before any node is added, because it also supplies the server connection
 * used for browsing.
 */
namespace Sydefen.Editors.OpcDaClient
{
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.OpcDaClient;
    using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
    using Sydefen.Resources;
    using Sydefen.Utils;
    using Sydefen.Utils.Sorting;
    using OpcLabs.EasyOpc.DataAccess;
    using OpcLabs.EasyOpc.DataAccess.AddressSpace;
    using OpcLabs.EasyOpc.DataAccess.Forms.Browsing;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Public formular for displaying all OPC Channels with
    /// summarize funktions for inserting and changing
    /// </summary>
    public partial class OpcDaClientChannelListEditorForm : XtraForm
    {
        #region Class-Variables:

        private System.ComponentModel.IContainer? components;
        private BarManager? barManager1;
        private Bar? bar1;
        private BarButtonItem? btnNew;
        private BarButtonItem? btnDelete;

        /// <summary>
        /// Set when rows are added, deleted or edited; BtnCancel_Click reads it to decide whether
        /// to ask before closing.
        /// </summary>
        private bool _Modified = false;

        /// <summary>
        /// Replaced by the EditValue setter; its Location and ServerClass address every browse,
        /// picker dialog and property read in this form.
        /// </summary>
        private ServerConnection _ServerConnection = new ServerConnection();
        /// <summary>
        /// Next value written to the ID column of a new row. That ID becomes the row's key in the
        /// list returned by EditValue, so it must stay above every existing key.
        /// </summary>
        private int _NextEntryID = 0;

        /// <summary>
        /// Names handed in through EditValue, passed to the name generator when a name cell is
        /// validated and copied back out by the getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        /// <summary>
        /// One client instance serves leaf and branch browsing as well as the data type and access
        /// rights property reads.
        /// </summary>
        private EasyDAClient _EasyDaClient = new EasyDAClient();

        private Bar? bar2;
        /// <summary>
        /// Holds clones of the entries passed to EditValue, so editing in the grid does not touch
        /// the caller's objects; after loading, the grid rows rather than this list feed the
        /// getter.
        /// </summary>
        private OpcDaClientNodeList _OpcDaClientChannelEntryList = new OpcDaClientNodeList();

        /// <summary>
        /// Names of the rows in the grid. AddNodeToChannelList skips an item whose generated name
        /// is already here, and deleting a row removes its name so the item can be imported again;
        /// the check is case-sensitive.
        /// </summary>
        private List<string> _AlreadyImportedNames = new List<string>();

        private TreeList? treeList1;

        private SimpleButton? btnOkay;
        private SimpleButton? btnCancel;

        /// <summary>
        /// Created on first use and then reused, so it keeps the server connection that was current
        /// when it was first opened.
        /// </summary>
        private OpcDaNodeBrowserForm? _NodeBrowser;

        private BarDockControl? barDockControlTop;
        private BarDockControl? barDockControlBottom;
        private BarDockControl? barDockControlLeft;
        private BarDockControl? barDockControlRight;
        private TreeListColumn? tcName;
        private TreeListColumn? tcNodeID;
        private TreeListColumn? tcDeadbandType;
        private TreeListColumn? tcDeadBandValue;
        private TreeListColumn? tcMaxSamplingInterval;
        private TreeListColumn? tcInUse;
        private TreeListColumn? tcDirection;
        private TreeListColumn? tcSPID;
        private BarButtonItem? btnHelp;
        private TreeListColumn? tlcID;
        private RepositoryItemTextEdit? repositoryItemTextEdit1;
        private RepositoryItemComboBox? repositoryItemComboBox1;
        private RepositoryItemCalcEdit? repositoryItemCalcEdit1;
        private RepositoryItemSpinEdit? repositoryItemSpinEdit1;
        private RepositoryItemTextEdit? repositoryItemTextEdit2;
        private RepositoryItemComboBox repositoryItemComboBox3;
        private TreeListColumn? tcDataType;
        private TreeListColumn? tcBitAccess;
        private RepositoryItemCheckEdit? repositoryItemCheckEdit1;
        private BarButtonItem? barBtnImportSubnode;
        #endregion




        #region Constructor / Destructor:
        /// <summary>
        /// Constructor of OpcDaClientChannelListEditorForm
        /// </summary>
        public OpcDaClientChannelListEditorForm()
        {
            // Must run first, since every control field used below is created there and is null
            // before.
            this.InitializeComponent();

            // Name validation is hooked in code; each committed name edit is replaced by the
            // generated channel name.
            this.repositoryItemTextEdit1!.Validating += this.RepositoryItemTextEdit1_Validating;

            // These display strings are compared verbatim by
            // GetOpcNodeDeadbandTypeEnumValue(string), so the items must come from the same
            // resources.
            this.repositoryItemComboBox1!.Items.Clear();
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT);

            // Only the three real directions are offered. A row can still show the
            // unknown-direction text when the server's access rights could not be read, and such
            // rows are left out of EditValue.
            this.repositoryItemComboBox3!.Items.Clear();
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READ);
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_WRITE);
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE);

            this.treeList1!.ColumnPanelRowHeight = 20;

        }
        #endregion




        #region Class-Properties:

        /// <summary>
        /// Retrieve or set the Value
        /// </summary>
        public OpcDaClientNodeList EditValue
        {
            // Each read builds a new list from the top-level grid rows, so changes to the returned
            // list do not reach the form. Rows whose direction maps to None are not included.
            get
            {
                OpcDaClientNodeList ssel = new OpcDaClientNodeList();
                this.TreeListToOpcDaClientChannelList(this.treeList1!.Nodes, ssel);
                ssel.ServerConnection = this._ServerConnection;
                // A separate StringList copy keeps the caller from sharing the form's list.
                ssel.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(this._UnallowedNames);
                }
                return (ssel);
            }
            // Setting clones the entries, refills the grid, and moves the ID counter past the
            // largest key so that new rows get unused IDs.
            set
            {
                if (value != null)
                {
                    // Liste leeren
                    this._OpcDaClientChannelEntryList.Clear();

                    // Kopie der Liste erstellen
                    foreach (string key in value!.Keys)
                    {
                        // Keys must be integer strings, because Convert.ToInt32 throws otherwise.
                        // Example: keys "3", "7", "5" with the counter at 0 leave it at 7, and the
                        // increment below makes the first new row's ID 8.
                        this._OpcDaClientChannelEntryList.Add(key, (OpcDaClientNode)value[key].Clone());

                        int temp = Convert.ToInt32(key);
                        if (temp > this._NextEntryID)
                        {
                            this._NextEntryID = temp;
                        }
                    }

                    // Runs even for an empty list, so a first load into a new form starts IDs at
                    // 1.
                    this._NextEntryID++;

                    // Liste in TreeView eintragen
                    this.OpcDaClientChannelListToTreeList(this._OpcDaClientChannelEntryList, this.treeList1!);

                    // Liste von unerlaubten Namen sichern
                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }

                // Runs also when value is null, and the names are appended without clearing, so
                // every set adds the current entry names again.
                foreach (OpcDaClientNode node in this._OpcDaClientChannelEntryList.Values)
                {
                    this._AlreadyImportedNames.Add(node.Name);
                }

                // A null value keeps the current server connection.
                if (value != null)
                {
                    this._ServerConnection = value.ServerConnection;
                }

            }
        }

        #endregion




        #region Class-Methods:

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcDaClientChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnImportSubnode = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNodeID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeadbandType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDeadBandValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcMaxSamplingInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcBitAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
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
            this.barBtnImportSubnode});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 6;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnImportSubnode)});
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
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Btn_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barBtnImportSubnode
            // 
            resources.ApplyResources(this.barBtnImportSubnode, "barBtnImportSubnode");
            this.barBtnImportSubnode.Id = 5;
            this.barBtnImportSubnode.Name = "barBtnImportSubnode";
            this.barBtnImportSubnode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnImportSubnode_ItemClick);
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
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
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
            this.tcNodeID,
            this.tcDeadbandType,
            this.tcDeadBandValue,
            this.tcMaxSamplingInterval,
            this.tcDirection,
            this.tcBitAccess,
            this.tcInUse,
            this.tcSPID,
            this.tlcID,
            this.tcDataType});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemCalcEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemComboBox3,
            this.repositoryItemCheckEdit1});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // tcNodeID
            // 
            resources.ApplyResources(this.tcNodeID, "tcNodeID");
            this.tcNodeID.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcNodeID.FieldName = "Knoten-ID";
            this.tcNodeID.Name = "tcNodeID";
            this.tcNodeID.OptionsColumn.AllowMove = false;
            this.tcNodeID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNodeID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            this.repositoryItemTextEdit2.DoubleClick += new System.EventHandler(this.repositoryItemTextEdit2_DoubleClick);
            // 
            // tcDeadbandType
            // 
            resources.ApplyResources(this.tcDeadbandType, "tcDeadbandType");
            this.tcDeadbandType.ColumnEdit = this.repositoryItemComboBox1;
            this.tcDeadbandType.FieldName = "Deadband Typ";
            this.tcDeadbandType.Name = "tcDeadbandType";
            this.tcDeadbandType.OptionsColumn.AllowMove = false;
            this.tcDeadbandType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeadbandType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDeadbandType.Tag = "multiselect";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDeadBandValue
            // 
            resources.ApplyResources(this.tcDeadBandValue, "tcDeadBandValue");
            this.tcDeadBandValue.ColumnEdit = this.repositoryItemCalcEdit1;
            this.tcDeadBandValue.FieldName = "Deadband Value";
            this.tcDeadBandValue.Name = "tcDeadBandValue";
            this.tcDeadBandValue.OptionsColumn.AllowMove = false;
            this.tcDeadBandValue.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeadBandValue.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDeadBandValue.Tag = "multiselect";
            // 
            // repositoryItemCalcEdit1
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit1, "repositoryItemCalcEdit1");
            this.repositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit1.Buttons"))))});
            this.repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
            this.repositoryItemCalcEdit1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMaxSamplingInterval
            // 
            resources.ApplyResources(this.tcMaxSamplingInterval, "tcMaxSamplingInterval");
            this.tcMaxSamplingInterval.ColumnEdit = this.repositoryItemSpinEdit1;
            this.tcMaxSamplingInterval.FieldName = "Max Abfrage-Interval";
            this.tcMaxSamplingInterval.Name = "tcMaxSamplingInterval";
            this.tcMaxSamplingInterval.OptionsColumn.AllowMove = false;
            this.tcMaxSamplingInterval.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMaxSamplingInterval.OptionsColumn.ShowInCustomizationForm = false;
            this.tcMaxSamplingInterval.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDirection
            // 
            resources.ApplyResources(this.tcDirection, "tcDirection");
            this.tcDirection.ColumnEdit = this.repositoryItemComboBox3;
            this.tcDirection.FieldName = "Richtung";
            this.tcDirection.Name = "tcDirection";
            this.tcDirection.OptionsColumn.AllowMove = false;
            this.tcDirection.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDirection.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            this.repositoryItemComboBox3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcBitAccess
            // 
            resources.ApplyResources(this.tcBitAccess, "tcBitAccess");
            this.tcBitAccess.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcBitAccess.FieldName = "Bit-Zugriff";
            this.tcBitAccess.Name = "tcBitAccess";
            this.tcBitAccess.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // OpcDaClientChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("OpcDaClientChannelListEditorForm.IconOptions.Icon")));
            this.Name = "OpcDaClientChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Adds one row chosen in the item picker. The starting id "n.a." is not empty, so
        /// ReadNodeData passes it to the dialog as its initial node descriptor. Only the returned
        /// node element is used, because AddNodeToChannelList reads data type and direction from
        /// the server again.
        /// </summary>
        private void Btn_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                string name = "";
                string id = "n.a.";
                string deadbandType = GetOpcNodeDeadbandTypeEnumValue(OpcDaDeadbandType.None);
                double deadbandValue = 0;
                string direction = "n.a.";
                bool bitCoding = false;
                string iPReadWriteAccess = GetOpcNodeDataDirectionEnumValue(OpcNodeDataDirection.None);
                int maxSamplingInterval = 1000;

                DANodeElement nodeElement;
                OpcDaNodeDataTypes nodeDataType = OpcDaNodeDataTypes.unknown;

                // Neuer Eintrag erzeugen
                if (ReadNodeData(ref id, out name, out iPReadWriteAccess, out nodeDataType, out nodeElement))
                {
                    // A duplicate name or an unknown data type makes this add nothing, with no
                    // message.
                    this.AddNodeToChannelList(nodeElement);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row and frees its name for a later import.
        /// </summary>
        private void BtnDelete_ItemClick(object? sender, ItemClickEventArgs? e)
        {
            try
            {
                if (this.treeList1!.Selection!.Count > 0)
                {
                    // The selection is copied first so that deleting nodes does not change the
                    // collection being walked.
                    List<TreeListNode> selectedNodes = new List<TreeListNode>();
                    for (int i = 0; i < this.treeList1.Selection.Count; i++)
                    {
                        selectedNodes.Add(this.treeList1.Selection[i]);
                    }

                    //Breche Positionierung ab, da ein Positionsupdate aufgrund der Vielzahl der Knoten zu lange dauert.
                    this.treeList1.SuspendLayout();
                    // BeginUnboundLoad and EndUnboundLoad bracket the deletes so the grid updates
                    // once at the end.
                    this.treeList1.BeginUnboundLoad();

                    foreach (TreeListNode node in selectedNodes)
                    {
                        string? str = (string?)node.GetValue(this.tcName!.AbsoluteIndex);
                        if (this._AlreadyImportedNames.Contains(str!))
                        {
                            this._AlreadyImportedNames.Remove(str!);
                        }

                        this.treeList1.DeleteNode(node);
                    }

                    this.treeList1.EndUnboundLoad();
                    this.treeList1.ResumeLayout();
                    this.treeList1.Refresh();

                    this._Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        // Could be useful fur User. Skips the selection in Server-Address-Space and imports each subnode directly.
        private void SelectNodeAndImportSubnodes()
        {
            // Opens the shared node browser. On OK, every leaf below the chosen node is imported;
            // with no node chosen, the walk starts at the server root. Any exception is swallowed,
            // so a failed browse imports nothing and shows no message.
            try
            {
                if (this._NodeBrowser == null)
                {
                    this._NodeBrowser = new OpcDaNodeBrowserForm(this._ServerConnection, new DANodeElement(), true);
                }

                if (this._NodeBrowser.ShowDialog() == DialogResult.OK)
                {
                    this.GetAllChildsForNodeRecursive(this._NodeBrowser._SelectedNode);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Imports all leaves under baseNode depth-first: first its own leaves, then each branch in
        /// turn by recursion. A null baseNode means the server root with an empty browse path.
        /// </summary>
        private void GetAllChildsForNodeRecursive(DANodeElement? baseNode)
        {
            OpcLabs.BaseLib.Navigation.BrowsePath basePath;

            // Add Leaves to subBranch
            if (baseNode == null)
            {
                basePath = new OpcLabs.BaseLib.Navigation.BrowsePath();
            }
            else
            {
                basePath = baseNode.BrowsePath;
            }
            try
            {

                DANodeElementCollection subNodeLeaves;
                if (baseNode == null)
                {
                    subNodeLeaves = this._EasyDaClient.BrowseLeaves(this._ServerConnection.Location, this._ServerConnection.ServerClass);
                }
                else
                {
                    subNodeLeaves = this._EasyDaClient.BrowseLeaves(this._ServerConnection.Location, this._ServerConnection.ServerClass, baseNode.ItemId);
                }

                // Each leaf gets the parent's path plus its own name, and that path becomes the
                // channel name. Example: a parent path of Plant, Line1 and a leaf named Temp give
                // the name Plant.Line1.Temp.
                foreach (DANodeElement subNode in subNodeLeaves)
                {
                    OpcLabs.BaseLib.Navigation.BrowsePath currentPath = new OpcLabs.BaseLib.Navigation.BrowsePath(basePath);
                    currentPath.AppendBrowseName(subNode.Name);
                    subNode.BrowsePath = currentPath;
                    this.AddNodeToChannelList(subNode);
                }
            }
            catch
            {
                // ignored
            }

            // Leaves and branches are browsed in separate try blocks. A failed leaf browse does
            // not stop the descent into branches, and a failed branch browse keeps the leaves
            // already added.
            try
            {
                DANodeElementCollection subBranches;
                if (baseNode == null)
                {
                    subBranches = this._EasyDaClient.BrowseBranches(this._ServerConnection.Location, this._ServerConnection.ServerClass);
                }
                else
                {
                    subBranches = this._EasyDaClient.BrowseBranches(this._ServerConnection.Location, this._ServerConnection.ServerClass, baseNode.ItemId);
                }

                foreach (DANodeElement subNode in subBranches)
                {
                    // The path is built on a copy of basePath, so sibling branches neither share
                    // nor extend each other's path.
                    OpcLabs.BaseLib.Navigation.BrowsePath currentPath = new OpcLabs.BaseLib.Navigation.BrowsePath(basePath);
                    currentPath.AppendBrowseName(subNode.Name);
                    subNode.BrowsePath = currentPath;
                    this.GetAllChildsForNodeRecursive(subNode);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Appends a root-level row for the element unless its data type reads as unknown or its
        /// generated name is already in the grid; both cases return silently. Each call makes two
        /// property reads on the server.
        /// </summary>
        private void AddNodeToChannelList(DANodeElement element)
        {
            OpcDaNodeDataTypes dataType = this.GetDataType(element);
            OpcNodeDataDirection direction = this.GetDirection(element);

            if (dataType != OpcDaNodeDataTypes.unknown)
            {
                try
                {
                    string name = GenerateChannelNameByBrowsePath(element.BrowsePath);
                    string id = element.ItemId;
                    string deadbandType = GetOpcNodeDeadbandTypeEnumValue(OpcDaDeadbandType.None);
                    double deadbandValue = 0;
                    string iPReadWriteAccess = "n.a.";
                    bool bitCoding = false;
                    string direction2 = GetOpcNodeDataDirectionEnumValue(direction);
                    int maxSamplingInterval = 1000;
                    if (!this._AlreadyImportedNames.Contains(name))
                    {
                        // Import node directly
                        this._AlreadyImportedNames.Add(name);
                        // The value order must match the column order set in InitializeComponent:
                        // name, node id, deadband type, deadband value, max sampling interval,
                        // direction, bit access, in use, SPID, ID, data type. A null parent puts
                        // the row at root level.
                        TreeListNode nd = this.treeList1!.AppendNode(
                            new object[] { name,
                                       id,           // Knoten-ID
                                       deadbandType,       // Deadband Type
                                       deadbandValue,        // Deadband Value
                                       maxSamplingInterval, // Max. Abfrage-Interval
                                       direction2,         // Richtung
                                       bitCoding,
                                       false,       // In Benutzung
                                       default(SharedPropertyID),     // SPID
                                       this._NextEntryID, dataType}, null);

                        // The counter advances only when a row was actually appended.
                        this._NextEntryID++;
                        this.treeList1.FocusedNode = nd;

                        this._Modified = true;
                    }
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.Message);
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Joins the browse names with dots, then drops leading slashes and turns the remaining
        /// slashes into dots. Example: names "/Dev" and "A/B" join to "/Dev.A/B", which becomes
        /// "Dev.A.B". An empty path gives an empty name.
        /// </summary>
        private string GenerateChannelNameByBrowsePath(OpcLabs.BaseLib.Navigation.BrowsePath path)
        {
            string sReturn = "";

            foreach (string browseName in path.BrowseNames)
            {

                if (sReturn != "")
                {
                    sReturn += ".";
                }


                sReturn += browseName.ToString();

            }

            // Remove all leading '/'
            sReturn = sReturn.TrimStart("/".ToCharArray());
            // Replace / with "."
            sReturn = sReturn.Replace("/", ".");

            sReturn = sReturn.Replace("&#", "#");

            return sReturn;
        }

        /// <summary>
        /// Applies the same slash and "&amp;#" normalisation to a raw item id; for example,
        /// "/Dev/Temp" becomes "Dev.Temp".
        /// </summary>
        private string GenerateChannelNameByItemId(string id)
        {
            string sReturn;

            // Remove all leading '/'
            sReturn = id.TrimStart("/".ToCharArray());
            // Replace / with "."
            sReturn = sReturn.Replace("/", ".");

            sReturn = sReturn.Replace("&#", "#");

            return sReturn;
        }

        /// <summary>
        /// Converts the nodes of the TreeList to an OpcDaClientNodeList.
        /// </summary>
        /// <param name="nodes">nodes of the TreeList</param>
        /// <param name="ssel">list the entries are added to</param>
        public void TreeListToOpcDaClientChannelList(TreeListNodes nodes, OpcDaClientNodeList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                OpcDaClientNode entry = new OpcDaClientNode();
                try
                {
                    string? str = (string?)node.GetValue(this.tcName!.AbsoluteIndex);
                    if (str != null)
                    {
                        entry.Name = str;
                    }
                    // A failing conversion is only logged, and the fields after it keep the
                    // defaults of a new OpcDaClientNode.
                    try
                    {
                        entry.NodeIdString = (string?)node.GetValue(this.tcNodeID!.AbsoluteIndex);
                        entry.DeadbandType = GetOpcNodeDeadbandTypeEnumValue((string?)node.GetValue(this.tcDeadbandType!.AbsoluteIndex));
                        entry.DeadbandValue = Convert.ToDouble(node.GetValue(this.tcDeadBandValue!.AbsoluteIndex));
                        entry.MaxSamplingInterval = Convert.ToInt32(node.GetValue(this.tcMaxSamplingInterval!.AbsoluteIndex));
                        entry.DataDirection = GetOpcNodeDataDirectionEnumValue((string?)node.GetValue(this.tcDirection!.AbsoluteIndex));
                        // These are unboxing casts: the cells must hold a boxed OpcDaNodeDataTypes
                        // and a bool, as written by AppendNode and the double-click handler.
                        entry.DataType = (OpcDaNodeDataTypes)node.GetValue(this.tcDataType!.AbsoluteIndex)!;
                        entry.BitCoding = (bool)node.GetValue(this.tcBitAccess!.AbsoluteIndex)!;

                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Opc DA Client Node Editor - Error converting some Values:" + ex.Message);
                    }
                    // These casts are outside the inner try, so a bad SPID or ID cell drops the
                    // whole row through the outer catch.
                    entry.SPID = (SharedPropertyID)node.GetValue(this.tcSPID!.AbsoluteIndex)!;
                    entry.ID = (int)node.GetValue(tlcID!.AbsoluteIndex)!;

                    // Rows whose direction text maps to None, including the unknown-direction
                    // text, are left out. The ID column supplies the key.
                    if (entry.DataDirection != OpcNodeDataDirection.None)
                    {
                        ssel.Add(entry.ID.ToString(), entry);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Converts an OpcDaClientNodeList to the TreeList.
        /// </summary>
        /// <param name="ssel">list of the OPC DA client nodes</param>
        /// <param name="tl">handle to an TreeList</param>
        public void OpcDaClientChannelListToTreeList(OpcDaClientNodeList ssel, TreeList tl)
        {

            this.treeList1!.Nodes.Clear();

            //Breche Positionierung ab, da ein Positionsupdate aufgrund der Vielzahl der Knoten zu lange dauert.
            this.treeList1.SuspendLayout();
            this.treeList1.BeginUnboundLoad();

            ArrayList arr = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                OpcDaClientNode node = ssel[key];
                arr.Add(node);
            }
            IComparer myComparer = new CompareStringsWithDigits();
            arr.Sort(myComparer);

            for (int i = 0; i < arr.Count; i++)
            {
                OpcDaClientNode curEntry = (OpcDaClientNode)arr[i];
                string deadbandType = GetOpcNodeDeadbandTypeEnumValue(curEntry.DeadbandType);
                string direction = GetOpcNodeDataDirectionEnumValue(curEntry.DataDirection);


                // Uses the same column order as AddNodeToChannelList; the in-use flag comes from
                // the entry, and its column cannot be edited.
                this.treeList1.AppendNode(
                    new object[] { curEntry.Name,       // Name
                               curEntry.NodeIdString,       // Knoten-ID
                               deadbandType,       // Deadband Type
                               curEntry.DeadbandValue,        // Deadband Value
                               curEntry.MaxSamplingInterval, // Max. Abfrage Interval
                               direction,        // Richtung
                               curEntry.BitCoding,
                               curEntry.GetInUse(),        // In Benutzung
                               curEntry.SPID,      // SPID
                               curEntry.ID, curEntry.DataType}, -1);

            }

            this.treeList1.EndUnboundLoad();
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();

        }

        /// <summary>
        /// Values other than None and Percent give an empty string, which the string overload maps
        /// back to None.
        /// </summary>
        private string GetOpcNodeDeadbandTypeEnumValue(OpcDaDeadbandType deadbandType)
        {
            string sReturn = string.Empty;
            switch (deadbandType)
            {
                case OpcDaDeadbandType.None:
                    sReturn = InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE;
                    break;
                case OpcDaDeadbandType.Percent:
                    sReturn = InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT;
                    break;
            }
            return (sReturn);
        }

        /// <summary>
        /// Any unmatched string, including an empty one, gives None.
        /// </summary>
        private OpcDaDeadbandType GetOpcNodeDeadbandTypeEnumValue(string sValue)
        {
            OpcDaDeadbandType lReturn = OpcDaDeadbandType.None;
            if (sValue == InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE)
            {
                lReturn = OpcDaDeadbandType.None;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT)
            {
                lReturn = OpcDaDeadbandType.Percent;
            }

            return (lReturn);
        }

        /// <summary>
        /// None and any unlisted value show the unknown-direction text.
        /// </summary>
        private string GetOpcNodeDataDirectionEnumValue(OpcNodeDataDirection dataDirection)
        {
            string sReturn = string.Empty;
            switch (dataDirection)
            {
                case OpcNodeDataDirection.Read:
                    sReturn = InvisibleRes.ENUM_OPC_IODIRECTION_READ;
                    break;
                case OpcNodeDataDirection.Write:
                    sReturn = InvisibleRes.ENUM_OPC_IODIRECTION_WRITE;
                    break;
                case OpcNodeDataDirection.ReadWrite:
                    sReturn = InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE;
                    break;
                default:
                    sReturn = InvisibleRes.ENUM_OPC_IODIRECTION_UNKNOWN;
                    break;
            }
            return (sReturn);
        }

        /// <summary>
        /// Anything other than the three direction strings, such as the unknown-direction text,
        /// gives None, which makes TreeListToOpcDaClientChannelList skip the row.
        /// </summary>
        private OpcNodeDataDirection GetOpcNodeDataDirectionEnumValue(string sValue)
        {
            OpcNodeDataDirection lReturn = OpcNodeDataDirection.None;
            if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_READ)
            {
                lReturn = OpcNodeDataDirection.Read;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_WRITE)
            {
                lReturn = OpcNodeDataDirection.Write;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE)
            {
                lReturn = OpcNodeDataDirection.ReadWrite;
            }

            return (lReturn);
        }

        /// <summary>
        /// The designer already sets Cancel as this button's result, and this handler overrides it.
        /// With changes, a Yes answer closes with Cancel and any other answer closes with OK;
        /// without changes, it closes with Cancel.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    System.Windows.Forms.DialogResult result = DataChanged.CheckYesNo(this);
                    if (result == DialogResult.Yes)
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
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the committed name with the one EditorUtils.GenerateChannelName returns for the
        /// grid's name column, the base name from resources, the unallowed names and the "000"
        /// argument. A failure is only logged, and the typed value stays.
        /// </summary>
        private void RepositoryItemTextEdit1_Validating(object? sender, CancelEventArgs? e)
        {
            try
            {
                string name = ((string)((TextEdit)sender!).EditValue);

                ((TextEdit)sender!).EditValue = EditorUtils.GenerateChannelName(this.treeList1!, this.tcName!.AbsoluteIndex, name, InvisibleRes.OPC_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true when a row other than the focused one has the same name, compared
        /// case-insensitively, so "Tank1" and "TANK1" collide.
        /// </summary>
        private bool IsNameAlreadyUsed(string sName)
        {
            bool lReturn = false;

            foreach (TreeListNode node in this.treeList1!.Nodes)
            {
                if (this.treeList1.FocusedNode! != node)
                {
                    string? str = (string?)node.GetValue(this.tcName!.AbsoluteIndex);
                    if (((string)str!).ToLower() == sName.ToLower())
                    {
                        lReturn = true;
                        break;
                    }
                }
            }
            return lReturn;

        }


        /// <summary>
        /// Cancels the cell editor for the read-only in-use column. For the bit-access column, it
        /// also cancels unless the focused row's data type is one of the three boolean forms.
        /// </summary>
        private void treeList1_ShowingEditor(object? sender, CancelEventArgs? e)
        {
            TreeListNode parent;

            parent = this.treeList1!.FocusedNode!;
            int index = ((TreeList)sender!).FocusedColumn.AbsoluteIndex;
            // "In Use" column is readonly (just info)
            if (index == this.tcInUse!.AbsoluteIndex)
            {
                e!.Cancel = true;
            }

            // "Bit Access" Column is only editable for Boolean-DataTypes
            if (index == this.tcBitAccess!.AbsoluteIndex)
            {
                // The data type cell holds a boxed OpcDaNodeDataTypes, so this unboxing cast needs
                // exactly that type.
                OpcDaNodeDataTypes dataType = (OpcDaNodeDataTypes)parent.GetValue(this.tcDataType!.AbsoluteIndex)!;
                switch (dataType)
                {
                    case OpcDaNodeDataTypes.boolean:
                    case OpcDaNodeDataTypes.VT_ARRAY_boolean:
                    case OpcDaNodeDataTypes.VT_BYREF_boolean:
                        break;
                    default:
                        e!.Cancel = true;
                        break;
                }

            }

        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Opens the item picker on the current server, preselecting the item when id is not empty.
        /// On OK it returns true and fills id, a dot-separated name, the direction as display text
        /// and the data type read from the server. On cancel, the outs keep their empty defaults.
        /// An exception is logged, shown as a message and yields false.
        /// </summary>
        private bool ReadNodeData(ref string id, out string name, out string direction, out OpcDaNodeDataTypes dataType, out DANodeElement nodeElement)
        {
            bool result = false;
            nodeElement = new DANodeElement();
            direction = "";
            name = "";
            dataType = OpcDaNodeDataTypes.unknown;

            try
            {
                DAItemDialog dialog = new DAItemDialog();
                dialog.ServerDescriptor.Location = this._ServerConnection.Location;
                dialog.ServerDescriptor.ServerClass = this._ServerConnection.ServerClass;

                if (id != "")
                {
                    dialog.NodeDescriptor = new DANodeDescriptor(id);
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    nodeElement = dialog.NodeElement;
                    id = dialog.NodeElement.ItemId;
                    name = this.GenerateChannelNameByBrowsePath(dialog.NodeElement.BrowsePath);
                    direction = this.GetOpcNodeDataDirectionEnumValue(this.GetDirection(dialog.NodeElement));
                    dataType = this.GetDataType(dialog.NodeElement);
                    result = true;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("OPC DA ReadNodeDate() Exception: " + ex.Message);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }

            return result;
        }

        /// <summary>
        /// Reads the item's AccessRights property and casts its number to OpcNodeDataDirection. Any
        /// failure, such as an unreachable server, is logged and yields None.
        /// </summary>
        private OpcNodeDataDirection GetDirection(DANodeElement node)
        {
            OpcNodeDataDirection result = OpcNodeDataDirection.None;

            try
            {
                // Read access rights from node
                // Read == 1, Write == 2, ReadWrite == 3

                object value = this._EasyDaClient.GetPropertyValue(new OpcLabs.EasyOpc.ServerDescriptor(this._ServerConnection.Location, this._ServerConnection.ServerClass), node.ItemId, new DAPropertyDescriptor(DAPropertyId.FromDAPropertyIds(DAPropertyIds.AccessRights)));

                result = (OpcNodeDataDirection)Convert.ToInt16(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("OPC-DA Editor GetDirection() Error: " + ex.Message);
            }

            return result;

        }

        /// <summary>
        /// Reads the item's DataType property and casts it through Int16. Any failure yields
        /// unknown, which makes AddNodeToChannelList skip the item.
        /// </summary>
        private OpcDaNodeDataTypes GetDataType(DANodeElement node)
        {
            OpcDaNodeDataTypes result = OpcDaNodeDataTypes.unknown;

            try
            {
                // Read Datatype From Node

                object value = this._EasyDaClient.GetPropertyValue(new OpcLabs.EasyOpc.ServerDescriptor(this._ServerConnection.Location, this._ServerConnection.ServerClass), node.ItemId, new DAPropertyDescriptor(DAPropertyId.FromDAPropertyIds(DAPropertyIds.DataType)));

                OpcDaNodeDataTypes dataType = (OpcDaNodeDataTypes)Convert.ToInt16(value);



                result = (OpcDaNodeDataTypes)Convert.ToInt16(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("OPC-DA Editor GetDataType() Error: " + ex.Message);
            }

            return result;

        }

        /// <summary>
        /// Reopens the picker at the focused row's node id. On OK, the row's node id, name,
        /// direction and data type are overwritten, and its other cells keep their values. The new
        /// name is not checked against the names already in the grid.
        /// </summary>
        private void repositoryItemTextEdit2_DoubleClick(object sender, EventArgs e)
        {
            // Edit channel data directly

            string id = (string)this.treeList1!.FocusedNode.GetValue(this.tcNodeID!.AbsoluteIndex)!;
            string direction = "";
            string name = "";
            OpcDaNodeDataTypes dataType = OpcDaNodeDataTypes.unknown;
            OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement nodeElement;  // not used here

            if (this.ReadNodeData(ref id, out name, out direction, out dataType, out nodeElement))
            {
                this.treeList1.FocusedNode.SetValue(this.tcNodeID.AbsoluteIndex, id);
                this.treeList1.FocusedNode.SetValue(this.tcName!.AbsoluteIndex, name);
                this.treeList1.FocusedNode.SetValue(this.tcDirection!.AbsoluteIndex, direction);
                this.treeList1.FocusedNode.SetValue(this.tcDataType!.AbsoluteIndex, dataType);
            }
        }



        #endregion

        /// <summary>
        /// Starts the recursive import of a whole branch.
        /// </summary>
        private void barBtnImportSubnode_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.SelectNodeAndImportSubnodes();
        }

        /// <summary>
        /// An edit in one of the grid's cell editors commits the cell and marks the list changed.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            // PostEditor writes the open editor's value into the cell at once, so a later
            // EditValue read sees it. This handler is hooked to Leave for the deadband type and
            // sampling editors, and to EditValueChanged for the deadband value and bit access
            // editors.
            treeList1.PostEditor();
            _Modified = true;
        }
    }
}
