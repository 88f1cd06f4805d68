/*
 * A dialog that edits a list of CBus channels as rows in a DevExpress tree list. The EditValue
 * setter copies the incoming entries, works out the next free entry ID and fills the grid.
 * CBusChannelListToTreeList stores each entry's tags by ID, because tags have no column. Rows then
 * change through add, delete, cell edits and an XML import that matches imported channels to
 * existing ones by name. The EditValue getter rebuilds a fresh list from the grid rows through
 * TreeListToCBusChannelList and puts the stored tags back. Group type and ramp live in the grid as
 * display strings and are turned back into enums by four paired mapping helpers.
 */
#region Using directives

using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.CBus;
using Sydefen.Utils.Sorting;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList;
using Sydefen.Resources;

#endregion

namespace Sydefen.Editors.CBus
{

    public class CBusChannelListEditorForm : XtraForm
    {
        #region designer members

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Wait form manager, created in the constructor and shown only while rows are deleted or
        /// the grid is rebuilt after an import.
        /// </summary>
        private SplashScreenManager spm;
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
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNetwork;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcApplication;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRamp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroup;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNetworkId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcApplicationId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupId;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxGroupType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxRamp;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Name;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Network;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_NetworkId;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Application;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_ApplicationId;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Group;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_GroupId;

        #endregion

        #region private members

        /// <summary>
        /// Names that GenerateChannelName must avoid when it makes a new or renamed channel name;
        /// EditValue copies them in and out.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        /// <summary>
        /// Comes from the loaded list, or after an import from the chosen file name with ".xml"
        /// removed.
        /// </summary>
        private String _ProjectName = "";
        /// <summary>
        /// Holds the entries last passed to EditValue and is used only to fill the grid; later
        /// edits live in the tree nodes, not here.
        /// </summary>
        private CBusChannelList _CBusChannelEntryList = new CBusChannelList();
        /// <summary>
        /// Tags keyed by channel ID. They are filled while the grid is loaded and read back by ID
        /// when rows are turned into channels, so tags survive the editing. New rows have no entry
        /// here.
        /// </summary>
        private Dictionary<int, Dictionary<byte, string>> _Tags = new Dictionary<int, Dictionary<byte, string>>();

        /// <summary>
        /// One more than the highest entry ID seen; new rows and unmatched imported channels take
        /// it and increment it. For example, keys "3" and "7" leave it at 8.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Set by adding or deleting rows; btnCancel_Click reads it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified;

        #endregion

