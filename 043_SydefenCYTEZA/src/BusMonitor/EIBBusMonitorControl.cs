/*
 * Shows bus monitor telegrams in a tree list and lets the user filter them by priority,
 * acknowledgement, and source and destination address patterns. Incoming messages are put on
 * PacketQueue, and AddPackets drains it into PacketList. Both PacketList and the tree are capped
 * at MAX_TELEGRAMS entries, with the oldest dropped first. Every toolbar change writes to the
 * shared EIBBusMonitorSettings, then calls SaveSettings and RefreshAll. RefreshAll reapplies the
 * settings through LoadSettings, clears the tree and rebuilds it from PacketList, passing each
 * message through PacketVisible.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Collections;
using Sydefen.Definitions;

using System.Windows.Forms;

using System.Diagnostics;
using System.Text.RegularExpressions;
using Sydefen.Resources;

namespace Sydefen.CYTEZA.BusMonitor
{

    public partial class EIBBusMonitorControl : UserControl
    {
        private DevExpress.XtraBars.BarButtonItem bbHelp;

        #region static constants
        /// <summary>
        /// These defaults are the fallback texts; the static constructor passes each one by ref to
        /// the resource lookup so the localized text can replace it.
        /// </summary>
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_841_0_low = "Low";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack = "Ack";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_849_0_system = "System";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_839_0_high = "High";
        /// <summary>
        /// The four regex pieces below are not looked up in resources. FilterToRegEx uses them to
        /// anchor a filter and turn each "*" wildcard into ".*".
        /// </summary>
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_888_0 = @"^";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_888_1_ = "*";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_888_2_ = @".*";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_888_3_ = @"$";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_835_0_alarm = "Alarm";
        static string ELT_EIBBusMonitor_EIBBusMonitorControl_709_0_ = ",";
        private static string TELEGRAM_SOURCE = "Quelle: ";
        private static string TELEGRAM_DESTINATION = "Ziel: ";
        private static string TELEGRAM_ACTION = "Aktion: ";
        private static string TELEGRAM_DATA = "Daten: ";
        /// <summary>
        /// Runs once, before the first instance or static member is used, so PriorityToString and
        /// StringToPriority always compare against the resolved texts.
        /// </summary>
        static EIBBusMonitorControl()
        {
            InitStaticStrings();

        }
        static private void InitStaticStrings()
        {
            System.Resources.ResourceManager RES_MAN = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", ResUtil.GetAssembly());

            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_841_0_low", ref ELT_EIBBusMonitor_EIBBusMonitorControl_841_0_low);
            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack", ref ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack);
            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_849_0_system", ref ELT_EIBBusMonitor_EIBBusMonitorControl_849_0_system);
            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_839_0_high", ref ELT_EIBBusMonitor_EIBBusMonitorControl_839_0_high);
            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_835_0_alarm", ref ELT_EIBBusMonitor_EIBBusMonitorControl_835_0_alarm);
            ResXHelper.GetString(RES_MAN, "ELT_EIBBusMonitor_EIBBusMonitorControl_709_0_", ref ELT_EIBBusMonitor_EIBBusMonitorControl_709_0_);
            ResXHelper.GetString(RES_MAN, "TELEGRAM_SOURCE", ref TELEGRAM_SOURCE);
            ResXHelper.GetString(RES_MAN, "TELEGRAM_DESTINATION", ref TELEGRAM_DESTINATION);
            ResXHelper.GetString(RES_MAN, "TELEGRAM_ACTION", ref TELEGRAM_ACTION);
            ResXHelper.GetString(RES_MAN, "TELEGRAM_DATA", ref TELEGRAM_DATA);

        }
        #endregion

        #region private fields
        /// <summary>
        /// Owning component; UpdateControllable reads its Controllable flag.
        /// </summary>
        private EIBBusMonitorComponent _EIBBusMonitor;


        /// <summary>
        /// Holds the filters, column layout and toolbar layout. Replace it only through the
        /// Settings property so the save hook is attached and the view is rebuilt.
        /// </summary>
        private EIBBusMonitorSettings _Settings = new EIBBusMonitorSettings();

        /// <summary>
        /// Every received message up to MAX_TELEGRAMS, filtered or not. The tree is always rebuilt
        /// from this list, so changing a filter can bring back rows that were hidden before.
        /// </summary>
        private System.Collections.ArrayList _PacketList = new System.Collections.ArrayList();
        #endregion

        #region public fields
        /// <summary>
        /// Inbox for incoming messages. AddPackets dequeues under SyncRoot, so that lock only
        /// coordinates with writers that take the same lock.
        /// </summary>
        public System.Collections.Queue PacketQueue = new System.Collections.Queue();
        #endregion

        #region constructor
        public EIBBusMonitorControl(EIBBusMonitorComponent AEIBBusMonitor)
        {
            _EIBBusMonitor = AEIBBusMonitor;
            InitializeComponent();

            // The priority filter works only when bePriority's editor is a popup container; with
            // any other editor the item is hidden and no priority hooks are attached.
            DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit RepPriority =
                bePriority.Edit as DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit;
            if (RepPriority != null)
            {
                RepPriority.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.PriorityQueryDisplayText);
                RepPriority.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.PriorityQueryResultValue);
                RepPriority.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.PriorityQueryPopup);
                RepPriority.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.PriorityCloseUp);
            }
            else
            {
                bePriority.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem bbDelete;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSourceAddr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDestAddr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcAction;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcData;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTime;
        private DevExpress.XtraBars.BarCheckItem bbShowIACK;
        private DevExpress.XtraBars.BarEditItem bePriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarCheckItem bcColumnAutoWidth;
        private DevExpress.XtraBars.BarCheckItem bcGroupAddr3Steps;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPriority;
        private PictureBox picMsg;
        private PictureBox picIACK;
        private ImageList imageList1;
        private DevExpress.XtraBars.BarEditItem beSourceFilter;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarEditItem beDestinationFilter;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarCheckItem bcScroll;

        /// <summary>
        /// Builds the six-column tree list, the single top toolbar and its items, and the priority
        /// popup with its four-item checked list, and wires the event handlers used below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EIBBusMonitorControl));
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tlcSourceAddr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDestAddr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcAction = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcData = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bcScroll = new DevExpress.XtraBars.BarCheckItem();
            this.bbDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bcColumnAutoWidth = new DevExpress.XtraBars.BarCheckItem();
            this.bbShowIACK = new DevExpress.XtraBars.BarCheckItem();
            this.bcGroupAddr3Steps = new DevExpress.XtraBars.BarCheckItem();
            this.bePriority = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.checkedListBoxControl1 = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.beSourceFilter = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.beDestinationFilter = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.bbHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.picMsg = new System.Windows.Forms.PictureBox();
            this.picIACK = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.popupContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMsg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIACK)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcSourceAddr,
            this.tlcDestAddr,
            this.tlcAction,
            this.tlcData,
            this.tlcTime,
            this.tlcPriority});
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.MenuManager = this.barManager1;
            this.treeList1.Name = "treeList1";
            this.treeList1.StateImageList = this.imageList1;
            this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList1_FocusedNodeChanged);
            this.treeList1.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.treeList1_CustomDrawNodeImages);
            this.treeList1.FontChanged += new System.EventHandler(this.treeList1_FontChanged);
            this.treeList1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeList1_MouseMove);
            // 
            // tlcSourceAddr
            // 
            resources.ApplyResources(this.tlcSourceAddr, "tlcSourceAddr");
            this.tlcSourceAddr.FieldName = "treeListColumn1";
            this.tlcSourceAddr.Name = "tlcSourceAddr";
            // 
            // tlcDestAddr
            // 
            resources.ApplyResources(this.tlcDestAddr, "tlcDestAddr");
            this.tlcDestAddr.FieldName = "treeListColumn2";
            this.tlcDestAddr.Name = "tlcDestAddr";
            // 
            // tlcAction
            // 
            resources.ApplyResources(this.tlcAction, "tlcAction");
            this.tlcAction.FieldName = "treeListColumn1";
            this.tlcAction.Name = "tlcAction";
            // 
            // tlcData
            // 
            resources.ApplyResources(this.tlcData, "tlcData");
            this.tlcData.FieldName = "treeListColumn1";
            this.tlcData.Name = "tlcData";
            // 
            // tlcTime
            // 
            resources.ApplyResources(this.tlcTime, "tlcTime");
            this.tlcTime.FieldName = "treeListColumn1";
            this.tlcTime.Name = "tlcTime";
            // 
            // tlcPriority
            // 
            resources.ApplyResources(this.tlcPriority, "tlcPriority");
            this.tlcPriority.FieldName = "treeListColumn1";
            this.tlcPriority.Name = "tlcPriority";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbDelete,
            this.bbShowIACK,
            this.bcColumnAutoWidth,
            this.bcGroupAddr3Steps,
            this.bePriority,
            this.beSourceFilter,
            this.beDestinationFilter,
            this.bcScroll,
            this.bbHelp});
            this.barManager1.MaxItemId = 15;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemPopupContainerEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bcScroll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bcColumnAutoWidth),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbShowIACK),
            new DevExpress.XtraBars.LinkPersistInfo(this.bcGroupAddr3Steps),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.bePriority, "", false, true, true, 105),
            new DevExpress.XtraBars.LinkPersistInfo(this.beSourceFilter),
            new DevExpress.XtraBars.LinkPersistInfo(this.beDestinationFilter),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbHelp)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bcScroll
            // 
            resources.ApplyResources(this.bcScroll, "bcScroll");
            this.bcScroll.Checked = true;
            this.bcScroll.Glyph = ((System.Drawing.Image)(resources.GetObject("bcScroll.Glyph")));
            this.bcScroll.Id = 13;
            this.bcScroll.Name = "bcScroll";
            this.bcScroll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bcScroll_ItemClick);
            // 
            // bbDelete
            // 
            resources.ApplyResources(this.bbDelete, "bbDelete");
            this.bbDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("bbDelete.Glyph")));
            this.bbDelete.Id = 1;
            this.bbDelete.Name = "bbDelete";
            this.bbDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbDelete_ItemClick);
            // 
            // bcColumnAutoWidth
            // 
            resources.ApplyResources(this.bcColumnAutoWidth, "bcColumnAutoWidth");
            this.bcColumnAutoWidth.Glyph = ((System.Drawing.Image)(resources.GetObject("bcColumnAutoWidth.Glyph")));
            this.bcColumnAutoWidth.Id = 6;
            this.bcColumnAutoWidth.Name = "bcColumnAutoWidth";
            this.bcColumnAutoWidth.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bcColumnAutoWidth_CheckedChanged);
            // 
            // bbShowIACK
            // 
            resources.ApplyResources(this.bbShowIACK, "bbShowIACK");
            this.bbShowIACK.Id = 2;
            this.bbShowIACK.Name = "bbShowIACK";
            this.bbShowIACK.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbShowIACK_CheckedChanged);
            // 
            // bcGroupAddr3Steps
            // 
            resources.ApplyResources(this.bcGroupAddr3Steps, "bcGroupAddr3Steps");
            this.bcGroupAddr3Steps.Id = 7;
            this.bcGroupAddr3Steps.Name = "bcGroupAddr3Steps";
            this.bcGroupAddr3Steps.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bcGroupAddr3Steps_CheckedChanged);
            // 
            // bePriority
            // 
            resources.ApplyResources(this.bePriority, "bePriority");
            this.bePriority.Edit = this.repositoryItemPopupContainerEdit1;
            this.bePriority.Id = 8;
            this.bePriority.Name = "bePriority";
            this.bePriority.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this.bePriority.EditValueChanged += new System.EventHandler(this.bePriority_EditValueChanged);
            // 
            // repositoryItemPopupContainerEdit1
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons"))))});
            this.repositoryItemPopupContainerEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemPopupContainerEdit1.Mask.SaveLiteral")));
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            this.repositoryItemPopupContainerEdit1.PopupControl = this.popupContainerControl1;
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Controls.Add(this.checkedListBoxControl1);
            resources.ApplyResources(this.popupContainerControl1, "popupContainerControl1");
            this.popupContainerControl1.Name = "popupContainerControl1";
            // 
            // checkedListBoxControl1
            // 
            resources.ApplyResources(this.checkedListBoxControl1, "checkedListBoxControl1");
            this.checkedListBoxControl1.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("checkedListBoxControl1.Items"), ((System.Windows.Forms.CheckState)(resources.GetObject("checkedListBoxControl1.Items1")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("checkedListBoxControl1.Items2"), ((System.Windows.Forms.CheckState)(resources.GetObject("checkedListBoxControl1.Items3")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("checkedListBoxControl1.Items4"), ((System.Windows.Forms.CheckState)(resources.GetObject("checkedListBoxControl1.Items5")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("checkedListBoxControl1.Items6"), ((System.Windows.Forms.CheckState)(resources.GetObject("checkedListBoxControl1.Items7"))))});
            this.checkedListBoxControl1.Name = "checkedListBoxControl1";
            // 
            // beSourceFilter
            // 
            resources.ApplyResources(this.beSourceFilter, "beSourceFilter");
            this.beSourceFilter.Edit = this.repositoryItemTextEdit1;
            this.beSourceFilter.Id = 10;
            this.beSourceFilter.Name = "beSourceFilter";
            this.beSourceFilter.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this.beSourceFilter.EditValueChanged += new System.EventHandler(this.beSourceFilter_EditValueChanged);
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // beDestinationFilter
            // 
            resources.ApplyResources(this.beDestinationFilter, "beDestinationFilter");
            this.beDestinationFilter.Edit = this.repositoryItemTextEdit2;
            this.beDestinationFilter.Id = 11;
            this.beDestinationFilter.Name = "beDestinationFilter";
            this.beDestinationFilter.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
            this.beDestinationFilter.EditValueChanged += new System.EventHandler(this.beDestinationFilter_EditValueChanged);
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // bbHelp
            // 
            resources.ApplyResources(this.bbHelp, "bbHelp");
            this.bbHelp.Glyph = ((System.Drawing.Image)(resources.GetObject("bbHelp.Glyph")));
            this.bbHelp.Id = 14;
            this.bbHelp.Name = "bbHelp";
            this.bbHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbHelp_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1"),
            resources.GetString("repositoryItemComboBox1.Items2"),
            resources.GetString("repositoryItemComboBox1.Items3")});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            // 
            // picMsg
            // 
            resources.ApplyResources(this.picMsg, "picMsg");
            this.picMsg.Name = "picMsg";
            this.picMsg.TabStop = false;
            // 
            // picIACK
            // 
            resources.ApplyResources(this.picIACK, "picIACK");
            this.picIACK.Name = "picIACK";
            this.picIACK.TabStop = false;
            // 
            // EIBBusMonitorControl
            // 
            this.Controls.Add(this.picIACK);
            this.Controls.Add(this.picMsg);
            this.Controls.Add(this.popupContainerControl1);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EIBBusMonitorControl";
            resources.ApplyResources(this, "$this");
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EIBBusMonitorControl_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.popupContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMsg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIACK)).EndInit();
            this.ResumeLayout(false);

        }


        private CheckState BoolToCheckState(bool b)
        {
            if (b == true)
            {
                return CheckState.Checked;
            }
            else
            {
                return CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Before the popup opens, the checkboxes are filled from Settings.PriorityFilter rather
        /// than from the edit value. Any item beyond the end of that array is shown as checked.
        /// </summary>
        private void PriorityQueryPopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool[] prioFilter = (bool[])bePriority.EditValue;
            for (int i = 0; i < checkedListBoxControl1.Items.Count; i++)
            {
                if (i < Settings.PriorityFilter.Length)
                {
                    checkedListBoxControl1.Items[i].CheckState = BoolToCheckState(Settings.PriorityFilter[i]);
                }
                else
                {
                    checkedListBoxControl1.Items[i].CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Turns the current checkboxes into a bool[] with one entry per item, which becomes the
        /// editor's value.
        /// </summary>
        private void PriorityQueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            bool[] prioFilter = new bool[checkedListBoxControl1.Items.Count];
            for (int i = 0; i < checkedListBoxControl1.Items.Count; i++)
            {
                prioFilter[i] = (checkedListBoxControl1.Items[i].CheckState == CheckState.Checked);
            }
            e.Value = prioFilter;

        }

        /// <summary>
        /// Builds the toolbar text by joining the labels of the selected priorities with the
        /// localized separator. A missing or non-bool[] value counts as all selected. For example,
        /// {true,false,true,true} lists items 0, 2 and 3.
        /// </summary>
        private void PriorityQueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            string res = "";
            bool[] prioFilter = new bool[] { };
            if (e.EditValue is bool[])
            {
                prioFilter = (bool[])e.EditValue;
            }

            for (int i = 0; i < checkedListBoxControl1.Items.Count; i++)
            {
                if ((i >= prioFilter.Length) || (prioFilter[i] == true))
                {
                    if (res != "")
                        res += ELT_EIBBusMonitor_EIBBusMonitorControl_709_0_;
                    res += (string)checkedListBoxControl1.Items[i].Value;
                }
            }

            e.DisplayText = res;
        }

        /// <summary>
        /// Writing the checkbox states into bePriority.EditValue is what reaches
        /// bePriority_EditValueChanged, which stores the filter and rebuilds the list.
        /// </summary>
        private void PriorityCloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            bool[] prioFilter = new bool[checkedListBoxControl1.Items.Count];
            for (int i = 0; i < checkedListBoxControl1.Items.Count; i++)
            {
                prioFilter[i] = (checkedListBoxControl1.Items[i].CheckState == CheckState.Checked);
            }
            bePriority.EditValue = prioFilter;
        }



        /// <summary>
        /// Applies the component's Controllable flag to each bar's delete, close and drag-border
        /// options. An exception on one bar is logged and the loop moves on to the next bar.
        /// </summary>
        public void UpdateControllable()
        {
            bool Controllable = _EIBBusMonitor.Controllable;

            foreach (DevExpress.XtraBars.Bar bar in barManager1.Bars)
            {

                try
                {
                    bar.OptionsBar.AllowDelete = Controllable;
                    bar.OptionsBar.AllowRename = false;
                    bar.OptionsBar.DisableClose = !Controllable;
                    bar.OptionsBar.UseWholeRow = true;
                    bar.OptionsBar.MultiLine = true;
                    bar.OptionsBar.DrawDragBorder = Controllable;
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }


        /// <summary>
        /// The setter removes the save hook before adding it, so assigning the same settings object
        /// twice still leaves one subscription. It then rebuilds the view from the new settings.
        /// </summary>
        public EIBBusMonitorSettings Settings
        {
            get { return _Settings; }
            set
            {
                _Settings = value;
                _Settings.OnBeforeSettingsSave -= new EventHandler(BeforeSettingsSave);
                _Settings.OnBeforeSettingsSave += new EventHandler(BeforeSettingsSave);


                RefreshAll();
            }
        }

        /// <summary>
        /// Column order and width are applied by position only for indexes that the stored arrays
        /// cover; any columns past their ends keep their current values. Toolbar layout is restored
        /// only when saved bytes exist, and each bar is then reset.
        /// </summary>
        public void LoadSettings()
        {
            for (int i = 0; i < treeList1.Columns.Count; i++)
            {
                if (i < Settings.ColumnIndizes.Length)
                {
                    treeList1.Columns[i].VisibleIndex = Settings.ColumnIndizes[i];
                }
                if (i < Settings.ColumnWidths.Length)
                {
                    treeList1.Columns[i].Width = Settings.ColumnWidths[i];
                }
            }

            bbShowIACK.Checked = Settings.ShowIACK;
            bcGroupAddr3Steps.Checked = Settings.GroupAddr3Steps;
            bePriority.EditValue = Settings.PriorityFilter;
            beSourceFilter.EditValue = Settings.SourceFilter;
            beDestinationFilter.EditValue = Settings.DestinationFilter;
            bcScroll.Checked = Settings.ScrollActivated;
            bcColumnAutoWidth.Checked = Settings.ColumnsAutoWidth;
            treeList1.OptionsView.AutoWidth = Settings.ColumnsAutoWidth;

            if (Settings.BarManagerSettings != null)
            {
                System.IO.MemoryStream MemStream = new System.IO.MemoryStream(Settings.BarManagerSettings);
                barManager1.RestoreFromStream(MemStream);
                foreach (DevExpress.XtraBars.Bar Bar in barManager1.Bars)
                    Bar.Reset();
                MemStream.Close();
            }
        }


        /// <summary>
        /// Assigning a new list saves the current layout first, so the LoadSettings inside
        /// RefreshAll does not bring back older column widths. It then shows the new list.
        /// </summary>
        public System.Collections.ArrayList PacketList
        {
            get { return _PacketList; }
            set
            {
                _PacketList = value;
                SaveSettings();
                RefreshAll();
            }
        }


        /// <summary>
        /// Maps a priority to its localized label; any value outside the four known ones gives an
        /// empty string.
        /// </summary>
        public string PriorityToString(BusmonitorMessagePriority prio)
        {
            switch (prio)
            {
                case BusmonitorMessagePriority.ALARM:
                    return ELT_EIBBusMonitor_EIBBusMonitorControl_835_0_alarm;
                case BusmonitorMessagePriority.SYSTEM:
                    return ELT_EIBBusMonitor_EIBBusMonitorControl_849_0_system;
                case BusmonitorMessagePriority.HIGH:
                    return ELT_EIBBusMonitor_EIBBusMonitorControl_839_0_high;
                case BusmonitorMessagePriority.LOW:
                    return ELT_EIBBusMonitor_EIBBusMonitorControl_841_0_low;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Compares against the localized labels. Any text that is not the alarm, system or high
        /// label, including the low label itself, gives LOW.
        /// </summary>
        public BusmonitorMessagePriority StringToPriority(string sss)
        {
            if (sss == ELT_EIBBusMonitor_EIBBusMonitorControl_835_0_alarm)
                return BusmonitorMessagePriority.ALARM;
            if (sss == ELT_EIBBusMonitor_EIBBusMonitorControl_849_0_system)
                return BusmonitorMessagePriority.SYSTEM;
            if (sss == ELT_EIBBusMonitor_EIBBusMonitorControl_839_0_high)
                return BusmonitorMessagePriority.HIGH;
            return BusmonitorMessagePriority.LOW;
        }



        /// <summary>
        /// LoadSettings runs first so the filters and layout in Settings are on the controls before
        /// rows are added. Rows are added with setFocused false so the rebuild does not move the
        /// focus.
        /// </summary>
        public void RefreshAll()
        {
            LoadSettings();

            treeList1.BeginUnboundLoad();
            treeList1.BeginUpdate();
            try
            {
                // The early return inside the loop below still passes through the finally block,
                // so the unbound load and update are always ended.
                treeList1.Nodes.Clear();

                foreach (object o in PacketList)
                {
                    if (o is EIBBusmonitorMessage)
                    {
                        EIBBusmonitorMessage msg = o as EIBBusmonitorMessage;
                        ShowPacket(msg, false);

                        // dirty break, if ther are too many messages
                        if (treeList1.Nodes.Count > MAX_TELEGRAMS)
                            return;

                    }
                }
            }
            finally
            {
                treeList1.EndUnboundLoad();
                treeList1.EndUpdate();
            }
        }

        /// <summary>
        /// One limit serves both PacketList and the tree nodes, so the view never holds more than
        /// the stored history.
        /// </summary>
        const int MAX_TELEGRAMS = 1000;
        /// <summary>
        /// Anchors the filter and turns wildcards into regex. For example, "1.1.*" becomes
        /// "^1.1..*$", which matches "1.1.5". A "." in the filter is regex syntax and matches any
        /// character.
        /// </summary>
        private string FilterToRegEx(string filter)
        {
            string pattern = ELT_EIBBusMonitor_EIBBusMonitorControl_888_0 + filter.Replace(ELT_EIBBusMonitor_EIBBusMonitorControl_888_1_, ELT_EIBBusMonitor_EIBBusMonitorControl_888_2_) + ELT_EIBBusMonitor_EIBBusMonitorControl_888_3_;
            // A pattern that is not a valid regular expression is matched as literal text instead.
            try
            {
                // Matching against an empty string only checks that the pattern compiles; Regex
                // throws ArgumentException for an invalid pattern, such as "^1($" from the filter
                // "1(".
                Regex.IsMatch(string.Empty, pattern);
            }
            catch (ArgumentException)
            {
                pattern = ELT_EIBBusMonitor_EIBBusMonitorControl_888_0 + Regex.Escape(filter).Replace(Regex.Escape(ELT_EIBBusMonitor_EIBBusMonitorControl_888_1_), ELT_EIBBusMonitor_EIBBusMonitorControl_888_2_) + ELT_EIBBusMonitor_EIBBusMonitorControl_888_3_;
            }
            return pattern;
        }

        /// <summary>
        /// An acknowledgement depends only on the ShowIACK setting. For any other telegram, the
        /// priority flag and both address patterns must all pass.
        /// </summary>
        public bool PacketVisible(EIBBusmonitorMessage msg)
        {
            bool Visible = true;
            if (msg.IsACK)
            {
                return Settings.ShowIACK;
            }

            // Filter slots map as 0 = system, 1 = alarm, 2 = high, 3 = low. This order must match
            // the checked list items, or the popup will toggle the wrong priority.
            switch (msg.Priority)
            {
                case BusmonitorMessagePriority.SYSTEM:
                    Visible &= Settings.PriorityFilter[0];
                    break;
                case BusmonitorMessagePriority.ALARM:
                    Visible &= Settings.PriorityFilter[1];
                    break;
                case BusmonitorMessagePriority.HIGH:
                    Visible &= Settings.PriorityFilter[2];
                    break;
                case BusmonitorMessagePriority.LOW:
                    Visible &= Settings.PriorityFilter[3];
                    break;

            }

            if (!msg.IsACK)
            {
                Visible &= Regex.IsMatch(msg.SourceAddrString, FilterToRegEx(Settings.SourceFilter));
                // The destination is formatted using GroupAddr3Steps in the same way as the
                // displayed column, so a filter is matched against the text the user sees.
                Visible &= Regex.IsMatch(msg.DestinationAddrString(Settings.GroupAddr3Steps), FilterToRegEx(Settings.DestinationFilter));
            }

            return Visible;
        }

        /// <summary>
        /// Hidden messages add no node but stay in PacketList. Values are passed in column order:
        /// source, destination, action, data, time, priority.
        /// </summary>
        public void ShowPacket(EIBBusmonitorMessage msg, bool setFocused)
        {
            if (PacketVisible(msg))
            {
                string src = msg.SourceAddrString;
                string dst = msg.DestinationAddrString(Settings.GroupAddr3Steps);
                string prio = PriorityToString(msg.Priority);
                string acpi = msg.ACPIAsString;
                string payload = msg.PayloadHex;

                int StateImageIndex = 0;
                // Acknowledgement rows use state image 1 and show the localized ack text in
                // source, destination and priority, with action and data left blank; every other
                // row uses image 0.
                if (msg.IsACK)
                {
                    StateImageIndex = 1;
                    src = ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack;
                    dst = ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack;
                    prio = ELT_EIBBusMonitor_EIBBusMonitorControl_937_0_ack;
                    acpi = "";
                    payload = "";
                }

                DevExpress.XtraTreeList.Nodes.TreeListNode Node =
                    treeList1.AppendNode(
                    new object[] { src, dst, acpi, payload, msg.DateReceivedSpecialFormat, prio }, null);

                // Once the node count passes MAX_TELEGRAMS, the oldest nodes at index 0 are
                // removed.
                while (treeList1.Nodes.Count > MAX_TELEGRAMS)
                    treeList1.Nodes.RemoveAt(0);

                Node.StateImageIndex = StateImageIndex;

                // The new row is focused, and so scrolled into view, only when auto-scroll is on
                // and the caller asks for it.
                if (Settings.ScrollActivated && setFocused) treeList1.FocusedNode = Node;
            }
        }

        /// <summary>
        /// Drains the queue in one batched tree update. lastfocused becomes true when a dequeue
        /// leaves the queue empty, so only the final message gets focus and the loop then ends. An
        /// empty queue ends the loop after one pass.
        /// </summary>
        public void AddPackets()
        {
            treeList1.BeginUpdate();
            treeList1.BeginUnboundLoad();

            try
            {

                bool lastfocused = true;

                do
                {
                    EIBBusmonitorMessage msg = null;
                    lock (PacketQueue.SyncRoot)
                    {
                        if (PacketQueue.Count > 0)
                            msg = PacketQueue.Dequeue() as EIBBusmonitorMessage;
                        lastfocused = (PacketQueue.Count == 0);
                    }
                    if (msg != null)
                        AddPacket(msg, lastfocused);
                } while (lastfocused == false);
            }
            finally
            {
                treeList1.EndUnboundLoad();
                treeList1.EndUpdate();
            }

        }

        /// <summary>
        /// The message is stored even when the filters hide it. The history is trimmed from the
        /// front, oldest first, to MAX_TELEGRAMS before the row is shown.
        /// </summary>
        public void AddPacket(EIBBusmonitorMessage msg, bool setFocused)
        {
            PacketList.Add(msg);
            while (PacketList.Count > MAX_TELEGRAMS)
            {
                PacketList.RemoveAt(0);
            }
            ShowPacket(msg, setFocused);
        }

        /// <summary>
        /// Only LoadSettings runs here: AutoWidth is applied and column order and widths are
        /// reapplied from Settings, without rebuilding the rows.
        /// </summary>
        private void bcColumnAutoWidth_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Settings.ColumnsAutoWidth = bcColumnAutoWidth.Checked;
            LoadSettings();
        }

        private void bbRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// Clears the stored history, so the rebuild that follows leaves the tree empty.
        /// </summary>
        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PacketList.Clear();
            SaveSettings(); RefreshAll();
        }

        private void bbShowIACK_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Settings.ShowIACK = bbShowIACK.Checked;
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// Destination text is formatted when a row is created, so changing the address style needs
        /// a full rebuild.
        /// </summary>
        private void bcGroupAddr3Steps_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Settings.GroupAddr3Steps = bcGroupAddr3Steps.Checked;
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// The editor value is the bool[] produced by PriorityCloseUp or PriorityQueryResultValue,
        /// one flag per priority item.
        /// </summary>
        private void bePriority_EditValueChanged(object sender, System.EventArgs e)
        {
            Settings.PriorityFilter = (bool[])bePriority.EditValue;
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// Records each column's visible index and width in column order, the same order
        /// LoadSettings reads them back. It also serializes the toolbar layout into a byte array
        /// for Settings.
        /// </summary>
        public void SaveSettings()
        {
            int[] Indizes = new int[treeList1.Columns.Count];
            int[] Widths = new int[treeList1.Columns.Count];

            for (int i = 0; i < treeList1.Columns.Count; i++)
            {
                Indizes[i] = treeList1.Columns[i].VisibleIndex;
                Widths[i] = treeList1.Columns[i].Width;
            }
            Settings.ColumnIndizes = Indizes;
            Settings.ColumnWidths = Widths;

            System.IO.MemoryStream MemStream = new System.IO.MemoryStream();
            barManager1.SaveToStream(MemStream);
            MemStream.Seek(0, System.IO.SeekOrigin.Begin);

            Settings.BarManagerSettings = MemStream.ToArray();
            MemStream.Close();

        }

        /// <summary>
        /// Hooked by the Settings setter, so the current column and toolbar layout is written into
        /// the settings object just before it is saved.
        /// </summary>
        private void BeforeSettingsSave(object sender, System.EventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Customize opens only while barManager1.AllowCustomization is true, and
        /// InitializeComponent sets it to false.
        /// </summary>
        private void bbConfigureToolbar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (barManager1.AllowCustomization)
                barManager1.Customize();
        }


        private void treeList1_MouseMove(object sender, MouseEventArgs e)
        {
        }

        // The node's state image (telegram or acknowledgement) is drawn as the list draws it.
        private void treeList1_CustomDrawNodeImages(object sender, DevExpress.XtraTreeList.CustomDrawNodeImagesEventArgs e)
        {
        }

        private void treeList1_FontChanged(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// A non-string editor value becomes null through the "as" cast before being stored as the
        /// source filter.
        /// </summary>
        private void beSourceFilter_EditValueChanged(object sender, System.EventArgs e)
        {
            Settings.SourceFilter = beSourceFilter.EditValue as string;
            SaveSettings(); RefreshAll();
        }

        private void beDestinationFilter_EditValueChanged(object sender, System.EventArgs e)
        {
            Settings.DestinationFilter = beDestinationFilter.EditValue as string;
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// Stores the auto-scroll choice, which ShowPacket checks before focusing a new row.
        /// </summary>
        private void bcScroll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Settings.ScrollActivated = bcScroll.Checked;
            SaveSettings(); RefreshAll();
        }

        /// <summary>
        /// Marking the event handled stops the help request from being passed on to parent
        /// controls.
        /// </summary>
        private void EIBBusMonitorControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpDef.ShowHelp(this, 541);
            hlpevent.Handled = true;
        }

        private void bbHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            HelpDef.ShowHelp(this, 541);
        }

        private void treeList1_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {

        }
    }
}
