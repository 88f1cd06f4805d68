/*
 * Edits a list of ID-tag user entries as rows of a DevExpress tree list and converts them to and
 * from an IdTagChannelList. The EditValue setter copies the incoming entries, builds "Name (id)"
 * station choices from the Stations list, and then fills the grid through
 * DLMIdTagChannelListToTreeList. The getter reads the rows back through
 * TreeListToDLMIdTagChannelList. New and Delete change rows and set _Modified, which the Cancel
 * button checks, while CSV export and import pass through IdTagData, with import rebuilding the
 * grid. The ComponentType given to the constructor decides which columns show and which station
 * list type is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;

namespace Sydefen.Editors.Common
{
    public partial class IdTagEditorForm : DevExpress.XtraEditors.XtraForm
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
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private TreeListColumn tcSPID;

        /// <summary>
        /// Next free entry ID. The EditValue setter raises it to the highest numeric key and then
        /// adds one. New rows and CSV import take their IDs from it and increment it, so new rows
        /// get IDs above every loaded key.
        /// </summary>
        private int _NextEntryID = 0;

        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private TreeListColumn tcName;
        private TreeListColumn tcIdTag;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditIdTag;
        private TreeListColumn tcExpirationDate;
        private TreeListColumn tcRestrictToSpecificChargePoints;
        private TreeListColumn tcAllowedChargePoints;
        private TreeListColumn tcRestrictByCalendar;
        private TreeListColumn tcMailAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEditExpiration;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRestrictToSpecificChargePoints;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditAllowedChargePoints;

        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditMailAddress;
        private TreeListColumn tcSendMailAfterTransaction;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditSendMailAfterTransaction;
        private TreeListColumn tcSendMailMonthly;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditSendMailMonthly;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportCsv;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportCsv;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRestrictByCalendar;
        private TreeListColumn tcPriority;
        /// <summary>
        /// The designer limits the priority spin editor to at most 10. The value is read back with
        /// Convert.ToInt32.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPriority;
        private TreeListColumn tcMaxCurrent;
        /// <summary>
        /// The designer limits the max current spin editor to 6 to 256 A. A new row with no focused
        /// source row starts at 16.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMaxCurrent;
        private TreeListColumn tcMinCurrent;
        /// <summary>
        /// The designer limits the min current spin editor to 6 to 64 A. A new row with no focused
        /// source row starts at 6.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinCurrent;

        private string _ServerEndpoint = "";

        /// <summary>
        /// Passed to EditorUtils.GenerateChannelName whenever a name or ID tag is produced. The
        /// EditValue setter fills it from the incoming list, and every list the getter returns gets
        /// a copy of it.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Copy of the entries last passed to the EditValue setter, which builds the grid from it.
        /// The getter reads the grid instead, so edits never update this list.
        /// </summary>
        private IdTagChannelList _DLMIdTagChannelEntryList = new IdTagChannelList();
        /// <summary>
        /// Maps a station id to its display name and is used to build the "Name (id)" text of the
        /// allowed charge point column. It is never cleared, so ids from earlier EditValue calls
        /// remain and the first name seen for an id is kept.
        /// </summary>
        private Dictionary<string, string> StationIdToName = new Dictionary<string, string>();
        /// <summary>
        /// Set in the constructor. It picks the visible columns and the Stations list type that the
        /// EditValue setter reads.
        /// </summary>
        private ComponentType ComponentType;
        /// <summary>
        /// Holds each row's Guid. Duplicates are replaced when the grid is filled, and CSV export
        /// keys its rows by this value.
        /// </summary>
        private TreeListColumn tcGuid;
        private TreeListColumn tcPvOnly;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_PVOnly;

        /// <summary>
        /// Only IDTagUsersCdpi and OCPPUsers change column visibility; any other ComponentType
        /// keeps the designer settings. InitializeComponent must run first because it creates the
        /// columns.
        /// </summary>
        public IdTagEditorForm(ComponentType componentType)
        {
            InitializeComponent();
            ComponentType = componentType;
            if (componentType == ComponentType.IDTagUsersCdpi) {
                tcRestrictByCalendar.Visible = false;
            	tcRestrictToSpecificChargePoints.Visible = false;
            	tcAllowedChargePoints.Visible = false;
                tcPriority.Visible = true;
                tcMinCurrent.Visible = true;
                tcMaxCurrent.Visible = true;
            } else if (componentType == ComponentType.OCPPUsers) {
                tcRestrictByCalendar.Visible = true;
                tcRestrictToSpecificChargePoints.Visible = true;
                tcAllowedChargePoints.Visible = true;
                tcPriority.Visible = false;
                tcMinCurrent.Visible = false;
                tcMaxCurrent.Visible = false;
            }
            // Every ID tag cell edit passes through repositoryItemTextEdit1_Validating, which may
            // replace the typed text.
            repositoryItemTextEditIdTag.Validating += new CancelEventHandler(repositoryItemTextEdit1_Validating);
            treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// Set before showing the dialog to fill the grid, and read afterwards to get the edited
        /// entries.
        /// </summary>
        public IdTagChannelList EditValue
        {
            get
            {
                // Rebuilt from the grid rows on every read, so it reflects all edits. Rows that
                // fail to convert are left out.
                IdTagChannelList DLMIdTagChannelList = new IdTagChannelList();
                TreeListToDLMIdTagChannelList(treeList1.Nodes, DLMIdTagChannelList);
                // A new StringList is filled instead of handing out _UnallowedNames, so the caller
                // and the form never hold the same list object.
                DLMIdTagChannelList.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    DLMIdTagChannelList.UnallowedNames.AddRange(_UnallowedNames);
                }
                return DLMIdTagChannelList;
            }
            set
            {
                // A null value leaves the grid and all state untouched.
                if (value != null)
                {
                    _DLMIdTagChannelEntryList.Clear();
                    foreach (string Key in value.Keys)
                    {
                        _DLMIdTagChannelEntryList.Add(Key, value[Key]);
                        // Keys must be numeric strings, or Convert.ToInt32 throws and the setter
                        // stops partway. Example: keys "3" and "7" leave _NextEntryID at 7, and
                        // the increment after the loops makes the next new row ID 8.
                        int ID = Convert.ToInt32(Key);
                        if (ID > _NextEntryID)
                        {
                            _NextEntryID = ID;
                        }
                    }

                    // The exact runtime type is compared, so a subclass of the DLMv2 ChannelList
                    // is not read. Only Cdpi channels with a non-empty PseudoStationId that is not
                    // yet mapped become choices.
                    if (ComponentType == ComponentType.IDTagUsersCdpi && value.Stations != null && value.Stations.GetType() == typeof(Sydefen.Definitions.DLMv2.ChannelList))
                    {
                        Sydefen.Definitions.DLMv2.ChannelList StationChannelList = (Sydefen.Definitions.DLMv2.ChannelList)value.Stations;
                        foreach (Sydefen.Definitions.DLMv2.Channel stationChannel in StationChannelList.Values)
                        {
                            if (stationChannel.Type == Sydefen.Definitions.DLMv2.ChannelTypes.Cdpi && !StationIdToName.ContainsKey(stationChannel.PseudoStationId) && stationChannel.PseudoStationId != "")
                            {
                                // TreeListToDLMIdTagChannelList later parses this "Name (id)"
                                // form, taking the text between the last "(" and the last ")" as
                                // the id. A name may contain parentheses, but the id must not, and
                                // neither may contain a comma.
                                string s = stationChannel.Name + " (" + stationChannel.PseudoStationId + ")";
                                if (!repositoryItemCheckedComboBoxEditAllowedChargePoints.Items.Contains(s))
                                {
                                    repositoryItemCheckedComboBoxEditAllowedChargePoints.Items.Add(s);
                                }
                                StationIdToName.Add(stationChannel.PseudoStationId, stationChannel.Name);
                            }
                        }
                    }
                    else if (ComponentType == ComponentType.OCPPUsers && value.Stations != null && value.Stations.GetType() == typeof(OCPPChannelList))
                    {
                        OCPPChannelList ocppChannelList = (OCPPChannelList)value.Stations;
                        foreach (OCPPChannel chargingStationChannel in ocppChannelList.Values)
                        {
                            // Unlike the DLMv2 branch, there is no channel type filter here. Every
                            // OCPP channel with a non-empty StationId that is not yet mapped is
                            // offered.
                            if (!StationIdToName.ContainsKey(chargingStationChannel.StationId) && chargingStationChannel.StationId != "")
                            {
                                string s = chargingStationChannel.Name + " (" + chargingStationChannel.StationId + ")";
                                if (!repositoryItemCheckedComboBoxEditAllowedChargePoints.Items.Contains(s))
                                {
                                    repositoryItemCheckedComboBoxEditAllowedChargePoints.Items.Add(s);
                                }
                                StationIdToName.Add(chargingStationChannel.StationId, chargingStationChannel.Name);
                            }
                        }
                    }

                    // This runs even when value has no keys, so from the initial 0 an empty list
                    // makes the first new ID 1.
                    _NextEntryID++;
                    // Must follow the station loops, because DLMIdTagChannelListToTreeList looks
                    // ids up in StationIdToName. Any id not yet mapped is shown as "unknown (id)".
                    DLMIdTagChannelListToTreeList(_DLMIdTagChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The order of treeList1.Columns.AddRange fixes the column AbsoluteIndex order. The object
        /// arrays in btnNew_ItemClick and DLMIdTagChannelListToTreeList must follow that order
        /// value for value. Check and date editors raise RepositoryItem_EditValueChanged on change,
        /// while spin editors raise it on Leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IdTagEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcIdTag = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditIdTag = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcExpirationDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemDateEditExpiration = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.tcRestrictToSpecificChargePoints = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditRestrictToSpecificChargePoints = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAllowedChargePoints = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckedComboBoxEditAllowedChargePoints = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.tcRestrictByCalendar = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditRestrictByCalendar = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcMailAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditMailAddress = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSendMailAfterTransaction = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditSendMailAfterTransaction = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSendMailMonthly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditSendMailMonthly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditPriority = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditMinCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMaxCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditMaxCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcGuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcPvOnly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_PVOnly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIdTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditExpiration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditExpiration.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRestrictToSpecificChargePoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditAllowedChargePoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRestrictByCalendar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMailAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSendMailAfterTransaction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSendMailMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_PVOnly)).BeginInit();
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
            this.barButtonItem_ExportCsv,
            this.barButtonItem_ImportCsv});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportCsv)});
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
            // barButtonItem_ExportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ExportCsv, "barButtonItem_ExportCsv");
            this.barButtonItem_ExportCsv.Id = 5;
            this.barButtonItem_ExportCsv.Name = "barButtonItem_ExportCsv";
            this.barButtonItem_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportCsv_ItemClick);
            // 
            // barButtonItem_ImportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
            this.barButtonItem_ImportCsv.Id = 6;
            this.barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
            this.barButtonItem_ImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportCsv_ItemClick);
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
            this.tcIdTag,
            this.tcName,
            this.tcExpirationDate,
            this.tcRestrictToSpecificChargePoints,
            this.tcAllowedChargePoints,
            this.tcRestrictByCalendar,
            this.tcMailAddress,
            this.tcSendMailAfterTransaction,
            this.tcSendMailMonthly,
            this.tcPriority,
            this.tcMinCurrent,
            this.tcMaxCurrent,
            this.tcPvOnly,
            this.tcGuid,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditIdTag,
            this.repositoryItemDateEditExpiration,
            this.repositoryItemCheckEditRestrictToSpecificChargePoints,
            this.repositoryItemCheckedComboBoxEditAllowedChargePoints,
            this.repositoryItemTextEditMailAddress,
            this.repositoryItemCheckEditSendMailAfterTransaction,
            this.repositoryItemCheckEditSendMailMonthly,
            this.repositoryItemCheckEditRestrictByCalendar,
            this.repositoryItemSpinEditMaxCurrent,
            this.repositoryItemSpinEditPriority,
            this.repositoryItemSpinEditMinCurrent,
            this.repositoryItemCheckEdit_PVOnly});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcIdTag
            // 
            this.tcIdTag.ColumnEdit = this.repositoryItemTextEditIdTag;
            this.tcIdTag.FieldName = "ID tag";
            resources.ApplyResources(this.tcIdTag, "tcIdTag");
            this.tcIdTag.Name = "tcIdTag";
            // 
            // repositoryItemTextEditIdTag
            // 
            resources.ApplyResources(this.repositoryItemTextEditIdTag, "repositoryItemTextEditIdTag");
            this.repositoryItemTextEditIdTag.Name = "repositoryItemTextEditIdTag";
            // 
            // tcName
            // 
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            resources.ApplyResources(this.tcName, "tcName");
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            // 
            // tcExpirationDate
            // 
            this.tcExpirationDate.ColumnEdit = this.repositoryItemDateEditExpiration;
            this.tcExpirationDate.FieldName = "Expiration date";
            this.tcExpirationDate.Name = "tcExpirationDate";
            this.tcExpirationDate.Tag = "multiselect";
            resources.ApplyResources(this.tcExpirationDate, "tcExpirationDate");
            // 
            // repositoryItemDateEditExpiration
            // 
            this.repositoryItemDateEditExpiration.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEditExpiration.Buttons"))))});
            this.repositoryItemDateEditExpiration.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEditExpiration.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEditExpiration.Name = "repositoryItemDateEditExpiration";
            this.repositoryItemDateEditExpiration.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            resources.ApplyResources(this.repositoryItemDateEditExpiration, "repositoryItemDateEditExpiration");
            // 
            // tcRestrictToSpecificChargePoints
            // 
            this.tcRestrictToSpecificChargePoints.ColumnEdit = this.repositoryItemCheckEditRestrictToSpecificChargePoints;
            this.tcRestrictToSpecificChargePoints.FieldName = "Restrict to chargepoints";
            this.tcRestrictToSpecificChargePoints.Name = "tcRestrictToSpecificChargePoints";
            this.tcRestrictToSpecificChargePoints.Tag = "multiselect";
            resources.ApplyResources(this.tcRestrictToSpecificChargePoints, "tcRestrictToSpecificChargePoints");
            // 
            // repositoryItemCheckEditRestrictToSpecificChargePoints
            // 
            resources.ApplyResources(this.repositoryItemCheckEditRestrictToSpecificChargePoints, "repositoryItemCheckEditRestrictToSpecificChargePoints");
            this.repositoryItemCheckEditRestrictToSpecificChargePoints.Name = "repositoryItemCheckEditRestrictToSpecificChargePoints";
            this.repositoryItemCheckEditRestrictToSpecificChargePoints.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAllowedChargePoints
            // 
            this.tcAllowedChargePoints.ColumnEdit = this.repositoryItemCheckedComboBoxEditAllowedChargePoints;
            this.tcAllowedChargePoints.FieldName = "Allowed charge points";
            this.tcAllowedChargePoints.Name = "tcAllowedChargePoints";
            this.tcAllowedChargePoints.Tag = "multiselect";
            resources.ApplyResources(this.tcAllowedChargePoints, "tcAllowedChargePoints");
            // 
            // repositoryItemCheckedComboBoxEditAllowedChargePoints
            // 
            this.repositoryItemCheckedComboBoxEditAllowedChargePoints.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEditAllowedChargePoints.Buttons"))))});
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEditAllowedChargePoints, "repositoryItemCheckedComboBoxEditAllowedChargePoints");
            this.repositoryItemCheckedComboBoxEditAllowedChargePoints.Name = "repositoryItemCheckedComboBoxEditAllowedChargePoints";
            this.repositoryItemCheckedComboBoxEditAllowedChargePoints.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcRestrictByCalendar
            // 
            this.tcRestrictByCalendar.ColumnEdit = this.repositoryItemCheckEditRestrictByCalendar;
            this.tcRestrictByCalendar.FieldName = "Restrict by calendar";
            this.tcRestrictByCalendar.Name = "tcRestrictByCalendar";
            this.tcRestrictByCalendar.Tag = "multiselect";
            resources.ApplyResources(this.tcRestrictByCalendar, "tcRestrictByCalendar");
            // 
            // repositoryItemCheckEditRestrictByCalendar
            // 
            resources.ApplyResources(this.repositoryItemCheckEditRestrictByCalendar, "repositoryItemCheckEditRestrictByCalendar");
            this.repositoryItemCheckEditRestrictByCalendar.Name = "repositoryItemCheckEditRestrictByCalendar";
            this.repositoryItemCheckEditRestrictByCalendar.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMailAddress
            // 
            this.tcMailAddress.ColumnEdit = this.repositoryItemTextEditMailAddress;
            this.tcMailAddress.FieldName = "Mail Address";
            this.tcMailAddress.Name = "tcMailAddress";
            resources.ApplyResources(this.tcMailAddress, "tcMailAddress");
            // 
            // repositoryItemTextEditMailAddress
            // 
            resources.ApplyResources(this.repositoryItemTextEditMailAddress, "repositoryItemTextEditMailAddress");
            this.repositoryItemTextEditMailAddress.Name = "repositoryItemTextEditMailAddress";
            // 
            // tcSendMailAfterTransaction
            // 
            this.tcSendMailAfterTransaction.ColumnEdit = this.repositoryItemCheckEditSendMailAfterTransaction;
            this.tcSendMailAfterTransaction.FieldName = "Send mail after transaction";
            this.tcSendMailAfterTransaction.Name = "tcSendMailAfterTransaction";
            this.tcSendMailAfterTransaction.Tag = "multiselect";
            resources.ApplyResources(this.tcSendMailAfterTransaction, "tcSendMailAfterTransaction");
            // 
            // repositoryItemCheckEditSendMailAfterTransaction
            // 
            resources.ApplyResources(this.repositoryItemCheckEditSendMailAfterTransaction, "repositoryItemCheckEditSendMailAfterTransaction");
            this.repositoryItemCheckEditSendMailAfterTransaction.Name = "repositoryItemCheckEditSendMailAfterTransaction";
            this.repositoryItemCheckEditSendMailAfterTransaction.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSendMailMonthly
            // 
            this.tcSendMailMonthly.ColumnEdit = this.repositoryItemCheckEditSendMailMonthly;
            this.tcSendMailMonthly.FieldName = "Send monthly summary";
            this.tcSendMailMonthly.Name = "tcSendMailMonthly";
            this.tcSendMailMonthly.Tag = "multiselect";
            resources.ApplyResources(this.tcSendMailMonthly, "tcSendMailMonthly");
            // 
            // repositoryItemCheckEditSendMailMonthly
            // 
            resources.ApplyResources(this.repositoryItemCheckEditSendMailMonthly, "repositoryItemCheckEditSendMailMonthly");
            this.repositoryItemCheckEditSendMailMonthly.Name = "repositoryItemCheckEditSendMailMonthly";
            this.repositoryItemCheckEditSendMailMonthly.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPriority
            // 
            this.tcPriority.ColumnEdit = this.repositoryItemSpinEditPriority;
            this.tcPriority.FieldName = "Priority";
            this.tcPriority.Name = "tcPriority";
            this.tcPriority.Tag = "multiselect";
            resources.ApplyResources(this.tcPriority, "tcPriority");
            // 
            // repositoryItemSpinEditPriority
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPriority, "repositoryItemSpinEditPriority");
            this.repositoryItemSpinEditPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditPriority.Buttons"))))});
            this.repositoryItemSpinEditPriority.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemSpinEditPriority.Name = "repositoryItemSpinEditPriority";
            this.repositoryItemSpinEditPriority.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinCurrent
            // 
            this.tcMinCurrent.ColumnEdit = this.repositoryItemSpinEditMinCurrent;
            this.tcMinCurrent.FieldName = "Min current [A]";
            this.tcMinCurrent.Name = "tcMinCurrent";
            this.tcMinCurrent.Tag = "multiselect";
            resources.ApplyResources(this.tcMinCurrent, "tcMinCurrent");
            // 
            // repositoryItemSpinEditMinCurrent
            // 
            resources.ApplyResources(this.repositoryItemSpinEditMinCurrent, "repositoryItemSpinEditMinCurrent");
            this.repositoryItemSpinEditMinCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMinCurrent.Buttons"))))});
            this.repositoryItemSpinEditMinCurrent.MaxValue = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.repositoryItemSpinEditMinCurrent.MinValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.repositoryItemSpinEditMinCurrent.Name = "repositoryItemSpinEditMinCurrent";
            this.repositoryItemSpinEditMinCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMaxCurrent
            // 
            this.tcMaxCurrent.ColumnEdit = this.repositoryItemSpinEditMaxCurrent;
            this.tcMaxCurrent.FieldName = "Max current [A]";
            this.tcMaxCurrent.Name = "tcMaxCurrent";
            this.tcMaxCurrent.Tag = "multiselect";
            resources.ApplyResources(this.tcMaxCurrent, "tcMaxCurrent");
            // 
            // repositoryItemSpinEditMaxCurrent
            // 
            resources.ApplyResources(this.repositoryItemSpinEditMaxCurrent, "repositoryItemSpinEditMaxCurrent");
            this.repositoryItemSpinEditMaxCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMaxCurrent.Buttons"))))});
            this.repositoryItemSpinEditMaxCurrent.MaxValue = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.repositoryItemSpinEditMaxCurrent.MinValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.repositoryItemSpinEditMaxCurrent.Name = "repositoryItemSpinEditMaxCurrent";
            this.repositoryItemSpinEditMaxCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcGuid
            // 
            this.tcGuid.FieldName = "treeListColumn1";
            this.tcGuid.Name = "tcGuid";
            resources.ApplyResources(this.tcGuid, "tcGuid");
            // 
            // tcInUse
            // 
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            this.tcSPID.FieldName = "SPID";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            resources.ApplyResources(this.tcSPID, "tcSPID");
            // 
            // tlcID
            // 
            this.tlcID.FieldName = "ID";
            this.tlcID.Name = "tlcID";
            this.tlcID.OptionsColumn.AllowMove = false;
            this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcPvOnly
            // 
            this.tcPvOnly.ColumnEdit = this.repositoryItemCheckEdit_PVOnly;
            this.tcPvOnly.FieldName = "PV Only (*)";
            this.tcPvOnly.Name = "tcPvOnly";
            this.tcPvOnly.Tag = "multiselect";
            resources.ApplyResources(this.tcPvOnly, "tcPvOnly");
            // 
            // repositoryItemCheckEdit_PVOnly
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_PVOnly, "repositoryItemCheckEdit_PVOnly");
            this.repositoryItemCheckEdit_PVOnly.Name = "repositoryItemCheckEdit_PVOnly";
            this.repositoryItemCheckEdit_PVOnly.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // IdTagEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("IdTagEditorForm.IconOptions.Icon")));
            this.Name = "IdTagEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditIdTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditExpiration.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEditExpiration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRestrictToSpecificChargePoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditAllowedChargePoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRestrictByCalendar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMailAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSendMailAfterTransaction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSendMailMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_PVOnly)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Set when rows are added or removed. btnCancel_Click asks about pending changes only when
        /// it is true.
        /// </summary>
        private bool _Modified = false;
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Name and ID tag both come from EditorUtils.GenerateChannelName over the existing
                // values of their own column, with _UnallowedNames passed along. The name uses the
                // resource base text and the ID tag uses an empty base.
                string channelName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.IDTAGUSER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                string idtag = EditorUtils.GenerateChannelName(treeList1, tcIdTag.AbsoluteIndex, "", "", _UnallowedNames, "000");
                string mail = "";
                // Defaults apply when no row is focused: no expiry (DateTime.MaxValue), no
                // restrictions, priority 0 and 6 to 16 A. Mail is always empty and is never
                // copied.
                DateTime expiration = DateTime.MaxValue;
                bool restrictToChargePoints = false;
                string allowedChargePoints = "";
                bool restrictByCalendar = false;
                bool sendAfterTransaction = false;
                bool sendMonthly = false;
                int priority = 0;
                double minCurrent = 6;
                double maxCurrent = 16;
                bool pvOnly = false;

                // The remaining settings are copied from the focused row. A conversion failure is
                // swallowed, so fields read before it keep the copied values and later fields keep
                // the defaults.
                try
                {
                    TreeListNode br = treeList1.FocusedNode;
                    if (br != null)
                    {
                        expiration = Convert.ToDateTime(br.GetValue(tcExpirationDate.AbsoluteIndex));
                        restrictToChargePoints = Convert.ToBoolean(br.GetValue(tcRestrictToSpecificChargePoints.AbsoluteIndex));
                        allowedChargePoints = Convert.ToString(br.GetValue(tcAllowedChargePoints.AbsoluteIndex));
                        restrictByCalendar = Convert.ToBoolean(br.GetValue(tcRestrictByCalendar.AbsoluteIndex));
                        sendAfterTransaction = Convert.ToBoolean(br.GetValue(tcSendMailAfterTransaction.AbsoluteIndex));
                        sendMonthly = Convert.ToBoolean(br.GetValue(tcSendMailMonthly.AbsoluteIndex));
                        priority = Convert.ToInt32(br.GetValue(tcPriority.AbsoluteIndex));
                        minCurrent = Convert.ToDouble(br.GetValue(tcMinCurrent.AbsoluteIndex));
                        maxCurrent = Convert.ToDouble(br.GetValue(tcMaxCurrent.AbsoluteIndex));
                        pvOnly = Convert.ToBoolean(br.GetValue(tcPvOnly.AbsoluteIndex));
                    }
                }
                catch { }
                // Values follow the column order, ending with a fresh Guid, InUse false, the
                // default SPID and the current _NextEntryID. The null parent appends the row at
                // root level.
                TreeListNode newNode = treeList1.AppendNode(new object[] { idtag, channelName, expiration, restrictToChargePoints, allowedChargePoints, restrictByCalendar, mail, sendAfterTransaction, sendMonthly, priority, minCurrent, maxCurrent, pvOnly, Guid.NewGuid(), false, default(SharedPropertyID), _NextEntryID }, null);
                _NextEntryID++;
                treeList1.FocusedNode = newNode;
                _Modified = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Removes only the focused row, even though the tree allows multi-select. Nothing happens
        /// when no row has focus.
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
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts each node of the given collection into an IdTagChannel keyed by its ID as text;
        /// child nodes are not visited. Any exception for a node is logged and the whole row is
        /// skipped.
        /// </summary>
        public void TreeListToDLMIdTagChannelList(TreeListNodes nodes, IdTagChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                IdTagChannel dlmIdTagChannel = new IdTagChannel();
                try
                {
                    // A null name keeps the IdTagChannel's default name.
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        dlmIdTagChannel.Name = name;
                    }
                    // These direct casts need the cells to hold exactly a SharedPropertyID, an int
                    // and a Guid. Both grid fillers in this form store those types.
                    dlmIdTagChannel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    dlmIdTagChannel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    dlmIdTagChannel.IdTag = Convert.ToString(node.GetValue(tcIdTag.AbsoluteIndex));
                    dlmIdTagChannel.ExpirationDate = Convert.ToDateTime(node.GetValue(tcExpirationDate.AbsoluteIndex));
                    dlmIdTagChannel.RestrictAccessToSpecificChargingPoints = Convert.ToBoolean(node.GetValue(tcRestrictToSpecificChargePoints.AbsoluteIndex));
                    dlmIdTagChannel.AllowedChargingPoints = new List<string>();
                    string allowedchargepoints = Convert.ToString(node.GetValue(tcAllowedChargePoints.AbsoluteIndex));
                    // The cell holds comma-separated "Name (id)" parts, and only the text inside
                    // the last parentheses of each part is kept. Example: "Garage (CP1),Yard
                    // (CP2)" gives ["CP1", "CP2"].
                    string[] splitString = allowedchargepoints.Split(',');
                    foreach (string text in splitString.ToList())
                    {
                        int Start = text.LastIndexOf("(") + 1;
                        int End = text.LastIndexOf(")");
                        // A part with no ")" has End -1 and is skipped, and "()" is skipped
                        // because Start equals End. An empty cell splits into one empty part,
                        // which gives an empty list.
                        if (Start != -1 && End != -1 && Start < End)
                        {
                            dlmIdTagChannel.AllowedChargingPoints.Add(text.Substring(Start, End - Start));
                        }
                    }

                    dlmIdTagChannel.RestrictAccessByCalendar = Convert.ToBoolean(node.GetValue(tcRestrictByCalendar.AbsoluteIndex));
                    dlmIdTagChannel.MailAddresses = Convert.ToString(node.GetValue(tcMailAddress.AbsoluteIndex));
                    dlmIdTagChannel.SendAfterTransaction = Convert.ToBoolean(node.GetValue(tcSendMailAfterTransaction.AbsoluteIndex));
                    dlmIdTagChannel.SendMonthly = Convert.ToBoolean(node.GetValue(tcSendMailMonthly.AbsoluteIndex));
                    dlmIdTagChannel.Priority = Convert.ToInt32(node.GetValue(tcPriority.AbsoluteIndex));
                    dlmIdTagChannel.MinCurrent = Convert.ToDouble(node.GetValue(tcMinCurrent.AbsoluteIndex));
                    dlmIdTagChannel.MaxCurrent = Convert.ToDouble(node.GetValue(tcMaxCurrent.AbsoluteIndex));
                    dlmIdTagChannel.PvOnly = Convert.ToBoolean(node.GetValue(tcPvOnly.AbsoluteIndex));
                    dlmIdTagChannel.Guid = (System.Guid)node.GetValue(tcGuid.AbsoluteIndex);
                    ssel.Add(dlmIdTagChannel.ID.ToString(), dlmIdTagChannel);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Fully reloads treeList1 from ssel. It needs StationIdToName to be filled beforehand to
        /// show station names.
        /// </summary>
        public void DLMIdTagChannelListToTreeList(IdTagChannelList ssel, TreeList tl)
        {
            // Existing rows are cleared first, so each call replaces the grid rather than merging
            // into it.
            treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList a = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                IdTagChannel sc = ssel[key];
                a.Add(sc);
            }
            // Entries are sorted with CompareStringsWithDigits before insertion, so row order
            // comes from that comparer and not from key order.
            IComparer myComparer = new CompareStringsWithDigits();
            a.Sort(myComparer);

            bool needsUpdate = false;
            List<string> savedGuids = new List<string>();
            for (int i = 0; i < a.Count; i++)
            {
                var channel = (IdTagChannel)a[i];
                List<string> laStationName = new List<string>();
                // Empty ids are dropped. An id missing from StationIdToName becomes "unknown
                // (id)", which still parses back to the same id.
                foreach (string station in channel.AllowedChargingPoints)
                {
                    if (!string.IsNullOrEmpty(station))
                    {
                        if (StationIdToName.ContainsKey(station))
                        {
                            laStationName.Add(StationIdToName[station] + " (" + station + ")");
                        }
                        else
                        {
                            laStationName.Add("unknown (" + station + ")");
                        }
                    }
                }
                Console.WriteLine(channel.Guid);
                // The second and later entries that share a Guid get a fresh Guid. This changes
                // the channel object inside ssel itself, and a single warning follows the loop.
                if (savedGuids.Contains(channel.Guid.ToString()))
                {
                    channel.Guid = Guid.NewGuid();
                    needsUpdate = true;
                }
                savedGuids.Add(channel.Guid.ToString());
                // InUse comes from channel.GetInUse(), and treeList1_ShowingEditor keeps that
                // column read-only. The parent id -1 appends the row at root level.
                treeList1.AppendNode(new object[] { channel.IdTag, channel.Name, channel.ExpirationDate, channel.RestrictAccessToSpecificChargingPoints, string.Join(",", laStationName), channel.RestrictAccessByCalendar, channel.MailAddresses, channel.SendAfterTransaction, channel.SendMonthly, channel.Priority, channel.MinCurrent, channel.MaxCurrent, channel.PvOnly, channel.Guid, channel.GetInUse(), channel.SPID, channel.ID }, -1);
            }

            if (needsUpdate)
            {
                MsgBoxes.Warning("Entries with GUID doublettes found, new Guids were created. Calendar data may got lost.");
            }

            // Layout resumes and the tree redraws only after every row has been added.
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            //check for pending changes
            try
            {
                // Without changes, the dialog closes as Cancel directly. With changes, a Yes from
                // DataChanged.CheckYesNo closes it as Cancel, and any other answer closes it as OK
                // instead.
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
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
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the ID tag cell editor. The typed text goes to EditorUtils.GenerateChannelName
        /// as the wanted value, and the returned string replaces it, so the stored tag can differ
        /// from what was typed. On an exception it is logged and the typed value stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string value = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcIdTag.AbsoluteIndex, value, "", _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Cancels the cell editor only for the InUse column; every other column stays editable.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode tln = treeList1.FocusedNode;
            int col = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
            if (col == tcInUse.AbsoluteIndex)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The designer hides this button with Visibility Never, and the handler does nothing.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Writes the current rows to a CSV file chosen by the user.
        /// </summary>
        private void barButtonItem_ExportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog SaveFileDialog = new SaveFileDialog();
            SaveFileDialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    IdTagChannelList DLMIdTagChannelList = new IdTagChannelList();
                    // Rows are read the same way as for EditValue, so rows that fail to convert
                    // are not exported.
                    TreeListToDLMIdTagChannelList(treeList1.Nodes, DLMIdTagChannelList);
                    Dictionary<string, IdTagData> lDict = new Dictionary<string, IdTagData>();
                    foreach (IdTagChannel channel in DLMIdTagChannelList.Values)
                    {
                        try
                        {
                            IdTagData l = new IdTagData
                            {
                                Name = channel.Name,
                                AllowedChargingPoints = channel.AllowedChargingPoints,
                                ExpirationDate = channel.ExpirationDate,
                                guid = channel.Guid,
                                IdTag = channel.IdTag,
                                MailAddresses = channel.MailAddresses,
                                MinCurrent = channel.MinCurrent,
                                MaxCurrent = channel.MaxCurrent,
                                Priority = channel.Priority,
                                RestrictAccessByCalendar = channel.RestrictAccessByCalendar,
                                RestrictAccessToSpecificChargingPoints = channel.RestrictAccessToSpecificChargingPoints,
                                SendAfterTransaction = channel.SendAfterTransaction,
                                SendMonthly = channel.SendMonthly,
                                PvOnly = channel.PvOnly
                            };
                            Console.WriteLine(channel.Guid);
                            // Entries are keyed by Guid text. A second entry with a Guid already
                            // present throws on Add and is dropped silently by the empty catch.
                            lDict.Add(channel.Guid.ToString(), l);
                        }
                        catch (Exception e1)
                        {
                        }
                    }
                    // IdTagData.GetCsvLines builds the file content. Any error while building or
                    // writing shows a message box and leaves the grid unchanged.
                    List<string> text = IdTagData.GetCsvLines(lDict, true, false);
                    System.IO.File.WriteAllLines(SaveFileDialog.FileName, text);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error("Error during export: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Replaces the grid with entries read from a CSV file, keeping the existing ID of a row
        /// whose Guid matches.
        /// </summary>
        private void barButtonItem_ImportCsv_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OpenFileDialog OpenFileDialog = new OpenFileDialog();
            OpenFileDialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                IdTagChannelList DLMIdTagChannelList = new IdTagChannelList();
                TreeListToDLMIdTagChannelList(treeList1.Nodes, DLMIdTagChannelList);
                Dictionary<string, Guid> nameToGuid = new Dictionary<string, Guid>();
                Dictionary<Guid, int> guidToId = new Dictionary<Guid, int>();
                // Lookup tables built from the current rows. For a repeated name or Guid, the
                // first row wins.
                foreach (IdTagChannel channel in DLMIdTagChannelList.Values)
                {
                    if (!nameToGuid.ContainsKey(channel.Name))
                    {
                        nameToGuid.Add(channel.Name, channel.Guid);
                    }
                    if (!guidToId.ContainsKey(channel.Guid))
                    {
                        guidToId.Add(channel.Guid, channel.ID);
                    }

                }
                string[] text;
                // An unreadable file shows an error and returns before the grid is touched.
                try
                {
                    text = System.IO.File.ReadAllLines(OpenFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error("Error during import: " + ex.Message);
                    return;
                }

                Dictionary<string, IdTagData> parsed;
                List<string> lines;
                // ImportCsvLines receives the current name-to-Guid map. On failure the grid is
                // kept and the returned error lines are shown.
                if (IdTagData.ImportCsvLines(text, out parsed, out lines, true, nameToGuid))
                {
                    IdTagChannelList channelList = new IdTagChannelList();
                    List<string> laGuids = new List<string>();
                    bool needsUpdate = false;
                    foreach (IdTagData idTag in parsed.Values)
                    {
                        try
                        {
                            // Guids repeated within the file are replaced with fresh ones, and a
                            // single warning is shown after the loop.
                            if (laGuids.Contains(idTag.guid.ToString()))
                            {
                                idTag.guid = Guid.NewGuid();
                                needsUpdate = true;
                            }
                            laGuids.Add(idTag.guid.ToString());
                            // An entry whose Guid matches a current row keeps that row's ID;
                            // otherwise it takes _NextEntryID and post-increments it. Example:
                            // with _NextEntryID at 8 and two unknown Guids, they get 8 and 9 and
                            // the counter ends at 10. A missing expiration becomes
                            // DateTime.MaxValue.
                            IdTagChannel item = new IdTagChannel
                            {
                                Name = idTag.Name,
                                AllowedChargingPoints = idTag.AllowedChargingPoints,
                                ExpirationDate = (idTag.ExpirationDate.HasValue) ? idTag.ExpirationDate.Value : DateTime.MaxValue,
                                Guid = idTag.guid,
                                ID = (!guidToId.ContainsKey(idTag.guid) ? _NextEntryID++ : guidToId[idTag.guid]),
                                IdTag = idTag.IdTag,
                                MailAddresses = idTag.MailAddresses,
                                MinCurrent = idTag.MinCurrent,
                                MaxCurrent = idTag.MaxCurrent,
                                Priority = idTag.Priority,
                                RestrictAccessByCalendar = idTag.RestrictAccessByCalendar,
                                RestrictAccessToSpecificChargingPoints = idTag.RestrictAccessToSpecificChargingPoints,
                                SendAfterTransaction = idTag.SendAfterTransaction,
                                SendMonthly = idTag.SendMonthly,
                                PvOnly = idTag.PvOnly
                            };
                            // Any entry that throws while being built is skipped by the empty
                            // catch below.
                            channelList.AddCandidate(item);
                        }
                        catch (Exception e1)
                        {
                        }
                    }
                    if (needsUpdate)
                    {
                        MsgBoxes.Warning("Entries with GUID doublettes found, new Guids were created. Calendar data may got lost.");
                    }
                    // The grid is fully replaced by the imported entries, so current rows absent
                    // from the file disappear.
                    DLMIdTagChannelListToTreeList(channelList, treeList1);

                }
                else
                {
                    MsgBoxes.Error("Error during import. Error lines:\r\n" + string.Join("\r\n", lines));
                }
            }
        }
    }
}
