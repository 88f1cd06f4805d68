/*
 * Edits a list of Casambi channels (sites, networks, groups, units, their function controls and
 * scenes) as a DevExpress tree, linked through each channel's ID and ParentId. Assigning EditValue
 * clones the entries into _CasambiChannelEntryList, moves _NextEntryID past the highest key and
 * builds the tree. Reading EditValue builds a fresh list from the tree nodes, so the tree is the
 * working copy that deletes, renames and imports change. The server import asks a CasambiWrapper
 * for the structure and builds a channel for each level, reusing IDs and names from
 * _CasambiChannelEntryList through GetId so known entries keep their identity. It then rebuilds
 * the tree and the "#"-joined hierarchical names. XML import and export run XmlSerializer over
 * CasambiChannelList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.Casambi;
using Sydefen.Definitions;
using Sydefen.Definitions.Casambi;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Resources;
using Sydefen.Utils;
using IDs = Sydefen.Definitions.IDs;

namespace Sydefen.Editors.Casambi
{
    public class CasambiChannelsEditorForm : XtraForm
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
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromServer;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCasambiId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCasambiName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCasambiAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCasambiType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcHierarchicalName;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_UseAsDatapoint;
        private DevExpress.XtraBars.BarToggleSwitchItem barToggleSwitchItem_HideEmptyFunctions;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCasambiFixtureId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNetworkId;

        /// <summary>
        /// Names taken from the list assigned to EditValue and handed back as a copy when EditValue
        /// is read; nothing else in this form reads them.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Cloned snapshot of the channels given through EditValue. GetId matches server data
        /// against it and the server import takes preserved names from it. Tree edits never flow
        /// back into it, so it holds the last assignment, or nothing after
        /// barButtonItem3_ItemClick.
        /// </summary>
        private CasambiChannelList _CasambiChannelEntryList = new CasambiChannelList();

        /// <summary>
        /// Set only by btnDelete_ItemClick; btnCancel_Click uses it to decide whether to ask before
        /// closing. Imports and renames leave it unchanged.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Next ID that GetId hands out to a channel with no match. Setting EditValue raises it to
        /// one above the largest key, e.g. keys "3", "7", "12" leave it at 13. It is never lowered
        /// here, so new IDs stay above the loaded ones.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// IDs already appended to the tree during the current FillList, so a channel reached first
        /// as someone's parent and later in the main loop is added only once.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();

        /// <summary>
        /// ID to channel for the list being loaded; on repeated IDs the first entry wins.
        /// AddNodeWithParents uses it to find a parent and place it before the child.
        /// </summary>
        private Dictionary<int, CasambiChannel> _NodesIndexKeyed = new Dictionary<int, CasambiChannel>();
        /// <summary>
        /// ID to the tree node created for it, filled as nodes are appended and used to find the
        /// node a child must hang under.
        /// </summary>
        private Dictionary<int, TreeListNode> TreeListNodesByDevId = new Dictionary<int, TreeListNode>();
        /// <summary>
        /// Server connection taken from the assigned list, returned on EditValue reads and handed
        /// to CasambiWrapper. The server import reads UseUserSession and Server from it, so a list
        /// must have been assigned before that button is used.
        /// </summary>
        private ConnectionConfig _connection;

        public CasambiChannelsEditorForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A failure while building the designer controls is logged instead of thrown.
                SimpleTrace.Error(ex.ToString());
            }

            treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// The getter builds a new list from the current tree on every read, so the result carries
        /// tree edits and deletions, plus a copy of the names and the same connection object.
        /// </summary>
        public CasambiChannelList EditValue
        {
            get
            {
                CasambiChannelList retList = new CasambiChannelList();
                TreeListToCasambiChannelList(treeList1.Nodes, retList);
                retList.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    retList.UnallowedNames.AddRange(_UnallowedNames);
                }

                retList._connection = _connection;
                return retList;
            }
            set
            {
                // A null assignment leaves the form untouched, including _connection and the tree.
                if (value != null)
                {
                    _connection = value._connection;
                    _CasambiChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        // Each entry is stored as its Clone() result rather than the caller's
                        // instance. Every key must parse as an Int32, since Convert.ToInt32 throws
                        // FormatException otherwise and the setter does not catch it.
                        _CasambiChannelEntryList.Add(key, (CasambiChannel)value[key].Clone());
                        int intKey = Convert.ToInt32(key);
                        if (intKey > _NextEntryID)
                        {
                            _NextEntryID = intKey;
                        }
                    }

                    // After the loop the counter is one above the largest key; e.g. keys "0" and
                    // "5" on a fresh form give 6, and keys that are all zero or negative give 1.
                    _NextEntryID++;
                    // The tree is rebuilt from scratch, discarding whatever nodes were shown
                    // before.
                    CasambiChannelListToTreeList(_CasambiChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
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
        /// Diese Methode wird von Windows Forms Designer verwendet.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CasambiChannelsEditorForm));
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_ImportFromServer = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barToggleSwitchItem_HideEmptyFunctions = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCasambiId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCasambiName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCasambiAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCasambiFixtureId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCasambiType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcChannelType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcHierarchicalName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcNetworkId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_UseAsDatapoint = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsDatapoint)).BeginInit();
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
            this.barButtonItem_ImportFromServer.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromServer.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportFromServer.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromServer.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportFromServer.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromServer.ImageOptions.SvgImage")));
            this.barButtonItem_ImportFromServer.Name = "barButtonItem_ImportFromServer";
            this.barButtonItem_ImportFromServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromServer_ItemClick);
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
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 8;
            this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
            this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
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
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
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
            // barCheckItem1
            // 
            resources.ApplyResources(this.barCheckItem1, "barCheckItem1");
            this.barCheckItem1.Id = 9;
            this.barCheckItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barCheckItem1.ImageOptions.ImageIndex")));
            this.barCheckItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barCheckItem1.ImageOptions.LargeImageIndex")));
            this.barCheckItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barCheckItem1.ImageOptions.SvgImage")));
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // barToggleSwitchItem_HideEmptyFunctions
            // 
            resources.ApplyResources(this.barToggleSwitchItem_HideEmptyFunctions, "barToggleSwitchItem_HideEmptyFunctions");
            this.barToggleSwitchItem_HideEmptyFunctions.Id = 10;
            this.barToggleSwitchItem_HideEmptyFunctions.ImageOptions.ImageIndex = ((int)(resources.GetObject("barToggleSwitchItem_HideEmptyFunctions.ImageOptions.ImageIndex")));
            this.barToggleSwitchItem_HideEmptyFunctions.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barToggleSwitchItem_HideEmptyFunctions.ImageOptions.LargeImageIndex")));
            this.barToggleSwitchItem_HideEmptyFunctions.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barToggleSwitchItem_HideEmptyFunctions.ImageOptions.SvgImage")));
            this.barToggleSwitchItem_HideEmptyFunctions.Name = "barToggleSwitchItem_HideEmptyFunctions";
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
            this.tcCasambiId,
            this.tcCasambiName,
            this.tcCasambiAddress,
            this.tcCasambiFixtureId,
            this.tcCasambiType,
            this.tcChannelType,
            this.tcHierarchicalName,
            this.tcParentId,
            this.tcNetworkId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit_UseAsDatapoint});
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
            // tcCasambiId
            // 
            resources.ApplyResources(this.tcCasambiId, "tcCasambiId");
            this.tcCasambiId.FieldName = "Casambi ID";
            this.tcCasambiId.Name = "tcCasambiId";
            this.tcCasambiId.OptionsColumn.AllowEdit = false;
            this.tcCasambiId.OptionsColumn.ReadOnly = true;
            // 
            // tcCasambiName
            // 
            resources.ApplyResources(this.tcCasambiName, "tcCasambiName");
            this.tcCasambiName.FieldName = "Casambi Name";
            this.tcCasambiName.Name = "tcCasambiName";
            this.tcCasambiName.OptionsColumn.AllowEdit = false;
            this.tcCasambiName.OptionsColumn.ReadOnly = true;
            // 
            // tcCasambiAddress
            // 
            resources.ApplyResources(this.tcCasambiAddress, "tcCasambiAddress");
            this.tcCasambiAddress.FieldName = "Address";
            this.tcCasambiAddress.Name = "tcCasambiAddress";
            this.tcCasambiAddress.OptionsColumn.AllowEdit = false;
            this.tcCasambiAddress.OptionsColumn.ReadOnly = true;
            // 
            // tcCasambiFixtureId
            // 
            resources.ApplyResources(this.tcCasambiFixtureId, "tcCasambiFixtureId");
            this.tcCasambiFixtureId.FieldName = "Casambi Fixture Id";
            this.tcCasambiFixtureId.Name = "tcCasambiFixtureId";
            // 
            // tcCasambiType
            // 
            resources.ApplyResources(this.tcCasambiType, "tcCasambiType");
            this.tcCasambiType.FieldName = "Type";
            this.tcCasambiType.Name = "tcCasambiType";
            this.tcCasambiType.OptionsColumn.AllowEdit = false;
            this.tcCasambiType.OptionsColumn.ReadOnly = true;
            // 
            // tcChannelType
            // 
            resources.ApplyResources(this.tcChannelType, "tcChannelType");
            this.tcChannelType.FieldName = "ChannelType";
            this.tcChannelType.Name = "tcChannelType";
            this.tcChannelType.OptionsColumn.AllowEdit = false;
            this.tcChannelType.OptionsColumn.ReadOnly = true;
            // 
            // tcHierarchicalName
            // 
            resources.ApplyResources(this.tcHierarchicalName, "tcHierarchicalName");
            this.tcHierarchicalName.FieldName = "Hierachical Name";
            this.tcHierarchicalName.Name = "tcHierarchicalName";
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "Parent Id";
            this.tcParentId.Name = "tcParentId";
            // 
            // tcNetworkId
            // 
            resources.ApplyResources(this.tcNetworkId, "tcNetworkId");
            this.tcNetworkId.FieldName = "Network Id";
            this.tcNetworkId.Name = "tcNetworkId";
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
            // repositoryItemCheckEdit_UseAsDatapoint
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_UseAsDatapoint, "repositoryItemCheckEdit_UseAsDatapoint");
            this.repositoryItemCheckEdit_UseAsDatapoint.Name = "repositoryItemCheckEdit_UseAsDatapoint";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // CasambiChannelsEditorForm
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
            this.Name = "CasambiChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsDatapoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Removes the focused node through treeList1.Nodes and marks the form modified; with no
        /// focused node nothing happens. Errors are shown and logged.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts a TreeList to a CasambiChannelList
        /// </summary>
        /// <param name="nodes">TreeListNodes to serialize</param>
        /// <param name="ssel">CasambiChannelList</param>
        public void TreeListToCasambiChannelList(TreeListNodes nodes, CasambiChannelList ssel)
        {
            // The list is filled in place, keyed by the channel ID as a string, depth-first with
            // each parent before its children.
            AddTreenodeToDeviceList(nodes, ssel);
        }

        /// <summary>
        /// adds the nodes and their subnodes to the list
        /// </summary>
        /// <param name="nodes">TreeListNodes</param>
        /// <param name="ssel">CasambiChannelList</param>
        private void AddTreenodeToDeviceList(TreeListNodes nodes, CasambiChannelList ssel)
        {
            // An exception for one node, whether from reading its cells or from Add, is logged and
            // skips that node and its whole subtree, because the recursive call sits in the same
            // try; siblings are still processed.
            foreach (TreeListNode tn in nodes)
            {
                try
                {
                    CasambiChannel sd = GetChannelFromTreeListNode(tn);
                    if (sd != null)
                    {
                        ssel.Add(sd.ID.ToString(), sd);
                    }

                    AddTreenodeToDeviceList(tn.Nodes, ssel);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Rebuilds a new CasambiChannel from a node's cells by column AbsoluteIndex. Text cells go
        /// through Convert.ToString, which gives "" for an empty cell, and the fixture ID through
        /// Convert.ToInt32, which gives 0. ParentId, SPID and ID are unboxed with direct casts, so
        /// those cells must hold an int or SharedPropertyID as AddNodeWithParents stores them, or
        /// the cast throws. Fields without a column hold whatever a new CasambiChannel holds.
        /// </summary>
        private CasambiChannel GetChannelFromTreeListNode(TreeListNode treeListNode)
        {
            CasambiChannel channel = new CasambiChannel();
            string name = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
            if (name != null)
            {
                channel.Name = name;
            }

            channel.Name = Convert.ToString(treeListNode.GetValue(tcName.AbsoluteIndex));
            channel.CasambiUnitAddress = Convert.ToString(treeListNode.GetValue(tcCasambiAddress.AbsoluteIndex));
            channel.CasambiFixtureId = Convert.ToInt32(treeListNode.GetValue(tcCasambiFixtureId.AbsoluteIndex));
            channel.CasambiId = Convert.ToString(treeListNode.GetValue(tcCasambiId.AbsoluteIndex));
            channel.CasambiName = Convert.ToString(treeListNode.GetValue(tcCasambiName.AbsoluteIndex));
            channel.CasambiType = Convert.ToString(treeListNode.GetValue(tcCasambiType.AbsoluteIndex));
            // The column holds display text, so the type round-trips through
            // GetChannelTypeStringValue and GetChannelTypeEnumValue; text matching none of the
            // resource strings comes back as Site.
            channel.ChannelType = GetChannelTypeEnumValue(Convert.ToString(treeListNode.GetValue(tcChannelType.AbsoluteIndex)));
            channel.HierarchicalName = Convert.ToString(treeListNode.GetValue(tcHierarchicalName.AbsoluteIndex));
            channel.CasambiNetworkId = Convert.ToString(treeListNode.GetValue(tcNetworkId.AbsoluteIndex));
            channel.ParentId = (int)treeListNode.GetValue(tcParentId.AbsoluteIndex);
            channel.SPID = (IDs.SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
            channel.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
            return channel;
        }

        /// <summary>
        /// Recomputes the hierarchical name of every node from the roots down. A node's segment is
        /// its Name followed by " (CasambiId)" when CasambiId is non-empty and differs from Name,
        /// otherwise the Name alone; child segments join with "#". Example: site "Home" with ID
        /// "s1" and network "Net" with ID "n5" give "Home (s1)" and "Home (s1)#Net (n5)". An error
        /// stops the walk and is shown in a message box.
        /// </summary>
        private void GetAllHierarchicalNames()
        {
            try
            {
                foreach (TreeListNode treeListNode in treeList1.Nodes)
                {
                    CasambiChannel channel = GetChannelFromTreeListNode(treeListNode);
                    string parentHierarchicalName = "";
                    if (!string.IsNullOrEmpty(channel.CasambiId))
                    {
                        parentHierarchicalName = channel.Name.Equals(channel.CasambiId) ? channel.Name : channel.Name + " (" + channel.CasambiId + ")";
                    }
                    else
                    {
                        // With an empty CasambiId the segment is just the node's Name, as for the
                        // synthetic "Unassigned" entries.
                        parentHierarchicalName = channel.Name.Equals(channel.CasambiId) ? channel.Name : channel.Name ?? "";
                    }

                    treeListNode.SetValue(tcHierarchicalName, parentHierarchicalName);
                    GenerateHierarchicalNameForSubnodes(parentHierarchicalName, treeListNode.Nodes);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error("Error creating hierarchical names: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary>
        /// Recursive half of the name walk. Each child's segment is prefixed with the parent's full
        /// name and "#" and written to tcHierarchicalName, and the walk descends with that new
        /// name, so only the tree's depth bounds it.
        /// </summary>
        private void GenerateHierarchicalNameForSubnodes(string parentHierarchicalName, TreeListNodes subNodes)
        {
            foreach (TreeListNode treeListNode in subNodes)
            {
                CasambiChannel channel = GetChannelFromTreeListNode(treeListNode);
                string name = "";
                if (!string.IsNullOrEmpty(channel.CasambiId))
                {
                    name = channel.Name.Equals(channel.CasambiId) ? channel.Name : channel.Name + " (" + channel.CasambiId + ")";
                }
                else
                {
                    name = channel.Name.Equals(channel.CasambiId) ? channel.Name : channel.Name ?? "";
                }
                // Example: parent "Home (s1)#Net (n5)" and unit "Lamp" with ID "u9" give "Home
                // (s1)#Net (n5)#Lamp (u9)".
                string hierarchicalName = parentHierarchicalName + "#" + name;
                treeListNode.SetValue(tcHierarchicalName, hierarchicalName);
                GenerateHierarchicalNameForSubnodes(hierarchicalName, treeListNode.Nodes);
            }
        }

        /// <summary>
        /// Maps display text back to the enum by comparing it, in order, with the InvisibleRes
        /// strings; the first equal one wins, and empty or unknown text falls back to
        /// ChannelType.Site.
        /// </summary>
        private ChannelType GetChannelTypeEnumValue(string sValue)
        {
            ChannelType ret = ChannelType.Site;
            if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_SITE)
            {
                ret = ChannelType.Site;
            }
            else if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_NETWORK)
            {
                ret = ChannelType.Network;
            }
            else if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_GROUP)
            {
                ret = ChannelType.Group;
            }
            else if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_UNIT)
            {
                ret = ChannelType.Unit;
            }
            else if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_SCENE)
            {
                ret = ChannelType.Scene;
            }
            else if (sValue == InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_FUNCTION)
            {
                ret = ChannelType.Function;
            }

            return ret;
        }

        /// <summary>
        /// Inverse of GetChannelTypeEnumValue for writing cells; a value outside the six cases
        /// gives an empty string, which reads back as Site.
        /// </summary>
        private string GetChannelTypeStringValue(ChannelType channelType)
        {
            string ret = string.Empty;

            switch (channelType)
            {
                case ChannelType.Site:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_SITE;
                    break;
                case ChannelType.Network:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_NETWORK;
                    break;
                case ChannelType.Group:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_GROUP;
                    break;
                case ChannelType.Unit:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_UNIT;
                    break;
                case ChannelType.Scene:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_SCENE;
                    break;
                case ChannelType.Function:
                    ret = InvisibleRes.ENUM_CASAMBI_CHANNELTYPE_FUNCTION;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Converts the CasambiChannelList into a TreeList
        /// </summary>
        /// <param name="ssel">CasambiChannelList</param>
        /// <param name="tl">TreeList</param>
        public void CasambiChannelListToTreeList(CasambiChannelList ssel, TreeList tl)
        {
            // Fills treeList1 after clearing it, so an empty list leaves an empty tree. Nodes are
            // appended between BeginUnboundLoad and EndUnboundLoad so the control processes them
            // as one batch. Errors are shown and logged, and nodes appended before the error
            // remain.
            try
            {
                treeList1.Nodes.Clear();
                treeList1.BeginUnboundLoad();
                if (ssel.Count > 0)
                {
                    FillList(ssel);
                }
                treeList1.EndUnboundLoad();
                // Collapses everything, then opens only the roots and their direct children; e.g.
                // sites and networks show expanded while groups, units and functions stay
                // collapsed.
                treeList1.CollapseAll();
                foreach (TreeListNode n in treeList1.Nodes)
                {
                    n.Expand(false);
                    foreach (TreeListNode cn in n.Nodes)
                    {
                        cn.Expand(false);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error("Error creating treeView from ChannelList: " + ExceptionHelper.GetaAllMessages(ex));
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs two passes. The first indexes every channel by ID so parents can be found whatever
        /// the list order. The second appends each channel not yet placed, letting
        /// AddNodeWithParents bring in its ancestors first. The three lookup tables are shared with
        /// the previous build, so they are cleared before either pass.
        /// </summary>
        private void FillList(CasambiChannelList ssel)
        {
            TreeListNodesByDevId.Clear();
            IdsAlreadyAdded.Clear();
            _NodesIndexKeyed.Clear();
            foreach (CasambiChannel candidate in ssel.Values)
            {
                if (!_NodesIndexKeyed.ContainsKey(candidate.ID))
                {
                    _NodesIndexKeyed.Add(candidate.ID, candidate);
                }
            }

            foreach (CasambiChannel control in ssel.Values)
            {
                if (!IdsAlreadyAdded.Contains(control.ID))
                {
                    AddNodeWithParents(control, ssel);
                }
            }
        }

        /// <summary>
        /// Appends a channel under its parent, first recursing to place the parent when it is known
        /// but not yet in the tree. ParentId -1 makes a root node. A ParentId absent from the list
        /// makes the dictionary indexer throw KeyNotFoundException, which is logged, and that
        /// channel is left out. A channel whose parent failed to append finds no parent node and is
        /// appended at the root.
        /// </summary>
        private void AddNodeWithParents(CasambiChannel channel, CasambiChannelList ssel)
        {
            try
            {
                TreeListNode parent = null;
                if ((channel.ParentId != -1) && (!IdsAlreadyAdded.Contains(channel.ParentId)) && _NodesIndexKeyed.ContainsKey(channel.ParentId))
                {
                    AddNodeWithParents(_NodesIndexKeyed[channel.ParentId], ssel);
                }
                if (channel.ParentId != -1)
                {
                    parent = GetTreelistNodeFromHomematicDevice(_NodesIndexKeyed[channel.ParentId]);
                }

                // Values are placed by position and must follow the column order given to
                // treeList1.Columns.AddRange: name, Casambi ID, Casambi name, address, fixture ID,
                // type, channel type text, hierarchical name, parent ID, network ID, in-use, SPID,
                // ID. Adding or moving a column means changing this array and
                // GetChannelFromTreeListNode together.
                TreeListNode newNode = treeList1.AppendNode(
                    new object[]
                    {
                            channel.Name,
                            channel.CasambiId,
                            channel.CasambiName,
                            channel.CasambiUnitAddress,
                            channel.CasambiFixtureId,
                            channel.CasambiType,
                            GetChannelTypeStringValue(channel.ChannelType),
                            channel.HierarchicalName,
                            channel.ParentId,
                            channel.CasambiNetworkId,
                            channel.GetInUse(),
                            (IDs.SharedPropertyID)channel.SPID,
                            (int)channel.ID
                    }, parent);
                // Recorded only after a successful append, so a channel that failed may be tried
                // again when it is reached later.
                IdsAlreadyAdded.Add(channel.ID);
                if (!TreeListNodesByDevId.ContainsKey(channel.ID))
                {
                    TreeListNodesByDevId.Add(channel.ID, newNode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Free@Home Channel Editor Treelist creatation exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the node created for the channel's ID in the current build, or null when none
        /// was appended, in which case AppendNode puts the child at the root.
        /// </summary>
        private TreeListNode GetTreelistNodeFromHomematicDevice(CasambiChannel control)
        {
            if (TreeListNodesByDevId.ContainsKey(control.ID))
            {
                return TreeListNodesByDevId[control.ID];
            }
            return null;
        }

        /// <summary>
        /// If deletions have marked the form modified, it asks through DataChanged.CheckYesNo: Yes
        /// closes with Cancel and any other answer closes with OK. Without modifications it simply
        /// cancels.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs while the name editor validates, before the new text is stored in the cell, so the
        /// text comes from the editor's EditValue and the rest from the node. The new name is the
        /// parent's stored hierarchical name plus "#", the typed text and " (CasambiId)"; e.g.
        /// parent "Home (s1)", text "Lamp" and ID "u9" give "Home (s1)#Lamp (u9)". Here the suffix
        /// is added even when CasambiId is empty or equal to the name, and all descendants are
        /// regenerated from the result. The event is never cancelled, so any text is accepted.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode focused = treeList1.FocusedNode;
            string name = (string)((TextEdit)sender).EditValue;
            if (focused != null)
            {
                CasambiChannel channel = GetChannelFromTreeListNode(focused);
                TreeListNode parent = focused.ParentNode;
                string parentHierarchicalName = "";
                if (parent != null)
                {
                    CasambiChannel parentChannel = GetChannelFromTreeListNode(parent);
                    parentHierarchicalName = parentChannel.HierarchicalName + "#";
                }
                parentHierarchicalName = parentHierarchicalName + name + " (" + channel.CasambiId + ")";
                focused.SetValue(tcHierarchicalName, parentHierarchicalName);
                GenerateHierarchicalNameForSubnodes(parentHierarchicalName, focused.Nodes);
            }
        }

        /// <summary>
        /// An empty handler cancels nothing, so every editable column can open its editor.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Writes the current tree, not _CasambiChannelEntryList, to the chosen file; the unallowed
        /// names and connection are not set on this list. Errors are shown and logged, and the
        /// finally block closes the writer even when serialization fails.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                CasambiChannelList channelList = new CasambiChannelList();
                TreeListToCasambiChannelList(treeList1.Nodes, channelList);

                System.IO.TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(sfd.FileName);
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(channelList.GetType());
                    x.Serialize(tw, channelList);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Casambi Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (tw != null) { tw.Close(); }
                }
            }
        }

        /// <summary>
        /// Replaces the tree with a list read from an XML file. _CasambiChannelEntryList,
        /// _NextEntryID and _Modified stay as they were, so later server imports still match
        /// against the EditValue snapshot. Failures are only traced, with no message to the user.
        /// </summary>
        private void Import()
        {
            TextReader tw = null;
            OpenFileDialog sfd = new OpenFileDialog();
            CasambiChannelList channelList = new CasambiChannelList();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    tw = new StreamReader(sfd.FileName);
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(channelList.GetType());
                    channelList = (CasambiChannelList)x.Deserialize(tw);

                    CasambiChannelListToTreeList(channelList, treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Casambi Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tw != null) { tw.Close(); }
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a new channel list from the server and replaces the tree with it. A channel whose
        /// ID GetId reuses gets the name from _CasambiChannelEntryList, and any other channel gets
        /// the server name, so tree renames made since the last EditValue assignment are not
        /// carried over. With a user session, sites come first with their networks. In both modes,
        /// networks found under no site go under one synthetic site. Raw JSON responses are saved
        /// to the common export folder, and write errors are ignored.
        /// </summary>
        private void barButtonItem_ImportFromServer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CasambiWrapper casambiWrapper = new CasambiWrapper(_connection, null, "");

            // ID to name from the EditValue snapshot; on repeated IDs the first name is kept.
            Dictionary<int, string> preserverdNames = new Dictionary<int, string>();

            foreach (CasambiChannel currChannel in _CasambiChannelEntryList.Values)
            {
                if (!preserverdNames.ContainsKey(currChannel.ID))
                {
                    preserverdNames.Add(currChannel.ID, currChannel.Name);
                }
            }

            object networkStructure;
            string networkStructureResponseContent;
            string error;

            // Init returns the structure (its type depends on the session mode), the raw JSON and
            // an error text. When it returns false only the error is shown and the tree stays as
            // it was.
            if (casambiWrapper.Init(false, 0, out networkStructure, out networkStructureResponseContent, out error))
            {
                string commonAppDataExportPath = PathDef.CommonAppDataExportPath;

                try
                {
                    // A failure to create the folder is ignored; the WriteAllText calls that
                    // follow then fail and are ignored as well.
                    if (!Directory.Exists(commonAppDataExportPath))
                    {
                        Directory.CreateDirectory(commonAppDataExportPath);
                    }
                }
                catch{ }

                CasambiChannelList newList = new CasambiChannelList();

                try
                {
                    if (networkStructureResponseContent != null)
                    {
                        File.WriteAllText(commonAppDataExportPath + "\\CasambiStructure.json", networkStructureResponseContent);
                    }
                }
                catch { }

                Dictionary<string, Sydefen.ComponentUtils.Casambi.NetworksStructure.Network> networks = null;
                List<string> networkIdsAssignedToSites = new List<string>();

                // Only a user session that returned a UserStructure takes the site path, and only
                // a non-session connection that returned a network dictionary takes the second
                // branch. If the returned type does not match the mode, networks stays null and
                // the tree ends up empty.
                if (_connection.UseUserSession && networkStructure.GetType() == typeof(Sydefen.ComponentUtils.Casambi.UserStructure.UserStructure))
                {
                    Sydefen.ComponentUtils.Casambi.UserStructure.UserStructure userStructure = networkStructure as Sydefen.ComponentUtils.Casambi.UserStructure.UserStructure;
                    networks = userStructure.Networks;
                    foreach (string siteId in userStructure.Sites.Keys)
                    {
                        try
                        {
                            Sydefen.ComponentUtils.Casambi.UserStructure.Site site = userStructure.Sites[siteId];
                            CasambiChannel siteChannel = new CasambiChannel();
                            siteChannel.ParentId = -1;
                            siteChannel.ChannelType = ChannelType.Site;
                            siteChannel.CasambiName = site.Name;
                            siteChannel.CasambiId = siteId;
                            // A site keeps its old ID when an existing Site channel has the same
                            // CasambiId.
                            siteChannel.ID = GetId(siteChannel);
                            siteChannel.Name = preserverdNames.ContainsKey(siteChannel.ID) ? preserverdNames[siteChannel.ID] : site.Name;
                            newList.AddCandidate(siteChannel);
                            foreach (string networkId in site.Networks.Keys)
                            {
                                // Recorded before the import is attempted, so a network whose
                                // import fails is still not repeated under the unassigned site.
                                networkIdsAssignedToSites.Add(networkId);
                                try
                                {
                                    Sydefen.ComponentUtils.Casambi.NetworksStructure.Network network = site.Networks[networkId];
                                    AddNetwork(casambiWrapper, networkId, network, siteChannel.ID, newList, preserverdNames);
                                }
                                catch (Exception ex)
                                {
                                    // A failure in one network shows a message and moves on to the
                                    // next; channels already added for it stay in newList.
                                    MsgBoxes.Error("Error importing network " + networkId + ": " + ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MsgBoxes.Error("Error importing site " + siteId + ": " + ex.Message);
                        }
                    }
                }
                else if (!_connection.UseUserSession && networkStructure.GetType() == typeof(Dictionary<string, Sydefen.ComponentUtils.Casambi.NetworksStructure.Network>))
                {
                    networks = networkStructure as Dictionary<string, Sydefen.ComponentUtils.Casambi.NetworksStructure.Network>;
                }
      
                // The synthetic site has an empty CasambiId, so GetId maps it to the same existing
                // site on every import. Its ID is taken even when the site ends up unused, so
                // fresh IDs may skip a number.
                CasambiChannel siteChannel2 = new CasambiChannel();
                string unassignedSiteId = "";
                siteChannel2.ParentId = -1;
                siteChannel2.ChannelType = ChannelType.Site;
                siteChannel2.CasambiName = "Unassigned Networks";
                siteChannel2.CasambiId = unassignedSiteId;
                siteChannel2.ID = GetId(siteChannel2);
                // Default name depends on the mode: "Unassigned Networks" with user sessions,
                // where it gathers leftovers, and "Networks" without, where it holds every
                // network.
                if (_connection.UseUserSession)
                {
                    siteChannel2.Name = preserverdNames.ContainsKey(siteChannel2.ID) ? preserverdNames[siteChannel2.ID] : "Unassigned Networks";
                }
                else
                {
                    siteChannel2.Name = preserverdNames.ContainsKey(siteChannel2.ID) ? preserverdNames[siteChannel2.ID] : "Networks";
                }

                bool channelAdded = false;
                if (networks != null)
                {
                    foreach (string networkId in networks.Keys)
                    {
                        if (!networkIdsAssignedToSites.Contains(networkId))
                        {
                            networkIdsAssignedToSites.Add(networkId);
                            if (!channelAdded)
                            {
                                newList.AddCandidate(siteChannel2);
                                channelAdded = true; // ensure the site is added only if network without site assignment found
                            }
                            try
                            {
                                Sydefen.ComponentUtils.Casambi.NetworksStructure.Network network = networks[networkId];
                                AddNetwork(casambiWrapper, networkId, network, siteChannel2.ID, newList, preserverdNames);
                            }
                            catch (Exception ex)
                            {
                                MsgBoxes.Error("Error importing network " + networkId + ": " + ex.Message);
                            }
                        }
                    }
                }
                // The tree is rebuilt from newList and the hierarchical names are then computed
                // from the tree, since no channel built here is given a HierarchicalName.
                // _CasambiChannelEntryList is not updated.
                CasambiChannelListToTreeList(newList, treeList1);
                GetAllHierarchicalNames();
            }
            else
            {
                MsgBoxes.Error("Error connecting to server " + _connection.Server + ": " + error);
            }
        }

        /// <summary>
        /// Adds a network channel under parentId. If the network details can be read, it then adds
        /// the network's groups, its units (each under its group or a synthetic "Unassigned Units"
        /// group), each unit's function controls and the network's scenes. Every channel gets its
        /// ID from GetId and keeps the preserved name for that ID if one exists. When
        /// casambiWrapper is null or the details request fails, only the network channel is added,
        /// and a failed request is traced.
        /// </summary>
        private void AddNetwork(CasambiWrapper casambiWrapper, string networkId, Sydefen.ComponentUtils.Casambi.NetworksStructure.Network network, int parentId, CasambiChannelList newList, Dictionary<int, string> preserverdNames)
        {
            CasambiChannel networkChannel = new CasambiChannel();
            networkChannel.ParentId = parentId;
            networkChannel.ChannelType = ChannelType.Network;
            networkChannel.CasambiName = network.Name;
            networkChannel.CasambiId = networkId;
            networkChannel.CasambiNetworkId = networkId;
            networkChannel.CasambiType = ChannelType.Network.ToString();
            networkChannel.ID = GetId(networkChannel);
            networkChannel.Name = preserverdNames.ContainsKey(networkChannel.ID) ? preserverdNames[networkChannel.ID] : network.Name;

            newList.AddCandidate(networkChannel);

            if (casambiWrapper != null)
            {
                string networkDetailsResponseContent;
                Sydefen.ComponentUtils.Casambi.NetworkDetails.NetworkDetails networkDetails;
                string networkRequestError;
                System.Net.HttpStatusCode NetworkDetailsResponseStatus;

                if (casambiWrapper.GetNetworkDetails(networkId, out networkDetailsResponseContent, out networkDetails, out networkRequestError, out NetworkDetailsResponseStatus))
                {
                    try
                    {
                        string commonAppDataExportPath = PathDef.CommonAppDataExportPath;
                        if (networkDetailsResponseContent != null)
                        {
                            File.WriteAllText(commonAppDataExportPath + "\\CasambiStructureNetwork" + networkId + ".json", networkDetailsResponseContent);
                        }
                    }
                    catch { }

                    Dictionary<int, CasambiChannel> networkGroups = new Dictionary<int, CasambiChannel>();
                    foreach (string groupID in networkDetails.Groups.Keys)
                    {
                        Sydefen.ComponentUtils.Casambi.NetworkDetails.Group group = networkDetails.Groups[groupID];
                        CasambiChannel groupChannel = new CasambiChannel();
                        groupChannel.ParentId = networkChannel.ID;
                        groupChannel.ChannelType = ChannelType.Group;
                        groupChannel.CasambiName = group.Name;
                        groupChannel.CasambiId = groupID;
                        groupChannel.CasambiNetworkId = networkId;
                        groupChannel.CasambiType = ChannelType.Group.ToString();
                        groupChannel.ID = GetId(groupChannel);
                        groupChannel.Name = preserverdNames.ContainsKey(groupChannel.ID) ? preserverdNames[groupChannel.ID] : group.Name;
                        // Units find their group by the numeric group.Id, not by the key string.
                        // Two groups with the same Id make Add throw, which ends this network in
                        // the caller's catch.
                        networkGroups.Add((int)group.Id, groupChannel);
                        newList.AddCandidate(groupChannel);
                    }
                    // Built and given an ID before it is known to be needed; it is added to
                    // newList only when the first unit with an unknown GroupId appears. The empty
                    // CasambiId plus the network ID let GetId match the same group on the next
                    // import.
                    CasambiChannel unknownGroupChannel = new CasambiChannel();
                    string unassignedGroupId = "";
                    unknownGroupChannel.ParentId = networkChannel.ID;
                    unknownGroupChannel.ChannelType = ChannelType.Group;
                    unknownGroupChannel.CasambiName = "Unassigned Units";
                    unknownGroupChannel.CasambiId = unassignedGroupId;
                    unknownGroupChannel.CasambiNetworkId = networkId;
                    unknownGroupChannel.CasambiType = ChannelType.Group.ToString();
                    unknownGroupChannel.ID = GetId(unknownGroupChannel);
                    unknownGroupChannel.Name = preserverdNames.ContainsKey(unknownGroupChannel.ID) ? preserverdNames[unknownGroupChannel.ID] : "Unassigned Units";

                    bool unknowGroupAdded = false;
                    foreach (string unitId in networkDetails.Units.Keys)
                    {
                        Sydefen.ComponentUtils.Casambi.NetworkDetails.Unit unit = networkDetails.Units[unitId];
                        CasambiChannel unitChannel = new CasambiChannel();
                        unitChannel.ChannelType = ChannelType.Unit;
                        unitChannel.CasambiName = unit.Name;
                        unitChannel.CasambiId = unitId;
                        unitChannel.CasambiUnitAddress = unit.Address;
                        unitChannel.CasambiFixtureId = unit.FixtureId;
                        unitChannel.CasambiType = unit.Type;
                        unitChannel.CasambiNetworkId = networkId;
                        // Units are matched by address alone, across all networks, so a unit with
                        // a new address gets a new ID and loses its preserved name.
                        unitChannel.ID = GetId(unitChannel);
                        unitChannel.Name = preserverdNames.ContainsKey(unitChannel.ID) ? preserverdNames[unitChannel.ID] : unit.Name;
                        // Example: with groups 1 and 4 known, a unit with GroupId 4 goes under
                        // group 4, while GroupId 0 goes under Unassigned Units.
                        CasambiChannel parentChannel = (networkGroups.ContainsKey(unit.GroupId)) ? networkGroups[unit.GroupId] : unknownGroupChannel;
                        if (!networkGroups.ContainsKey(unit.GroupId))
                        {
                            if (!unknowGroupAdded)
                            {
                                unknowGroupAdded = true;
                                newList.AddCandidate(unknownGroupChannel);
                            }
                        }
                        unitChannel.ParentId = parentChannel.ID;
                        newList.AddCandidate(unitChannel);

                        Sydefen.ComponentUtils.Casambi.UnitState.UnitState unitState = default(Sydefen.ComponentUtils.Casambi.UnitState.UnitState);
                        // The response and error variables from the network request are reused
                        // here. When this call fails the unit stays without function channels and
                        // the failure is traced.
                        if (casambiWrapper.GetUnitDetails(networkId, unitId, out networkDetailsResponseContent, out unitState, out networkRequestError, out NetworkDetailsResponseStatus))
                        {
                            try
                            {
                                string commonAppDataExportPath = PathDef.CommonAppDataExportPath;
                                if (networkDetailsResponseContent != null)
                                {
                                    File.WriteAllText(commonAppDataExportPath + "\\CasambiStructureNetwork" + networkId + "_Unit" + unitId + ".json", networkDetailsResponseContent);
                                }
                            }
                            catch { }

                            try
                            {
                                if (unitState.Controls != null)
                                {
                                    // Controls is an array of blocks, and each control in each
                                    // block becomes a Function channel whose Casambi ID, name and
                                    // type are the control's type string. GetId matches functions
                                    // by unit address and that type, so when one already exists,
                                    // every control of that type on the unit gets its ID.
                                    // Exceptions here are swallowed, and functions added before
                                    // one stay.
                                    foreach (Sydefen.ComponentUtils.Casambi.UnitState.Control[] knownControlBlock in unitState.Controls)
                                    {
                                        foreach (Sydefen.ComponentUtils.Casambi.UnitState.Control currControl in knownControlBlock)
                                        {
                                            CasambiChannel functionChannel = new CasambiChannel();
                                            functionChannel.ChannelType = ChannelType.Function;
                                            functionChannel.CasambiName = currControl.Type;
                                            functionChannel.CasambiType = currControl.Type;
                                            functionChannel.CasambiId = currControl.Type;
                                            functionChannel.CasambiUnitAddress = unitChannel.CasambiUnitAddress;
                                            functionChannel.CasambiNetworkId = networkId;
                                            functionChannel.ParentId = unitChannel.ID;
                                            functionChannel.ID = GetId(functionChannel);
                                            functionChannel.Name = preserverdNames.ContainsKey(functionChannel.ID) ? preserverdNames[functionChannel.ID] : currControl.Type;
                                            newList.AddCandidate(functionChannel);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("Casambi Editor - Error reading unit details for unit " + unitId + " of network " + networkId);
                        }
                    }

                    // Scenes hang directly under the network and are added after all units.
                    foreach (string sceneId in networkDetails.Scenes.Keys)
                    {
                        Sydefen.ComponentUtils.Casambi.NetworkDetails.Scene scene = networkDetails.Scenes[sceneId];
                        CasambiChannel sceneChannel = new CasambiChannel();
                        sceneChannel.ParentId = networkChannel.ID;
                        sceneChannel.ChannelType = ChannelType.Scene;
                        sceneChannel.CasambiName = scene.Name;
                        sceneChannel.CasambiNetworkId = networkId;
                        sceneChannel.CasambiId = sceneId;
                        sceneChannel.ID = GetId(sceneChannel);
                        sceneChannel.Name = preserverdNames.ContainsKey(sceneChannel.ID) ? preserverdNames[sceneChannel.ID] : scene.Name;
                        newList.AddCandidate(sceneChannel);
                    }
                }
            }
            else
            {
                SimpleTrace.Error("Casambi Editor - Error reading unit details for network " + networkId);
            }
        }

        /// <summary>
        /// Returns the ID of an existing channel matching the given one, otherwise the next free ID.
        /// </summary>
        /// <param name="newChannel"></param>
        /// <returns></returns>
        private int GetId(CasambiChannel newChannel)
        {
            // Searches only _CasambiChannelEntryList, not newList or the tree, so two new channels
            // that would match each other still get separate fresh IDs. Match keys: Site and
            // Network by CasambiId; Group and Scene by network ID and CasambiId; Unit by unit
            // address; Function by unit address and CasambiId. Example: an unknown unit with
            // _NextEntryID at 13 gets 13 and leaves the counter at 14.
            int retId = -1;

            foreach (CasambiChannel currChannel in _CasambiChannelEntryList.Values)
            {
                if (currChannel.ChannelType == newChannel.ChannelType)
                {
                    switch (newChannel.ChannelType)
                    {
                        case ChannelType.Site:
                            {
                                if (currChannel.CasambiId.Equals(newChannel.CasambiId))
                                {
                                    return currChannel.ID;
                                }
                            }
                            break;
                        case ChannelType.Network:
                            {
                                if (currChannel.CasambiId.Equals(newChannel.CasambiId))
                                {
                                    return currChannel.ID;
                                }
                            }
                            break;
                        case ChannelType.Scene:
                        case ChannelType.Group:
                            {
                                if (currChannel.CasambiNetworkId.Equals(newChannel.CasambiNetworkId) && currChannel.CasambiId.Equals(newChannel.CasambiId))
                                {
                                    return currChannel.ID;
                                }
                            }
                            break;
                        case ChannelType.Unit:
                            {
                                if (currChannel.CasambiUnitAddress.Equals(newChannel.CasambiUnitAddress))
                                {
                                    return currChannel.ID;
                                }
                            }
                            break;
                        case ChannelType.Function:
                            {
                                if (currChannel.CasambiUnitAddress.Equals(newChannel.CasambiUnitAddress) && currChannel.CasambiId.Equals(newChannel.CasambiId))
                                {
                                    return currChannel.ID;
                                }
                            }
                            break;
                    }
                }
            }

            if (retId == -1)
            {
                retId = _NextEntryID++;
            }
            return retId;
        }

        /// <summary>
        /// Empties the snapshot and the tree. Afterwards GetId finds no matches, so a server import
        /// uses server names and fresh IDs that continue from _NextEntryID, which is not reset.
        /// _Modified is not set.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _CasambiChannelEntryList = new CasambiChannelList();
            CasambiChannelListToTreeList(_CasambiChannelEntryList, treeList1);
        }
    }
}
