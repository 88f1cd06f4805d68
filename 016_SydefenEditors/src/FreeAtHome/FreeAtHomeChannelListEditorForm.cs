/*
 * Edits a list of Free@Home channels in a tree dialog. The EditValue setter clones the given
 * FreeAtHomeChannelList and builds one tree row per channel under its parent's row. The getter
 * rebuilds a fresh list from the rows, so between the two calls the rows are the working state.
 * Rows can also come from an XML file, from a server structure read through FreeAtHomeWrapper
 * (system, device, function, input and output levels), or from the New button. Internal integer
 * IDs are drawn from _NextEntryID, and a server import reuses the ID, name and datapoint flag of
 * any setter entry with the same hierarchical ID. A toggle hides function rows that have no type
 * text, and hierarchical names are built from the parent's name plus floor, room and own name.
 */
namespace Sydefen.Editors.FreeAtHome
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Windows.Forms;
    using DevExpress.XtraSplashScreen;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Sydefen.ComponentUtils.FreeAtHome;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.FreeAtHome;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.Paths;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Resources;
    using Sydefen.Utils;
    using FreeAtHomeStructureImporter = Sydefen.ComponentUtils.FreeAtHome;

    /// <summary>
    /// Modal editor. The value is passed in and read back through EditValue. btnOkay closes with OK
    /// through its DialogResult alone, and btnCancel is handled in btnCancel_Click.
    /// </summary>
    public class FreeAtHomeChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTypeInt;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcWritable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Writable;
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
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Next free internal channel ID. It starts at 0, is raised past the largest key by the
        /// EditValue setter and past the largest ID by Import, and is taken and incremented by
        /// btnNew and GetId. New rows therefore get numbers above those lists.
        /// </summary>
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromServer;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFreeAtHomeId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDisplayName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFloorId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRoomId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTypeString;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFreeAtHomeHierarchicalId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcHierarchicalName;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseAsDatapoint;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_UseAsDatapoint;
        private DevExpress.XtraBars.BarToggleSwitchItem barToggleSwitchItem_HideEmptyFunctions;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;

        /// <summary>
        /// Server connection taken from the value given to the EditValue setter and handed back by
        /// the getter. The server import builds its wrapper from it.
        /// </summary>
        private ConnectionConfig _connection;
        /// <summary>
        /// Description text per PairingIds value, filled in the constructor. AddNodeWithParents
        /// uses it for the description column of input and output rows.
        /// </summary>
        private Dictionary<int, string> PairingIdDescriptions = new Dictionary<int, string>();
        /// <summary>
        /// Description text per FunctionCodes value, filled in the constructor. AddNodeWithParents
        /// uses it for the description column of function rows.
        /// </summary>
        private Dictionary<int, string> ChannelDescriptions = new Dictionary<int, string>();
        /// <summary>
        /// Names passed through EditValue and given to EditorUtils.GenerateChannelName when btnNew
        /// picks a name for a new row.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Set only by New, Delete and file Import in this class. btnCancel_Click asks about the
        /// changes only when it is true.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Clones of the channels given to the EditValue setter. The server import reads it to keep
        /// IDs, names and datapoint flags, and barButtonItem3 replaces it with an empty list.
        /// </summary>
        private FreeAtHomeChannelList _FreeAtHomeChannelEntryList = new FreeAtHomeChannelList();
        /// <summary>
        /// IDs that already have a row during one FillList pass, so a parent added early by
        /// AddNodeWithParents is not added a second time.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();
        /// <summary>
        /// Channels of the list being filled, keyed by ID; on a duplicate ID the first channel
        /// wins. AddNodeWithParents uses it to find a parent channel by ParentId.
        /// </summary>
        private Dictionary<int, FreeAtHomeChannel> _NodesIndexKeyed = new Dictionary<int, FreeAtHomeChannel>();
        /// <summary>
        /// Row per channel ID, created by FillList. It is used to attach children to their parent's
        /// row and as the set of rows that HideEmptyFunctions walks. Rows added by btnNew are not
        /// in it.
        /// </summary>
        private Dictionary<int, TreeListNode> TreeListNodesByDevId = new Dictionary<int, TreeListNode>();
        /// <summary>
        /// Wait form shown during the server import. It is closed on every exit path of that
        /// handler.
        /// </summary>
        private SplashScreenManager spm;

        /// <summary>
        /// Builds the two description tables from every member of PairingIds and FunctionCodes.
        /// Each entry uses the MiscValues text when the guarded lookup has the member, and the
        /// member's name otherwise. Any exception is traced and leaves the tables partly filled; an
        /// enum with two names for one number would make Add throw.
        /// </summary>
        public FreeAtHomeChannelListEditorForm()
        {
            try
            {
                this.InitializeComponent();

                this.PairingIdDescriptions = new Dictionary<int, string>();
                Array v = Enum.GetValues(typeof(PairingIds));
                foreach (PairingIds l in v)
                {
                    this.PairingIdDescriptions.Add((int)l, (MiscValues.PairingIdNames.ContainsKey(l) ? MiscValues.PairingIdDescriptions[l] : l.ToString()));
                }

                this.ChannelDescriptions = new Dictionary<int, string>();
                Array w = Enum.GetValues(typeof(FunctionCodes));
                foreach (FunctionCodes l in w)
                {
                    this.ChannelDescriptions.Add((int)l, (MiscValues.ChannelDescriptions.ContainsKey(l) ? MiscValues.ChannelDescriptions[l] : l.ToString()));
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            // Sits after the try block, so it runs even when building the tables failed.
            this.treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// The getter builds a new list from the current rows on every read, so two reads give two
        /// separate lists. It adds the hide toggle state, a copy of the unallowed names and the
        /// stored connection. The setter ignores null.
        /// </summary>
        public FreeAtHomeChannelList EditValue
        {
            get
            {
                FreeAtHomeChannelList FreeAtHomeChannelList = new FreeAtHomeChannelList();
                FreeAtHomeChannelList._hideEmptyfunctions = this.barToggleSwitchItem_HideEmptyFunctions.Checked;
                // Walks all rows depth first. A row whose conversion fails is traced and skipped
                // together with its subtree.
                this.TreeListToFreeAtHomeChannelList(this.treeList1.Nodes, FreeAtHomeChannelList);
                FreeAtHomeChannelList.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                {
                    FreeAtHomeChannelList.UnallowedNames.AddRange(this._UnallowedNames);
                }

                FreeAtHomeChannelList._connection = this._connection;

                return FreeAtHomeChannelList;
            }
            set
            {
                if (value != null)
                {
                    this.barToggleSwitchItem_HideEmptyFunctions.Checked = value._hideEmptyfunctions;
                    this._connection = value._connection;
                    this._FreeAtHomeChannelEntryList.Clear();
                    // Each key must parse as an int: Convert.ToInt32 throws on any other text, and
                    // the setter has no catch. Example: keys "3" and "7" with _NextEntryID at 0
                    // leave it at 7, and the increment below makes it 8.
                    foreach (string k in value.Keys)
                    {
                        // Stores a clone of each entry. GetId later searches this copy by
                        // hierarchical ID, and the server import reads names and flags from it.
                        this._FreeAtHomeChannelEntryList.Add(k, (FreeAtHomeChannel)value[k].Clone());
                        int i = Convert.ToInt32(k);
                        if (i > this._NextEntryID)
                        {
                            this._NextEntryID = i;
                        }
                    }

                    // Runs even for an empty list, so each non-null set raises _NextEntryID by at
                    // least one. The counter is never lowered.
                    this._NextEntryID++;

                    this.FreeAtHomeChannelListToTreeList(this._FreeAtHomeChannelEntryList, this.treeList1);

                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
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

        /// <summary>
        /// Designer setup. The order of treeList1.Columns fixes the order of the value arrays
        /// passed to AppendNode in btnNew_ItemClick and AddNodeWithParents: 17 values from tcName
        /// to tlcID. tcName and tcInUse share the field name "treeListColumn1", and tcTypeInt and
        /// tcTypeString share "Type", so the code reads and writes cells by AbsoluteIndex or column
        /// object, not by field name. bar1 links the import, export, clear, toggle and help items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeAtHomeChannelListEditorForm));
            this.spm = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Sydefen.Editors.FreeAtHome.WaitForm1), true, true);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_ImportFromServer = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barToggleSwitchItem_HideEmptyFunctions = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcUseAsDatapoint = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_UseAsDatapoint = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcFreeAtHomeId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDisplayName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcFloorId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRoomId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcChannelType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcWritable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Writable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcTypeInt = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcTypeString = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcHierarchicalName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcFreeAtHomeHierarchicalId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsDatapoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Writable)).BeginInit();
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
            this.barButtonItem_ImportFromServer,
            this.barButtonItem3,
            this.barCheckItem1,
            this.barToggleSwitchItem_HideEmptyFunctions});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 13;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromServer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barToggleSwitchItem_HideEmptyFunctions),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barButtonItem_ImportFromServer
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromServer, "barButtonItem_ImportFromServer");
            this.barButtonItem_ImportFromServer.Id = 7;
            this.barButtonItem_ImportFromServer.Name = "barButtonItem_ImportFromServer";
            this.barButtonItem_ImportFromServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromServer_ItemClick);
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
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 8;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // barToggleSwitchItem_HideEmptyFunctions
            // 
            resources.ApplyResources(this.barToggleSwitchItem_HideEmptyFunctions, "barToggleSwitchItem_HideEmptyFunctions");
            this.barToggleSwitchItem_HideEmptyFunctions.Id = 10;
            this.barToggleSwitchItem_HideEmptyFunctions.Name = "barToggleSwitchItem_HideEmptyFunctions";
            this.barToggleSwitchItem_HideEmptyFunctions.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barToggleSwitchItem_HideEmptyFunctions_CheckedChanged);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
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
            // barCheckItem1
            // 
            resources.ApplyResources(this.barCheckItem1, "barCheckItem1");
            this.barCheckItem1.Id = 9;
            this.barCheckItem1.Name = "barCheckItem1";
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
            this.tcUseAsDatapoint,
            this.tcFreeAtHomeId,
            this.tcDisplayName,
            this.tcFloorId,
            this.tcRoomId,
            this.tcChannelType,
            this.tcWritable,
            this.tcTypeInt,
            this.tcTypeString,
            this.tcDescription,
            this.tcHierarchicalName,
            this.tcFreeAtHomeHierarchicalId,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit_UseAsDatapoint,
            this.repositoryItemCheckEdit_Writable});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcUseAsDatapoint
            // 
            resources.ApplyResources(this.tcUseAsDatapoint, "tcUseAsDatapoint");
            this.tcUseAsDatapoint.ColumnEdit = this.repositoryItemCheckEdit_UseAsDatapoint;
            this.tcUseAsDatapoint.FieldName = "Use as datapoint";
            this.tcUseAsDatapoint.Name = "tcUseAsDatapoint";
            this.tcUseAsDatapoint.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_UseAsDatapoint
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_UseAsDatapoint, "repositoryItemCheckEdit_UseAsDatapoint");
            this.repositoryItemCheckEdit_UseAsDatapoint.Name = "repositoryItemCheckEdit_UseAsDatapoint";
            this.repositoryItemCheckEdit_UseAsDatapoint.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit_UseAsDatapoint_CheckedChanged);
            this.repositoryItemCheckEdit_UseAsDatapoint.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFreeAtHomeId
            // 
            resources.ApplyResources(this.tcFreeAtHomeId, "tcFreeAtHomeId");
            this.tcFreeAtHomeId.FieldName = "Free@Home Id";
            this.tcFreeAtHomeId.Name = "tcFreeAtHomeId";
            this.tcFreeAtHomeId.OptionsColumn.AllowEdit = false;
            this.tcFreeAtHomeId.OptionsColumn.ReadOnly = true;
            // 
            // tcDisplayName
            // 
            resources.ApplyResources(this.tcDisplayName, "tcDisplayName");
            this.tcDisplayName.FieldName = "Display Name";
            this.tcDisplayName.Name = "tcDisplayName";
            this.tcDisplayName.OptionsColumn.AllowEdit = false;
            this.tcDisplayName.OptionsColumn.ReadOnly = true;
            // 
            // tcFloorId
            // 
            resources.ApplyResources(this.tcFloorId, "tcFloorId");
            this.tcFloorId.FieldName = "Floor Id";
            this.tcFloorId.Name = "tcFloorId";
            this.tcFloorId.OptionsColumn.AllowEdit = false;
            this.tcFloorId.OptionsColumn.ReadOnly = true;
            // 
            // tcRoomId
            // 
            resources.ApplyResources(this.tcRoomId, "tcRoomId");
            this.tcRoomId.FieldName = "Raum";
            this.tcRoomId.Name = "tcRoomId";
            this.tcRoomId.OptionsColumn.AllowEdit = false;
            this.tcRoomId.OptionsColumn.ReadOnly = true;
            // 
            // tcChannelType
            // 
            resources.ApplyResources(this.tcChannelType, "tcChannelType");
            this.tcChannelType.FieldName = "ChannelType";
            this.tcChannelType.Name = "tcChannelType";
            this.tcChannelType.OptionsColumn.AllowEdit = false;
            this.tcChannelType.OptionsColumn.ReadOnly = true;
            // 
            // tcWritable
            // 
            resources.ApplyResources(this.tcWritable, "tcWritable");
            this.tcWritable.ColumnEdit = this.repositoryItemCheckEdit_Writable;
            this.tcWritable.FieldName = "Writeable";
            this.tcWritable.Name = "tcWritable";
            // 
            // repositoryItemCheckEdit_Writable
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Writable, "repositoryItemCheckEdit_Writable");
            this.repositoryItemCheckEdit_Writable.Name = "repositoryItemCheckEdit_Writable";
            // 
            // tcTypeInt
            // 
            resources.ApplyResources(this.tcTypeInt, "tcTypeInt");
            this.tcTypeInt.FieldName = "Type";
            this.tcTypeInt.Name = "tcTypeInt";
            this.tcTypeInt.OptionsColumn.AllowEdit = false;
            this.tcTypeInt.OptionsColumn.ReadOnly = true;
            // 
            // tcTypeString
            // 
            resources.ApplyResources(this.tcTypeString, "tcTypeString");
            this.tcTypeString.FieldName = "Type";
            this.tcTypeString.Name = "tcTypeString";
            this.tcTypeString.OptionsColumn.AllowEdit = false;
            this.tcTypeString.OptionsColumn.ReadOnly = true;
            // 
            // tcDescription
            // 
            resources.ApplyResources(this.tcDescription, "tcDescription");
            this.tcDescription.FieldName = "Description";
            this.tcDescription.Name = "tcDescription";
            this.tcDescription.OptionsColumn.AllowEdit = false;
            this.tcDescription.OptionsColumn.ReadOnly = true;
            // 
            // tcHierarchicalName
            // 
            resources.ApplyResources(this.tcHierarchicalName, "tcHierarchicalName");
            this.tcHierarchicalName.FieldName = "Hierachical Name";
            this.tcHierarchicalName.Name = "tcHierarchicalName";
            // 
            // tcFreeAtHomeHierarchicalId
            // 
            resources.ApplyResources(this.tcFreeAtHomeHierarchicalId, "tcFreeAtHomeHierarchicalId");
            this.tcFreeAtHomeHierarchicalId.FieldName = "Hierarchical ID";
            this.tcFreeAtHomeHierarchicalId.Name = "tcFreeAtHomeHierarchicalId";
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "Parent Id";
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
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // FreeAtHomeChannelListEditorForm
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
            this.Name = "FreeAtHomeChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsDatapoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Writable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Appends a root row for a hand-made channel. The 17 values follow the column order: the
        /// generated name, an unchecked datapoint flag, and five empty cells (Free@Home ID, display
        /// name, floor, room, channel type). Then come Writable false, TypeInt -1, four empty text
        /// cells, ParentId -1, an empty in-use cell, the default SPID and the next ID.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first, so the name generator sees the current names
                // in the name column.
                this.treeList1.PostEditor();
                string name = EditorUtils.GenerateChannelName(this.treeList1,
                                                    this.tcName.AbsoluteIndex,
                                                    "",
                                                    InvisibleRes.FREEATHOME_CHANNEL_NAME_BASE,
                                                    this._UnallowedNames,
                                                    "000");

                bool b = false;
                TreeListNode node = this.treeList1.AppendNode(new object[] { name, b, null, null, null, null, null, false, -1, null, null, null, null, -1, null, default(SharedPropertyID), _NextEntryID }, null);
                // Incremented right after use so the next row gets a fresh ID. GetId draws from
                // the same counter.
                _NextEntryID++;
                this.treeList1.FocusedNode = node;
                this._Modified = true;
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// Deletes all selected rows inside one unbound-load block and marks the data modified. An
        /// empty selection does nothing and leaves _Modified unchanged.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (this.treeList1.Selection.Count > 0)
                {
                    // The selection is copied to helpList first because deleting nodes changes
                    // treeList1.Selection while it is being walked.
                    List<TreeListNode> helpList = new List<TreeListNode>();
                    for (int i = 0; i < this.treeList1.Selection.Count; i++)
                    {
                        helpList.Add(this.treeList1.Selection[i]);
                    }

                    this.treeList1.SuspendLayout();
                    this.treeList1.BeginUnboundLoad();
                    foreach (TreeListNode node in helpList)
                    {
                        this.treeList1.DeleteNode(node);
                    }

                    this.treeList1.EndUnboundLoad();
                    this.treeList1.ResumeLayout();
                    this.treeList1.Refresh();
                    this._Modified = true;
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// Entry point used by the EditValue getter and by Export. Entries are keyed by
        /// ID.ToString(), the same form the setter parses back with Convert.ToInt32.
        /// </summary>
        public void TreeListToFreeAtHomeChannelList(TreeListNodes nodes, FreeAtHomeChannelList ssel)
        {
            this.AddTreenodeToDeviceList(nodes, ssel);
        }

        /// <summary>
        /// Preorder walk: a node is added before its children. A failure while reading or adding a
        /// node is traced. The recursive call sits in the same try, so that node's children are
        /// skipped too.
        /// </summary>
        private void AddTreenodeToDeviceList(TreeListNodes nodes, FreeAtHomeChannelList ssel)
        {
            foreach (TreeListNode currentNode in nodes)
            {
                try
                {
                    FreeAtHomeChannel FreeAtHomeChannel = this.GetChannelFromTreeListNode(currentNode);
                    if (FreeAtHomeChannel != null)
                    {
                        ssel.Add(FreeAtHomeChannel.ID.ToString(), FreeAtHomeChannel);
                    }

                    this.AddTreenodeToDeviceList(currentNode.Nodes, ssel);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error(exp.ToString());
                }
            }
        }

        /// <summary>
        /// Rebuilds a channel from one row's cells by column index. ParentId, TypeInt, ID and SPID
        /// are unboxed directly, so those cells must hold an int or a SharedPropertyID; both row
        /// builders in this class fill them. The type string, description and in-use columns are
        /// not read back.
        /// </summary>
        private FreeAtHomeChannel GetChannelFromTreeListNode(TreeListNode treeListNode)
        {
            FreeAtHomeChannel FreeAtHomeChannel = new FreeAtHomeChannel();
            string sName = (string)treeListNode.GetValue(this.tcName.AbsoluteIndex);
            if (sName != null)
            {
                FreeAtHomeChannel.Name = sName;
            }

            // This assignment decides Name. Convert.ToString turns a null cell into an empty
            // string, so Name is never null here.
            FreeAtHomeChannel.Name = Convert.ToString(treeListNode.GetValue(this.tcName.AbsoluteIndex));
            // The type column holds display text, so it is mapped back to the enum; text that
            // matches no known type becomes Device.
            FreeAtHomeChannel.ChannelType = this.GetChannelTypeEnumValue(Convert.ToString(treeListNode.GetValue(this.tcChannelType.AbsoluteIndex)));
            FreeAtHomeChannel.DisplayName = Convert.ToString(treeListNode.GetValue(this.tcDisplayName.AbsoluteIndex));
            FreeAtHomeChannel.FloorId = Convert.ToString(treeListNode.GetValue(this.tcFloorId.AbsoluteIndex));
            FreeAtHomeChannel.RoomId = Convert.ToString(treeListNode.GetValue(this.tcRoomId.AbsoluteIndex));
            FreeAtHomeChannel.FreeAtHomeId = Convert.ToString(treeListNode.GetValue(this.tcFreeAtHomeId.AbsoluteIndex));
            FreeAtHomeChannel.FreeAtHomeHierarchickalId = Convert.ToString(treeListNode.GetValue(this.tcFreeAtHomeHierarchicalId.AbsoluteIndex));
            FreeAtHomeChannel.ParentId = (int)treeListNode.GetValue(this.tcParentId.AbsoluteIndex);
            FreeAtHomeChannel.HierarchicalName = Convert.ToString(treeListNode.GetValue(this.tcHierarchicalName.AbsoluteIndex));
            FreeAtHomeChannel.UseAsDatapoint = Convert.ToBoolean(treeListNode.GetValue(this.tcUseAsDatapoint.AbsoluteIndex));
            FreeAtHomeChannel.Writeable = Convert.ToBoolean(treeListNode.GetValue(this.tcWritable.AbsoluteIndex)); 
            FreeAtHomeChannel.TypeInt = (int)treeListNode.GetValue(this.tcTypeInt.AbsoluteIndex);
            FreeAtHomeChannel.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
            FreeAtHomeChannel.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);
            return FreeAtHomeChannel;
        }

        /// <summary>
        /// Writes the hierarchical name of every row, roots first. A root gets "Name
        /// (FreeAtHomeId)", or just its name when the two are equal; each subtree is then named
        /// from it. Example: a root named "Home" with ID "S1" gives "Home (S1)". An error is shown
        /// in a message box and ends the walk for the remaining roots.
        /// </summary>
        private void GetAllHierarchicalNames()
        {
            try
            {
                foreach (TreeListNode node in this.treeList1.Nodes)
                {
                    FreeAtHomeChannel fahc = this.GetChannelFromTreeListNode(node);
                   
                    string hierarchicalName = fahc.Name.Equals(fahc.FreeAtHomeId)?fahc.Name: fahc.Name + " (" + fahc.FreeAtHomeId + ")";
                    node.SetValue(this.tcHierarchicalName, hierarchicalName);

                    this.GenerateHierarchicalNameForSubnodes(node);
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error("Error creating hierarchical names: " + ExceptionHelper.GetaAllMessages(exp));
            }
        }

        /// <summary>
        /// Names the children of node from node's own hierarchical cell and then recurses, so a
        /// parent must already carry its name. Devices put floor and room between the parent's name
        /// and their own part; all other types append only their own part. Example: under "Home
        /// (S1)", a device "Lamp" with ID "D1", floor "Ground" and room "Kitchen" gets "Home
        /// (S1)#Ground#Kitchen#Lamp (D1)". Its function "Switch" with ID "ch0" gets "Home
        /// (S1)#Ground#Kitchen#Lamp (D1)#Switch (ch0)".
        /// </summary>
        private void GenerateHierarchicalNameForSubnodes(TreeListNode node)
        {
            FreeAtHomeChannel parentfahc = this.GetChannelFromTreeListNode(node);
            foreach (TreeListNode subnode in node.Nodes)
            {
                FreeAtHomeChannel chan = this.GetChannelFromTreeListNode(subnode);
                // Visibility is read before the cell is written, and a node that was hidden is
                // hidden again afterwards. This keeps rows hidden by the empty-function toggle
                // hidden.
                bool subNodeVisible = subnode.Visible;

                string myName = chan.Name.Equals(chan.FreeAtHomeId) ? chan.Name : chan.Name + " (" + chan.FreeAtHomeId + ")";
                string hierarchicalName = chan.ChannelType == ChannelType.Device ? parentfahc.HierarchicalName + "#" + chan.FloorId + "#" + chan.RoomId + "#" + myName : parentfahc.HierarchicalName + "#" + myName;
                subnode.SetValue(this.tcHierarchicalName, hierarchicalName);

                if (!subNodeVisible)
                {
                    subnode.Visible = false;
                }

                this.GenerateHierarchicalNameForSubnodes(subnode);
            }
        }

        /// <summary>
        /// Maps the type column text back to ChannelType by comparing it with the InvisibleRes
        /// strings. Text that matches none of them gives Device.
        /// </summary>
        private ChannelType GetChannelTypeEnumValue(string sValue)
        {
            ChannelType retVal = ChannelType.Device;
            if (sValue == InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_SYSTEM)
            {
                retVal = ChannelType.System;
            }
            else if (sValue == InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_DEVICE)
            {
                retVal = ChannelType.Device;
            }
            else if (sValue == InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_FUNCTION)
            {
                retVal = ChannelType.Function;
            }
            else if (sValue == InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_INPUT)
            {
                retVal = ChannelType.Input;
            }
            else if (sValue == InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_OUTPUT)
            {
                retVal = ChannelType.Output;
            }

            return retVal;
        }

        /// <summary>
        /// Inverse of GetChannelTypeEnumValue for the five known types; any other value gives an
        /// empty string.
        /// </summary>
        private string GetChannelTypeStringValue(ChannelType channelType)
        {
            string retVal = string.Empty;
            switch (channelType)
            {
                case ChannelType.System:
                    retVal = InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_SYSTEM;
                    break;
                case ChannelType.Device:
                    retVal = InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_DEVICE;
                    break;
                case ChannelType.Function:
                    retVal = InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_FUNCTION;
                    break;
                case ChannelType.Input:
                    retVal = InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_INPUT;
                    break;
                case ChannelType.Output:
                    retVal = InvisibleRes.ENUM_FREEATHOME_CHANNELTYPE_OUTPUT;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Replaces all rows of treeList1 with the channels of ssel. Rows are added inside one
        /// unbound-load block. Everything is then collapsed, and each root and each of its direct
        /// children is expanded. Errors are shown and traced.
        /// </summary>
        public void FreeAtHomeChannelListToTreeList(FreeAtHomeChannelList ssel, TreeList tl)
        {
            try
            {
                this.treeList1.Nodes.Clear();

                this.treeList1.SuspendLayout();
                this.treeList1.BeginUnboundLoad();
                if (ssel.Count > 0)
                {
                    // FillList, with its index reset and hiding pass, runs only for a non-empty
                    // list. A caller that empties the tree must reset TreeListNodesByDevId itself,
                    // as barButtonItem3 does.
                    this.FillList(ssel);
                }

                this.treeList1.EndUnboundLoad();

                this.treeList1.CollapseAll();

                this.treeList1.ResumeLayout();
                this.treeList1.Refresh();

                foreach (TreeListNode node in this.treeList1.Nodes)
                {
                    node.Expand(false);
                    foreach (TreeListNode subnode in node.Nodes)
                    {
                        subnode.Expand(false);
                    }
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error("Error creating treeView from ChannelList: " + ExceptionHelper.GetaAllMessages(exp));
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// Resets the three per-fill indexes and indexes the channels by ID, the first one winning
        /// on a duplicate ID. It then adds every channel not yet added through AddNodeWithParents,
        /// which places parents before children whatever order the list has. The hide toggle is
        /// applied to the new rows at the end.
        /// </summary>
        private void FillList(FreeAtHomeChannelList ssel)
        {
            this.TreeListNodesByDevId.Clear();
            this.IdsAlreadyAdded.Clear();
            this._NodesIndexKeyed.Clear();
            foreach (FreeAtHomeChannel channel in ssel.Values)
            {
                if (!this._NodesIndexKeyed.ContainsKey(channel.ID))
                {
                    this._NodesIndexKeyed.Add(channel.ID, channel);
                }
            }

            foreach (FreeAtHomeChannel channel in ssel.Values)
            {
                if (!this.IdsAlreadyAdded.Contains(channel.ID))
                {
                    this.AddNodeWithParents(channel, ssel);
                }
            }

            this.HideEmptyFunctions();
        }

        /// <summary>
        /// Adds one channel as a row under its parent's row. When the parent exists in the index
        /// but has no row yet, the parent is added first, recursively. ParentId -1 means a root
        /// row.
        /// </summary>
        private void AddNodeWithParents(FreeAtHomeChannel channel, FreeAtHomeChannelList ssel)
        {
            try
            {
                TreeListNode parentNode = null;
                if (channel.ParentId != -1)
                {
                    if (!this.IdsAlreadyAdded.Contains(channel.ParentId) && this._NodesIndexKeyed.ContainsKey(channel.ParentId))
                    {
                        this.AddNodeWithParents(this._NodesIndexKeyed[channel.ParentId], ssel);
                    }
                }

                // A ParentId missing from the list makes this index lookup throw. The catch traces
                // it, the channel gets no row and it stays out of IdsAlreadyAdded. If the parent
                // is known but failed to get a row, the lookup returns null and the channel is
                // appended as a root.
                if (channel.ParentId != -1)
                {
                    parentNode = this.GetTreelistNodeFromHomematicDevice(this._NodesIndexKeyed[channel.ParentId]);
                }

                // Description text comes from the constructor's tables: input and output rows look
                // up TypeInt in the pairing ID table, and function rows look it up in the function
                // code table. Other types and unknown numbers get an empty string.
                string typeString = "";
                if (channel.ChannelType == ChannelType.Input || channel.ChannelType == ChannelType.Output)
                {
                    typeString = PairingIdDescriptions.ContainsKey(channel.TypeInt) ? PairingIdDescriptions[channel.TypeInt] : "";
                }
                else if (channel.ChannelType == ChannelType.Function)
                {
                    typeString = ChannelDescriptions.ContainsKey(channel.TypeInt) ? ChannelDescriptions[channel.TypeInt] : "";
                }

                // Values are given in column order. ChannelType is stored as its display text, and
                // typeString goes into the description column, not into the type string column.
                TreeListNode tln = this.treeList1.AppendNode(
                    new object[]
                    {
                        channel.Name,
                        channel.UseAsDatapoint,
                        channel.FreeAtHomeId,
                        channel.DisplayName,
                        channel.FloorId,
                        channel.RoomId,
                        this.GetChannelTypeStringValue(channel.ChannelType),
                        channel.Writeable,
                        channel.TypeInt,
                        channel.TypeString,
                        typeString,
                        channel.HierarchicalName,
                        channel.FreeAtHomeHierarchickalId,
                        channel.ParentId,
                        channel.GetInUse(),
                        channel.SPID,
                        channel.ID
                    }
                    , parentNode);

                this.IdsAlreadyAdded.Add(channel.ID);
                // For a given ID, the first row wins in the lookup used for parent attachment and
                // hiding.
                if (!this.TreeListNodesByDevId.ContainsKey(channel.ID))
                {
                    this.TreeListNodesByDevId.Add(channel.ID, tln);
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Error("Free@Home Channel Editor Treelist creatation exception: " + exp.Message);
            }
        }

        /// <summary>
        /// Returns the row made for the channel's ID during the current fill, or null if there is
        /// none.
        /// </summary>
        private TreeListNode GetTreelistNodeFromHomematicDevice(FreeAtHomeChannel control)
        {
            if (this.TreeListNodesByDevId.ContainsKey(control.ID))
            {
                return this.TreeListNodesByDevId[control.ID];
            }

            return null;
        }

        /// <summary>
        /// Closing without changes returns Cancel. When _Modified is set, DataChanged.CheckYesNo
        /// asks the user: Yes closes with Cancel, and any other answer closes with OK, the same
        /// result btnOkay gives. Edits made only in grid cells, by the server import or by the
        /// clear button do not set _Modified, so they skip the question.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    DialogResult dlg = DataChanged.CheckYesNo(this);
                    if (dlg == DialogResult.Yes)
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
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        /// <summary>
        /// Recomputes the focused row's hierarchical name from the name being typed, then renames
        /// its subtree. A parent contributes its hierarchical name plus "#". Devices use
        /// floor#room#input with no ID suffix; other types always use "input (FreeAtHomeId)".
        /// Example: a function typed as "Dimmer" with ID "ch1" under "Home (S1)#Lamp" gets "Home
        /// (S1)#Lamp#Dimmer (ch1)". e.Cancel is never set, so any input is accepted.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            // At this point the editor's value, not the cell, holds the new text.
            string input = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
            if (node != null)
            {
                FreeAtHomeChannel fahc = this.GetChannelFromTreeListNode(node);
                TreeListNode parentNode = node.ParentNode;

                string hierarchicalName = "";

                if (parentNode != null)
                {
                    FreeAtHomeChannel parentfahc = this.GetChannelFromTreeListNode(parentNode);
                    hierarchicalName = parentfahc.HierarchicalName + "#";
                }

                if (fahc.ChannelType == ChannelType.Device)
                {
                    hierarchicalName = hierarchicalName + fahc.FloorId + "#" + fahc.RoomId + "#" + input;
                }
                else
                {
                    hierarchicalName = hierarchicalName + input + " (" + fahc.FreeAtHomeId + ")";
                }

                node.SetValue(this.tcHierarchicalName, hierarchicalName);

                this.GenerateHierarchicalNameForSubnodes(node);
            }
        }

        /// <summary>
        /// Allows an editor in the Writable column only on Output rows. Other columns are not
        /// affected by this handler.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int fcolIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
            ChannelType channelType = this.GetChannelTypeEnumValue(Convert.ToString(node.GetValue(this.tcChannelType.AbsoluteIndex)));
            if (fcolIndex == this.tcWritable.AbsoluteIndex && channelType != ChannelType.Output)
            {
                e.Cancel = true;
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
        /// Serializes the rows with XmlSerializer into the chosen file. Unlike the EditValue
        /// getter, it does not set the hide toggle, the unallowed names or the connection on the
        /// list. Errors are shown with the full exception text and traced. The writer is closed in
        /// finally whether or not serialization succeeded.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                FreeAtHomeChannelList ssel = new FreeAtHomeChannelList();
                this.TreeListToFreeAtHomeChannelList(this.treeList1.Nodes, ssel);
                System.IO.TextWriter textWriter = null;
                try
                {
                    textWriter = new System.IO.StreamWriter(dlg.FileName);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    xs.Serialize(textWriter, ssel);
                }
                catch (Exception exp)
                {
                    MsgBoxes.Error(exp.ToString());
                    SimpleTrace.Error("FreeAtHome Channel Editor: Error exporting channels/events." + exp.ToString());
                }
                finally
                {
                    if (textWriter != null)
                    {
                        textWriter.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads a list in the form Export writes and shows it in place of all rows. Errors are
        /// only traced, with no message, and the reader is closed in finally.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader textReader = null;
            OpenFileDialog dlg = new OpenFileDialog();
            FreeAtHomeChannelList ssel = new FreeAtHomeChannelList();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textReader = new System.IO.StreamReader(dlg.FileName);
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    ssel = (FreeAtHomeChannelList)xs.Deserialize(textReader);
                    foreach (string key in ssel.Keys)
                    {
                        // Raises the counter past every imported ID, so IDs drawn later start
                        // above them. Example: IDs 4 and 12 with the counter at 10 leave it at 13.
                        if (ssel[key].ID >= this._NextEntryID) this._NextEntryID = ssel[key].ID + 1;
                    }

                    // The imported list is not stored in _FreeAtHomeChannelEntryList, so a later
                    // server import still matches against the setter's list.
                    this.FreeAtHomeChannelListToTreeList(ssel, this.treeList1);
                    this._Modified = true;
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error("FreeAtHome Channel Editor - Error importing channels: " + exp.Message);
                }
                finally
                {
                    if (textReader != null)
                    {
                        textReader.Close();
                    }
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replaces the rows with the structure read from the server of _connection, while a wait
        /// form is shown. Each system becomes a root row, its devices become child rows, each
        /// device channel becomes a function row, and its inputs and outputs become rows below
        /// that. Each level has its own try, so a failing element is traced and skipped with
        /// everything under it.
        /// </summary>
        private void barButtonItem_ImportFromServer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.spm.ShowWaitForm();

            try
            {
                FreeAtHomeWrapper FreeAtHomeWrapper = new FreeAtHomeWrapper(this._connection);

                Dictionary<int, bool> useAsDatapointIDs = new Dictionary<int, bool>();
                Dictionary<int, string> names = new Dictionary<int, string>();

                // Captures names and datapoint flags of the setter's entries by ID, so that items
                // matched again through GetId keep them. The first entry wins when two share an
                // ID.
                foreach(FreeAtHomeChannel channel in this._FreeAtHomeChannelEntryList.Values)
                {
                    if (!useAsDatapointIDs.ContainsKey(channel.ID))
                    {
                        useAsDatapointIDs.Add(channel.ID, channel.UseAsDatapoint);
                    }
                    if (!names.ContainsKey(channel.ID))
                    {
                        names.Add(channel.ID, channel.Name);
                    }
                }

                string info = "";
                string error = "";

                // Init and GetStructure both report failure through the returned bool and the
                // error text; that text goes into the message box.
                if (FreeAtHomeWrapper.Init(false, out info, out error))
                {
                    string sXml = null;
                    FreeAtHomeStructureImporter.Structure.Structure structure = null;
                    HttpStatusCode hsc = new HttpStatusCode();

                    if (FreeAtHomeWrapper.GetStructure(out sXml, out structure, out error, out hsc))
                    {
                        FreeAtHomeChannelList ssel = new FreeAtHomeChannelList();

                        // Saves the raw structure text as freeAtHomeStructure.txt in the common
                        // export folder, creating the folder when it is missing. Any failure here
                        // is ignored and the import goes on.
                        try
                        {
                            string path = PathDef.CommonAppDataExportPath;

                            if (sXml != null)
                            {
                              
                                if (!System.IO.Directory.Exists(path))
                                {
                                    System.IO.Directory.CreateDirectory(path);
                                }
                                System.IO.File.WriteAllText(path + "\\freeAtHomeStructure.txt", sXml);
                            }
                        }
                        catch { }

                        foreach (FreeAtHomeStructureImporter.Structure.Sysapp sysapp in structure.Systems)
                        {
                            try
                            {
                                // Per-system lookups from floor ID to floor name, and from floor
                                // ID plus room ID to room name. The first name wins for a repeated
                                // ID. Devices use them to show names instead of IDs.
                                Dictionary<string, string> floors = new Dictionary<string, string>();
                                Dictionary<string, Dictionary<string, string>> rooms = new Dictionary<string, Dictionary<string, string>>();

                                foreach(FreeAtHomeStructureImporter.Structure.Floor floor in sysapp.Floors)
                                {
                                    if (!floors.ContainsKey(floor.Id))
                                    {
                                        floors.Add(floor.Id, floor.Name);
                                    }
                                    if(!rooms.ContainsKey(floor.Id))
                                    {
                                        rooms.Add(floor.Id, new Dictionary<string, string>());
                                    }
                                    foreach (FreeAtHomeStructureImporter.Structure.Room room in floor.Rooms)
                                    {
                                        if (!rooms[floor.Id].ContainsKey(room.Id))
                                        {
                                            rooms[floor.Id].Add(room.Id, room.Name);
                                        }

                                    }
                                }
                                
                                // System row: a root (ParentId -1) whose hierarchical ID is the
                                // system ID. GetId returns the stored ID for a known hierarchical
                                // ID, so the earlier name and flag are found again. A new system
                                // gets the system name and an unchecked flag.
                                FreeAtHomeChannel sysappFahc = new FreeAtHomeChannel();
                                sysappFahc.ChannelType = ChannelType.System;
                                sysappFahc.ParentId = -1;
                                sysappFahc.DisplayName = sysapp.Name;
                                sysappFahc.FreeAtHomeId = sysapp.Id;
                                sysappFahc.FreeAtHomeHierarchickalId = sysapp.Id;
                                sysappFahc.ID = this.GetId(sysappFahc.FreeAtHomeHierarchickalId);
                                sysappFahc.Name = names.ContainsKey(sysappFahc.ID)?names[sysappFahc.ID]:sysapp.Name;
                                sysappFahc.UseAsDatapoint = useAsDatapointIDs.ContainsKey(sysappFahc.ID)?useAsDatapointIDs[sysappFahc.ID]:false;
                                ssel.AddCandidate(sysappFahc);

                                foreach (FreeAtHomeStructureImporter.Structure.Device device in sysapp.Devices)
                                {
                                    try
                                    {
                                        FreeAtHomeChannel FreeAtHomeChannel = new FreeAtHomeChannel();
                                        FreeAtHomeChannel.ChannelType = ChannelType.Device;
                                        FreeAtHomeChannel.ParentId = sysappFahc.ID;
                                        // A display name equal to "test" in any letter case is
                                        // replaced by the device ID.
                                        FreeAtHomeChannel.DisplayName = device.DisplayName.ToLower().Equals("test")?device.Id:device.DisplayName;
                                        // Floor falls back to "n.a." when the device has no floor
                                        // ID, and to the raw ID when the floor is unknown. Room
                                        // needs both a floor ID and a room ID; otherwise it is
                                        // "n.a.", and an unknown pair shows the raw room ID.
                                        if(string.IsNullOrEmpty(device.FloorId))
                                        {
                                            FreeAtHomeChannel.FloorId = "n.a.";
                                        }
                                        else
                                        {
                                            FreeAtHomeChannel.FloorId = floors.ContainsKey(device.FloorId)?floors[device.FloorId]:device.FloorId;
                                        }
                                        
                                        if (string.IsNullOrEmpty(device.RoomId)||string.IsNullOrEmpty(device.FloorId))
                                        {
                                            FreeAtHomeChannel.RoomId = "n.a.";
                                        }
                                        else
                                        {
                                            FreeAtHomeChannel.RoomId = rooms.ContainsKey(device.FloorId)&&rooms[device.FloorId].ContainsKey(device.RoomId)? rooms[device.FloorId][device.RoomId] : device.RoomId;
                                        }
                                        FreeAtHomeChannel.FreeAtHomeId = device.Id;
                                        // Devices use their own ID as hierarchical ID. Functions
                                        // append "#channelId" and datapoints "#datapointId" below
                                        // it, for example "D1", "D1#ch0" and "D1#ch0#x1". GetId
                                        // matches on these strings.
                                        FreeAtHomeChannel.FreeAtHomeHierarchickalId = device.Id;
                                        FreeAtHomeChannel.ID = this.GetId(FreeAtHomeChannel.FreeAtHomeHierarchickalId);
                                        FreeAtHomeChannel.Name = names.ContainsKey(FreeAtHomeChannel.ID) ? names[FreeAtHomeChannel.ID] : FreeAtHomeChannel.DisplayName;
                                        FreeAtHomeChannel.UseAsDatapoint = useAsDatapointIDs.ContainsKey(FreeAtHomeChannel.ID) ? useAsDatapointIDs[FreeAtHomeChannel.ID] : false;

                                        ssel.AddCandidate(FreeAtHomeChannel);
                                        foreach(FreeAtHomeStructureImporter.Structure.Channel channel in device.Channels)
                                        {
                                            try
                                            {
                                                FreeAtHomeChannel FreeAtHomeFunction = new FreeAtHomeChannel();

                                                FreeAtHomeFunction.ChannelType = ChannelType.Function;
                                                FreeAtHomeFunction.ParentId = FreeAtHomeChannel.ID;
                                                FreeAtHomeFunction.DisplayName = channel.DisplayName;
                                                // Function and datapoint rows take their floor and
                                                // room text from their device.
                                                FreeAtHomeFunction.FloorId = FreeAtHomeChannel.FloorId;
                                                FreeAtHomeFunction.RoomId = FreeAtHomeChannel.RoomId;
                                                FreeAtHomeFunction.FreeAtHomeId = channel.Id;
                                                FreeAtHomeFunction.FreeAtHomeHierarchickalId = FreeAtHomeChannel.FreeAtHomeHierarchickalId+"#"+FreeAtHomeFunction.FreeAtHomeId;
                                                FreeAtHomeFunction.ID = this.GetId(FreeAtHomeFunction.FreeAtHomeHierarchickalId);
                                                FreeAtHomeFunction.Name = names.ContainsKey(FreeAtHomeFunction.ID) ? names[FreeAtHomeFunction.ID] : channel.DisplayName;
                                                FreeAtHomeFunction.UseAsDatapoint = useAsDatapointIDs.ContainsKey(FreeAtHomeFunction.ID) ? useAsDatapointIDs[FreeAtHomeFunction.ID] : false;
                                                // FunctionId is read as hexadecimal: "1A" gives 26.
                                                // An empty ID leaves -1, and text that does not
                                                // parse makes TryParse set 0.
                                                int functionId = -1;
                                                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                                                if (!string.IsNullOrEmpty(channel.FunctionId))
                                                {
                                                    int.TryParse(channel.FunctionId, System.Globalization.NumberStyles.HexNumber, culture, out functionId);
                                                }
                                                FreeAtHomeFunction.TypeInt = functionId;
                                                ssel.AddCandidate(FreeAtHomeFunction);

                                                foreach (FreeAtHomeStructureImporter.Structure.Datapoint datapoint in channel.Inputs)
                                                {
                                                    try
                                                    {
                                                        FreeAtHomeChannel FreeAtHomeDatapoint = new FreeAtHomeChannel();

                                                        FreeAtHomeDatapoint.ChannelType = ChannelType.Input;
                                                        FreeAtHomeDatapoint.ParentId = FreeAtHomeFunction.ID;
                                                        FreeAtHomeDatapoint.FloorId = FreeAtHomeChannel.FloorId;
                                                        FreeAtHomeDatapoint.RoomId = FreeAtHomeChannel.RoomId;
                                                        // Input rows are marked writable; output rows below
                                                        // do not set this flag.
                                                        FreeAtHomeDatapoint.Writeable = true;
                                                        FreeAtHomeDatapoint.FreeAtHomeId = datapoint.Id;
                                                        FreeAtHomeDatapoint.FreeAtHomeHierarchickalId = FreeAtHomeFunction.FreeAtHomeHierarchickalId + "#" + FreeAtHomeDatapoint.FreeAtHomeId;
                                                        FreeAtHomeDatapoint.ID = this.GetId(FreeAtHomeDatapoint.FreeAtHomeHierarchickalId);

                                                        string retValTmp = HelperFunctions.GetTypeString(FreeAtHomeDatapoint.ChannelType, datapoint.PiringId_DataType);
                                                        // Name order: the stored name for a known ID, else
                                                        // the text HelperFunctions.GetTypeString gives for
                                                        // the type and pairing value, else the datapoint ID.
                                                        FreeAtHomeDatapoint.Name = names.ContainsKey(FreeAtHomeDatapoint.ID) ? names[FreeAtHomeDatapoint.ID] : !string.IsNullOrEmpty(retValTmp) ? retValTmp : datapoint.Id;
                                                        FreeAtHomeDatapoint.UseAsDatapoint = useAsDatapointIDs.ContainsKey(FreeAtHomeDatapoint.ID) ? useAsDatapointIDs[FreeAtHomeDatapoint.ID] : false;
                                                        // TypeInt keeps the pairing value, which
                                                        // AddNodeWithParents turns into description text for
                                                        // input and output rows.
                                                        FreeAtHomeDatapoint.TypeInt = datapoint.PiringId_DataType;
                                                        ssel.AddCandidate(FreeAtHomeDatapoint);
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        SimpleTrace.Error("Free@Home Editor - Error importing input datapoint " + device.Id + "." + channel.Id + "." + datapoint.Id + ": " + exp.Message);
                                                    }
                                                }

                                                foreach (FreeAtHomeStructureImporter.Structure.Datapoint datapoint in channel.Outputs)
                                                {
                                                    try
                                                    {
                                                        FreeAtHomeChannel FreeAtHomeDatapoint = new FreeAtHomeChannel();

                                                        FreeAtHomeDatapoint.ChannelType = ChannelType.Output;
                                                        FreeAtHomeDatapoint.ParentId = FreeAtHomeFunction.ID;
                                                        FreeAtHomeDatapoint.FloorId = FreeAtHomeChannel.FloorId;
                                                        FreeAtHomeDatapoint.RoomId = FreeAtHomeChannel.RoomId;
                                                        FreeAtHomeDatapoint.FreeAtHomeId = datapoint.Id;
                                                        FreeAtHomeDatapoint.FreeAtHomeHierarchickalId = FreeAtHomeFunction.FreeAtHomeHierarchickalId + "#" + FreeAtHomeDatapoint.FreeAtHomeId;
                                                        FreeAtHomeDatapoint.ID = this.GetId(FreeAtHomeDatapoint.FreeAtHomeHierarchickalId);

                                                        string retValTmp = HelperFunctions.GetTypeString(FreeAtHomeDatapoint.ChannelType, datapoint.PiringId_DataType);
                                                        FreeAtHomeDatapoint.Name = names.ContainsKey(FreeAtHomeDatapoint.ID) ? names[FreeAtHomeDatapoint.ID] : !string.IsNullOrEmpty(retValTmp) ? retValTmp : datapoint.Id;
                                                        FreeAtHomeDatapoint.UseAsDatapoint = useAsDatapointIDs.ContainsKey(FreeAtHomeDatapoint.ID) ? useAsDatapointIDs[FreeAtHomeDatapoint.ID] : false;
                                                        FreeAtHomeDatapoint.TypeInt = datapoint.PiringId_DataType;
                                                        ssel.AddCandidate(FreeAtHomeDatapoint);
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        SimpleTrace.Error("Free@Home Editor - Error importing output datapoint " + device.Id + "." + channel.Id + "." + datapoint.Id + ": " + exp.Message);
                                                    }
                                                }
                                            }
                                            catch (Exception exp)
                                            {
                                                SimpleTrace.Error("Free@Home Editor - Error importing channel " + device.Id + "." + channel.Id + ": " + exp.Message);
                                            }
                                        }

                                    }
                                    catch (Exception exp)
                                    {
                                        SimpleTrace.Error("Free@Home Editor - Error importing device " + device.Id + ": " + exp.Message);
                                    }
                                }
                            }
                            catch(Exception exp)
                            {
                                // A failing system closes the wait form and shows a message. The
                                // loop then goes on with the next system without the wait form.
                                if (this.spm.IsSplashFormVisible)
                                {
                                    this.spm.CloseWaitForm();
                                }
                                MsgBoxes.Error("Free@Home Editor - Error importing system " + sysapp.Id + ": " + exp.Message);
                            }
                        }

                        // Rows are built before GetAllHierarchicalNames because the names are
                        // computed from row cells and written back into them. The new list is not
                        // stored in _FreeAtHomeChannelEntryList, so items absent from the setter's
                        // list get new IDs from _NextEntryID on every import.
                        this.FreeAtHomeChannelListToTreeList(ssel, this.treeList1);
                        this.GetAllHierarchicalNames();


                    }
                    else
                    {
                        if (this.spm.IsSplashFormVisible)
                        {
                            this.spm.CloseWaitForm();
                        }

                        MsgBoxes.Error("Error reading structure from server " + this._connection.Server + ": " + error);
                    }
                }
                else
                {
                    // Connection failure: the wait form is closed before the error message is
                    // shown.
                    if (this.spm.IsSplashFormVisible)
                    {
                        this.spm.CloseWaitForm();
                    }

                    MsgBoxes.Error("Error connecting to server " + this._connection.Server + ": " + error);
                }
            }
            catch { }

            // Closes the wait form if an earlier path left it open.
            if (this.spm.IsSplashFormVisible)
            {
                this.spm.CloseWaitForm();
            }
        }

        /// <summary>
        /// Maps a hierarchical ID to an internal ID. It returns the ID of the first setter entry
        /// with that hierarchical ID, or else the next counter value, which is then incremented.
        /// Example: with no match and _NextEntryID at 8, it returns 8 and leaves the counter at 9.
        /// </summary>
        private int GetId(string id)
        {
            foreach (FreeAtHomeChannel channel in this._FreeAtHomeChannelEntryList.Values)
            {
                if (channel.FreeAtHomeHierarchickalId.Equals(id))
                {
                    return channel.ID;
                }
            }

            return this._NextEntryID++;
        }

        /// <summary>
        /// Empties the tree and drops the setter's entries, so later server imports no longer
        /// restore names, flags or IDs. TreeListNodesByDevId is cleared here because FillList,
        /// which normally clears it, is skipped for an empty list. _NextEntryID is not reset and
        /// _Modified is not set.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this._FreeAtHomeChannelEntryList = new FreeAtHomeChannelList();
            this.TreeListNodesByDevId.Clear();
            this.FreeAtHomeChannelListToTreeList(this._FreeAtHomeChannelEntryList, this.treeList1);
        }

        /// <summary>
        /// Copies the new check state of the focused row's datapoint box to that row and to its
        /// visible descendants.
        /// </summary>
        private void repositoryItemCheckEdit_UseAsDatapoint_CheckedChanged(object sender, EventArgs e)
        {
            bool checkState = ((DevExpress.XtraEditors.CheckEdit)sender).Checked;
            TreeListNode node = this.treeList1.FocusedNode;
            if (node != null)
            {
                this.SetUseFlagForChilds(node, checkState);
            }
        }

        /// <summary>
        /// Sets the datapoint flag on node and recurses into its children. A hidden node is neither
        /// changed nor descended into, so a hidden subtree keeps its flags.
        /// </summary>
        private void SetUseFlagForChilds(TreeListNode node, bool checkState)
        {
            if (node.Visible)
            {
                node.SetValue(this.tcUseAsDatapoint.AbsoluteIndex, checkState);
                
                foreach(TreeListNode subnode in node.Nodes)
                {
                    this.SetUseFlagForChilds(subnode, checkState);
                }
            }
        }

        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reapplies the hide rule to the rows FillList created.
        /// </summary>
        private void barToggleSwitchItem_HideEmptyFunctions_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.HideEmptyFunctions();
        }

        /// <summary>
        /// Hides or shows function rows whose rebuilt channel reports no TypeString, depending on
        /// the toggle. Only rows in TreeListNodesByDevId are checked, so rows from btnNew are not.
        /// An exception for a row is ignored and the loop moves on.
        /// </summary>
        private void HideEmptyFunctions()
        {
            foreach (TreeListNode node in this.TreeListNodesByDevId.Values)
            {
                try
                {
                    FreeAtHomeChannel FreeAtHomeChannel = this.GetChannelFromTreeListNode(node);

                    if (FreeAtHomeChannel.ChannelType == ChannelType.Function && string.IsNullOrEmpty(FreeAtHomeChannel.TypeString))
                    {
                        if (this.barToggleSwitchItem_HideEmptyFunctions.Checked)
                        {
                            // The flag is cleared before hiding because SetUseFlagForChilds skips
                            // hidden nodes; in the other order, this row and its subtree would
                            // keep their flags.
                            this.SetUseFlagForChilds(node, false);
                            node.Visible = false;
                            
                        }
                        else
                        {
                            // Turning the toggle off shows the row again, but its cleared
                            // datapoint flag is not restored.
                            node.Visible = true;
                        }
                    }
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// Walks the descendants of node. A function row with no TypeString is hidden or shown,
        /// together with its whole subtree, according to the toggle. A function row with a type is
        /// left alone, and non-function rows are searched further; rows below a function row are
        /// never searched.
        /// </summary>
        private void HideEmptyFunctionsWithSubnodes(TreeListNode node)
        {
          
            foreach (TreeListNode subnode in node.Nodes)
            {
                FreeAtHomeChannel FreeAtHomeChannel = this.GetChannelFromTreeListNode(subnode);

                if(FreeAtHomeChannel.ChannelType == ChannelType.Function)
                {
                    if (string.IsNullOrEmpty(FreeAtHomeChannel.TypeString))
                    {
                        if (this.barToggleSwitchItem_HideEmptyFunctions.Checked)
                        {
                            // The flag is cleared while the subtree is still visible, since
                            // SetUseFlagForChilds skips hidden nodes.
                            this.SetUseFlagForChilds(subnode, false);
                            this.HideWithSubnodes(subnode, true);
                        }
                        else
                        {
                            this.HideWithSubnodes(subnode, false);
                        }
                    }
                }
                else
                {
                    this.HideEmptyFunctionsWithSubnodes(subnode);
                }

            }
        }

        /// <summary>
        /// Sets node and every descendant to the same visibility, !hide.
        /// </summary>
        private void HideWithSubnodes(TreeListNode node, bool hide)
        {
            node.Visible = !hide;
            foreach (TreeListNode subnode in node.Nodes)
            {
                this.HideWithSubnodes(subnode, hide);
            }
        }
    }
}
