/*
 * Edits a hierarchy of nested-list nodes (root, group and control rows) in a DevExpress TreeList
 * and converts it to and from a NestedListDefinitionList. Assigning EditValue clones the incoming
 * list and rebuilds rows through FillList, AddChildNode and the
 * AddRootNode/AddGroupNode/AddControlNode helpers. Reading EditValue walks the rows parent-first
 * and rebuilds the list, renumbering node ids from 1 through the shared NodeId counter. Every row
 * is an 11-value array in the column order set up in InitializeComponent, so each AppendNode call
 * must keep that order. Toolbar, validation and editor events add, delete, reorder and restrict
 * rows. Assign PageInfo before rows are built, because most row builders clone it; assigning
 * UserInfo fills the user combo box.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Editors;
using System.Globalization;
using System.Diagnostics;
using Sydefen.Definitions.NestedList;
using Sydefen.Editors.DataPoint;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions;
using Sydefen.Editors.ValueEditors;
using Sydefen.Definitions.Rights;
using Sydefen.Editors.NestedList.NestedListEnumWrappers;
using System.Linq;
using Sydefen.Editors.Properties;
using Sydefen.Definitions.VoIP;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.NestedList
{
    public partial class NestedListNodeEditorForm : XtraForm
    {
        #region fields
        /// <summary>
        /// Prefix for the display names of newly added rows; nextFreeItemNumber appends a number to
        /// it to make a name that is free among siblings. It is assigned in the static constructor.
        /// </summary>
        private static string ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_685_0_neu;
        private BarButtonItem bbHelp;
        private BarButtonItem bbExport;
        private SaveFileDialog sfd;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDisplayName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPageId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNodeType;
        /// <summary>
        /// Node-type combo box; InitEditors fills it with wrappers for Root, Group and Control, and
        /// its disabled text editor means only those list items can be picked.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxNodeType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUser;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcControlType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSortOrder;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNodeId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInternalName;
        /// <summary>
        /// Control-type combo box; InitEditors fills it with ten wrappers starting with Action, and
        /// the node-type change handler relies on that first position.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemControlType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSettings;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemNameTextEdit;
        /// <summary>
        /// Default editor of the Settings column; CustomNodeCellEditForEditing swaps in a
        /// type-specific editor per row only for the control types it handles.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemSettingsEmpty;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositorySettingsEmptyEdit;
        /// <summary>
        /// User combo box; it receives one entry per user name each time UserInfo is assigned.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxUserSelect;
        private BarButtonItem bbItemDown;
        private BarButtonItem barButtonItem1;
        private BarButtonItem bbItemUp;
        /// <summary>
        /// Message used both as ValidateNode error text and as InvalidNodeException error text when
        /// two rows carry the same display name; assigned in the static constructor.
        /// </summary>
        private static string ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_730_0_es_düerfen_keine_gleichen_namen_vorkommen;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Holds all node data: each row's values live in its 11 cells, and the NodeID cell is what
        /// links children to parents when EditValue is read.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private Bar bar1;
        private BarButtonItem bbDelete;
        private Panel panel1;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private BarButtonItem bbAddSubItem;
        private BarButtonItem bbAdd;
        /// <summary>
        /// Owns barManager1 and imageList1, which are created with it and released through Dispose.
        /// </summary>
        private IContainer components;
        private ImageList imageList1;
        private BarButtonItem bbImport;
        private OpenFileDialog openFileDialog1;
        private Sydefen.Definitions.Info.UserManagerInfo _UserInfo;
        #endregion
        #region properties
        /// <summary>
        /// Template page selection; row builders clone it into the PageID cell so each row edits
        /// its own copy rather than this shared object.
        /// </summary>
        public Sydefen.Definitions.Info.SwitchPageSolutionInfo PageInfo { get; set; }
        /// <summary>
        /// Setting this also appends every user's name to the user combo; items are added without
        /// clearing, so each assignment adds the names again.
        /// </summary>
        public Sydefen.Definitions.Info.UserManagerInfo UserInfo
        {
            get { return _UserInfo; }
            set
            {
                _UserInfo = value;
                InitRepositoryItemComboboxUserSelect();
            }
        }
        /// <summary>
        /// Adds the Name of each entry in UserInfo.Users to the user combo, in list order; it
        /// dereferences UserInfo, so it needs a non-null value.
        /// </summary>
        private void InitRepositoryItemComboboxUserSelect()
        {
            foreach (EiSUser user in UserInfo.Users)
            {
                this.repositoryItemComboBoxUserSelect.Items.Add(user.Name);
            }
        }
        /// <summary>
        /// Editor for the Settings cell of Action rows; CustomNodeCellEditForEditing hands out this
        /// field directly instead of looking it up by name in the tree's RepositoryItems.
        /// </summary>
        public RepositoryItemValueEditor valEdit1 = new RepositoryItemValueEditor();
        /// <summary>
        /// Id counter shared by the EditValue getter, TreeListToNestedListDefinitionList and
        /// SetNestedListNodeBaseProperties. It is reset to 1 per read and raised once per exported
        /// row. For example, a root with one group that holds one control gets the ids 1, 2 and 3.
        /// </summary>
        int NodeId = 1;
        #endregion
        #region constructor
        /// <summary>
        /// Runs once before any form instance exists, so both strings are set before the
        /// constructor, ValidateNode or the add handlers read them.
        /// </summary>
        static NestedListNodeEditorForm()
        {
            ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_685_0_neu = "neu";
            ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_730_0_es_düerfen_keine_gleichen_namen_vorkommen = "Es dürfen keine gleichen Namen vorkommen! Wollen Sie den Wert ändern?";
            InitStaticStrings();
        }
        private static void InitStaticStrings()
        {


        }
        /// <summary>
        /// Keys under which InitEditors registers the settings editors in
        /// treeList1.RepositoryItems; CustomNodeCellEditForEditing looks them up with the same
        /// constants, so a renamed key must change in both places.
        /// </summary>
        private const string SwitchTextSettingsEditor = "SwitchTextEditor";
        private const string DimmerSettingsEditor = "DimmerSettingsEditor";
        private const string JalousieSettingsEditor = "JalousieSettingsEditor";
        private const string RTRProfilSettingsEditor = "RTRProfilSettingsEditor";
        private const string ActionSettingsEditor = "ActionSettingsEditor";
        private const string CamControlSettingsEditor = "CamControlSettingsEditor";
        private const string ColorShowSettingsEditor = "ColorShowSettingsEditor";
        private const string DPSettingsEditorName = "DPSettingsEditorName";
        /// <summary>
        /// Optional column layout applied by position in the constructor; nothing is applied while
        /// either array is null.
        /// </summary>
        private static int[] colWidths = null;
        private static int[] colIndizes = null;
        public NestedListNodeEditorForm()
        {
            // InitializeComponent must come first: the columns, combo boxes and tree that the
            // following lines touch are created there.
            this.InitializeComponent();
            this.treeList1.ValidateNode += new ValidateNodeEventHandler(treeList1_ValidateNode);
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged);
            // Applies visible index and width per column and stops at the shortest of the three
            // lengths. For example, with 11 columns, 5 indices and 4 widths, only columns 0 to 3
            // change.
            if (colWidths != null && colIndizes != null)
            {
                for (int i = 0; i < colIndizes.Length; i++)
                {
                    if (i >= colWidths.Length || i >= this.treeList1.Columns.Count) break;
                    this.treeList1.Columns[i].VisibleIndex = colIndizes[i];
                    this.treeList1.Columns[i].Width = colWidths[i];
                }
            }
            // ConfigureGrid runs after InitializeComponent, so its behavior options are applied on
            // top of the drag options set there.
            ConfigureGrid();
            InitEditors();


        }

        /// <summary>
        /// Turns off automatic parent changes, cloning on drop and node dragging in the tree's
        /// behavior options.
        /// </summary>
        private void ConfigureGrid()
        {
            treeList1.OptionsBehavior.AutoChangeParent = false;
            treeList1.OptionsBehavior.CanCloneNodesOnDrop = false;
            treeList1.OptionsBehavior.DragNodes = false;
        }

        #endregion

        #region methods
        /// <summary>
        /// Fills both type combo boxes and registers the settings editors by name. Any exception is
        /// logged and ends the method, so editors after the failing step stay unregistered.
        /// </summary>
        private void InitEditors()
        {
            try
            {
                this.valEdit1.Name = ActionSettingsEditor;

                // Lets the Settings cell get a per-row editor at edit time instead of the column's
                // fixed empty combo box.
                treeList1.CustomNodeCellEditForEditing += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(treeList1_CustomNodeCellEditForEditing);
                // Each wrapper stores the enum value as an int; GetNodeTypeEnumValue turns it back
                // into the enum when rows are read.
                this.repositoryItemComboBoxNodeType.Items.Add(new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Root)));
                this.repositoryItemComboBoxNodeType.Items.Add(new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Group)));
                this.repositoryItemComboBoxNodeType.Items.Add(new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Control)));

                // Insertion order matters: repositoryItemComboBoxNodeType_EditValueChanged uses
                // Items[0], which is this Action wrapper, as the default control type.
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Action)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Cam)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.ColorShow)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Dimmer)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Jalousie)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.RTR)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Switch)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.SwitchText)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.DoorPhone)));
                this.repositoryItemControlType.Items.Add(new NestedListControlTypeEnumWrapper(Convert.ToInt32(NestedListControlType.Calendar)));

                // The PageID column gets its editor by direct assignment; it is never looked up by
                // name.
                var pageidRepositoryItem = new PageIdEditor.NestedListPPCIDRepositoryItem();
                this.treeList1.Columns["PageID"].ColumnEdit = pageidRepositoryItem;


                // Registered under CamControlSettingsEditor so CustomNodeCellEditForEditing can
                // return it for Cam rows.
                var camControl = new CustomEditors.NestedListControlRepositoryItem();
                camControl.Name = CamControlSettingsEditor;
                this.treeList1.RepositoryItems.Add(camControl);

                // Door-phone settings editor, looked up by DPSettingsEditorName for DoorPhone
                // rows.
                var dpcontrol = new DPSettingsEditor.NestedListDPRepositoryItem();
                dpcontrol.Name = DPSettingsEditorName;
                this.treeList1.RepositoryItems.Add(dpcontrol);

                this.valEdit1.Name = ActionSettingsEditor;

                // Dimmer settings editor, looked up by DimmerSettingsEditor for Dimmer rows.
                var dimmerControlEditor = new DimmerControlEditor.NestedListDimmerRepositoryItem();
                dimmerControlEditor.Name = DimmerSettingsEditor;
                this.treeList1.RepositoryItems.Add(dimmerControlEditor);

                // Switch-text settings editor, looked up by SwitchTextSettingsEditor for
                // SwitchText rows.
                var switchTextEditor = new SwitchTextEditor.NestedListSwitchTextRepositoryItem();
                switchTextEditor.Name = SwitchTextSettingsEditor;
                this.treeList1.RepositoryItems.Add(switchTextEditor);

                // RTR settings editor, looked up by RTRProfilSettingsEditor for RTR rows.
                var rtrEditor = new RTREditor.NestedListRTRRepositoryItem();
                rtrEditor.Name = RTRProfilSettingsEditor;
                this.treeList1.RepositoryItems.Add(rtrEditor);


            }

            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Chooses the Settings-cell editor for the row being edited from its control-type cell.
        /// Action, Cam, Dimmer, SwitchText, RTR and DoorPhone get their own editor. Other types,
        /// and rows with no control type, keep the column's default empty combo box.
        /// </summary>
        private void treeList1_CustomNodeCellEditForEditing(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
            string FieldName = e.Column.FieldName;
            try
            {

                if (e.Column.FieldName == "Settings")
                {
                    // The cell must hold a NestedListControlTypeEnumWrapper or null; any other
                    // value makes the cast throw, and the catch logs it, leaving the default
                    // editor.
                    var enumWrapper = (NestedListControlTypeEnumWrapper)e.Node.GetValue(tcControlType.AbsoluteIndex);
                    if (enumWrapper == null) return;


                    // The settings object in the cell was created to match this type by
                    // repositoryItemControlType_EditValueChanged or GetSettingsCellObject, so the
                    // chosen editor receives the object type it expects.
                    switch (this.GetControlTypeEnumValue(enumWrapper))
                    {

                        case NestedListControlType.Action: e.RepositoryItem = valEdit1; break;
                        case NestedListControlType.Cam: e.RepositoryItem = treeList1.RepositoryItems[CamControlSettingsEditor]; break;
                        case NestedListControlType.Dimmer: e.RepositoryItem = treeList1.RepositoryItems[DimmerSettingsEditor]; break;
                        case NestedListControlType.SwitchText: e.RepositoryItem = treeList1.RepositoryItems[SwitchTextSettingsEditor]; break;
                        case NestedListControlType.RTR:
                            object obj = treeList1.RepositoryItems[RTRProfilSettingsEditor];
                            e.RepositoryItem = treeList1.RepositoryItems[RTRProfilSettingsEditor];
                            break;

                        case NestedListControlType.DoorPhone: e.RepositoryItem = treeList1.RepositoryItems[DPSettingsEditorName]; break;

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region IDisposable
        /// <summary>
        /// Disposes the components container, and with it the bar manager and image list, before
        /// the base form releases its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
        #region Initialize Component

        /// <summary>
        /// Builds the toolbar, tree, columns, combo boxes and OK/Cancel panel and wires their
        /// events. The column order added to treeList1 (display name, page, node type, control
        /// type, settings, user, parent id, sort order, node id, internal name, in use) is the
        /// layout every AppendNode value array follows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestedListNodeEditorForm));
            this.repositorySettingsEmptyEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbAddSubItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemUp = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemDown = new DevExpress.XtraBars.BarButtonItem();
            this.bbDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bbImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbExport = new DevExpress.XtraBars.BarButtonItem();
            this.bbHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcDisplayName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemNameTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcNodeType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxNodeType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcControlType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemControlType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcSettings = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSettingsEmpty = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxUserSelect = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSortOrder = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcNodeId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInternalName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.repositorySettingsEmptyEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxNodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemControlType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSettingsEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUserSelect)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositorySettingsEmptyEdit
            // 
            resources.ApplyResources(this.repositorySettingsEmptyEdit, "repositorySettingsEmptyEdit");
            this.repositorySettingsEmptyEdit.Name = "repositorySettingsEmptyEdit";
            this.repositorySettingsEmptyEdit.ReadOnly = true;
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
            this.bbAddSubItem,
            this.bbDelete,
            this.bbAdd,
            this.bbImport,
            this.bbHelp,
            this.bbExport,
            this.barButtonItem1,
            this.bbItemDown,
            this.bbItemUp});
            this.barManager1.MaxItemId = 9;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAddSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbItemUp),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.bbItemDown, "", false, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard, "", ""),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbHelp)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bbAdd
            // 
            resources.ApplyResources(this.bbAdd, "bbAdd");
            this.bbAdd.Id = 2;
            this.bbAdd.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
            this.bbAdd.Name = "bbAdd";
            this.bbAdd.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAdd_DownChanged);
            this.bbAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAdd_ItemClick);
            // 
            // bbAddSubItem
            // 
            resources.ApplyResources(this.bbAddSubItem, "bbAddSubItem");
            this.bbAddSubItem.Id = 0;
            this.bbAddSubItem.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
            this.bbAddSubItem.Name = "bbAddSubItem";
            this.bbAddSubItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAddSubItem_ItemClick);
            // 
            // bbItemUp
            // 
            resources.ApplyResources(this.bbItemUp, "bbItemUp");
            this.bbItemUp.Id = 8;
            this.bbItemUp.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbUp_Glyph;
            this.bbItemUp.Name = "bbItemUp";
            this.bbItemUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbItemUp_ItemClick);
            // 
            // bbItemDown
            // 
            resources.ApplyResources(this.bbItemDown, "bbItemDown");
            this.bbItemDown.Id = 7;
            this.bbItemDown.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbDown_Glyph;
            this.bbItemDown.Name = "bbItemDown";
            this.bbItemDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbItemDown_ItemClick);
            // 
            // bbDelete
            // 
            resources.ApplyResources(this.bbDelete, "bbDelete");
            this.bbDelete.Id = 1;
            this.bbDelete.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.btnDelete_Glyph;
            this.bbDelete.Name = "bbDelete";
            this.bbDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbDelete_ItemClick);
            // 
            // bbImport
            // 
            resources.ApplyResources(this.bbImport, "bbImport");
            this.bbImport.Id = 3;
            this.bbImport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbImport.ImageOptions.Image")));
            this.bbImport.Name = "bbImport";
            this.bbImport.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbExport
            // 
            resources.ApplyResources(this.bbExport, "bbExport");
            this.bbExport.Id = 5;
            this.bbExport.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbExport_Glyph;
            this.bbExport.Name = "bbExport";
            this.bbExport.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbHelp
            // 
            resources.ApplyResources(this.bbHelp, "bbHelp");
            this.bbHelp.Id = 4;
            this.bbHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbHelp.ImageOptions.Image")));
            this.bbHelp.Name = "bbHelp";
            this.bbHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // treeList1
            // 
            this.treeList1.AllowDrop = true;
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcDisplayName,
            this.tcPageId,
            this.tcNodeType,
            this.tcControlType,
            this.tcSettings,
            this.tcUser,
            this.tcParentId,
            this.tcSortOrder,
            this.tcNodeId,
            this.tcInternalName,
            this.tcInUse});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsDragAndDrop.CanCloneNodesOnDrop = true;
            this.treeList1.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
            this.treeList1.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Advanced;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBoxNodeType,
            this.repositoryItemControlType,
            this.repositoryItemNameTextEdit,
            this.repositoryItemSettingsEmpty,
            this.repositoryItemComboBoxUserSelect});
            this.treeList1.SelectImageList = this.imageList1;
            this.treeList1.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeList1_BeforeDragNode);
            this.treeList1.InvalidNodeException += new DevExpress.XtraTreeList.InvalidNodeExceptionEventHandler(this.treelist1_InvalidNodeException);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            this.treeList1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeList1_DragOver);
            // 
            // tcDisplayName
            // 
            resources.ApplyResources(this.tcDisplayName, "tcDisplayName");
            this.tcDisplayName.ColumnEdit = this.repositoryItemNameTextEdit;
            this.tcDisplayName.FieldName = "DisplayName";
            this.tcDisplayName.Name = "tcDisplayName";
            this.tcDisplayName.OptionsColumn.AllowSort = false;
            // 
            // repositoryItemNameTextEdit
            // 
            resources.ApplyResources(this.repositoryItemNameTextEdit, "repositoryItemNameTextEdit");
            this.repositoryItemNameTextEdit.Name = "repositoryItemNameTextEdit";
            this.repositoryItemNameTextEdit.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemNameTextEdit_Validating);
            // 
            // tcPageId
            // 
            resources.ApplyResources(this.tcPageId, "tcPageId");
            this.tcPageId.FieldName = "PageID";
            this.tcPageId.Name = "tcPageId";
            this.tcPageId.OptionsColumn.AllowSort = false;
            // 
            // tcNodeType
            // 
            resources.ApplyResources(this.tcNodeType, "tcNodeType");
            this.tcNodeType.ColumnEdit = this.repositoryItemComboBoxNodeType;
            this.tcNodeType.FieldName = "NodeType";
            this.tcNodeType.Name = "tcNodeType";
            this.tcNodeType.OptionsColumn.AllowSort = false;
            // 
            // repositoryItemComboBoxNodeType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxNodeType, "repositoryItemComboBoxNodeType");
            this.repositoryItemComboBoxNodeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxNodeType.Buttons"))))});
            this.repositoryItemComboBoxNodeType.Name = "repositoryItemComboBoxNodeType";
            this.repositoryItemComboBoxNodeType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxNodeType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxNodeType_EditValueChanged);
            this.repositoryItemComboBoxNodeType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxNodeType_Validating);
            // 
            // tcControlType
            // 
            resources.ApplyResources(this.tcControlType, "tcControlType");
            this.tcControlType.ColumnEdit = this.repositoryItemControlType;
            this.tcControlType.FieldName = "ControlType";
            this.tcControlType.Name = "tcControlType";
            this.tcControlType.OptionsColumn.AllowSort = false;
            // 
            // repositoryItemControlType
            // 
            resources.ApplyResources(this.repositoryItemControlType, "repositoryItemControlType");
            this.repositoryItemControlType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemControlType.Buttons"))))});
            this.repositoryItemControlType.Name = "repositoryItemControlType";
            this.repositoryItemControlType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemControlType.EditValueChanged += new System.EventHandler(this.repositoryItemControlType_EditValueChanged);
            // 
            // tcSettings
            // 
            resources.ApplyResources(this.tcSettings, "tcSettings");
            this.tcSettings.ColumnEdit = this.repositoryItemSettingsEmpty;
            this.tcSettings.FieldName = "Settings";
            this.tcSettings.Name = "tcSettings";
            this.tcSettings.OptionsColumn.AllowSort = false;
            // 
            // repositoryItemSettingsEmpty
            // 
            resources.ApplyResources(this.repositoryItemSettingsEmpty, "repositoryItemSettingsEmpty");
            this.repositoryItemSettingsEmpty.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSettingsEmpty.Buttons"))))});
            this.repositoryItemSettingsEmpty.Name = "repositoryItemSettingsEmpty";
            this.repositoryItemSettingsEmpty.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcUser
            // 
            resources.ApplyResources(this.tcUser, "tcUser");
            this.tcUser.ColumnEdit = this.repositoryItemComboBoxUserSelect;
            this.tcUser.FieldName = "User";
            this.tcUser.Name = "tcUser";
            this.tcUser.OptionsColumn.AllowSort = false;
            // 
            // repositoryItemComboBoxUserSelect
            // 
            resources.ApplyResources(this.repositoryItemComboBoxUserSelect, "repositoryItemComboBoxUserSelect");
            this.repositoryItemComboBoxUserSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxUserSelect.Buttons"))))});
            this.repositoryItemComboBoxUserSelect.Name = "repositoryItemComboBoxUserSelect";
            this.repositoryItemComboBoxUserSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "ParentID";
            this.tcParentId.Name = "tcParentId";
            // 
            // tcSortOrder
            // 
            resources.ApplyResources(this.tcSortOrder, "tcSortOrder");
            this.tcSortOrder.FieldName = "SortOrder";
            this.tcSortOrder.Name = "tcSortOrder";
            // 
            // tcNodeId
            // 
            resources.ApplyResources(this.tcNodeId, "tcNodeId");
            this.tcNodeId.FieldName = "NodeID";
            this.tcNodeId.Name = "tcNodeId";
            // 
            // tcInternalName
            // 
            resources.ApplyResources(this.tcInternalName, "tcInternalName");
            this.tcInternalName.FieldName = "InternalName";
            this.tcInternalName.Name = "tcInternalName";
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "InUse";
            this.tcInUse.Name = "tcInUse";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // sfd
            // 
            resources.ApplyResources(this.sfd, "sfd");
            // 
            // NestedListNodeEditorForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "NestedListNodeEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.repositorySettingsEmptyEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxNodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemControlType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSettingsEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUserSelect)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Adds a group row as a sibling of the focused row, or the root row when the tree is
        /// empty.
        /// </summary>
        private void bbAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Writes any open cell edit into its row before the tree changes, so the typed
                // value isn't lost when focus moves to the new row.
                this.treeList1.PostEditor();
                TreeListNode node = null;
                TreeListNode pNode = null;
                NestedListNodeType pNodeNodeType = NestedListNodeType.Root;
                int ParentId = -1;

                if (this.treeList1.FocusedNode != null)
                {
                    pNode = this.treeList1.FocusedNode.ParentNode;
                    if (pNode != null)
                    {
                        ParentId = (int)pNode.GetValue(this.tcNodeId.AbsoluteIndex);
                        pNodeNodeType = GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)pNode.GetValue(this.tcNodeType.AbsoluteIndex));
                    }
                }


                // An empty tree gets a root row with display and internal name "Root", a cloned
                // page, an empty user, parent and sort order -1 and NodeID 1; the null parent
                // appends it at top level.
                if (this.treeList1.Nodes.Count == 0)
                {
                    SwitchPageSolutionInfo pagesolution_settings = new SwitchPageSolutionInfo();
                    UserManagerInfo userSettings = new UserManagerInfo();
                    node = this.treeList1.AppendNode(new object[] { "Root", this.PageInfo.Clone(), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Root)), null, null, "", -1, -1, 1, "Root", false }, null);
                }
                else if (this.treeList1.FocusedNode.ParentNode != null)
                {
                    // Starts the search at the total row count plus one; with 4 rows whose
                    // internal names include "5", the result is "6".
                    string freeNodeName = GetFreeNodeName(this.treeList1, this.treeList1.AllNodesCount + 1);
                    // The new group is appended under the focused row's parent. Its ParentID cell
                    // gets the focused row's NodeID and its NodeID cell is -1. The EditValue
                    // getter ignores ParentID and writes real ids into NodeID, so these values
                    // only last until export.
                    node = this.treeList1.AppendNode(new object[] { ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_685_0_neu + this.nextFreeItemNumber(pNode).ToString(), this.PageInfo.Clone(), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Group)), null, null, null, this.treeList1.FocusedNode.GetValue(this.tcNodeId.AbsoluteIndex), -1, -1, freeNodeName,false }, pNode);
                    node.ImageIndex = 0;
                    // Focusing the new row lets the user rename it right away; renaming runs
                    // repositoryItemNameTextEdit_Validating against its siblings.
                    this.treeList1.SetFocusedNode(node);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the first number, counting up from Name, that no row uses as its internal name.
        /// It flattens the tree once and rescans the list on each step, so it ends after at most
        /// one step per row. For example, with start 6 and rows named "6" and "7", it returns "8".
        /// </summary>
        private string GetFreeNodeName(TreeList treeList, int Name)
        {
            List<TreeListNode> flatlist = TreeListUtils.FlattenBreath(treeList);

            while (true)
            {
                var free = flatlist.Where(n=>(string)n.GetValue(tcInternalName) == Name.ToString());
                if (!free.Any()) break;
                Name++;
            }
            return Name.ToString();
        }

        /// <summary>
        /// Commits the open edit, clears focus so the tree finishes handling the row it leaves, and
        /// pumps messages after each step so the resulting events run before DialogResult.OK closes
        /// the modal form.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();
                System.Windows.Forms.Application.DoEvents();
                this.treeList1.FocusedNode = null;
                System.Windows.Forms.Application.DoEvents();

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Closes the dialog with Cancel; rows are left as they are, and the caller sees a change
        /// only if it reads EditValue.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Deletes the focused row and, through DeleteNode, all rows below it; root rows are
        /// refused, so the tree keeps its root.
        /// </summary>
        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();
                if (this.treeList1.FocusedNode != null)
                {
                    if (GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)this.treeList1.FocusedNode.GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Root) return;// Root node must not be deleted
                    this.treeList1.DeleteNode(this.treeList1.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Each read builds a new list and renumbers the NodeID cells of all rows as a side effect.
        /// Each write clones the value before filling the tree, so editing never touches the
        /// caller's list objects; rows already present are not removed first.
        /// </summary>
        public NestedListDefinitionList EditValue
        {
            get
            {
                // Commits the open cell edit so the list includes the latest typed value.
                this.treeList1.PostEditor();
                NestedListDefinitionList nestedListDef = new NestedListDefinitionList();
                NodeId = 1;
                // The cloned PageInfo is only the starting page; each root or group row replaces
                // it with its own page for the rows that follow it.
                TreeListToNestedListDefinitionList(nestedListDef, this.treeList1.Nodes, (Sydefen.Definitions.Info.SwitchPageSolutionInfo)this.PageInfo.Clone());
                return nestedListDef;
            }
            set
            {
                NestedListDefinitionList EditValue = (NestedListDefinitionList)value.Clone();
                NestedListDefinitionToTreeList(EditValue);
            }
        }

        /// <summary>
        /// Rebuilds tree rows from a definition list. With more than one entry it collects the
        /// distinct parent ids other than -1 in ascending order. For example, root 1, group 2 under
        /// 1, control 3 under 2 and control 4 under 1 give [1, 2]. A single entry is treated as the
        /// root. An empty list only reaches ExpandAll.
        /// </summary>
        private void NestedListDefinitionToTreeList(NestedListDefinitionList NestedList)
        {
            try
            {
                TreeListNode parent = null;
                if (NestedList.Count() > 1)
                {
                    List<int> idlist = NestedList.Where(x => x.ParentId != -1).OrderBy(x => x.ParentId).Select(x => x.ParentId).Distinct().ToList();
                    TreeListNode parentnode = this.FillList(NestedList, idlist, parent);
                }
                else if(NestedList.Count() ==1)
                {
                    // The as-cast gives null when the only entry is not a NestedListRootNode, so
                    // AddRootNode's own catch logs the failure.
                    this.AddRootNode(NestedList[0] as NestedListRootNode);
                }
                // Expands every level so the whole loaded hierarchy is visible at once.
                this.treeList1.ExpandAll();


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Creates or finds each parent's row in ascending id order, then appends that parent's
        /// children sorted by Id, not SortOrder. Exported ids are numbered parent-first, so a
        /// parent always has a smaller id than its children and its row already exists when its own
        /// turn comes. In the example above, pass 1 adds root 1 with group 2 and control 4, and
        /// pass 2 finds row 2 and appends control 3.
        /// </summary>
        private TreeListNode FillList(NestedListDefinitionList NestedListDefinition, List<int> ParentIds, TreeListNode ParentNode)
        {
            TreeListNode node = null;
            TreeListNode LastNode = null;
            try
            {
                foreach(var ParentId in ParentIds)
                {
                    List<INestedListNode> parentNodeDef = NestedListDefinition.Where(x => x.Id == ParentId).ToList();
                    if (parentNodeDef.Count > 0)
                    {
                        // Id 1 is taken as the root, matching the EditValue getter, which numbers
                        // the first exported row 1.
                        if (ParentId == 1)
                        {
                            node = AddRootNode((NestedListRootNode)parentNodeDef[0]);
                        }
                        else
                        {
                            // A group usually already exists because it was appended as a child in
                            // an earlier pass; it is created under LastNode only when no row
                            // carries this NodeID.
                            node = this.treeList1.FindNodeByFieldValue(this.tcNodeId.FieldName, ParentId);
                            if (node == null)
                            {
                                node = AddGroupNode((NestedListGroupNode)parentNodeDef[0], LastNode);
                            }
                        }
                    }
                    // If no entry had this parent id, node still holds the row from the previous
                    // pass, and these children are appended there.
                    List<INestedListNode> childNodeDef = NestedListDefinition.Where(x => x.ParentId == ParentId).ToList();
                    childNodeDef.Sort(delegate (INestedListNode a, INestedListNode b)
                    {
                        return a.Id.CompareTo(b.Id);
                    });
                    foreach (INestedListNode nl in childNodeDef)
                    {
                        AddChildNode(nl, node);
                    }
                    LastNode = node;
                    
                }

                
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Info level and stop the remaining passes; the rows
                // added so far stay in the tree.
                SimpleTrace.Info(ex.ToString());
            }
            return node;
        }

        /// <summary>
        /// Dispatches on the runtime type. Exact NestedListRootNode entries become top-level rows
        /// and ignore parent. Exact NestedListGroupNode entries become groups under parent.
        /// Anything that is a NestedListControlNode, including subclasses, becomes a control row.
        /// Other types add nothing.
        /// </summary>
        private void AddChildNode(INestedListNode NestedListNode, TreeListNode parent)
        {
            string name = NestedListNode.Name;
            string parentName = parent.GetValue(tcDisplayName.AbsoluteIndex) as string;
            TreeListNode nachbar = this.treeList1.FindNodeByFieldValue(this.tcNodeId.FieldName, 3);

            if (NestedListNode.GetType() == typeof(NestedListRootNode))
            {//rootnode/group
                NestedListRootNode nlRoot = NestedListNode as NestedListRootNode;
                AddRootNode(nlRoot);
            }
            else if (NestedListNode.GetType() == typeof(NestedListGroupNode))
            {//group/groupnode
                NestedListGroupNode nlGroup = NestedListNode as NestedListGroupNode;
                AddGroupNode(nlGroup, parent);
            }
            else if (NestedListNode is NestedListControlNode)
            {//control
                AddControlNode(NestedListNode, parent);
            }
        }
        /// <summary>
        /// Collects NodeID values depth-first into ids, each row before its children, recursing
        /// only into rows that have children.
        /// </summary>
        private void GetNodeIdList(TreeListNodes nodes, List<int> ids)
        {
            foreach (TreeListNode subnode in nodes)
            {
                ids.Add((int)subnode.GetValue(this.tcNodeId.AbsoluteIndex));
                if (subnode.Nodes.Count > 0)
                {
                    GetNodeIdList(subnode.Nodes, ids);
                }
            }
        }

        /// <summary>
        /// Copies the shared row values into a definition and gives it the new id. Writing that id
        /// back into the NodeID cell matters: children are exported after their parent and read the
        /// parent's NodeID as their ParentId, so they get the renumbered value. If a cast fails,
        /// the exception is logged and the rest of the properties stay unset.
        /// </summary>
        private void SetNestedListNodeBaseProperties(INestedListNode nl, TreeListNode node, int NodeId, int ParentId)
        {
            try
            {
                nl.DisplayName = Convert.ToString(node.GetValue(this.tcDisplayName.AbsoluteIndex));
                nl.Id = NodeId;
                node.SetValue(this.tcNodeId.AbsoluteIndex, NodeId);
                nl.ParentId = ParentId;
                nl.Name = Convert.ToString(node.GetValue(this.tcInternalName.AbsoluteIndex));
                // The SortOrder cell must hold a boxed int; null or another type throws before the
                // node type is set.
                nl.SortOrder = (int)node.GetValue(this.tcSortOrder.AbsoluteIndex);
                int NodeTypeValue = (((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)).NodeType);
                NestedListNodeType NodeType;
                // Enum.TryParse accepts numeric strings, so "2" yields the member with value 2
                // even when that value isn't defined; a failed parse leaves the enum's default.
                NestedListNodeType.TryParse(NodeTypeValue.ToString(CultureInfo.InvariantCulture), out NodeType);
                nl.NodeType = NodeType;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Converts a wrapper's int back to the enum by round-tripping through an invariant-culture
        /// string; a null wrapper throws to the caller.
        /// </summary>
        private NestedListNodeType GetNodeTypeEnumValue(NestedListNodeTypeEnumWrapper NodeTypeEnumWrapper)
        {
            int NodeTypeValue = NodeTypeEnumWrapper.NodeType;
            NestedListNodeType NodeType;
            NestedListNodeType.TryParse(NodeTypeValue.ToString(CultureInfo.InvariantCulture), out NodeType);
            return NodeType;
        }
        /// <summary>
        /// Same round trip for control types; CustomNodeCellEditForEditing checks for a null
        /// wrapper before it calls this.
        /// </summary>
        private NestedListControlType GetControlTypeEnumValue(NestedListControlTypeEnumWrapper ControlTypeEnumWrapper)
        {
            int ControlTypeValue = ControlTypeEnumWrapper.ControlType;
            NestedListControlType ControlType;
            NestedListControlType.TryParse(ControlTypeValue.ToString(CultureInfo.InvariantCulture), out ControlType);
            return ControlType;
        }

        /// <summary>
        /// Walks the rows parent-first: it adds each row, then recurses into its children. Control
        /// rows have no page of their own. They use spsi, which holds the page of the latest root
        /// or group row met at this level, or the one passed in from the parent call. Any exception
        /// ends the loop for this level, so the remaining rows here and below them are missing from
        /// the list.
        /// </summary>
        private void TreeListToNestedListDefinitionList(NestedListDefinitionList nlDef, TreeListNodes trNodes, SwitchPageSolutionInfo spsi)
        {
            try
            {
                for (int i = 0; i < trNodes.Count; i++)
                {
                    if (GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)trNodes[i].GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Root)
                    {
                        //rootnode
                        NestedListRootNode nlroot = new NestedListRootNode();
                        // The parent was exported earlier in this walk, so its NodeID cell already
                        // holds its new id, or -1 for a top-level row.
                        int ParentId = trNodes[i].ParentNode != null ? (int)trNodes[i].ParentNode.GetValue(this.tcNodeId.AbsoluteIndex) : -1;
                        SetNestedListNodeBaseProperties(nlroot, trNodes[i], NodeId, ParentId);
                        nlroot.User = Convert.ToString(trNodes[i].GetValue(this.tcUser.AbsoluteIndex));
                        // Replaces the inherited page so this root's controls and children use the
                        // root's own selection.
                        spsi = (SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex);
                        if (spsi != null)
                        { 

                            // A page object with no selected page yields an empty PPCID rather
                            // than leaving LandscapePage unset.
                            if (((SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex)).SelectedPage != null)
                            {
                                nlroot.LandscapePage = ((SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex)).SelectedPage.PageID;
                            }
                            else
                            {
                                nlroot.LandscapePage = new PPCID();
                            }

                        }

                        nlDef.Add(nlroot);
                        NodeId++;
                    }
                    else if (GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)trNodes[i].GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Group)
                    {
                        //group
                        NestedListGroupNode nlgroup = new NestedListGroupNode();
                        string Parent = trNodes[i].ParentNode != null ? (string)trNodes[i].ParentNode.GetValue(this.tcDisplayName.AbsoluteIndex) : null;
                        // The parent's NodeID cell was renumbered when the parent was exported,
                        // which links the group to the new ids.
                        int ParentId = trNodes[i].ParentNode != null ? (int)trNodes[i].ParentNode.GetValue(this.tcNodeId.AbsoluteIndex) : -1;
                        SetNestedListNodeBaseProperties(nlgroup, trNodes[i], NodeId, ParentId);
                        // Groups carry their own page, and it becomes the page that later controls
                        // at this level and below inherit.
                        spsi = (SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex);
                        if (spsi != null)
                        {

                            if (((SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex)).SelectedPage != null)
                            {
                                nlgroup.LandscapePage = ((SwitchPageSolutionInfo)trNodes[i].GetValue(this.tcPageId.AbsoluteIndex)).SelectedPage.PageID;
                            }
                            else
                            {
                                nlgroup.LandscapePage = new PPCID();
                            }

                        }


                        nlDef.Add(nlgroup);
                        NodeId++;
                    }
                    else if (GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)trNodes[i].GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Control)
                    {
                        //control
                        INestedListNode nlcontrol = null;
                        // Each case builds the matching definition type and lets its Setup method
                        // read the Settings cell; Calendar controls are built with no Setup call.
                        NestedListControlType ControlType = GetControlTypeEnumValue((NestedListControlTypeEnumWrapper)trNodes[i].GetValue(this.tcControlType.AbsoluteIndex));
                        switch (ControlType)
                        {
                            case NestedListControlType.Action: nlcontrol = new NestedListActionControl(); SetupActionControl((NestedListActionControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.Cam: nlcontrol = new NestedListCamControl(); SetupCamControl((NestedListCamControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.ColorShow: nlcontrol = new NestedListColorShowControl(); SetupColorShowControl((NestedListColorShowControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.Dimmer: nlcontrol = new NestedListController(); SetupDimmerController((NestedListController)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.Jalousie: nlcontrol = new NestedListJalousieControl(); SetupJalousieControl((NestedListJalousieControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.RTR: nlcontrol = new NestedListRTRProfilControl(); SetupRTRProfilControl((NestedListRTRProfilControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.Switch: nlcontrol = new NestedListSwitchButton(); SetupSwitchButtonControl((NestedListSwitchButton)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.SwitchText: nlcontrol = new NestedListSwitchTextControl(); SetupSwitchTextControl((NestedListSwitchTextControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.DoorPhone: nlcontrol = new NestedListDoorPhoneControl(); SetupDoorPhoneControl((NestedListDoorPhoneControl)nlcontrol, trNodes[i]); break;
                            case NestedListControlType.Calendar: nlcontrol = new NestedListSimpleCalendarControl(); break;
                        }
                        string Parent = trNodes[i].ParentNode != null ? (string)trNodes[i].ParentNode.GetValue(this.tcDisplayName.AbsoluteIndex) : null;
                        int ParentId = trNodes[i].ParentNode != null ? (int)trNodes[i].ParentNode.GetValue(this.tcNodeId.AbsoluteIndex) : -1;
                            // Runs after the type-specific setup, so the shared id, names, sort
                            // order and node type are set last.
                            SetNestedListNodeBaseProperties(nlcontrol, trNodes[i], NodeId, ParentId);

                        // Controls take their page from spsi rather than from their own PageID
                        // cell.
                        if (spsi != null)
                        {

                            if (spsi.SelectedPage != null)
                            {
                                nlcontrol.LandscapePage = spsi.SelectedPage.PageID;
                            }
                            else
                            {
                                nlcontrol.LandscapePage = new PPCID();
                            }
                        }
                        nlDef.Add(nlcontrol);
                        NodeId++;
                    }
                    // Recursing with the current spsi lets children inherit the page of this row
                    // or of the nearest row above it that set one.
                    if (trNodes[i].Nodes.Count > 0)
                    {
                        TreeListToNestedListDefinitionList(nlDef, trNodes[i].Nodes, spsi);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads door-phone settings from the Settings cell. Without a NestedListDPSettings object,
        /// it stores an empty VoipConfigurationContainer and leaves DoorPhoneGuid untouched.
        /// </summary>
        private void SetupDoorPhoneControl(NestedListDoorPhoneControl nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.DoorPhone;
            var dpContainer = node.GetValue(this.tcSettings.AbsoluteIndex) as DPSettingsEditor.NestedListDPSettings;
            if (dpContainer == null)
            {
                nlControl.DPSettings = new VoipConfigurationContainer();
                return;
            }
            nlControl.DPSettings = dpContainer.DpSettings;
            nlControl.DoorPhoneGuid = dpContainer.DpGuid;
        }


        /// <summary>
        /// Only a DataPointDataEdit in the Settings cell is kept as DataPointValue1; any other
        /// content, including null, stores null.
        /// </summary>
        private void SetupActionControl(NestedListActionControl nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.Action;
            object cell = node.GetValue(this.tcSettings.AbsoluteIndex);
            Type cellType = cell != null ? cell.GetType() : null;
            DataPointValue dp_value1 = cell as DataPointValue;
            DataPointDataEdit dpEdit = node.GetValue(this.tcSettings.AbsoluteIndex) as DataPointDataEdit;
            if (dpEdit != null)
            {
                nlControl.DataPointValue1 = dpEdit;
            }
            else
            {
                nlControl.DataPointValue1 = null;
            }
        }

        /// <summary>
        /// Takes camera values from a NestedListCamControlSetting in the Settings cell; otherwise
        /// it uses empty strings and the camera type value -1.
        /// </summary>
        private void SetupCamControl(NestedListCamControl nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.Cam;
            var camData = node.GetValue(this.tcSettings.AbsoluteIndex) as CustomEditors.NestedListCamControlSetting;
            if (camData != null)
            {
                nlControl.Url = camData.Url;
                nlControl.UserName = camData.UserName;
                nlControl.Password = camData.Password;
                nlControl.CameraTyp = camData.CameraTyp;
            }
            else
            {
                nlControl.Url = string.Empty;
                nlControl.UserName = string.Empty;
                nlControl.Password = string.Empty;
                nlControl.CameraTyp = (CameraType)(-1);
            }
        }

        private void SetupColorShowControl(NestedListColorShowControl nlControl, TreeListNode item)
        {
            nlControl.ControlType = NestedListControlType.ColorShow;
        }

        /// <summary>
        /// Takes Min, Max and Factor from the dimmer settings object; with none present it falls
        /// back to 0, 255 and 1.
        /// </summary>
        private void SetupDimmerController(NestedListController nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.Dimmer;
            DimmerControlEditor.NestedListDimmerSettings dce = node.GetValue(this.tcSettings.AbsoluteIndex) as DimmerControlEditor.NestedListDimmerSettings;
            if (dce != null)
            {
                nlControl.Min = dce.Min;
                nlControl.Max = dce.Max;
                nlControl.Factor = dce.Factor;
            }
            else
            {
                nlControl.Min = 0;
                nlControl.Max = 255;
                nlControl.Factor = 1;
            }

        }

        private void SetupJalousieControl(NestedListJalousieControl nlControl, TreeListNode item)
        {
            nlControl.ControlType = NestedListControlType.Jalousie;
        }

        /// <summary>
        /// Takes the six comfort, night and standby on/off values from the RTR settings object;
        /// with none present all six are null.
        /// </summary>
        private void SetupRTRProfilControl(NestedListRTRProfilControl nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.RTR;
            RTREditor.NestedListRTRSettings rtr = node.GetValue(this.tcSettings.AbsoluteIndex) as RTREditor.NestedListRTRSettings;
            if (rtr != null)
            {
                nlControl.ComfortValueOff = rtr.ComfortValueOff;
                nlControl.ComfortValueOn = rtr.ComfortValueOn;
                nlControl.NightValueOff = rtr.NightValueOff;
                nlControl.NightValueOn = rtr.NightValueOn;
                nlControl.StandbyValueOff = rtr.StandbyValueOff;
                nlControl.StandbyValueOn = rtr.StandbyValueOn;
            }
            else
            {
                nlControl.ComfortValueOff = null;
                nlControl.ComfortValueOn = null;
                nlControl.NightValueOff = null;
                nlControl.NightValueOn = null;
                nlControl.StandbyValueOff = null;
                nlControl.StandbyValueOn = null;

            }
        }

        private void SetupSwitchButtonControl(NestedListSwitchButton nlControl, TreeListNode item)
        {
            nlControl.ControlType = NestedListControlType.Switch;
        }

        /// <summary>
        /// Copies texts, factor and list options only when a switch-text settings object is
        /// present; otherwise the control keeps the values it was constructed with.
        /// </summary>
        private void SetupSwitchTextControl(NestedListSwitchTextControl nlControl, TreeListNode node)
        {
            nlControl.ControlType = NestedListControlType.SwitchText;
            var switchTextSetting = node.GetValue(this.tcSettings.AbsoluteIndex) as SwitchTextEditor.NestedListSwitchTextSettings;
            if (switchTextSetting != null)
            {
                nlControl.TextUndefined = switchTextSetting.TextUndefined;
                nlControl.TextOn = switchTextSetting.TextOn;
                nlControl.TextOff = switchTextSetting.TextOff;
                nlControl.Factor = switchTextSetting.Factor;
                nlControl.ShowTextFromList = switchTextSetting.ShowTextFromList;
                nlControl.IndexedTextList = switchTextSetting.IndexedTextList;
            }
        }

        /// <summary>
        /// Looks for the row whose NodeID equals ParentNodeId: it checks each row at this level
        /// and, when a row doesn't match, searches that row's children through the out parameter.
        /// </summary>
        private TreeListNode GetParentNode(TreeListNodes tNodes, int ParentNodeId, out TreeListNode pNode)
        {
            pNode = null;
            for (int i = 0; i < tNodes.Count; i++)
            {
                if ((int)tNodes[i].GetValue(this.tcNodeId.AbsoluteIndex) == ParentNodeId)
                {
                    pNode = tNodes[i];
                    return pNode;
                }
                else if (tNodes[i].Nodes.Count > 0)
                {
                    GetParentNode(tNodes[i].Nodes, ParentNodeId, out pNode);
                }
            }
            return pNode;
        }

        /// <summary>
        /// Appends a root row at top level, as the -1 parent id requests. Its page is resolved from
        /// LandscapePage, and its control type and settings are empty. Failures are logged and give
        /// null.
        /// </summary>
        private TreeListNode AddRootNode(NestedListRootNode n)
        {
            TreeListNode node = null;
            try
            {
                // Keeps the stored id, parent id and sort order so FillList can find this row by
                // NodeID when children refer to it.
                node = this.treeList1.AppendNode(new object[] { n.DisplayName, this.GetSwitchPageSolutionInfoFromPageId(n.LandscapePage), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(n.NodeType)), null, null, n.User, n.ParentId, n.SortOrder, n.Id, n.Name, false }, -1);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return node;
        }

        /// <summary>
        /// Appends a group under ParentNode, or at top level when it is null. It has no user and no
        /// control type, and exceptions reach the caller's catch.
        /// </summary>
        private TreeListNode AddGroupNode(NestedListGroupNode n, TreeListNode ParentNode)
        {
            TreeListNode node = this.treeList1.AppendNode(new object[] { n.DisplayName, this.GetSwitchPageSolutionInfoFromPageId(n.LandscapePage), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(n.NodeType)), null, null, null, n.ParentId, n.SortOrder, n.Id, n.Name,false }, ParentNode);

            return node;
        }

        /// <summary>
        /// Appends a control row with a plain PageInfo clone and a settings object built for its
        /// control type, and keeps DoorPhoneGuid in the row's Tag. Export ignores this page cell
        /// and uses the inherited page.
        /// </summary>
        private void AddControlNode(INestedListNode m, TreeListNode pNode)
        {
            NestedListControlNode n = m as NestedListControlNode;
            object obj = GetSettingsCellObject(n);
            TreeListNode node = this.treeList1.AppendNode(new object[] { n.DisplayName, this.PageInfo.Clone(), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(n.NodeType)), new NestedListControlTypeEnumWrapper(Convert.ToInt32(n.ControlType)), obj, null, n.ParentId, n.SortOrder, n.Id, n.Name, false }, pNode);
            node.Tag = n.DoorPhoneGuid;
        }

        /// <summary>
        /// Clones the template and selects the page with the given id. If the selection throws, the
        /// error is logged and the clone is returned with whatever selection it already had.
        /// </summary>
        private SwitchPageSolutionInfo GetSwitchPageSolutionInfoFromPageId(PPCID PageId)
        {
            SwitchPageSolutionInfo spsi = this.PageInfo.Clone() as SwitchPageSolutionInfo;
            try
            {
                if (spsi != null)
                {
                    spsi.SetSelectedPageFromPageId((PPCID)PageId);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return spsi;
        }

        /// <summary>
        /// liefert ein replikat eines CellObjektes fŸr einen NestedListControlNode
        /// </summary>
        private object GetSettingsCellObject(NestedListControlNode ControlNode)
        {
            // Builds the Settings-cell object that the matching editor and Setup method expect.
            // Cam, Dimmer, SwitchText, RTR and DoorPhone values go into new settings objects.
            // Action places the definition's own DataPointValue1 object in the cell. ColorShow,
            // Jalousie, Switch and Calendar give null.
            object cloneable = null;
            switch (ControlNode.ControlType)
            {
                case NestedListControlType.Cam:
                    cloneable = new CustomEditors.NestedListCamControlSetting
                    {
                        Url = ControlNode.Url,
                        UserName = ControlNode.UserName,
                        Password = ControlNode.Password,
                        CameraTyp = ControlNode.CameraTyp
                    };
                    break;
                case NestedListControlType.Action:
                    {
                        cloneable = ControlNode.DataPointValue1;
                    }
                    break;
                case NestedListControlType.Dimmer:
                    cloneable = new DimmerControlEditor.NestedListDimmerSettings
                    {
                        Min = ControlNode.Min,
                        Max = ControlNode.Max,
                        Factor = ControlNode.Factor
                    };
                    break;
                case NestedListControlType.SwitchText:
                    cloneable = new SwitchTextEditor.NestedListSwitchTextSettings
                    {
                        TextOff = ControlNode.TextOff,
                        TextOn = ControlNode.TextOn,
                        TextUndefined = ControlNode.TextUndefined,
                        Factor = ControlNode.Factor,
                        IndexedTextList = ControlNode.IndexedTextList,
                        ShowTextFromList = ControlNode.ShowTextFromList
                    };
                    break;

                case NestedListControlType.RTR:
                    cloneable = new RTREditor.NestedListRTRSettings
                    {
                        StandbyValueOn = ControlNode.StandbyValueOn,
                        StandbyValueOff = ControlNode.StandbyValueOff,
                        NightValueOn = ControlNode.NightValueOn,
                        NightValueOff = ControlNode.NightValueOff,
                        ComfortValueOn = ControlNode.ComfortValueOn,
                        ComfortValueOff = ControlNode.ComfortValueOff

                    };
                    break;

                case NestedListControlType.DoorPhone:
                    cloneable = new DPSettingsEditor.NestedListDPSettings
                    {
                        DpSettings = ControlNode.DPSettings,
                        DpGuid = ControlNode.DoorPhoneGuid
                    };
                    break;


            }
            return cloneable;
        }

        //eine gruppe hinzufugen
        private void bbAddSubItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits the open edit before the focused row is read, so a pending change to its
                // node type counts.
                this.treeList1.PostEditor();

                TreeListNode pNode = null;
                TreeListNode Node = null;

                if (this.treeList1.FocusedNode != null)
                {
                    Node = this.treeList1.FocusedNode;
                }
                // Control rows cannot take children. With no focused row, Node is null, so the
                // call throws and the catch logs it.
                if (GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)Node.GetValue(this.tcNodeType.AbsoluteIndex)) != NestedListNodeType.Control)
                {
                    // Picks an internal name no row uses yet, starting from the row count plus
                    // one.
                    string freeNodeName = GetFreeNodeName(this.treeList1, this.treeList1.AllNodesCount+1);
                    // Appends the group as a child of the focused row. The ParentID cell gets the
                    // focused row's Level and the NodeID cell gets the row count plus one, counted
                    // before the append. With 3 rows, that NodeID is 4. Export renumbers NodeID
                    // and does not read ParentID.
                    TreeListNode node = this.treeList1.AppendNode(new object[] { ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_685_0_neu + this.nextFreeItemNumber(this.treeList1.FocusedNode).ToString(), this.PageInfo.Clone(), new NestedListNodeTypeEnumWrapper(Convert.ToInt32(NestedListNodeType.Group)), null, null, null, Node.Level, -1, (this.treeList1.AllNodesCount + 1),freeNodeName, false }, Node);
                    node.ImageIndex = 0;
                    this.treeList1.SetFocusedNode(node);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbAdd_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Returns the smallest i from 1 whose prefixed name no child of pnode has, using top-level
        /// rows when pnode is null. Column 0 is the display name. For example, children named with
        /// the prefix plus 1 and plus 3 give 2.
        /// </summary>
        private int nextFreeItemNumber(TreeListNode pnode)
        {
            int i = 1;
            while (true)
            {
                bool exists = false;
                TreeListNodes nodes = treeList1.Nodes;
                if (pnode != null)
                {
                    nodes = pnode.Nodes;
                }
                foreach (TreeListNode item in nodes)
                {
                    if ((string)item[0] == ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_685_0_neu + i.ToString())
                    {
                        exists = true;
                    }
                }

                if (!exists)
                {
                    break;
                }
                i++;
            }

            return i;

        }

        /// <summary>
        /// Counts rows at every level and adds one.
        /// </summary>
        private int nextFreeNumber()
        {
            return this.treeList1.AllNodesCount + 1;
        }


        /// <summary>
        /// Marks the validated row invalid when a different top-level row at the same level has the
        /// same display name. Only treeList1.Nodes, the top-level rows, are scanned, so the check
        /// can fail only for a top-level row.
        /// </summary>
        private void treeList1_ValidateNode(object sender, ValidateNodeEventArgs e)
        {
            try
            {
                foreach (TreeListNode node in this.treeList1.Nodes)
                {
                    // Both values come from column 0, the display name, despite the variable
                    // names.
                    string nodeNodeTypeValue = (string)e.Node[0];
                    string nodeTypeValue = (string)node[0];

                    if (node != e.Node && node.Level == e.Node.Level && nodeNodeTypeValue == nodeTypeValue)
                    {
                        e.Valid = false;
                        e.ErrorText = ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_730_0_es_düerfen_keine_gleichen_namen_vorkommen;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Shows the duplicate-name message in place of the tree's own text whenever a row fails
        /// validation.
        /// </summary>
        private void treelist1_InvalidNodeException(object sender, DevExpress.XtraTreeList.InvalidNodeExceptionEventArgs e)
        {
            e.ErrorText = ELT_MalfunctionEditorDialog_MalfunctionEditorDialog_730_0_es_düerfen_keine_gleichen_namen_vorkommen;
        }

        /// <summary>
        /// Makes a typed display name unique among siblings by appending a growing counter to the
        /// text already extended. For example, with siblings "Lamp" and "Lamp1", typing "Lamp"
        /// gives "Lamp1", which is taken, then "Lamp12". It never cancels, so editing always goes
        /// on.
        /// </summary>
        private void repositoryItemNameTextEdit_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string Name = (string)((TextEdit)sender).EditValue;
                int c = 1;


                while (NameExists(Name))
                {
                    Name = Name + c++.ToString();
                }

                ((TextEdit)sender).EditValue = Name;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Compares a name with the display names of the focused row's siblings, skipping the row
        /// itself. For a top-level focused row, its children are compared instead.
        /// </summary>
        private bool NameExists(string name)
        {
            bool exists = false;
            TreeListNodes allNodesInSameLevel = null;
            if (this.treeList1.FocusedNode.ParentNode == null)
            {
                allNodesInSameLevel = this.treeList1.FocusedNode.Nodes;
            }
            else
            {
                allNodesInSameLevel = this.treeList1.FocusedNode.ParentNode.Nodes;
            }
            foreach (TreeListNode node in allNodesInSameLevel)
            {
                if (node != this.treeList1.FocusedNode)
                {
                    if (name == (string)node.GetValue(this.tcDisplayName.AbsoluteIndex))
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Blocks editing cells that don't fit the row's node type. Node type is fixed on the root.
        /// Control type and settings are editable only on control rows. The page can't be edited on
        /// control rows. The user is editable only on the root. Other columns are not restricted
        /// here.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            TreeListColumn column = ((TreeList)sender).FocusedColumn;
            int columnIndex = column.AbsoluteIndex;
            if (columnIndex == this.tcNodeType.AbsoluteIndex)
            {
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Root)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnIndex == this.tcControlType.AbsoluteIndex)
            {
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Root)
                {
                    e.Cancel = true;
                }
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) != NestedListNodeType.Control)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnIndex == this.tcPageId.AbsoluteIndex)
            {
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) == NestedListNodeType.Control)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnIndex == this.tcSettings.AbsoluteIndex)
            {
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) != NestedListNodeType.Control)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnIndex == this.tcUser.AbsoluteIndex)
            {
                if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)node.GetValue(this.tcNodeType.AbsoluteIndex)) != NestedListNodeType.Root)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Refuses Root as a new node type, and refuses Control for a row that already has
        /// children, so control rows never hold children.
        /// </summary>
        private void repositoryItemComboBoxNodeType_Validating(object sender, CancelEventArgs e)
        {
            if (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)((ComboBoxEdit)sender).EditValue) == NestedListNodeType.Root)
            {
                e.Cancel = true;
                return;
            }
            if ((this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)((ComboBoxEdit)sender).EditValue) != NestedListNodeType.Group) && (this.GetNodeTypeEnumValue((NestedListNodeTypeEnumWrapper)((ComboBoxEdit)sender).EditValue) == NestedListNodeType.Control) && this.treeList1.FocusedNode.HasChildren)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Puts a fresh settings object of the matching type in the focused row's Settings cell
        /// when its control type changes. The editors and Setup methods then find the type they
        /// expect. Calendar leaves the cell as it is, and ColorShow, Jalousie, Switch or no type
        /// clear it.
        /// </summary>
        private void repositoryItemControlType_EditValueChanged(object sender, EventArgs e)
        {
            NestedListControlTypeEnumWrapper wrapper = (NestedListControlTypeEnumWrapper)((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue;
            if (wrapper == null)
            {
                this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, null);
                return;
            }
            switch (this.GetControlTypeEnumValue(wrapper))
            {
                case NestedListControlType.SwitchText:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new SwitchTextEditor.NestedListSwitchTextSettings());
                    break;
                case NestedListControlType.Cam:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new CustomEditors.NestedListCamControlSetting());
                    break;
                case NestedListControlType.Action:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new DataPointDataEdit());
                    break;
                case NestedListControlType.Dimmer:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new DimmerControlEditor.NestedListDimmerSettings());
                    break;
                case NestedListControlType.RTR:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new RTREditor.NestedListRTRSettings());
                    break;
                case NestedListControlType.DoorPhone:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, new DPSettingsEditor.NestedListDPSettings());
                    break;
                case NestedListControlType.Calendar:
                    break;
                default:
                    this.treeList1.FocusedNode.SetValue(this.tcSettings.AbsoluteIndex, null);
                    break;
            }
        }

        /// <summary>
        /// Value 2 prepares a control row: it clears the row's page selection and sets control type
        /// Action (combo item 0) with a new Action settings object. Value 1 clears control type and
        /// settings. Other values change nothing, and a missing page object throws and is logged.
        /// </summary>
        private void repositoryItemComboBoxNodeType_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                int enumValue = ((NestedListNodeTypeEnumWrapper)((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue).NodeType;
                TreeListNode node = this.treeList1.FocusedNode;
                switch (enumValue)
                {
                    case 2:
                        SwitchPageSolutionInfo spsi = node.GetValue(this.tcPageId.AbsoluteIndex) as SwitchPageSolutionInfo;
                        spsi.SetNull();
                        node.SetValue(this.tcPageId.AbsoluteIndex, spsi);
                        node.SetValue(this.tcControlType.AbsoluteIndex, this.repositoryItemControlType.Items[0]);
                        node.SetValue(this.tcSettings.AbsoluteIndex, new DataPointDataEdit());
                        break;
                    case 1:
                        node.SetValue(this.tcSettings.AbsoluteIndex, null);
                        node.SetValue(this.tcControlType.AbsoluteIndex, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        private void bbItemUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Moves the focused row one place earlier among its siblings; the same row stays
                // focused.
                this.treeList1.SetNodeIndex(this.treeList1.FocusedNode, this.treeList1.GetNodeIndex(this.treeList1.FocusedNode) - 1);
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
            
        }

        /// <summary>
        /// Works on top-level rows only: IndexOf gives -1 for a nested focused row, which disables
        /// both move buttons. With 3 top-level rows and the second focused, the index is 1, so Up
        /// and Down are both enabled.
        /// </summary>
        public void UpdateButtons()
        {
            this.bbItemUp.Enabled = this.treeList1.Nodes.IndexOf(this.treeList1.FocusedNode) > 0;
            this.bbItemDown.Enabled = (this.treeList1.Nodes.IndexOf(this.treeList1.FocusedNode)) >= 0 && (this.treeList1.Nodes.IndexOf(this.treeList1.FocusedNode) < this.treeList1.Nodes.Count - 1);
            this.bbDelete.Enabled = this.treeList1.FocusedNode != null;
        }


        private void bbItemDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Stores the focused row in SourceNode, then moves it one place later among its
                // siblings.
                SourceNode = this.treeList1.FocusedNode;
                this.treeList1.SetNodeIndex(SourceNode, this.treeList1.GetNodeIndex(SourceNode) + 1);
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }

        }

        TreeListNode SourceNode, TargetNode;

        private void treeList1_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {

        }

        /// <summary>
        /// Reads the dragged row from the drag data and sets the allowed effect for the current
        /// pointer position.
        /// </summary>
        private void treeList1_DragOver(object sender, DragEventArgs e)
        {
            TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            e.Effect = GetDragDropEffect(sender as TreeList, dragNode);
        }

        /// <summary>
        /// Allows Move only when a row below top level is dragged over a different level-1 row that
        /// has another parent. For example, dragging a level-2 row from group A over level-1 row B
        /// gives Move, because their parents differ. Dragging one level-1 row over another gives
        /// None, because both share the root as parent.
        /// </summary>
        private DragDropEffects GetDragDropEffect(TreeList tl, TreeListNode dragNode)
        {
            TreeListNode targetNode;
            // Control.MousePosition is in screen coordinates and must be converted to tree
            // coordinates before hit testing.
            Point p = tl.PointToClient(Control.MousePosition);
            TreeListHitInfo info = tl.CalcHitInfo(p);
            targetNode = info.Node;

            if (dragNode != null && targetNode != null
                && dragNode != targetNode
                && dragNode.Level != 0
                && dragNode.ParentNode != targetNode.ParentNode
                && targetNode.Level == 1)
            {
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }
        #endregion


    }
}
