/*
 * Edits a list of Loxone controls as a DevExpress tree and hands the edited list back to the
 * caller. Setting EditValue clones the incoming entries, parses the stored structure JSON for room
 * and category names, and builds the tree: controls without a parent sit under a room node and
 * then a room-and-category node, and sub-controls sit under their parent control. Reading
 * EditValue walks the tree again, keeps only rows flagged as real controls, and derives each
 * control's hierarchical name from its parent chain. Import connects to the server and downloads a
 * fresh structure file. It updates entries that match by UUID, adds new ones with fresh IDs, drops
 * entries the structure no longer contains, and rebuilds the tree. The lookup dictionaries and
 * lists below are shared between tree building and import, so each pass clears them before use.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dart.Snmp;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using System.Text.RegularExpressions;
using DevExpress.XtraTreeList;
using Sydefen.Definitions;
using Sydefen.Definitions.Loxone;
using Sydefen.Definitions.Common;
using Sydefen.ComponentUtils;
using Control = Sydefen.Definitions.Loxone.Control;

namespace Sydefen.Editors.Loxone
{
    /// <summary>
    /// Dialog form; the caller sets EditValue before showing it and reads EditValue after it closes
    /// with OK.
    /// </summary>
    public class LoxoneDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUuid;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLoxoneName;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRoomId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCategory;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsControl;

        SnmpVersion _Version;
        ConnectionConfig _Connection;
        string _StructureJson;
        Dictionary<string, Category> Categories;
        Dictionary<string, Room> Rooms;
        OperatingModes OperatingModes;
        WeatherServer WeatherServer;
        Dictionary<int, Time> Times;
        /// <summary>
        /// Read by btnCancel_Click to decide whether to ask before discarding.
        /// </summary>
        bool _Modified;
        bool thereWasAtLeastOneDoubledName;

        /// <summary>
        /// Copied in from EditValue's setter and copied back out by its getter; the form itself
        /// does not change it.
        /// </summary>
        StringList _UnallowedNames = new StringList();
        Dictionary<string, string> _Mibs = new Dictionary<string, string>();
        /// <summary>
        /// Holds clones of the entries passed to EditValue, so edits never touch the caller's
        /// objects; Import replaces it with the merged list.
        /// </summary>
        LoxoneControlsList _EntryList = new LoxoneControlsList();
        /// <summary>
        /// Top-level room nodes keyed by room UUID, so every parentless control in the same room
        /// shares one node.
        /// </summary>
        Dictionary<string, TreeListNode> RoomBaseNodes = new Dictionary<string, TreeListNode>();
        /// <summary>
        /// Keyed by "roomUUID - categoryUUID", e.g. "r1 - c2", so the same category in two rooms
        /// gets two separate nodes.
        /// </summary>
        Dictionary<string, TreeListNode> CategoryNodes = new Dictionary<string, TreeListNode>();
        /// <summary>
        /// Has two uses: during FillList it marks controls already placed in the tree, and during
        /// Import it collects every UUID found in the downloaded structure.
        /// </summary>
        List<string> DeviceIdsOfAlreadyProcessedNodes = new List<string>();
        /// <summary>
        /// UUIDs already appended to the tree; AddNodeWithParents checks it to decide whether a
        /// parent must be inserted first.
        /// </summary>
        List<string> IdsAlreadyAdded = new List<string>();
        /// <summary>
        /// One above the highest numeric key seen so far; entries created by Import take their IDs
        /// from here.
        /// </summary>
        int _NextEntryID;
        /// <summary>
        /// UUID-to-control index used to resolve parents during FillList; on duplicate UUIDs the
        /// first entry wins.
        /// </summary>
        Dictionary<string, LoxoneControl> _NodesIndexKeyed = new Dictionary<string, LoxoneControl>();
        List<string> _usedNames = new List<string>();
        /// <summary>
        /// Schlüssel: Gerät-ID, Wert: Node in der TreeListe
        /// </summary>
        Dictionary<string, TreeListNode> TreeListNodesByDevId = new Dictionary<string, TreeListNode>();

        public LoxoneDeviceListEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets / Sets the EditValue of LoxonerDeviceListEditorForm
        /// </summary>
        public Sydefen.Definitions.Loxone.LoxoneControlsList EditValue
        {
            // Builds a new list from the current tree on every call, so it reflects the edited
            // rows rather than _EntryList.
            get
            {
                LoxoneControlsList result = new LoxoneControlsList();
                result.Connection = _Connection;
                result.StructureJson = _StructureJson;

                // Room and category rows are skipped here because their control flag is false.
                TreeListToLoxoneDeviceList(treeList1.Nodes, result);
                // A fresh copy is returned, so later changes to the form's own list do not reach
                // the caller.
                result.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    result.UnallowedNames.AddRange(_UnallowedNames);
                }

                return result;
            }
            // A null value is ignored and leaves the form as it was.
            set
            {
                if (value != null)
                {
                    _StructureJson = value.StructureJson;
                    _Connection = value.Connection;

                    string Errormsg;
                    StructureFile structure;
                    // If parsing fails, the room, category and other structure fields keep their
                    // previous values (null at first), and the tree then shows raw UUIDs instead
                    // of names.
                    if ( StructureFile.Parse(_StructureJson, out Errormsg, out structure) )
                    {
                        Categories = structure.Categories;
                        Rooms = structure.Rooms;
                        OperatingModes = structure.OperatingModes;
                        WeatherServer = structure.WeatherServer;
                        Times = structure.Times;
                    }

                    _EntryList.Clear();
                    _EntryList.Connection = value.Connection;
                    foreach (string k in value.Keys)
                    {
                        _EntryList.Add(k, (LoxoneControl)value[k].Clone());
                        // Keys must be numeric or Convert throws. Example: keys "3" and "7" leave
                        // _NextEntryID at 7, and the increment below makes it 8. Setting EditValue
                        // again keeps any higher value from earlier because the field is never
                        // reset.
                        int newId = Convert.ToInt32(k);
                        if (newId > _NextEntryID)
                        {
                            _NextEntryID = newId;
                        }
                    }
                    _NextEntryID++;
                    LoxoneDevicesToTreeList(_EntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Designer layout. The order of columns in Columns.AddRange fixes the order of the object
        /// arrays passed to AppendNode: control flag, name, Loxone name, UUID, parent, type, room,
        /// category, in-use, SPID, ID.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoxoneDeviceListEditorForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcIsControl = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcLoxoneName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcUuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRoomId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCategory = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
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
            this.tcIsControl,
            this.tcName,
            this.tcLoxoneName,
            this.tcUuid,
            this.tcParentId,
            this.tcType,
            this.tcRoomId,
            this.tcCategory,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditDeviceId});
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcIsControl
            // 
            resources.ApplyResources(this.tcIsControl, "tcIsControl");
            this.tcIsControl.FieldName = "Is an actual control";
            this.tcIsControl.Name = "tcIsControl";
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowEdit = false;
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ReadOnly = true;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
            // 
            // tcLoxoneName
            // 
            resources.ApplyResources(this.tcLoxoneName, "tcLoxoneName");
            this.tcLoxoneName.FieldName = "Loxone Name";
            this.tcLoxoneName.Name = "tcLoxoneName";
            this.tcLoxoneName.OptionsColumn.AllowEdit = false;
            this.tcLoxoneName.OptionsColumn.ReadOnly = true;
            // 
            // tcUuid
            // 
            resources.ApplyResources(this.tcUuid, "tcUuid");
            this.tcUuid.FieldName = "UUID";
            this.tcUuid.Name = "tcUuid";
            this.tcUuid.OptionsColumn.AllowEdit = false;
            this.tcUuid.OptionsColumn.AllowMove = false;
            this.tcUuid.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcUuid.OptionsColumn.ReadOnly = true;
            this.tcUuid.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "Parent";
            this.tcParentId.Name = "tcParentId";
            this.tcParentId.OptionsColumn.AllowEdit = false;
            this.tcParentId.OptionsColumn.ReadOnly = true;
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowEdit = false;
            this.tcType.OptionsColumn.ReadOnly = true;
            // 
            // tcRoomId
            // 
            resources.ApplyResources(this.tcRoomId, "tcRoomId");
            this.tcRoomId.FieldName = "Room";
            this.tcRoomId.Name = "tcRoomId";
            this.tcRoomId.OptionsColumn.AllowEdit = false;
            this.tcRoomId.OptionsColumn.ReadOnly = true;
            // 
            // tcCategory
            // 
            resources.ApplyResources(this.tcCategory, "tcCategory");
            this.tcCategory.FieldName = "Category";
            this.tcCategory.Name = "tcCategory";
            this.tcCategory.OptionsColumn.AllowEdit = false;
            this.tcCategory.OptionsColumn.ReadOnly = true;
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
            // repositoryItemSpinEditDeviceId
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
            this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // LoxoneDeviceListEditorForm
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
            this.Name = "LoxoneDeviceListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Normalizes a typed name and rejects it when characters are left over. Example: "Küche
        /// Licht" becomes "kueche-licht".
        /// </summary>
        private void repItemTextEditName_EditValueChanging(object sender, ChangingEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit textEdit = (DevExpress.XtraEditors.TextEdit)sender;

            string s = (string)e.NewValue;
            // Lowercasing happens first so that upper-case umlauts are also caught by the
            // replacements below.
            s = s.ToLower();
            s = s.Replace(" ", "-");
            s = s.Replace("_", "-");
            s = s.Replace("ü", "ue");
            s = s.Replace("ä", "ae");
            s = s.Replace("ö", "oe");
            s = s.Replace("ß", "ss");

            // Matches any character other than digits, lowercase ASCII letters, caret and hyphen.
            Regex regex = new Regex("[^0-9a-z^-]");
            MatchCollection mc = regex.Matches(s);

            if (mc.Count > 0)
            {
                // Cancelling keeps the editor's previous value instead of the typed one.
                e.Cancel = true;
                return;
            }

            // The new value is written back only when normalization actually changed the text.
            if (!s.Equals(e.NewValue))
            {
                e.NewValue = s;
            }
        }

        /// <summary>
        /// Runs in two passes: first it collects controls from the whole tree, then it derives
        /// hierarchical names once every control is available to look up as a parent.
        /// </summary>
        public void TreeListToLoxoneDeviceList(TreeListNodes nodes, LoxoneControlsList ssel)
        {
            AddTreenodeToDeviceList(nodes, ssel);

            Dictionary<string, string> tmpHierarchicalNames = new Dictionary<string, string>();

            // The dictionary memoizes computed names, so each device is named only once even when
            // it was already reached as some other device's parent.
            foreach (LoxoneControl device in ssel.Values)
                if (!tmpHierarchicalNames.ContainsKey(device.UUID))
                    AddParentToHierachicalName(device, tmpHierarchicalNames, ssel);
        }

        // Fügt ein TreeListNode zur DeviceList hinzu, falls die erste Spalte das Item als Control kennzeichnet
        private void AddTreenodeToDeviceList(TreeListNodes nodes, LoxoneControlsList ssel)
        {
            // Recurses depth-first. Non-control nodes add nothing themselves, but their children
            // are still visited, so controls below room and category nodes are reached.
            foreach (TreeListNode tln in nodes)
            {
                try
                {
                    LoxoneControl device = GetLoxoneDeviceFromTreeListNode(tln);
                    if (device != null)
                    {
                        // Entries are keyed by their numeric ID as a string, matching the key
                        // format the EditValue setter parses.
                        ssel.Add(device.ID.ToString(), device);
                    }

                    AddTreenodeToDeviceList(tln.Nodes, ssel);
                }
                catch (Exception ex)
                {
                    // An exception for one node is logged, and that node's subtree is skipped
                    // while its siblings continue.
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        //sets the HierarchicalName property
        private void AddParentToHierachicalName(LoxoneControl device, Dictionary<string, string> tmpHierarchicalNames, LoxoneControlsList ssel)
        {
            // A root control's name is its own UUID. Example: A is a root, B is a child of A and C
            // is a child of B, giving "A", "A#B" and "A#B#C".
            if (string.IsNullOrEmpty(device.ParentId))
            {
                device.HierarchicalName = device.UUID;
                tmpHierarchicalNames.Add(device.UUID, device.HierarchicalName);
                return;
            }

            // Parent already named: append this UUID to the parent's name.
            if (tmpHierarchicalNames.ContainsKey(device.ParentId))
            {
                device.HierarchicalName = tmpHierarchicalNames[device.ParentId] + "#" + device.UUID;
                tmpHierarchicalNames.Add(device.UUID, device.HierarchicalName);
                return;
            }

            // Otherwise the parent is searched linearly by UUID and named first through recursion.
            // If no entry has that UUID, nothing is set or recorded for this device.
            foreach (LoxoneControl tmpParent in ssel.Values)
            {
                if (tmpParent.UUID.Equals(device.ParentId))
                {
                    AddParentToHierachicalName(tmpParent, tmpHierarchicalNames, ssel);
                    device.HierarchicalName = tmpParent.HierarchicalName + "#" + device.UUID;
                    tmpHierarchicalNames.Add(device.UUID, device.HierarchicalName);
                    return;
                }
            }
        }

        // liest alle relevanten Werte eines List und erzeugt daraus ein LoxoneDevice
        private LoxoneControl GetLoxoneDeviceFromTreeListNode(TreeListNode treeListNode)
        {
            // Reads cells by column AbsoluteIndex and returns null for room and category rows.
            LoxoneControl result = new LoxoneControl();

            string displayName = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
            if (displayName != null)
            {
                result.Name = displayName;
            }

            // The first column holds true only for rows appended for real controls; room and
            // category rows store false.
            bool isAsDevice = Convert.ToBoolean(treeListNode.GetValue(tcIsControl.AbsoluteIndex));
            if (isAsDevice)
            {
                result.UUID = Convert.ToString(treeListNode.GetValue(tcUuid.AbsoluteIndex));
                result.LoxoneName = Convert.ToString(treeListNode.GetValue(tcLoxoneName.AbsoluteIndex));
                result.ParentId = Convert.ToString(treeListNode.GetValue(tcParentId.AbsoluteIndex));
                result.RoomUUID = Convert.ToString(treeListNode.GetValue(tcRoomId.AbsoluteIndex));
                result.CategoryUUID = Convert.ToString(treeListNode.GetValue(tcCategory.AbsoluteIndex));
                result.Type = Convert.ToString(treeListNode.GetValue(tcType.AbsoluteIndex));
                // These casts unbox the exact types stored by AppendNode, so the SPID and ID cells
                // must hold those types or the cast throws.
                result.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
                result.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
            }
            else
            {
                result = null;
            }

            return result;
        }
        
        /// <summary>
        /// BeginUnboundLoad and EndUnboundLoad bracket the batch of appends. An empty list adds no
        /// nodes, but the tree is still expanded.
        /// </summary>
        public void LoxoneDevicesToTreeList(Sydefen.Definitions.Loxone.LoxoneControlsList ssel, TreeList tl)
        {
            try
            {
                TreeListNode newNode = null;
                treeList1.BeginUnboundLoad();

                if (ssel.Count > 0)
                    FillList(ssel);

                treeList1.EndUnboundLoad();

                treeList1.ExpandAll();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fügt die Nodes alle in die TreeListe ein
        /// </summary>
        /// <param name="ssel">Quelle</param>
        private void FillList(LoxoneControlsList ssel)
        {
            // All lookup state is reset so each build starts fresh and does not reuse nodes from
            // an earlier tree.
            TreeListNodesByDevId.Clear();
            _usedNames.Clear();

            DeviceIdsOfAlreadyProcessedNodes.Clear();
            IdsAlreadyAdded.Clear();
            _NodesIndexKeyed.Clear();
            RoomBaseNodes.Clear();
            CategoryNodes.Clear();

            // The whole list is indexed first so that a parent appearing later in the list can
            // still be found.
            foreach (LoxoneControl loxoneDevice in ssel.Values)
            {
                if (!_NodesIndexKeyed.ContainsKey(loxoneDevice.UUID))
                {
                    _NodesIndexKeyed.Add(loxoneDevice.UUID, loxoneDevice);
                }
            }

            // Controls already inserted as an ancestor of an earlier control are skipped here.
            foreach (LoxoneControl visibleDevice in ssel.Values)
            {
                if (!DeviceIdsOfAlreadyProcessedNodes.Contains(visibleDevice.UUID))
                {
                    AddNodeWithParents(visibleDevice, ssel);
                }
            }
        }

        /// <summary>
        /// Inserts a control after making sure its parent node exists: parentless controls go under
        /// a room node and then a room-and-category node, and sub-controls first recurse to insert
        /// their parent control.
        /// </summary>
        private void AddNodeWithParents(LoxoneControl control, LoxoneControlsList ssel)
        {
            try
            {
                TreeListNode parentNode = null;

                // Nothing to do for the parent when it is already in the tree; the existing node
                // is looked up further down.
                if (string.IsNullOrEmpty(control.ParentId) || !IdsAlreadyAdded.Contains(control.ParentId))
                {
                    // no entries for parent already present, so insert parent first
                    // [1st step] insert parent node (or subtree)

                    if (string.IsNullOrEmpty(control.ParentId))
                    {
                        // no parent at all, so insert as child node of the base
                        // [2nd step] insert Room node (or subtree)
                        TreeListNode roomBaseNode;
                        if (!RoomBaseNodes.ContainsKey(control.RoomUUID))
                        {
                            string roomName = control.RoomUUID;
                            if(Rooms != null && Rooms.ContainsKey(control.RoomUUID))
                            {
                                roomName = Rooms[control.RoomUUID].Name;
                            }
                            // Room row: the name and UUID cells hold the room UUID, and the Loxone
                            // name cell holds the room's display name when it is known.
                            roomBaseNode = treeList1.AppendNode(new object[] { false, control.RoomUUID, roomName, control.RoomUUID, "", "", control.RoomUUID, "", control.GetInUse(), control.SPID, control.ID }, null);
                            RoomBaseNodes.Add(control.RoomUUID, roomBaseNode);
                        }
                        else
                        {
                            roomBaseNode = RoomBaseNodes[control.RoomUUID];
                        }

                        // [3rd step] insert Category node (or subtree)
                        if (string.IsNullOrEmpty(control.CategoryUUID))
                        {
                            // This changes the control itself, and because the getter reads the
                            // category cell, the placeholder is also written back into EditValue.
                            control.CategoryUUID = "category_undefined";
                        }
                        string category = control.RoomUUID + " - " + control.CategoryUUID;
                        if (!CategoryNodes.ContainsKey(category))
                        {
                            string categoryName = control.CategoryUUID;
                            if (Categories != null && Categories.ContainsKey(control.CategoryUUID))
                            {
                                categoryName = Categories[control.CategoryUUID].Name;
                            }
                            // Category rows also carry the control flag false, so the getter never
                            // collects them.
                            parentNode = treeList1.AppendNode(new object[] { false, control.CategoryUUID, categoryName, control.CategoryUUID, "", "", control.RoomUUID, control.CategoryUUID, control.GetInUse(), control.SPID, control.ID }, roomBaseNode);

                            CategoryNodes.Add(category, parentNode);
                        }
                        else
                        {
                            parentNode = CategoryNodes[category];
                        }

                    }
                    else
                    {
                        // If the parent UUID is not in the index, parentNode stays null and the
                        // lookup below throws. The catch logs it, and the control is left out of
                        // the tree.
                        if (_NodesIndexKeyed.ContainsKey(control.ParentId))
                        {
                            AddNodeWithParents(_NodesIndexKeyed[control.ParentId], ssel);
                        }
                    }
                }

                if (parentNode == null && !string.IsNullOrEmpty(control.ParentId))
                {
                    // Finds the parent's node either from the recursive insert above or from an
                    // earlier insert.
                    parentNode = GetTreelistNodeFromLoxoneDevice(_NodesIndexKeyed[control.ParentId]);
                }

                // [4th step] insert node
                DeviceIdsOfAlreadyProcessedNodes.Add(control.UUID);
                // A null parentNode makes AppendNode add the row at the top level.
                TreeListNode childNode = treeList1.AppendNode(
                    new object[] { true, control.Name, control.LoxoneName, control.UUID, control.ParentId, control.Type, control.RoomUUID, control.CategoryUUID, control.GetInUse(), control.SPID, control.ID },
                    parentNode);
                IdsAlreadyAdded.Add(control.UUID);

                // Dictionary für schnellen Zugriff anlegen
                if (!TreeListNodesByDevId.ContainsKey(control.UUID))
                {
                    TreeListNodesByDevId.Add(control.UUID, childNode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Loxone Device Editor Treelist creatation exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns null when the control has not been appended yet.
        /// </summary>
        private TreeListNode GetTreelistNodeFromLoxoneDevice(LoxoneControl control)
        {
            if (TreeListNodesByDevId.ContainsKey(control.UUID))
                return TreeListNodesByDevId[control.UUID];

            return null;
        }
  
        /// <summary>
        /// Without changes the dialog simply cancels. With changes a confirmation is shown: Yes
        /// cancels, and any other answer closes with OK so the caller reads EditValue.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult res = Sydefen.Utils.DataChanged.CheckYesNo(this);
                    if (res == System.Windows.Forms.DialogResult.Yes)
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

            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void Import()
        {
            try
            {
                LoxoneControlsList oldList = new LoxoneControlsList();
                // Snapshots the current tree so existing entries keep their IDs, SPIDs and user
                // names through the merge.
                TreeListToLoxoneDeviceList(treeList1.Nodes, oldList);
                Sydefen.ComponentUtils.Loxone.LoxoneWrapper loxone = new Sydefen.ComponentUtils.Loxone.LoxoneWrapper(_Connection);
                Sydefen.ComponentUtils.Loxone.GetTokenResponseRoot token;
                string info, responseText, errorText;
                if ( loxone.Connect(0, false, out token, true, out info, out responseText, out errorText, false, true) )
                {
                    StructureFile structureFile = new StructureFile();
                    string allOfIt = "";
                    if ( loxone.Request_StructureFile(out structureFile, out allOfIt, out errorText) )
                    {
                        // save downloaded structure to folder "Service/Loxone"
                        try
                        {
                            // When SaveImportedContent reports failure, the JSON is written to the
                            // service folder's Loxone subfolder instead and then copied with a
                            // timestamped name.
                            if ( ! Sydefen.Utils.Files.FileFunctions.SaveImportedContent(allOfIt, "loxone_" + _Connection.DeviceUuid + "_structure.json", "yyyyMMddTHHmmss") )
                            {
                                string serviceFolder = Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder + "\\Loxone";
                                if (!System.IO.Directory.Exists(serviceFolder))
                                {
                                    System.IO.Directory.CreateDirectory(serviceFolder);
                                }
                                string localStructureFilePath = Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder + "\\Loxone\\" + _Connection.DeviceUuid + "_structure.json";
                                System.IO.File.WriteAllText(localStructureFilePath, allOfIt);
                                Sydefen.Utils.Files.FileFunctions.CopyImportedFiles(localStructureFilePath, "yyyyMMddTHHmmss");
                            }                        
                        }
                        catch { }

                        // The raw JSON replaces the stored structure, so the next EditValue read
                        // carries the new structure.
                        _StructureJson = allOfIt;

                        Categories = structureFile.Categories;
                        Rooms = structureFile.Rooms;
                        OperatingModes = structureFile.OperatingModes;
                        WeatherServer = structureFile.WeatherServer;
                        Times = structureFile.Times;

                        Dictionary<string, Control> loxoneDevices = structureFile.Controls;
                        // Cleared here so that afterwards it holds exactly the UUIDs found in the
                        // downloaded structure.
                        DeviceIdsOfAlreadyProcessedNodes.Clear();
                        foreach (Control control in loxoneDevices.Values)
                        {
                            ParseControlWithSubcontrols(control, oldList, null);
                        }

                        LoxoneControlsList newList = new LoxoneControlsList();
                        // Entries whose UUID no longer appears in the structure are dropped from
                        // the result.
                        foreach (LoxoneControl loxoneDevice in oldList.Values)
                        {
                            if (DeviceIdsOfAlreadyProcessedNodes.Contains(loxoneDevice.UUID))
                            {
                                newList.AddCandidate(loxoneDevice);
                            }
                        }

                        _EntryList = newList;

                        // The tree must be cleared first because LoxoneDevicesToTreeList only
                        // appends nodes.
                        treeList1.Nodes.Clear();
                        LoxoneDevicesToTreeList(newList, treeList1);
                    }
                    else
                    {
                        Sydefen.Utils.MsgBoxes.Error("Loxone Device Editor - Error importing structure: " + errorText);
                    }

                    // The connection is closed only on the branch where Connect succeeded.
                    loxone.Close();
                }
                else
                {
                    Sydefen.Utils.MsgBoxes.Error("Loxone Device Editor - Error connecting to server." +
                        "\r\nError: " + errorText +
                        "\r\nInfo: " + info +
                        "\r\nLastResponse: " + responseText);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error("Loxone Device Editor - Exception: " + ex.Message);
            }
        }
       
        /// <summary>
        /// Adds the given control and all subcontrols to the given control list, if not contained yet.
        /// In case, the entry is contained already, the type of the control is updated.
        /// </summary>
        /// <param name="control">control or subcontrol to add</param>
        /// <param name="oldList">control list to add the data to</param>
        private void ParseControlWithSubcontrols(Control control, LoxoneControlsList oldList, Control parentControl)
        {
            // Records every UUID in the structure, including sub-controls, for the filter applied
            // in Import.
            if (!DeviceIdsOfAlreadyProcessedNodes.Contains(control.UuidString))
            {
                DeviceIdsOfAlreadyProcessedNodes.Add(control.UuidString);
            }

            bool controlContainedInOldList = false;
            // Linear search by UUID. A match is refreshed from the structure, but it keeps its ID
            // and SPID.
            foreach (LoxoneControl existing in oldList.Values)
            {
                try
                {
                    if (existing.UUID.Equals(control.UuidString))
                    {
                        controlContainedInOldList = true;
                        // Display names take the form "Name (uuid)", e.g. "Light (abc)".
                        existing.Name = control.Name + " (" + control.UuidString + ")";
                        existing.LoxoneName = control.Name;
                        existing.RoomUUID = control.RoomUUID;
                        existing.CategoryUUID = control.CategoryUUID;
                        existing.Type = control.Type;
                        // Sub-controls take over the parent's room and category and point their
                        // ParentId at the parent.
                        if (parentControl != null)
                        {
                            existing.ParentId = parentControl.UuidString;
                            existing.RoomUUID = parentControl.RoomUUID;
                            existing.CategoryUUID = parentControl.CategoryUUID;
                        }
                        break;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Loxone Import Exception in ParseControlWithSubcontrols() for existing control " + existing.UUID + ": " + ex.Message);
                }
            }

            if (!controlContainedInOldList)
            {
                LoxoneControl newEntry = new LoxoneControl();
                try
                {
                    newEntry.Name = control.Name + " (" + control.UuidString + ")";
                    Console.WriteLine(newEntry.Name);
                    // Post-increment: with _NextEntryID at 8, this entry gets 8 and the next new
                    // entry gets 9.
                    newEntry.ID = _NextEntryID++;
                    newEntry.LoxoneName = control.Name;
                    newEntry.UUID = control.UuidString;
                    newEntry.RoomUUID = control.RoomUUID;
                    newEntry.CategoryUUID = control.CategoryUUID;
                    newEntry.Type = control.Type;
                    if (parentControl != null)
                    {
                        newEntry.ParentId = parentControl.UuidString;
                        newEntry.RoomUUID = parentControl.RoomUUID;
                        newEntry.CategoryUUID = parentControl.CategoryUUID;
                    }

                    oldList.AddCandidate(newEntry);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Loxone Import Exception in ParseControlWithSubcontrols() for new control " + newEntry.UUID  + ": " + ex.Message);
                }
            }

            if (control.Subcontrols != null)
            {
                foreach (Control subcontrol in control.Subcontrols.Values)
                {
                    // Recursion passes the current control as the parent, so nesting of any depth
                    // is kept.
                    ParseControlWithSubcontrols(subcontrol, oldList, control);
                }
            }
        }

        int GetNumberOfSubchannelsFromCentralSceneString(string json)
        {
            int result = 0;

            return result;
        }

        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Post the value currently being edited. 
                treeList1.PostEditor();
                // PostEditor commits a pending cell edit before the focused node and its child
                // nodes are deleted.
                if (treeList1.FocusedNode != null)
                {
                    // Delete the focused node. 
                    treeList1.DeleteNode(treeList1.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int colIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            var device = GetLoxoneDeviceFromTreeListNode(node);
        }

        private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e)
        {
        }

        // returns all node names of all nodes in the TreeList as List<string>
        private List<string> GetAllNodeNames()
        {
            // Collects the distinct name cells of all nodes in breadth-first order, including room
            // and category rows, whose name cell holds a UUID.
            var flattenList = FlattenBreath(treeList1);
            List<string> list = new List<string>();
            foreach (TreeListNode node in flattenList)
            {
                var ss = (string)node.GetValue(tcName.AbsoluteIndex);
                if (!list.Contains(ss))
                {
                    list.Add(ss);
                }
            }

            return list;
        }

        private void repItemTextEditName_Validating(object sender, CancelEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit textEdit = (DevExpress.XtraEditors.TextEdit)sender;
            var nodeNames = GetAllNodeNames();
            // Rejects the typed text when any node already carries exactly that name.
            if (nodeNames.Contains(textEdit.Text))
            {
                e.Cancel = true;
            }
        }

        // returns all nodes in the Treelist as List<TreeListNode>
        public static List<TreeListNode> FlattenBreath(TreeList tree)
        {
            // Breadth-first order: all top-level nodes first, then their children level by level.
            var list = new List<TreeListNode>();
            var queue = new Queue<TreeListNode>();

            foreach (TreeListNode node in tree.Nodes)
                queue.Enqueue(node);

            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                // Null entries are skipped rather than added to the result.
                if (node == null)
                    continue;
                list.Add(node);

                if (node.Nodes == null || node.Nodes.Count == 0)
                    continue;

                foreach (TreeListNode subnode in node.Nodes)

                    queue.Enqueue(subnode);
            }
            return list;
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clears the tree, the entry list and the stored structure. _NextEntryID is not reset,
            // so a later import keeps numbering above the old IDs.
            treeList1.Nodes.Clear();
            _EntryList.Clear();
            _StructureJson = "";
        }
    }
}
