/*
 * Lets the user edit a list of VeldazaDevice entries as a three-level tree of zones, rooms and
 * devices in a DevExpress TreeList, where each row's cells hold one entry's fields. Setting
 * EditValue clones the incoming list, raises the ID counters past every ID in use and rebuilds the
 * tree through FillList, which places each entry below its parent according to ParentId. Toolbar
 * buttons append zones, rooms or devices using those counters, delete rows, and export or import
 * the list as XML. Reading EditValue builds a fresh list from the tree, so the tree, not the
 * stored copy, is the edited result. Import uses the stored copy only to carry SPIDs over to
 * matching imported entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Veldaza;
using Sydefen.Definitions.Common;
using Sydefen.Utils;
using Sydefen.Resources;
using System.Xml.Serialization;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using System.Xml;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Veldaza
{
    /// <summary>
    /// Dialog form whose OK or Cancel DialogResult tells the caller whether to take EditValue.
    /// </summary>
    public class VeldazaDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
    {

        #region members

        /// <summary>
        /// Local copy of the value given to this editor
        /// </summary>
        private VeldazaDeviceList _VeldazaChannelEntryList = new VeldazaDeviceList();
        /// <summary>
        /// Next value for the ID cell and list key of a new row. AddSubnodeToParent and
        /// AddNewZoneNode use it and then increment it, so two rows added one after the other get
        /// consecutive IDs.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Next DeviceId, RoomId and ZoneId for a new device, room or zone. Each is taken with a
        /// post-increment, so a value of 4 gives the new room RoomId 4 and a name ending in "_4",
        /// and leaves 5 behind.
        /// </summary>
        private int _NextDeviceID = 0;
        private int _NextRoomID = 0;
        private int _NextZoneID = 0;

        /// <summary>
        /// Names passed to EditorUtils.GenerateChannelName whenever a name is produced. The
        /// EditValue setter copies them in and the getter copies them out.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        /// <summary>
        /// Set when a row is deleted. btnCancel_Click reads it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified;
        private String Server;



        /// <summary>
        /// Working state of FillList, reset at the start of each fill.
        /// </summary>
        private List<string> _usedNames = new List<string>();
        private bool thereWasAtLeastOneDoubledName;
        /// <summary>
        /// Holds the "zone.room.device" keys of entries already placed in the tree, so a later
        /// entry with the same triple is not added a second time.
        /// </summary>
        private List<string> FullQualifiedNamesOfAlreadyProcessedDevices = new List<string>();
        /// <summary>
        /// Entries of the list being filled, keyed by ID, so AddNodeWithParents can find a parent
        /// from its ParentId. When two entries share an ID, the first one wins.
        /// </summary>
        private Dictionary<int, VeldazaDevice> _DevicesIndexKeyed = new Dictionary<int, VeldazaDevice>();
        /// <summary>
        /// IDs of entries already appended during the current fill. This stops a parent shared by
        /// several children from being added more than once.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();

        #endregion

        #region constructor

        /// <summary>
        /// Creates new vx action editor form
        /// </summary>
        public VeldazaDeviceListEditorForm()
        {
            // A failure while building the controls is logged, and construction continues.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            // The type combo offers only the five device types. Zone and room rows get their type
            // from the add buttons, and treeList1_ShowingEditor blocks the type editor on those
            // rows.
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_VELDAZA_DEVICETYPE_LIGHT);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SWITCH);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_VELDAZA_DEVICETYPE_BLIND);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_VELDAZA_DEVICETYPE_THERMOSTAT);
            this.repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SCENE);
            this.treeList1.ColumnPanelRowHeight = 20;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The object being edited: List of Veldaza Actions
        /// </summary>
        public VeldazaDeviceList EditValue
        {
            get
            {
                // A new list is built from the tree on each read, so later tree edits never change
                // a list that was returned earlier.
                VeldazaDeviceList onew = new VeldazaDeviceList();
                TreeListToVeldazaDeviceList(this.treeList1.Nodes, onew);
                // UnallowedNames gets its own StringList, so the caller can change it without
                // affecting the form's copy.
                onew.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                {
                    onew.UnallowedNames.AddRange(this._UnallowedNames);
                }
                return onew;
            }
            set
            {
                // A null value leaves the form unchanged.
                if (value != null)
                {
                    // Entries are cloned, so edits never reach the caller's objects; Import later
                    // compares imported entries against these clones.
                    this._VeldazaChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        this._VeldazaChannelEntryList.Add(key, (VeldazaDevice)value[key].Clone());
                        // Keys must be integer strings, as AddTreenodeToDeviceList writes them.
                        // Any other key makes Convert.ToInt32 throw, and the setter stops partway.
                        int newID = Convert.ToInt32(key);
                        // The counters are only raised here, never reset, so each ends at least
                        // one past the largest value seen. Example: starting from 0 with keys "3"
                        // and "7", _NextEntryID ends at 8.
                        if (newID > this._NextEntryID)
                            this._NextEntryID = newID;
                    }
                    this._NextEntryID++;
                    foreach (VeldazaDevice ssel in this._VeldazaChannelEntryList.Values)
                    {
                        // Each kind of ID counts only for its own row type: ZoneId of zones,
                        // RoomId of rooms and DeviceId of every other type. This matters because
                        // child rows also carry their parents' IDs.
                        if (ssel.DeviceType == VeldazaDeviceTypes.Zone)
                        {
                            if (ssel.ZoneId > _NextZoneID)
                                _NextZoneID = ssel.ZoneId;
                        }
                        else if (ssel.DeviceType == VeldazaDeviceTypes.ROOM)
                        {
                            if (ssel.RoomId > this._NextRoomID)
                                _NextRoomID = ssel.RoomId;
                        }
                        else
                            if (ssel.DeviceId > this._NextDeviceID)
                            _NextDeviceID = ssel.DeviceId;
                    }
                    // One past the highest value seen; for example, rooms with RoomId 1 and 2
                    // leave _NextRoomID at 3.
                    this._NextDeviceID++;
                    this._NextRoomID++;
                    this._NextZoneID++;

                    // Rebuilds treeList1 from the cloned entries.
                    this.VeldazaChannelListToTreeList(this._VeldazaChannelEntryList, this.treeList1);
                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }


        #endregion

        #region Component Designer generated code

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
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// The ID column holds the entry ID that serves as the list key and as the target of child
        /// rows' ParentId cells.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRoomId;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcZoneId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VeldazaDeviceListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRoomId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcZoneId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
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
            this.barButtonItem2,
            this.barButtonItem3});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 9;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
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
            this.btnNew.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 8;
            this.barButtonItem3.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
            this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
            this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddSubItem_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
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
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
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
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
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
            this.tcName,
            this.tcType,
            this.tcDeviceId,
            this.tcRoomId,
            this.tcZoneId,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBox1});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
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
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.ColumnEdit = this.repositoryItemComboBox1;
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcDeviceId
            // 
            resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
            this.tcDeviceId.FieldName = "Geräte Id";
            this.tcDeviceId.Name = "tcDeviceId";
            this.tcDeviceId.OptionsColumn.AllowEdit = false;
            this.tcDeviceId.OptionsColumn.ReadOnly = true;
            // 
            // tcRoomId
            // 
            resources.ApplyResources(this.tcRoomId, "tcRoomId");
            this.tcRoomId.FieldName = "Room Id";
            this.tcRoomId.Name = "tcRoomId";
            this.tcRoomId.OptionsColumn.AllowEdit = false;
            this.tcRoomId.OptionsColumn.ReadOnly = true;
            // 
            // tcZoneId
            // 
            resources.ApplyResources(this.tcZoneId, "tcZoneId");
            this.tcZoneId.FieldName = "Zone Id";
            this.tcZoneId.Name = "tcZoneId";
            this.tcZoneId.OptionsColumn.AllowEdit = false;
            this.tcZoneId.OptionsColumn.ReadOnly = true;
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "treeListColumn1";
            this.tcParentId.Name = "tcParentId";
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
            // VeldazaDeviceListEditorForm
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
            this.Name = "VeldazaDeviceListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        #endregion

        #region event handler

        /// <summary>
        /// Adds a sibling of the focused row. When a zone or nothing is focused, this is a new
        /// zone. Otherwise the new row goes under the focused row's parent, so a focused room
        /// yields another room in the same zone and a focused device yields another device in the
        /// same room.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Any exception in this handler is dropped without a message.
            try
            {
                // Commits a pending cell edit first, so the type read below is current.
                this.treeList1.PostEditor();
                TreeListNode node = this.treeList1.FocusedNode;
                TreeListNode parentNode = null;
                if (node != null)
                {
                    VeldazaDeviceTypes deviceType = GetTypeEnumValue(Convert.ToString(node.GetValue(this.tcType.AbsoluteIndex)));
                    if (deviceType == VeldazaDeviceTypes.Zone)
                    {
                        this.AddNewZoneNode();
                    }
                    else
                    {
                        parentNode = node.ParentNode;
                        this.AddSubnodeToParent(parentNode);
                    }
                }
                else
                {//neue Zone:
                    this.AddNewZoneNode();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a child of the focused row: a room under a zone or a device under a room. With a
        /// device focused, nothing is added; with nothing focused, a new zone is added.
        /// </summary>
        private void barButtonItemAddSubItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();
                TreeListNode node = this.treeList1.FocusedNode;
                if (node != null)
                {
                    this.AddSubnodeToParent(node);
                }
                else
                {
                    this.AddNewZoneNode();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends one child row and focuses it. The new row's ParentId is the parent's ID, and it
        /// takes the parent's ZoneId, plus RoomId for devices; the level it does not use stays -1.
        /// Parents of other types return without a change. A null parent throws, and both callers
        /// swallow the exception.
        /// </summary>
        private void AddSubnodeToParent(TreeListNode parent)
        {
            VeldazaDevice device = this.GetVeldazaDeviceFromTreeListNode(parent);
            if (device.DeviceType == VeldazaDeviceTypes.Zone ||
                device.DeviceType == VeldazaDeviceTypes.ROOM)
            {
                int zoneId = device.ZoneId;
                int roomId = -1;
                int deviceId = -1;
                int parentId = device.ID;
                VeldazaDeviceTypes deviceType = VeldazaDeviceTypes.Zone;
                string channelname = "";
                string channelnameBase = "";
                if (device.DeviceType == VeldazaDeviceTypes.Zone)
                {//neuen Raum hinzufügen:
                    // Post-increment: the room takes the current counter value, and the counter
                    // moves on.
                    int newRoomId = this._NextRoomID++;
                    channelnameBase = InvisibleRes.VELDAZA_CHANNEL_NAME_BASE_ROOM;
                    channelname = channelnameBase + "_" + newRoomId.ToString();
                    deviceType = VeldazaDeviceTypes.ROOM;
                    zoneId = device.ZoneId;
                    roomId = newRoomId;
                }
                else if (device.DeviceType == VeldazaDeviceTypes.ROOM)
                {
                    int newDeviceId = this._NextDeviceID++;
                    deviceType = VeldazaDeviceTypes.Switch;
                    channelnameBase = InvisibleRes.VELDAZA_CHANNEL_NAME_BASE_DEVICE;
                    channelname = channelnameBase + "_" + newDeviceId.ToString();
                    roomId = device.RoomId;
                    deviceId = newDeviceId;
                }
                // Only sibling names are checked. Example: if base_3 is taken, base_1, base_2 and
                // so on are tried until one is free, so the suffix may then differ from the new
                // ID.
                List<string> subnodenames = this.GetAllSubnodeNames(parent);
                int tmp = 1;
                while (subnodenames.Contains(channelname))
                {
                    channelname = channelnameBase + "_" + tmp.ToString();
                    tmp++;
                }
                // The InUse cell starts false, and the row gets a fresh SharedPropertyID.
                TreeListNode newnodes = this.treeList1.AppendNode(new object[] { channelname, this.GetTypeStringValue(deviceType), deviceId, roomId, zoneId, parentId, false, new SharedPropertyID(), this._NextEntryID }, parent);
                this._NextEntryID++;
                parent.ImageIndex = 0;
                this.treeList1.SetFocusedNode(newnodes);
            }
        }

        /// <summary>
        /// Collects the distinct names of basenode's direct children. The list is empty for a null
        /// node or a node without children.
        /// </summary>
        private List<string> GetAllSubnodeNames(TreeListNode basenode)
        {
            List<string> rc = new List<string>();
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    string nodename = (string)node.GetValue(this.tcName.AbsoluteIndex);
                    if (!rc.Contains(nodename))
                    {
                        rc.Add(nodename);
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Returns the largest RoomId among direct children, or 0 when there are no children or all
        /// values are 0 or below. A cell that is not an integer string makes int.Parse throw.
        /// </summary>
        private int GetHighestChildRoomIdFromNode(TreeListNode basenode)
        {
            int rc = 0;
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    object value = node.GetValue(this.tcRoomId.AbsoluteIndex);
                    string s = Convert.ToString(value);
                    int i = int.Parse(s);
                    if (i > rc)
                    {
                        rc = i;
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Same scan as above, over the DeviceId column of direct children.
        /// </summary>
        private int GetHighestChildDeviceIdFromNode(TreeListNode basenode)
        {
            int rc = 0;
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    object value = node.GetValue(this.tcDeviceId.AbsoluteIndex);
                    string s = Convert.ToString(value);
                    int i = int.Parse(s);
                    if (i > rc)
                    {
                        rc = i;
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Appends a new zone at root level with DeviceId, RoomId and ParentId set to -1. A
        /// ParentId of -1 is what AddNodeWithParents treats as a root.
        /// </summary>
        private void AddNewZoneNode()
        {
            int newZoneId = this._NextZoneID++;
            // The name comes from EditorUtils.GenerateChannelName, which receives the whole tree,
            // the name column, the zone base name and the unallowed names.
            string channelname = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "",
                                            InvisibleRes.VELDAZA_CHANNEL_NAME_BASE_ZONE,
                                            this._UnallowedNames, "000");
            int zoneId = newZoneId;
            bool inUse = false;

            object[] values = new object[] { channelname, this.GetTypeStringValue(VeldazaDeviceTypes.Zone),
                -1,
                -1,
                zoneId,
                -1, inUse,new SharedPropertyID() ,this._NextEntryID};
            TreeListNode newnodes = this.treeList1.AppendNode(values, -1);
            this._NextEntryID++;
            newnodes.ImageIndex = 0;
            this.treeList1.SetFocusedNode(newnodes);

        }

        /// <summary>
        /// Scans only root rows and returns one more than the largest zone ZoneId, or 1 when there
        /// is none. Example: zones 2 and 5 give 6.
        /// </summary>
        private int GetNextRootObjectId()
        {
            int maxZoneId = 0;
            foreach (TreeListNode node in this.treeList1.Nodes)
            {
                VeldazaDevice dev = this.GetVeldazaDeviceFromTreeListNode(node);
                if (dev.DeviceType == VeldazaDeviceTypes.Zone)
                {
                    if (dev.ZoneId > maxZoneId)
                        maxZoneId = dev.ZoneId;
                }
            }
            return maxZoneId + 1;
        }

        /// <summary>
        /// Rebuilds an entry from one row's cells. A null name keeps the default Name, and type
        /// text that matches no resource becomes LIGHT. The SPID and ID cells are cast directly, so
        /// an ID cell holding anything other than a boxed int throws InvalidCastException.
        /// </summary>
        private VeldazaDevice GetVeldazaDeviceFromTreeListNode(TreeListNode treeListNode)
        {
            VeldazaDevice vox = new VeldazaDevice();
            string name = (string)treeListNode.GetValue(this.tcName.AbsoluteIndex);
            if (name != null)
            {
                vox.Name = name;
            }
            vox.DeviceId = Convert.ToInt32(treeListNode.GetValue(this.tcDeviceId.AbsoluteIndex));
            vox.RoomId = Convert.ToInt32(treeListNode.GetValue(this.tcRoomId.AbsoluteIndex));
            vox.ZoneId = Convert.ToInt32(treeListNode.GetValue(this.tcZoneId.AbsoluteIndex));
            
            string deviceType = Convert.ToString(treeListNode.GetValue(this.tcType.AbsoluteIndex));
            vox.DeviceType = this.GetTypeEnumValue(deviceType);
            vox.ParentId = Convert.ToInt32(treeListNode.GetValue(this.tcParentId.AbsoluteIndex));

            vox.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
            vox.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex); 
            
            return vox;
        }

        /// <summary>
        /// Searches depth-first for the row whose ID cell equals device.ID, checking each row
        /// before its children. Returns the first match, or null if there is none.
        /// </summary>
        private TreeListNode GetCurrentTreelistNodeFromVeldazaDevice(VeldazaDevice device, VeldazaDeviceList ssel, TreeListNodes treeNodes)
        {
            TreeListNode foundNode = null;
            foreach (TreeListNode node in treeNodes)
            {
                int id = Convert.ToInt32(node.GetValue(this.tlcID.AbsoluteIndex));                
                if (device.ID == id)
                {
                    foundNode = node;
                    break;
                }
                foundNode = this.GetCurrentTreelistNodeFromVeldazaDevice(device, ssel, node.Nodes);
                if (foundNode != null)
                {
                    break;
                }
            }
            return foundNode;
        }

        /// <summary>
        /// Appends every row in nodes and all their descendants to ssel, each keyed by the row's ID
        /// as a string.
        /// </summary>
        public void TreeListToVeldazaDeviceList(TreeListNodes nodes, VeldazaDeviceList ssel)
        {
            this.AddTreenodeToDeviceList(nodes, ssel);
        }

        /// <summary>
        /// Parents are added before their children. An exception for one row is logged, and that
        /// row's whole subtree is left out, because the recursive call sits inside the same try.
        /// </summary>
        private void AddTreenodeToDeviceList(TreeListNodes nodes, VeldazaDeviceList ssel)
        {            
            foreach (TreeListNode node in nodes)
            {
                try
                {
					VeldazaDevice vox = this.GetVeldazaDeviceFromTreeListNode(node);
                    ssel.Add(vox.ID.ToString(), vox);

                    // add subnodes if any
                    this.AddTreenodeToDeviceList(node.Nodes, ssel);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Always clears and refills treeList1, then expands every row. An exception while filling
        /// is logged, and the rows added so far remain.
        /// </summary>
        public void VeldazaChannelListToTreeList(VeldazaDeviceList ssel, TreeList tl)
        {
            try
            {
                this.treeList1.ClearNodes();
                if (ssel.Count > 0)
                {
                    FillList(ssel);
                }

                this.treeList1.ExpandAll();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds every entry so that each one appears below its parent. All working state is reset
        /// first, so the result depends only on ssel.
        /// </summary>
        private void FillList(VeldazaDeviceList ssel)
        {
            this._usedNames.Clear();
            this.thereWasAtLeastOneDoubledName = false;
            this.FullQualifiedNamesOfAlreadyProcessedDevices = new List<string>();
            this._DevicesIndexKeyed.Clear();
            this.IdsAlreadyAdded.Clear();
            // The index is built in a separate first pass, so a parent is found even when it comes
            // after its child in ssel.
            foreach (VeldazaDevice vxd in ssel.Values)
            {
                if (!this._DevicesIndexKeyed.ContainsKey(vxd.ID))
                    this._DevicesIndexKeyed.Add(vxd.ID, vxd);
            }
            foreach (VeldazaDevice vx in ssel.Values)
            {
                // Example: a room with ZoneId 2, RoomId 4 and DeviceId -1 gets the key "2.4.-1".
                // An entry already placed as another entry's parent, or one sharing its triple
                // with an earlier entry, is skipped.
                string fqn = vx.ZoneId.ToString() + "." + vx.RoomId.ToString() + "." + vx.DeviceId.ToString();
                if (!this.FullQualifiedNamesOfAlreadyProcessedDevices.Contains(fqn))
                    this.AddNodeWithParents(vx, ssel);
            }
            // The flag is reset at the start of this method, so the message covers only this fill.
            if (this.thereWasAtLeastOneDoubledName)
            {
                MsgBoxes.Error("There was at least one double name - this nodes were not imported/added to the list");
            }
        }

        /// <summary>
        /// Adds the parent chain first by recursing through ParentId, so the parent row exists when
        /// this entry's row is appended. A ParentId missing from _DevicesIndexKeyed makes the
        /// lookup below throw KeyNotFoundException, which ends the fill inside
        /// VeldazaChannelListToTreeList. If no row is found for the parent, the entry is appended
        /// at root level.
        /// </summary>
        private void AddNodeWithParents(VeldazaDevice device, VeldazaDeviceList ssel)
        {
            if (device.ParentId != -1 && !this.IdsAlreadyAdded.Contains(device.ParentId))
            {
                if (this._DevicesIndexKeyed.ContainsKey(device.ParentId))
                    this.AddNodeWithParents(this._DevicesIndexKeyed[device.ParentId], ssel);
            }
            TreeListNode parentNode = null;
            if (device.ParentId != -1)
            {
                parentNode = this.GetCurrentTreelistNodeFromVeldazaDevice(this._DevicesIndexKeyed[device.ParentId], ssel, this.treeList1.Nodes);

            }
            string fqn = device.ZoneId.ToString() + "." + device.RoomId.ToString() + "." + device.DeviceId.ToString();

            // Recorded before appending, so FillList's loop skips this entry later.
            this.FullQualifiedNamesOfAlreadyProcessedDevices.Add(fqn);
            // The value order must match the column order (Name, Type, DeviceId, RoomId, ZoneId,
            // ParentId, InUse, SPID, ID), because GetVeldazaDeviceFromTreeListNode reads each cell
            // back by column AbsoluteIndex. The same order is used at the other AppendNode calls.
            this.treeList1.AppendNode(new object[] { device.Name, this.GetTypeStringValue(device.DeviceType), device.DeviceId, device.RoomId, device.ZoneId, device.ParentId, device.GetInUse(), device.SPID, device.ID }, parentNode);
            // Marks the ID as placed, so another child of the same parent does not add the parent
            // again.
            this.IdsAlreadyAdded.Add(device.ID);
        }

        /// <summary>
        /// Maps a type to the resource text shown in the Type column; GetTypeEnumValue performs the
        /// reverse mapping. A value outside the listed cases gives an empty string.
        /// </summary>
        private object GetTypeStringValue(VeldazaDeviceTypes type)
        {
            string value = string.Empty;
            switch (type)
            {
                case VeldazaDeviceTypes.Zone:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_ZONE;
                    break;
                case VeldazaDeviceTypes.ROOM:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_ROOM;
                    break;
                case VeldazaDeviceTypes.LIGHT:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_LIGHT;
                    break;
                case VeldazaDeviceTypes.Switch:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SWITCH;
                    break;
                case VeldazaDeviceTypes.Blind:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_BLIND;
                    break;
                case VeldazaDeviceTypes.Thermostat:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_THERMOSTAT;
                    break;
                case VeldazaDeviceTypes.Scene:
                    value = InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SCENE;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Compares against the same resource strings that GetTypeStringValue writes into the Type
        /// cells. Text matching none of them falls back to LIGHT.
        /// </summary>
        private VeldazaDeviceTypes GetTypeEnumValue(string p)
        {
            VeldazaDeviceTypes type = VeldazaDeviceTypes.LIGHT;
            
            if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_LIGHT)
            {
                type = VeldazaDeviceTypes.LIGHT;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SWITCH)
            {
                type = VeldazaDeviceTypes.Switch;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_BLIND)
            {
                type = VeldazaDeviceTypes.Blind;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_THERMOSTAT)
            {
                type = VeldazaDeviceTypes.Thermostat;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_SCENE)
            {
                type = VeldazaDeviceTypes.Scene;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_ZONE)
            {
                type = VeldazaDeviceTypes.Zone;
            }
            else if (p == InvisibleRes.ENUM_VELDAZA_DEVICETYPE_ROOM)
            {
                type = VeldazaDeviceTypes.ROOM;
            }
            return type;
        }

        /// <summary>
        /// Removes the focused row and marks the form as modified. A failure is shown and logged.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
				if (this.treeList1.FocusedNode != null)
				{
					this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
					this._Modified = true;
				}
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the Cancel button's designer DialogResult. After changes, a Yes answer from
        /// DataChanged.CheckYesNo closes with Cancel, and any other answer closes with OK, after
        /// which the caller can read EditValue.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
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
        /// Runs when a name cell is validated. It replaces the entered text with what
        /// EditorUtils.GenerateChannelName returns for it, given the name column,
        /// InvisibleRes.MODBUS_CHANNEL_NAME_BASE and the unallowed names. A failure is logged, and
        /// the entered text stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // if we have an empty alias, autocreate a matching one
                string name = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, name,
                                                                InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Export();
        }

        /// <summary>
        /// Writes the tree's current rows, not the stored list, as XML using XmlSerializer. A write
        /// failure is shown and logged, and the writer is closed in every case. Cancelling the
        /// dialog does nothing.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                VeldazaDeviceList ssel = new VeldazaDeviceList();
                this.TreeListToVeldazaDeviceList(this.treeList1.Nodes, ssel);
                TextWriter textWrt = null;
                try
                {
                    textWrt = new StreamWriter(dlg.FileName);
                    XmlSerializer xmlSerializer = new XmlSerializer(ssel.GetType());
                    xmlSerializer.Serialize(textWrt, ssel);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Veldaza Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (textWrt != null)
                    {
                        textWrt.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the tree with entries read from an XML file and sets the counters from them.
        /// Failures are only logged, and the tree then stays as it was.
        /// </summary>
        private void Import()
        {
            TextReader txtRd = null;
            OpenFileDialog dlg = new OpenFileDialog();
            VeldazaDeviceList ssel = new VeldazaDeviceList();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    txtRd = new StreamReader(dlg.FileName);
                    XmlSerializer xmlSerializer = new XmlSerializer(ssel.GetType());
                    // The reader rejects DTDs and resolves no external resources.
                    XmlReader xmlRd = XmlReader.Create(txtRd, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                    ssel = (VeldazaDeviceList)xmlSerializer.Deserialize(xmlRd);
                    //damit neue Zuordnungen erfasst werden, wieder die IDs reseten:
                    this._NextEntryID = 1;
                    this._NextDeviceID = 1;
                    this._NextRoomID = 1;
                    this._NextZoneID = 1;


                    // Each counter becomes one past the largest matching ID in the file, or stays
                    // at 1. Example: zones with ZoneId 1 and 3 leave _NextZoneID at 4.
                    foreach (VeldazaDevice vox in ssel.Values)
                    {
                        if (vox.ID >= this._NextEntryID)
                        {
                            this._NextEntryID = vox.ID + 1;
                        }
                        if (vox.DeviceType == VeldazaDeviceTypes.Zone)
                        {
                            if (vox.ZoneId >= this._NextZoneID)
                            {
                                this._NextZoneID = vox.ZoneId + 1;
                            }
                        }
                        else if (vox.DeviceType == VeldazaDeviceTypes.ROOM)
                        {
                            if (vox.RoomId >= this._NextRoomID)
                            {
                                this._NextRoomID = vox.RoomId + 1;
                            }
                        }
                        else
                            if (vox.DeviceId >= this._NextDeviceID)
                            this._NextDeviceID = vox.DeviceId + 1;
                    }
                    // An imported entry whose zone, room and device IDs all equal those of an
                    // entry given to EditValue takes that entry's SPID, and the first match wins.
                    // Every other imported entry gets a new SharedPropertyID.
                    foreach (VeldazaDevice vox in ssel.Values)
                    {
                        VeldazaDevice foundtoMap = null;
                        foreach (VeldazaDevice voxAlreadyExisting in this._VeldazaChannelEntryList.Values)
                        {
                            if ((voxAlreadyExisting.ZoneId == vox.ZoneId) && (voxAlreadyExisting.RoomId == vox.RoomId) && (voxAlreadyExisting.DeviceId == vox.DeviceId))
                            {
                                foundtoMap = voxAlreadyExisting;
                                break;
                            }
                        }
                        if (foundtoMap != null)
                            vox.SetSPID(foundtoMap.GetSPID());
                        else
                            vox.SetSPID(new SharedPropertyID());
                    }
                    // The whole tree is replaced. Because _VeldazaChannelEntryList is not touched,
                    // a second import maps SPIDs against the same original list.
                    this.VeldazaChannelListToTreeList(ssel, this.treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Veldaza Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (txtRd != null)
                    {
                        txtRd.Close();
                    }
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Cancels the editor for the Type cell of zone and room rows, so their type can't be
        /// switched to a device type. Other cells, and all cells of device rows, open normally.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int colAbsIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            VeldazaDeviceTypes deviceType = GetTypeEnumValue(Convert.ToString(node.GetValue(this.tcType.AbsoluteIndex)));
            if (deviceType == VeldazaDeviceTypes.Zone || deviceType == VeldazaDeviceTypes.ROOM)
            {
                if (colAbsIndex == this.tcType.AbsoluteIndex)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion
    }
}
