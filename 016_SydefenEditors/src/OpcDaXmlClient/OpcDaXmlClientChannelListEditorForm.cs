/*
 * Edits a list of OPC DA-XML client channels in a tree-list grid, one row per channel, with each
 * row's cells holding name, item ID, node path, deadband settings, sampling interval, direction,
 * bit access, in-use flag, shared property ID, numeric ID and data type. Setting EditValue copies
 * the incoming list, builds the server descriptor and fills the grid. Reading it rebuilds a fresh
 * list from the rows. Rows come from a single-item picker dialog or from a recursive browse under
 * a chosen node. Both paths ask the server for each item's access rights and data type before
 * adding a row. _AlreadyImportedNames keeps channel names unique across both paths and deletions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.OpcDaXmlClient;
using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;
using OpcLabs.EasyOpc.DataAccess.Forms.Browsing;
using Sydefen.Editors.OpcDaClient;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.OpcDaXmlClient
{
    public partial class OpcDaXmlClientChannelListEditorForm : DevExpress.XtraEditors.XtraForm


	{
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private TreeList treeList1;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private TreeListColumn tcSPID;

        /// <summary>
        /// Wires name validation and fills the two combo editors with the same resource strings
        /// that the text-to-enum mapping methods compare against, so a picked entry always converts
        /// back to its enum value.
        /// </summary>
        public OpcDaXmlClientChannelListEditorForm()
        {
            InitializeComponent();
            repositoryItemTextEdit1.Validating += repositoryItemTextEdit1_Validating;
            repositoryItemComboBox1.Items.Clear();
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT);
            repositoryItemComboBox3.Items.Clear();
            repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READ);
            repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_WRITE);
            repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE);
            treeList1.ColumnPanelRowHeight = 20;
        }





        /// <summary>
        /// The getter builds a new list from the grid rows on each call rather than returning the
        /// stored copy, then attaches the current server connection and a copy of the unallowed
        /// names.
        /// </summary>
        public OpcDaXmlClientNodeList EditValue
        {
            get
            {
                OpcDaXmlClientNodeList psel = new OpcDaXmlClientNodeList();
                // Only rows whose direction text maps to a known direction end up in the result;
                // see TreeListToOpcDaXmlClientChannelList.
                TreeListToOpcDaXmlClientChannelList(treeList1.Nodes, psel);
                psel.ServerConnection = _ServerConnection;
                psel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    psel.UnallowedNames.AddRange(_UnallowedNames);
                }
                return psel;
            }
            set
            {
                if (value != null)
                {
                    // Each entry is cloned, so grid edits never touch the caller's objects.
                    _OpcDaXmlClientChannelEntryList.Clear();
                    foreach (string skey in value.Keys)
                    {
                        _OpcDaXmlClientChannelEntryList.Add(skey,
                                                               (OpcDaXmlClientNode)value[skey].Clone());

                        //check if id is the highest value of all entries
                        int itempID = Convert.ToInt32(skey);
                        if (itempID > _NextEntryID)
                        {
                            _NextEntryID = itempID;
                        }
                    }
                    // After the loop _NextEntryID is one past the largest key: keys "3", "7" and
                    // "12" give 13, so new rows never reuse an existing ID.
                    _NextEntryID++;
                    OpcDaXmlClientChannelListToTreeList(_OpcDaXmlClientChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }

                // Runs even when value is null, re-adding the names of whatever entries are
                // already held.
                foreach (OpcDaXmlClientNode entry in _OpcDaXmlClientChannelEntryList.Values)
                {
                    _AlreadyImportedNames.Add(entry.Name);
                }
                if (value != null)
                    _ServerConnection = value.ServerConnection;
                // The descriptor is rebuilt on every assignment, so each later browse or property
                // read uses these credentials; with no value assigned it comes from the default
                // connection object.
                if (_ServerConnection.UseCredentials)
                {
                    OpcLabs.BaseLib.Security.NetworkSecurity ns;
                    // An empty domain selects the two-argument form, so user and password are sent
                    // without a domain.
                    if (_ServerConnection.Domain != "")
                    {
                        ns = new OpcLabs.BaseLib.Security.NetworkSecurity(_ServerConnection.User,
                                                                               _ServerConnection.Password,
                                                                               _ServerConnection.Domain);
                    }
                    else
                    {
                        ns = new OpcLabs.BaseLib.Security.NetworkSecurity(_ServerConnection.User, _ServerConnection.Password);
                    }
                    _ServerDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(_ServerConnection.Location, ns);
                }

                else
                {
                    _ServerDescriptor = new OpcLabs.EasyOpc.ServerDescriptor(_ServerConnection.Location);
                }

            }

        }

        /// <summary>
        /// Starts as a default connection so the setter can build a descriptor even if it receives
        /// null.
        /// </summary>
        private OpcDaXmlServerConnection _ServerConnection = new OpcDaXmlServerConnection();


		/// <summary>
		/// Names passed through to the name generator and copied back out by the getter.
		/// </summary>
		private StringList _UnallowedNames = new StringList();



		/// <summary>
		/// One client instance serves every browse and property read in this form.
		/// </summary>
		private OpcLabs.EasyOpc.DataAccess.EasyDAClient _EasyDaClient = new OpcLabs.EasyOpc.DataAccess.EasyDAClient();
        

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of the Columns.AddRange call fixes each column's absolute index. The object
		/// arrays passed to AppendNode in AddNodeToChannelList and
		/// OpcDaXmlClientChannelListToTreeList list values in that same order, so adding or moving
		/// a column means changing both arrays.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcDaXmlClientChannelListEditorForm));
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
            this.tcNodePath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.NodePathTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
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
            ((System.ComponentModel.ISupportInitialize)(this.NodePathTextEdit3)).BeginInit();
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
            resources.ApplyResources(this.bar1, "bar1");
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
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bar2
            // 
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcNodeID,
            this.tcNodePath,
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
            this.repositoryItemCheckEdit1,
            this.NodePathTextEdit3});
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
            // tcNodePath
            // 
            resources.ApplyResources(this.tcNodePath, "tcNodePath");
            this.tcNodePath.ColumnEdit = this.NodePathTextEdit3;
            this.tcNodePath.FieldName = "NodePath";
            this.tcNodePath.Name = "tcNodePath";
            // 
            // NodePathTextEdit3
            // 
            resources.ApplyResources(this.NodePathTextEdit3, "NodePathTextEdit3");
            this.NodePathTextEdit3.Name = "NodePathTextEdit3";
            this.NodePathTextEdit3.ReadOnly = true;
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
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            this.repositoryItemSpinEdit1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDirection
            // 
            resources.ApplyResources(this.tcDirection, "tcDirection");
            this.tcDirection.ColumnEdit = this.repositoryItemComboBox3;
            this.tcDirection.FieldName = "Direction";
            this.tcDirection.Name = "tcDirection";
            this.tcDirection.OptionsColumn.AllowEdit = false;
            this.tcDirection.OptionsColumn.AllowMove = false;
            this.tcDirection.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDirection.OptionsColumn.ReadOnly = true;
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
            this.tcBitAccess.FieldName = "Bit Access";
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
            // OpcDaXmlClientChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("OpcDaXmlClientChannelListEditorForm.IconOptions.Icon")));
            this.Name = "OpcDaXmlClientChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NodePathTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Opens the item picker and, on OK, adds the picked element as a new row. Only the element
        /// is used; the other out values are read again inside AddNodeToChannelList.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {

                OpcDaXmlNodeDataTypes _DataType = 0;
                OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement pNode;

                string channelItemName = "";
                string direction = "";

                string nodeId = "";
                string nodePath = "";

                
                if (ReadNodeData(ref nodeId, ref nodePath, out channelItemName, out direction, out _DataType, out pNode))
                {
                    AddNodeToChannelList(pNode);

                }
            }
            catch (Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row and frees its channel name so the same item can be imported
        /// again.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // The selection is copied first so the removal loop walks a separate list
                    // rather than the live selection while rows are being deleted.
                    List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodesToRemove = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        nodesToRemove.Add(treeList1.Selection[i]);
                    }
                    treeList1.SuspendLayout();
                    // The batch of deletions runs inside one unbound-load block so the grid
                    // updates once at the end.
                    treeList1.BeginUnboundLoad();
                    foreach (TreeListNode node in nodesToRemove)
                    {
                        string channelName = (string)node.GetValue(tcName.AbsoluteIndex);

                        if(_AlreadyImportedNames.Contains(channelName))
                        {
                            _AlreadyImportedNames.Remove(channelName);
                        }
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    _Modified = true;
                }
            }
            catch (Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Lets the user pick a node in the browser form, then imports every data item below it.
        /// The browser form is created on first use and kept, so it is reused on later imports. Any
        /// exception here is swallowed without a message.
        /// </summary>
        private void SelectNodeAndImportSubnodes()
        {
            try
            {
                if(_NodeBrowser == null)
                {
                    _NodeBrowser = new OpcDaXmlNodeBrowserForm(_ServerConnection, new OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement(), true);
                }
                if (_NodeBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetAllChildsForNodeRecursive(_NodeBrowser._SelectedNode);
                }
            }
            catch
            {

            }
        }

       


        /// <summary>
        /// Imports all leaves under baseNode, then recurses into each branch, depth first. A null
        /// baseNode means the server root. Each child gets a BrowsePath of its parent's path plus
        /// its own name, and that path later becomes the channel name. Leaf and branch browsing sit
        /// in separate try blocks, so a failed leaf browse still lets branches be walked, and a
        /// failed branch browse ends only this level.
        /// </summary>
        private void GetAllChildsForNodeRecursive(OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement baseNode)
        {
            OpcLabs.EasyOpc.DataAccess.DANodeDescriptor nodeDescriptor = null;
            OpcLabs.BaseLib.Navigation.BrowsePath browsePath = null;
            if (baseNode == null)
            {
                browsePath = new OpcLabs.BaseLib.Navigation.BrowsePath();
            }

            else
            {
                // The parent path comes from the node's own BrowsePath, else from "/" plus its
                // item ID, else an empty path; an exception while parsing the item ID falls
                // through to the empty path.
                if((baseNode as OpcLabs.EasyOpc.NodeElement).BrowsePath != null)
                {
                    browsePath = (baseNode as OpcLabs.EasyOpc.NodeElement).BrowsePath;
                }
                else if (baseNode.ItemId != null)
                {
                    try
                    {
                        browsePath = new OpcLabs.BaseLib.Navigation.BrowsePath("/" + baseNode.ItemId);
                    }
                    catch (Exception)
                    {
                    }
                }

                if(browsePath == null)
                {
                    browsePath = new OpcLabs.BaseLib.Navigation.BrowsePath();
                }

                // A null NodePath is replaced by an empty string in the descriptor used for
                // browsing.
                if((baseNode as OpcLabs.EasyOpc.NodeElement).NodePath != null)
                {
                    nodeDescriptor = new OpcLabs.EasyOpc.DataAccess.DANodeDescriptor(baseNode.ItemId) { NodePath = (baseNode as OpcLabs.EasyOpc.NodeElement).NodePath };
                }
                else
                {
                    nodeDescriptor = new OpcLabs.EasyOpc.DataAccess.DANodeDescriptor(baseNode.ItemId) { NodePath = "" };
                }

            }





            try
            {
                OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElementCollection leaves;
                if (baseNode == null)
                {
                    leaves = _EasyDaClient.BrowseLeaves(_ServerDescriptor);
                }
                else
                {
                    leaves = _EasyDaClient.BrowseLeaves(_ServerDescriptor, nodeDescriptor);
                }
                foreach (OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement element in leaves)
                {
                    // A copy is made per child so appending one child's name does not alter the
                    // shared parent path used by its siblings.
                    OpcLabs.BaseLib.Navigation.BrowsePath subPath = new OpcLabs.BaseLib.Navigation.BrowsePath(browsePath);

                    subPath.AppendBrowseName(element.Name);
                    (element as OpcLabs.EasyOpc.NodeElement).BrowsePath = subPath;
                    AddNodeToChannelList(element);
                }
            }
            catch
            {
            }
            try
            {
                OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElementCollection branches;
                if (baseNode == null)
                {
                    branches = _EasyDaClient.BrowseBranches(_ServerDescriptor);
                }
                else
                {
                    branches = _EasyDaClient.BrowseBranches(_ServerDescriptor, nodeDescriptor);
                }
                foreach (OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement element in branches)
                {
                    OpcLabs.BaseLib.Navigation.BrowsePath subPath = new OpcLabs.BaseLib.Navigation.BrowsePath(browsePath);

                    subPath.AppendBrowseName(element.Name);
                    (element as OpcLabs.EasyOpc.NodeElement).BrowsePath = subPath;
                    GetAllChildsForNodeRecursive(element);
                }
            }
            catch (Exception)
            {

            }


        }

        /// <summary>
        /// Adds one grid row for an item whose data type the server reports, with defaults: no
        /// deadband, deadband value 0, sampling interval 1000, bit access off, not in use, default
        /// shared property ID. Items whose type reads as Unknown are skipped silently, as are items
        /// whose generated name is already in _AlreadyImportedNames. Each call makes two server
        /// property reads.
        /// </summary>
        private void AddNodeToChannelList(DANodeElement element)
        {

            OpcDaXmlNodeDataTypes dataType = GetDataType(element);
            OpcNodeDataDirection dataDirection = GetDirection(element);
            if (dataType != OpcDaXmlNodeDataTypes.Unknown)
            {
                try
                {

                    string channelItemName = GenerateChannelNameByBrowsePath(element.BrowsePath);
                    string nodeID = element.ItemId;
                    string nodePath = element.NodePath;

                    string cDeadbandType = GetOpcNodeDeadbandTypeEnumValue(OpcDaXmlDeadbandType.None);
                    double dblDeadbandValue = 0;
                    bool bitAccess = false;

                    string strDirection = GetOpcNodeDataDirectionEnumValue(dataDirection);
                    int lMaxSamplingIntervall = 1000;

                    if (!_AlreadyImportedNames.Contains(channelItemName))
                    {
                        _AlreadyImportedNames.Add(channelItemName);
                        // Values follow the column order set in InitializeComponent; the row takes
                        // the next free ID, which is then advanced.
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.AppendNode(new object[] { channelItemName, nodeID, nodePath, cDeadbandType, dblDeadbandValue, lMaxSamplingIntervall, strDirection, bitAccess, false, default(SharedPropertyID), _NextEntryID,dataType }, null);
                        _NextEntryID++;
                        treeList1.FocusedNode = node;
                        _Modified = true;
                    }

                }
                catch (Exception e)
                {
                    MsgBoxes.Error(e.Message);
                    Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                }
            }
        }
        /// <summary>
        /// Joins the browse names with dots, trims leading slashes, turns any remaining slash into
        /// a dot and replaces "&amp;#" with "#". For browse names "/Area" and "Tank/Level" the join
        /// gives "/Area.Tank/Level" and the result is "Area.Tank.Level".
        /// </summary>
        private string GenerateChannelNameByBrowsePath(OpcLabs.BaseLib.Navigation.BrowsePath path)
        {
            string channelItemName = "";
            foreach (string bName in path.BrowseNames)
            {
                if (channelItemName != "")
                {
                    channelItemName += ".";
                }
                channelItemName += bName.ToString();
            }
            channelItemName = channelItemName.TrimStart("/".ToCharArray()).Replace("/", ".").Replace("&#", "#");
            return channelItemName;
        }

        /// <summary>
        /// Converts the given nodes into entries keyed by their ID as text; children of these nodes
        /// are not visited. If converting a cell fails, the remaining fields keep their defaults
        /// and only a trace is written. A failure reading SPID or ID drops the row through the
        /// outer catch.
        /// </summary>
        public void TreeListToOpcDaXmlClientChannelList(TreeListNodes nodes, OpcDaXmlClientNodeList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                OpcDaXmlClientNode opcDaXmlClient = new OpcDaXmlClientNode();
                try
                {
                    string channelItemName = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (channelItemName != null)
                        opcDaXmlClient.Name = channelItemName;
                    try
                    {
                        opcDaXmlClient.NodeIdString = (string)node.GetValue(tcNodeID.AbsoluteIndex);
                        opcDaXmlClient.NodePath = (string)node.GetValue(tcNodePath.AbsoluteIndex);
                        opcDaXmlClient.DeadbandType = GetOpcNodeDeadbandTypeEnumValue((string)node.GetValue(tcDeadbandType.AbsoluteIndex));
                        opcDaXmlClient.DeadbandValue = Convert.ToDouble(node.GetValue(tcDeadBandValue.AbsoluteIndex));
                        opcDaXmlClient.MaxSamplingInterval = Convert.ToInt32(node.GetValue(tcMaxSamplingInterval.AbsoluteIndex));
                        opcDaXmlClient.DataDirection = GetOpcNodeDataDirectionEnumValue((string)node.GetValue(tcDirection.AbsoluteIndex));
                        opcDaXmlClient.DataType = (OpcDaXmlNodeDataTypes)node.GetValue(tcDataType.AbsoluteIndex);
                        opcDaXmlClient.BitCoding = (bool)node.GetValue(tcBitAccess.AbsoluteIndex);
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("Opc DA Client Node Editor - Error converting some Values:" + ex.Message);
                    }
                    opcDaXmlClient.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    opcDaXmlClient.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    // Rows whose direction text does not map to Read, Write or ReadWrite are left
                    // out of the result, so items shown with the unknown-direction text are lost
                    // when the list is read back.
                    if(opcDaXmlClient.DataDirection != OpcNodeDataDirection.Unknown)
                    {
                        ssel.Add(opcDaXmlClient.ID.ToString(), opcDaXmlClient);
                    }

                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Clears the grid and refills it from the list, in the order given by
        /// CompareStringsWithDigits rather than by key order.
        /// </summary>
        public void OpcDaXmlClientChannelListToTreeList(OpcDaXmlClientNodeList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();
            ArrayList sorty = new ArrayList();
            foreach(String skey in ssel.Keys)
            {
                OpcDaXmlClientNode i = ssel[skey];
                sorty.Add(i);
            }
            System.Collections.IComparer myComparer = new CompareStringsWithDigits();
            sorty.Sort(myComparer);
            for (int cnt = 0; cnt < sorty.Count; cnt++)
            {
                OpcDaXmlClientNode i = (OpcDaXmlClientNode)sorty[cnt];
                string sDeadbandType = GetOpcNodeDeadbandTypeEnumValue(i.DeadbandType);
                string sDataDirecton = GetOpcNodeDataDirectionEnumValue(i.DataDirection);


                // A parent ID of -1 appends each entry at the top level; the value order must
                // match the column order.
                treeList1.AppendNode(new object[] { i.Name, i.NodeIdString, i.NodePath, sDeadbandType,i.DeadbandValue, i.MaxSamplingInterval, sDataDirecton, i.BitCoding, i.GetInUse(), i.SPID, i.ID,i.DataType }, -1);
            }
            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// An enum value other than None or Percent maps to an empty string.
        /// </summary>
        private string GetOpcNodeDeadbandTypeEnumValue(OpcDaXmlDeadbandType deadbandType)
        {
            string sResult = string.Empty;
            switch (deadbandType)
            {
                case OpcDaXmlDeadbandType.None:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE;
                    break;
                case OpcDaXmlDeadbandType.Percent:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT;
                    break;
            }
            return sResult;
        }

        /// <summary>
        /// Any text that matches neither resource string, including empty or null, maps to None.
        /// </summary>
        private OpcDaXmlDeadbandType GetOpcNodeDeadbandTypeEnumValue(string sValue)
        {
            OpcDaXmlDeadbandType result = OpcDaXmlDeadbandType.None;
            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE)
            {
                result = OpcDaXmlDeadbandType.None;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT)
            {
                result = OpcDaXmlDeadbandType.Percent;
            }
            return result;
        }



        /// <summary>
        /// Every value other than Read, Write and ReadWrite, including ones cast from unexpected
        /// server codes, shows as the unknown-direction text.
        /// </summary>
        private string GetOpcNodeDataDirectionEnumValue(OpcNodeDataDirection dataDirection)
        {
            string sResult = string.Empty;
            switch (dataDirection)
            {
                case OpcNodeDataDirection.Read:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_READ;
                    break;
                case OpcNodeDataDirection.Write:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_WRITE;
                    break;
                case OpcNodeDataDirection.ReadWrite:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE;
                    break;
                default:
                    sResult = Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_UNKNOWN;
                    break;
            }
            return sResult;
        }

        /// <summary>
        /// The reverse mapping: unmatched text, including the unknown-direction text, gives
        /// Unknown.
        /// </summary>
        private OpcNodeDataDirection GetOpcNodeDataDirectionEnumValue(string sValue)
        {
            OpcNodeDataDirection result = OpcNodeDataDirection.Unknown;
            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_READ)
                result = OpcNodeDataDirection.Read;
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_WRITE)
                result = OpcNodeDataDirection.Write;
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE)
                result = OpcNodeDataDirection.ReadWrite;
            return result;
        }

        /// <summary>
        /// With no changes the dialog closes as Cancel. With changes the user is asked; a Yes
        /// answer closes as Cancel, and any other answer closes as OK so the caller reads the
        /// edited list.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult sRes = DataChanged.CheckYesNo(this);
                    if (sRes == DialogResult.Yes)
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
            catch (Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Passes the typed name to EditorUtils.GenerateChannelName together with the grid, the
        /// name column, a base name, the unallowed names and the "000" pattern, and replaces the
        /// editor's value with the returned name. Failures are only traced.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {

                String newName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, InvisibleRes.OPC_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception exc) { Sydefen.Definitions.SimpleTrace.Error(exc.ToString()); }
        }

        /// <summary>
        /// Blocks editing of the in-use column on every row. The bit-access column is editable only
        /// for Boolean, SByte, Byte and the Int16, Int32 and Int64 ranges; those range checks rely
        /// on the numeric order of the data-type enum values. Other columns are left to their own
        /// settings.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int colAbsIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
            if (colAbsIndex == tcInUse.AbsoluteIndex)
            {
                e.Cancel = true;
            }
            if (colAbsIndex == this.tcBitAccess.AbsoluteIndex)
            {
                // The data-type cell must hold an OpcDaXmlNodeDataTypes value for this cast to
                // succeed.
                OpcDaXmlNodeDataTypes type = (OpcDaXmlNodeDataTypes)node.GetValue(tcDataType.AbsoluteIndex);
                if(type==OpcDaXmlNodeDataTypes.Boolean || type == OpcDaXmlNodeDataTypes.SByte || type == OpcDaXmlNodeDataTypes.Byte ||
                    (type >=OpcDaXmlNodeDataTypes.Int16 && type <= OpcDaXmlNodeDataTypes.Short ) || 
                    (type >=OpcDaXmlNodeDataTypes.Int32 && type <= OpcDaXmlNodeDataTypes.Int) ||
                    (type>=OpcDaXmlNodeDataTypes.Int64 && type <= OpcDaXmlNodeDataTypes.Long)
                    )
                {

                }
                else
                {
                    e.Cancel = true;
                }
            }


        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Shows the item picker, preselecting nodeId and nodePath when nodeId is non-empty. On OK
        /// it returns true and fills all outputs from the picked element, with name derived from
        /// its browse path and direction and data type read from the server. On Cancel or an
        /// exception the outputs keep the defaults set at the top and it returns false; an
        /// exception also shows an error message.
        /// </summary>
        private bool ReadNodeData(ref string nodeId,ref string nodePath, out string name, out string direction,out OpcDaXmlNodeDataTypes dataType, out OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement nodeElement)
        {
            bool bRet = false;
            // Outputs get defaults before the try, so every out value is set on all paths.
            nodeElement = new OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement();
            direction = "";
            name = "";
            dataType = 0;

            try
            {
                OpcLabs.EasyOpc.DataAccess.Forms.Browsing.DAItemDialog dlg = new OpcLabs.EasyOpc.DataAccess.Forms.Browsing.DAItemDialog();

                dlg.ServerDescriptor = _ServerDescriptor;
                if (nodeId != "")
                {
                    dlg.NodeDescriptor = new DANodeDescriptor(nodeId);
                    dlg.NodeDescriptor.NodePath = nodePath;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    nodeElement = dlg.NodeElement;
                    nodeId = dlg.NodeElement.ItemId;
                    // The path comes from the dialog's descriptor, not from the element.
                    nodePath = dlg.NodeDescriptor.NodePath;
                    name = GenerateChannelNameByBrowsePath(dlg.NodeElement.BrowsePath);
                    direction = GetOpcNodeDataDirectionEnumValue(GetDirection(dlg.NodeElement));
                    bRet = true;
                    dataType = GetDataType(dlg.NodeElement);
                }
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("OPC DA-XML ReadNodeData() Exception: " + exc.Message);
                Sydefen.Utils.MsgBoxes.Error("OPC Error: " + Sydefen.Resources.UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }
            return bRet;
        }


        /// <summary>
        /// Reads the item's access-rights property from the server and casts its 16-bit integer
        /// value straight to the direction enum. Any failure is traced and gives Unknown.
        /// </summary>
        private OpcNodeDataDirection GetDirection(OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement node)
        {
            OpcNodeDataDirection direction = OpcNodeDataDirection.Unknown;
            try
            {
                object val = _EasyDaClient.GetPropertyValue(_ServerDescriptor, new DANodeDescriptor(node.ItemId),
                              new OpcLabs.EasyOpc.DataAccess.DAPropertyDescriptor(DAPropertyId.FromDAPropertyIds(DAPropertyIds.AccessRights)));
                direction = (OpcNodeDataDirection)Convert.ToInt16(val);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("OPC-DA Editor GetDirection() Error: " + ex.Message);
            }
            return direction;
        }

        /// <summary>
        /// Reads the item's data-type property and casts its 16-bit integer value to the data-type
        /// enum. Any failure gives Unknown, which makes AddNodeToChannelList skip the item.
        /// </summary>
        private OpcDaXmlNodeDataTypes GetDataType(OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement node)
        {
            OpcDaXmlNodeDataTypes dataType = OpcDaXmlNodeDataTypes.Unknown;
            try
            {
                object val = _EasyDaClient.GetPropertyValue(_ServerDescriptor, new DANodeDescriptor(node.ItemId),
                              new OpcLabs.EasyOpc.DataAccess.DAPropertyDescriptor(DAPropertyId.FromDAPropertyIds(DAPropertyIds.DataType)));
                dataType = (OpcDaXmlNodeDataTypes)Convert.ToInt16(val);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("OPC-DA Editor GetDataType() Error: " + ex.Message);
            }
            return dataType;
        }

        /// <summary>
        /// Double-clicking the item-ID cell reopens the picker at the focused row's current item.
        /// On OK it overwrites that row's ID, path, name, direction and data type; the other cells
        /// keep their values.
        /// </summary>
        private void repositoryItemTextEdit2_DoubleClick(object sender, EventArgs e)
        {
            string nodeId = (string)treeList1.FocusedNode.GetValue(tcNodeID.AbsoluteIndex);
            string nodePath = (string)treeList1.FocusedNode.GetValue(tcNodePath.AbsoluteIndex);
            string direction = "";
            string name = "";
            OpcLabs.EasyOpc.DataAccess.AddressSpace.DANodeElement nodeElement;
            OpcDaXmlNodeDataTypes datatype = 0;
            if (ReadNodeData(ref nodeId, ref nodePath, out name, out direction,out datatype,out nodeElement))
            {
                treeList1.FocusedNode.SetValue(tcNodeID.AbsoluteIndex, nodeId);
                treeList1.FocusedNode.SetValue(tcNodePath.AbsoluteIndex, nodePath);
                treeList1.FocusedNode.SetValue(tcName.AbsoluteIndex, name);
                treeList1.FocusedNode.SetValue(tcDirection.AbsoluteIndex, direction);
                treeList1.FocusedNode.SetValue(tcDataType.AbsoluteIndex, datatype);
            }
        }

        private void barBtnImportSubnode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SelectNodeAndImportSubnodes();
        }

        private DevExpress.XtraBars.BarButtonItem barBtnImportSubnode;
        private TreeListColumn tcNodePath;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit NodePathTextEdit3;
        /// <summary>
        /// Set whenever rows are added, deleted or edited; btnCancel_Click reads it to decide
        /// whether to ask before closing.
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Created on the first subnode import and reused afterwards.
        /// </summary>
        private OpcDaXmlNodeBrowserForm _NodeBrowser;

        /// <summary>
        /// ID given to the next row added; EditValue sets it one past the largest incoming key.
        /// </summary>
        private int _NextEntryID;
        private TreeListColumn tlcID;
        private TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private TreeListColumn tcNodeID;
        private TreeListColumn tcDeadbandType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

        private TreeListColumn tcDeadBandValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit1;
        private TreeListColumn tcMaxSamplingInterval;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private TreeListColumn tcDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private TreeListColumn tcDataType;
        private TreeListColumn tcBitAccess;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

        /// <summary>
        /// Private clones of the entries passed to EditValue, used to fill the grid.
        /// </summary>
        private OpcDaXmlClientNodeList _OpcDaXmlClientChannelEntryList = new OpcDaXmlClientNodeList();
        /// <summary>
        /// Built by the EditValue setter; every browse, picker and property read uses it, so it
        /// must be set first.
        /// </summary>
        private OpcLabs.EasyOpc.ServerDescriptor _ServerDescriptor;
        /// <summary>
        /// Channel names already present in the grid, used to skip duplicates when adding and
        /// trimmed when rows are deleted.
        /// </summary>
        private List<String> _AlreadyImportedNames = new List<string>();
        /// <summary>
        /// An edit in one of the grid's cell editors commits the cell and marks the list changed.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            // PostEditor writes the editor's value into the row at once instead of waiting for the
            // cell to lose focus.
            treeList1.PostEditor();
            _Modified = true;
        }
    }
}