        public CBusChannelListEditorForm()
        {
            InitializeComponent();
            // Created after InitializeComponent because it is bound to this form.
            spm = new SplashScreenManager(this, typeof(WaitForm1), true, true);

            // These display strings are the same resource values the mapping helpers compare
            // against, so combo items and enum conversions must use identical text. Clearing first
            // drops any items set up elsewhere.
            repositoryItemComboBoxGroupType.Items.Clear();
            repositoryItemComboBoxGroupType.Items.Add(InvisibleRes.ENUM_CBUS_GROUP_TYPE_ONOFF);
            repositoryItemComboBoxGroupType.Items.Add(InvisibleRes.ENUM_CBUS_GROUP_TYPE_DIMM);
            repositoryItemComboBoxGroupType.Items.Add(InvisibleRes.ENUM_CBUS_GROUP_TYPE_SHUTTER);
            repositoryItemComboBoxGroupType.Items.Add(InvisibleRes.ENUM_CBUS_GROUP_TYPE_TriggerControl_TriggerScene);
            repositoryItemComboBoxGroupType.Items.Add(InvisibleRes.ENUM_CBUS_GROUP_TYPE_EnableControl_EnableNetworkVariable);

            // Ramp choices in the same order as the Ramps cases in GetCBusRampStringValue.
            repositoryItemComboBoxRamp.Items.Clear();
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_INSTANTANOUS);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_4S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_8S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_12S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_20S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_30S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_40S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_60S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_90S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_120S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_180S);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_5M);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_7M);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_10M);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_15M);
            repositoryItemComboBoxRamp.Items.Add(InvisibleRes.ENUM_CBUS_RAMPS_17M);
        }

        /// <summary>
        /// The getter builds a new list on each read from the current grid rows. The setter
        /// replaces the grid content and the unallowed names.
        /// </summary>
        public CBusChannelList EditValue
        {
            get
            {
                // Built from the nodes, not from _CBusChannelEntryList, so cell edits, added and
                // deleted rows are included.
                CBusChannelList ssel = new CBusChannelList();
                TreeListToCBusChannelList(treeList1.Nodes, ssel);
                ssel.ProjectName = _ProjectName;
                // A new StringList, so the returned list is not the same object as the form's
                // field.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }
                return ssel;
            }
            set
            {
                // A null value is ignored and the form keeps its current rows.
                if (value != null)
                {
                    _ProjectName = value.ProjectName;
                    _CBusChannelEntryList.Clear();
                    // Every key must be an integer string; Convert.ToInt32 throws FormatException
                    // on anything else, and the exception leaves this setter.
                    foreach (String key in value.Keys)
                    {
                        _CBusChannelEntryList.Add(key, value[key]);
                        int iKey = Convert.ToInt32(key);
                        if (iKey > _NextEntryID)
                        {
                            _NextEntryID = iKey;
                        }
                    }
                    // After the loop the counter moves past the highest key. For example, keys 2,
                    // 5 and 9 give 10; an empty list on a fresh form gives 1.
                    _NextEntryID++;

                    // Also rebuilds _Tags from the copied entries.
                    CBusChannelListToTreeList(_CBusChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Column order here sets the AbsoluteIndex used by every GetValue call
        /// and the value order of AppendNode arrays. The three ID spin editors have MaxValue 255,
        /// which matches the Convert.ToByte calls in TreeListToCBusChannelList. It also wires the
        /// new, delete, help, import and cancel handlers and ShowingEditor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CBusChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Name = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNetwork = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Network = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNetworkId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_NetworkId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcApplication = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Application = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcApplicationId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_ApplicationId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Group = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcGroupId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_GroupId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcGroupType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxGroupType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcRamp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxRamp = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Network)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NetworkId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Application)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ApplicationId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Group)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_GroupId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGroupType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRamp)).BeginInit();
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
            this.barButtonItem1});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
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
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonImport_ItemClick);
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
            this.tcName,
            this.tcNetwork,
            this.tcNetworkId,
            this.tcApplication,
            this.tcApplicationId,
            this.tcGroup,
            this.tcGroupId,
            this.tcGroupType,
            this.tcRamp,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBoxRamp,
            this.repositoryItemComboBoxGroupType,
            this.repositoryItemTextEdit_Name,
            this.repositoryItemSpinEdit_NetworkId,
            this.repositoryItemTextEdit_Network,
            this.repositoryItemTextEdit_Application,
            this.repositoryItemSpinEdit_ApplicationId,
            this.repositoryItemTextEdit_Group,
            this.repositoryItemSpinEdit_GroupId});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Name
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
            this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
            // 
            // tcNetwork
            // 
            resources.ApplyResources(this.tcNetwork, "tcNetwork");
            this.tcNetwork.ColumnEdit = this.repositoryItemTextEdit_Network;
            this.tcNetwork.FieldName = "Network";
            this.tcNetwork.Name = "tcNetwork";
            this.tcNetwork.OptionsColumn.AllowMove = false;
            this.tcNetwork.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNetwork.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Network
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Network, "repositoryItemTextEdit_Network");
            this.repositoryItemTextEdit_Network.Name = "repositoryItemTextEdit_Network";
            // 
            // tcNetworkId
            // 
            resources.ApplyResources(this.tcNetworkId, "tcNetworkId");
            this.tcNetworkId.ColumnEdit = this.repositoryItemSpinEdit_NetworkId;
            this.tcNetworkId.FieldName = "Network ID";
            this.tcNetworkId.Name = "tcNetworkId";
            // 
            // repositoryItemSpinEdit_NetworkId
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_NetworkId, "repositoryItemSpinEdit_NetworkId");
            this.repositoryItemSpinEdit_NetworkId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_NetworkId.Buttons"))))});
            this.repositoryItemSpinEdit_NetworkId.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_NetworkId.Name = "repositoryItemSpinEdit_NetworkId";
            // 
            // tcApplication
            // 
            resources.ApplyResources(this.tcApplication, "tcApplication");
            this.tcApplication.ColumnEdit = this.repositoryItemTextEdit_Application;
            this.tcApplication.FieldName = "Application";
            this.tcApplication.Name = "tcApplication";
            this.tcApplication.OptionsColumn.AllowMove = false;
            this.tcApplication.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcApplication.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Application
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Application, "repositoryItemTextEdit_Application");
            this.repositoryItemTextEdit_Application.Name = "repositoryItemTextEdit_Application";
            // 
            // tcApplicationId
            // 
            resources.ApplyResources(this.tcApplicationId, "tcApplicationId");
            this.tcApplicationId.ColumnEdit = this.repositoryItemSpinEdit_ApplicationId;
            this.tcApplicationId.FieldName = "Application ID";
            this.tcApplicationId.Name = "tcApplicationId";
            // 
            // repositoryItemSpinEdit_ApplicationId
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_ApplicationId, "repositoryItemSpinEdit_ApplicationId");
            this.repositoryItemSpinEdit_ApplicationId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_ApplicationId.Buttons"))))});
            this.repositoryItemSpinEdit_ApplicationId.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_ApplicationId.Name = "repositoryItemSpinEdit_ApplicationId";
            // 
            // tcGroup
            // 
            resources.ApplyResources(this.tcGroup, "tcGroup");
            this.tcGroup.ColumnEdit = this.repositoryItemTextEdit_Group;
            this.tcGroup.FieldName = "Group";
            this.tcGroup.Name = "tcGroup";
            this.tcGroup.OptionsColumn.AllowMove = false;
            this.tcGroup.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcGroup.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Group
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Group, "repositoryItemTextEdit_Group");
            this.repositoryItemTextEdit_Group.Name = "repositoryItemTextEdit_Group";
            // 
            // tcGroupId
            // 
            resources.ApplyResources(this.tcGroupId, "tcGroupId");
            this.tcGroupId.ColumnEdit = this.repositoryItemSpinEdit_GroupId;
            this.tcGroupId.FieldName = "Group ID";
            this.tcGroupId.Name = "tcGroupId";
            // 
            // repositoryItemSpinEdit_GroupId
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_GroupId, "repositoryItemSpinEdit_GroupId");
            this.repositoryItemSpinEdit_GroupId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_GroupId.Buttons"))))});
            this.repositoryItemSpinEdit_GroupId.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_GroupId.Name = "repositoryItemSpinEdit_GroupId";
            // 
            // tcGroupType
            // 
            resources.ApplyResources(this.tcGroupType, "tcGroupType");
            this.tcGroupType.ColumnEdit = this.repositoryItemComboBoxGroupType;
            this.tcGroupType.FieldName = "GroupType";
            this.tcGroupType.Name = "tcGroupType";
            this.tcGroupType.OptionsColumn.AllowMove = false;
            this.tcGroupType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcGroupType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBoxGroupType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxGroupType, "repositoryItemComboBoxGroupType");
            this.repositoryItemComboBoxGroupType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxGroupType.Buttons"))))});
            this.repositoryItemComboBoxGroupType.Name = "repositoryItemComboBoxGroupType";
            this.repositoryItemComboBoxGroupType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcRamp
            // 
            resources.ApplyResources(this.tcRamp, "tcRamp");
            this.tcRamp.ColumnEdit = this.repositoryItemComboBoxRamp;
            this.tcRamp.FieldName = "Ramp";
            this.tcRamp.Name = "tcRamp";
            this.tcRamp.OptionsColumn.AllowMove = false;
            this.tcRamp.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcRamp.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBoxRamp
            // 
            resources.ApplyResources(this.repositoryItemComboBoxRamp, "repositoryItemComboBoxRamp");
            this.repositoryItemComboBoxRamp.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxRamp.Buttons"))))});
            this.repositoryItemComboBoxRamp.Name = "repositoryItemComboBoxRamp";
            this.repositoryItemComboBoxRamp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            // CBusChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("CBusChannelListEditorForm.IconOptions.Icon")));
            this.Name = "CBusChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Network)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NetworkId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Application)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ApplicationId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Group)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_GroupId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGroupType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region private event handler

        /// <summary>
        /// Adds one default channel row at root level and focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first, so the name generator sees the current names
                // in the grid.
                treeList1.PostEditor();

                // Builds a channel name from the base resource name and "000" that clashes neither
                // with names in the name column nor with _UnallowedNames.
                String newChannelName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.CBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                String NetworkName = CBusChannel.GetNetworkString(null);
                int NETWORK = 0;
                string STARTER_NAME = "";
                byte APPLICATION = 0;
                string APPLICATION_NAME = "";
                byte GROUP = 0;
                string GroupType = GetCBusGroupTypeStringValue(GroupTypes.Switching);
                string Ramp = GetCBusRampStringValue(Ramps.INSTANTANEOUS);
                bool inUse = false;
                SharedPropertyID SPID = new SharedPropertyID();

                // The twelve values go to the twelve columns in column order, ending with the
                // entry ID. A null parent puts the node at root level, which is the only level
                // TreeListToCBusChannelList reads.
                TreeListNode node = treeList1.AppendNode(new object[] { newChannelName, NetworkName, NETWORK, STARTER_NAME, APPLICATION, APPLICATION_NAME, GROUP, GroupType, Ramp, inUse, SPID, _NextEntryID }, null);
                // Incremented right after use, so each row added in this session gets a distinct
                // ID.
                _NextEntryID++;

                treeList1.FocusedNode = node;

                _Modified = true;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and traced; the form stays open.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The wait form opens before the try, and the check after the catch closes it whether
            // or not deleting failed.
            spm.ShowWaitForm();
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // The selection is copied first, because deleting nodes changes
                    // treeList1.Selection while it would be looped over.
                    List<TreeListNode> selNodes = new List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        selNodes.Add(treeList1.Selection[i]);
                    }
                    foreach (TreeListNode node in selNodes)
                    {
                        string text = (string)node.GetValue(tcName.AbsoluteIndex);
                        treeList1.DeleteNode(node);
                    }
                    // Marks the form as changed only when at least one row was selected.
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
            if (spm.IsSplashFormVisible)
            {
                spm.CloseWaitForm();
            }
        }

        #endregion

        /// <summary>
        /// Turns each node of the given collection into a CBusChannel keyed by its ID string; child
        /// nodes are not visited. Each node has its own try, so a node whose cell fails to convert
        /// is traced and left out, while the others are still added. For example, a non-numeric ID
        /// cell, or an ID over 255, makes Convert.ToByte throw and drops that row.
        /// </summary>
        public void TreeListToCBusChannelList(TreeListNodes nodes, CBusChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                CBusChannel sselEntry = new CBusChannel();
                try
                {
                    string cellName = (string)node.GetValue(tcName.AbsoluteIndex);
                    // A null name cell leaves the CBusChannel's own default name.
                    if (cellName != null)
                    {
                        sselEntry.Name = cellName;
                    }
                    sselEntry.NetworkName = (string)node.GetValue(tcNetwork.AbsoluteIndex);
                    sselEntry.NetworkAddress = Convert.ToByte(node.GetValue(tcNetworkId.AbsoluteIndex));
                    // The route is a one-element array holding just the network address.
                    sselEntry.NetworkRoute = new byte[] { sselEntry.NetworkAddress };

                    sselEntry.ApplicationName = (string)node.GetValue(tcApplication.AbsoluteIndex);
                    sselEntry.ApplicationAddress = Convert.ToByte(node.GetValue(tcApplicationId.AbsoluteIndex));

                    sselEntry.GroupName = (string)node.GetValue(tcGroup.AbsoluteIndex);
                    sselEntry.GroupAddress = Convert.ToByte(node.GetValue(tcGroupId.AbsoluteIndex));

                    // Strings the helpers don't know fall back to Switching and INSTANTANEOUS, so
                    // the "not available" ramp text becomes INSTANTANEOUS.
                    sselEntry.GroupType = GetCBusGroupTypeEnumValue((string)node.GetValue(tcGroupType.AbsoluteIndex));

                    sselEntry.DimmRamp = GetCBusRampEnumValue((string)node.GetValue(tcRamp.AbsoluteIndex));

                    // Direct casts: the SPID cell must hold a SharedPropertyID and the ID cell a
                    // boxed int, or the node is skipped through the catch.
                    sselEntry.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    sselEntry.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    // Puts back the tags stored when the grid was filled; rows created in this
                    // dialog have none.
                    if (_Tags.ContainsKey(sselEntry.ID))
                    {
                        sselEntry.Tags = _Tags[sselEntry.ID];
                    }
                    ssel.Add(sselEntry.ID.ToString(), sselEntry);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces all grid rows with the entries of ssel, sorted with CompareStringsWithDigits,
        /// and rebuilds _Tags from them.
        /// </summary>
        public void CBusChannelListToTreeList(CBusChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            ArrayList sl = new ArrayList();

            foreach (string key in ssel.Keys)
            {
                CBusChannel sselEntry = ssel[key];
                sl.Add(sselEntry);
            }
            // ArrayList.Sort hands whole CBusChannel objects to this comparer.
            IComparer compSl = new CompareStringsWithDigits();
            sl.Sort(compSl);

            List<TreeListNode> sNodes = new List<TreeListNode>();

            // Cleared so only the tags of the entries now shown are kept. Dictionary.Add throws on
            // a repeated ID, which stops the fill partway and passes the exception to the caller.
            _Tags.Clear();
            for (int i = 0; i < sl.Count; i++)
            {
                CBusChannel sselEntry = (CBusChannel)sl[i];
                _Tags.Add(sselEntry.ID, sselEntry.Tags);
                // Values follow the column order set in InitializeComponent; parent -1 adds the
                // node at root level.
                treeList1.AppendNode(new object[] {
                    sselEntry.Name,
                    sselEntry.NetworkName,
                    sselEntry.NetworkAddress,
                    sselEntry.ApplicationName,
                    sselEntry.ApplicationAddress,
                    sselEntry.GroupName,
                    sselEntry.GroupAddress,
                    GetCBusGroupTypeStringValue(sselEntry.GroupType),
                    GetCBusRampStringValue(sselEntry.DimmRamp),
                    sselEntry.GetInUse(),
                    sselEntry.SPID,
                    sselEntry.ID
                }, -1);
            }

            // Layout was suspended during the appends and is resumed and redrawn once at the end.
            treeList1.ResumeLayout();
            treeList1.Refresh();

        }

        /// <summary>
        /// Decides the dialog result on cancel. Without changes it is Cancel. With changes
        /// DataChanged.CheckYesNo asks the user: Yes gives Cancel, any other answer gives OK, so
        /// the caller treats the edits as accepted.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }

            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the typed name with the result of GenerateChannelName, given the typed text, so
        /// the final cell value is checked against the other names in the grid and _UnallowedNames.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string newName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, InvisibleRes.CBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the ramp editor from opening on rows whose group type cell holds the on/off
        /// string; other columns and group types open normally.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;

            // Compares column positions, not column objects, to tell whether the ramp cell is the
            // one being edited.
            if (tcRamp.AbsoluteIndex == ((TreeList)sender).FocusedColumn.AbsoluteIndex)
            {
                string GroupType = Convert.ToString(node.GetValue(tcGroupType.AbsoluteIndex));
                if (GroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_ONOFF)
                {
                    e.Cancel = true; //Bei Funktion On/Off gibt es kein Ramp-Pulldown
                }
            }
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        #region unsere GruppenAdressTabelle.xml einlesen und damit Gruppen anreichern

        /// <summary>
        /// Replaces the grid with channels read from a chosen XML file. First it snapshots the
        /// current rows into channels. An imported channel whose name matches a current row takes
        /// that row's ID and SPID; any other gets a new SPID and the next free ID. Current rows not
        /// named in the file are not carried over, because the grid is refilled only from the
        /// imported list.
        /// </summary>
        private void BarButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "xml";

            // Cancelling the file dialog changes nothing.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo fileinfo = new FileInfo(openFileDialog.FileName);
                // Replace removes every ".xml" in the name, so "Plant.xml" becomes "Plant".
                _ProjectName = fileinfo.Name.Replace(".xml", "");
                CBusChannelList newCBusChannelEntryList = ProjectImport.Import(openFileDialog.FileName);
                CBusChannelList sacCBusEntries = new CBusChannelList();
                TreeListToCBusChannelList(treeList1.Nodes, sacCBusEntries);
                // Only the first current row with a given name is kept for matching.
                Dictionary<string, CBusChannel> dict = new Dictionary<string, CBusChannel>();
                foreach (CBusChannel N in sacCBusEntries.Values)
                {
                    if (!dict.ContainsKey(N.Name))
                    {
                        dict.Add(N.Name, N);
                    }
                }
                foreach (CBusChannel N in newCBusChannelEntryList.Values)
                {
                    if (dict.ContainsKey(N.Name))
                    {
                        N.ID = dict[N.Name].ID;
                        N.SPID = dict[N.Name].SPID;
                        // Removing the match means a second imported channel with the same name
                        // does not reuse that ID, and gets a new one.
                        dict.Remove(N.Name);
                    }
                    else
                    {
                        N.SPID = new SharedPropertyID();
                        N.ID = _NextEntryID++;
                    }
                }
                // The wait form covers only the grid rebuild; the file read and the name matching
                // run before it opens.
                spm.ShowWaitForm();
                try
                {
                    CBusChannelListToTreeList(newCBusChannelEntryList, treeList1);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.Message);
                    SimpleTrace.Error(ex.ToString());
                }
                if (spm.IsSplashFormVisible)
                {
                    spm.CloseWaitForm();
                }
            }

        }

        #endregion


        #region GroupType und Ramp

        /// <summary>
        /// Maps a group-type display string back to the enum. Null, empty or unknown text gives
        /// Switching.
        /// </summary>
        private GroupTypes GetCBusGroupTypeEnumValue(string sGroupType)
        {
            GroupTypes type = GroupTypes.Switching;

            if (sGroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_ONOFF)
            {
                type = GroupTypes.Switching;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_DIMM)
            {
                type = GroupTypes.Lighting;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_SHUTTER)
            {
                type = GroupTypes.Shutter;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_TriggerControl_TriggerScene)
            {
                type = GroupTypes.Trigger;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_GROUP_TYPE_EnableControl_EnableNetworkVariable)
            {
                type = GroupTypes.NetworkVariable;
            }

            return type;
        }

        /// <summary>
        /// Inverse of GetCBusGroupTypeEnumValue. A value not listed gives an empty string, which
        /// reads back as Switching.
        /// </summary>
        private string GetCBusGroupTypeStringValue(GroupTypes groupType)
        {
            string name = string.Empty;

            switch (groupType)
            {
                case GroupTypes.Switching:
                    name = InvisibleRes.ENUM_CBUS_GROUP_TYPE_ONOFF;
                    break;
                case GroupTypes.Lighting:
                    name = InvisibleRes.ENUM_CBUS_GROUP_TYPE_DIMM;
                    break;
                case GroupTypes.Shutter:
                    name = InvisibleRes.ENUM_CBUS_GROUP_TYPE_SHUTTER;
                    break;
                case GroupTypes.Trigger:
                    name = InvisibleRes.ENUM_CBUS_GROUP_TYPE_TriggerControl_TriggerScene;
                    break;
                case GroupTypes.NetworkVariable:
                    name = InvisibleRes.ENUM_CBUS_GROUP_TYPE_EnableControl_EnableNetworkVariable;
                    break;
                default:
                    break;
            }

            return name;
        }

        /// <summary>
        /// Maps a ramp display string back to the Ramps enum. Unknown text, such as "not available"
        /// from the group-type handler, gives INSTANTANEOUS.
        /// </summary>
        private Ramps GetCBusRampEnumValue(string sGroupType)
        {
            Ramps ramp = Ramps.INSTANTANEOUS;

            if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_INSTANTANOUS)
            {
                ramp = Ramps.INSTANTANEOUS;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_4S)
            {
                ramp = Ramps._4S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_8S)
            {
                ramp = Ramps._8S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_12S)
            {
                ramp = Ramps._12S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_20S)
            {
                ramp = Ramps._20S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_30S)
            {
                ramp = Ramps._30S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_40S)
            {
                ramp = Ramps._40S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_60S)
            {
                ramp = Ramps._60S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_90S)
            {
                ramp = Ramps._90S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_120S)
            {
                ramp = Ramps._120S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_180S)
            {
                ramp = Ramps._180S;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_5M)
            {
                ramp = Ramps._5M;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_7M)
            {
                ramp = Ramps._7M;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_10M)
            {
                ramp = Ramps._10M;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_15M)
            {
                ramp = Ramps._15M;
            }
            else if (sGroupType == InvisibleRes.ENUM_CBUS_RAMPS_17M)
            {
                ramp = Ramps._17M;
            }

            return ramp;
        }

        /// <summary>
        /// Inverse of GetCBusRampEnumValue. A value not listed gives an empty string, which reads
        /// back as INSTANTANEOUS.
        /// </summary>
        private string GetCBusRampStringValue(Ramps ramp)
        {
            string name = string.Empty;

            switch (ramp)
            {
                case Ramps.INSTANTANEOUS:
                    name = InvisibleRes.ENUM_CBUS_RAMPS_INSTANTANOUS;
                    break;
                case Ramps._4S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_4S;
                    break;
                case Ramps._8S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_8S;
                    break;
                case Ramps._12S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_12S;
                    break;
                case Ramps._20S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_20S;
                    break;
                case Ramps._30S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_30S;
                    break;
                case Ramps._40S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_40S;
                    break;
                case Ramps._60S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_60S;
                    break;
                case Ramps._90S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_90S;
                    break;
                case Ramps._120S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_120S;
                    break;
                case Ramps._180S:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_180S;
                    break;
                case Ramps._5M:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_5M;
                    break;
                case Ramps._7M:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_7M;
                    break;
                case Ramps._10M:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_10M;
                    break;
                case Ramps._15M:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_15M;
                    break;
                case Ramps._17M:

                    name = InvisibleRes.ENUM_CBUS_RAMPS_17M;
                    break;
                default:
                    break;
            }

            return name;
        }

#endregion

        /// <summary>
        /// When the group type of the focused row becomes the on/off string, its ramp cell is set
        /// to "not available". ShowingEditor then keeps that cell closed, and the text reads back
        /// as INSTANTANEOUS.
        /// </summary>
        private void repositoryItemComboBoxGroupType_EditValueChanged(object sender, EventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;

            if (((ComboBoxEdit)sender).EditValue == (object)InvisibleRes.ENUM_CBUS_GROUP_TYPE_ONOFF)
            {
                node.SetValue(tcRamp.AbsoluteIndex, "not available");
            }
        }
    }
}
