/*
 * Provides a modal dialog for editing energy counter channels as rows of a DevExpress tree list,
 * one row per channel, with fifteen columns from name through internal ID. A caller sets
 * MainPowerLineChannelList first, because the EditValue setter and the main power line lookups
 * enumerate it. The caller then assigns EditValue, which copies the channels into
 * _EnergyCounterChannelEntryList and renders them sorted into treeList1. As cells validate, their
 * editors clamp and round the values, and the current and power editors also adjust sibling cells
 * in the focused row. Reading EditValue and exporting both rebuild an EnergyCounterChannelList
 * from the rows. Importing replaces the rows from an XML file, but refuses any file that lacks a
 * channel that was in use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraEditors;
using System.IO;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;

namespace Sydefen.Editors.EnergyCounter
{
    /// <summary>
    /// Tree cells are read by column AbsoluteIndex and written as object arrays whose element order
    /// must follow the column order set in InitializeComponent. Adding, removing or reordering a
    /// column therefore means updating btnNew_ItemClick, EnergyCounterChannelListToTreeList and
    /// TreeListToEnergyCounterChannelList together.
    /// </summary>
    public class ChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Container passed to the bar manager's constructor in InitializeComponent and disposed in
        /// Dispose.
        /// </summary>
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
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Name;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// ID handed to the next new row. The EditValue setter raises it past the largest existing
        /// key, btnNew uses and then increments it, and Import raises it past imported IDs; nothing
        /// here lowers it.
        /// </summary>
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPowerLineType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCosPhi;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_CosPhi;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLowerLimitCurrent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUpperLimitCurrent;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_LimitLowCurrent;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_LimitHighCurrent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroup;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOverloadWarningCurrent;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_OverloadWarningLevelCurrent;
        private DevExpress.XtraBars.BarButtonItem btnImport;
        private DevExpress.XtraBars.BarButtonItem btnExport;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Group;

        /// <summary>
        /// Main power channels offered in the Main Power Line column. It must be set before
        /// EditValue is assigned, since the setter and both name/ID lookups enumerate its Values
        /// with no null check.
        /// </summary>
        private Sydefen.Definitions.EnergyCounter.MainPowerChannelList _MainPowerLineChannelList = null;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_LimitLowPower;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_LimitHighPower;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_OverloadWarningLevelPower;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLowerLimitPower;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUpperLimitPower;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOverloadWarningPower;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOnTimeThreshold;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMainPower;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_MainPowerLine;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_PowerLineSelect;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_OnTimeThreshold;

        /// <summary>
        /// Extra names passed to EditorUtils.GenerateChannelName alongside the names already in the
        /// tree, and copied into every EditValue result.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Copy of the channels from the last EditValue assignment. Import checks it for in-use
        /// channels and takes SPIDs from it, and nothing here changes it after the setter runs.
        /// </summary>
        private EnergyCounterChannelList _EnergyCounterChannelEntryList = new EnergyCounterChannelList();
        /// <summary>
        /// Set only by the New and Delete handlers; btnCancel_Click prompts only when it is true.
        /// </summary>
        private bool _Modified = false;

        public ChannelListEditorForm()
        {
            InitializeComponent();
            // Cleared first so the combo box holds exactly these five resource strings. These are
            // the same strings the two GetEnergyCounterChannelPowerLineTypeEnumValue overloads
            // translate, so a chosen entry maps back to its PowerLineType when rows are read.
            repositoryItemComboBox_PowerLineSelect.Items.Clear();
            repositoryItemComboBox_PowerLineSelect.Items.Add(InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_230V);
            repositoryItemComboBox_PowerLineSelect.Items.Add(InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L2_230V);
            repositoryItemComboBox_PowerLineSelect.Items.Add(InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L3_230V);
            repositoryItemComboBox_PowerLineSelect.Items.Add(InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_STAR);
            repositoryItemComboBox_PowerLineSelect.Items.Add(InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_DELTA);
            treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// Set/Get PowerLineChannelList
        /// </summary>
        public MainPowerChannelList MainPowerLineChannelList
        {
            get { return _MainPowerLineChannelList; }
            set { _MainPowerLineChannelList = value; }
        }

        /// <summary>
        /// Das Editorfenster erhält eine EnergyCounterChannelList mit der Anwenderangaben
        /// vorbesetzt sind. Der Editor wird diese Liste dann verändern. Die veränderte Liste kann
        /// dann über EditValue zurückgegeben werden. 
        /// </summary>
        public EnergyCounterChannelList EditValue
        {
            // Builds a fresh list from the current rows on every read, so edits made in the tree
            // reach the caller only through this getter; _EnergyCounterChannelEntryList is not
            // consulted.
            get
            {
                EnergyCounterChannelList ssel = new EnergyCounterChannelList();
                TreeListToEnergyCounterChannelList(treeList1.Nodes, ssel);

                // The unallowed names go into a new StringList, so the returned list does not
                // share the form's own list object.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                    ssel.UnallowedNames.AddRange(_UnallowedNames);

                return ssel;
            }
            set
            {
                // A null value leaves the rows, the combo box items and _NextEntryID as they were.
                if (value != null)
                {
                    // repository ComboBox for MainPowerLine
                    repositoryItemComboBox_MainPowerLine.Items.Clear();
                    // Main power channel names become the only choices in the Main Power Line
                    // column; this throws if MainPowerLineChannelList was not set beforehand.
                    foreach (MainPowerChannel entry in _MainPowerLineChannelList.Values)
                    {
                        repositoryItemComboBox_MainPowerLine.Items.Add(entry.Name);
                    }

                    // copy EnergyCounterList to editor list          
                    _EnergyCounterChannelEntryList.Clear();

                    // Each key must parse as an integer, since Convert.ToInt32 throws on other
                    // text and the setter has no try. For example, keys "3", "7" and "5" with
                    // _NextEntryID at 0 leave it at 7, and the increment after the loop makes it
                    // 8.
                    foreach (String id in value.Keys)
                    {
                        _EnergyCounterChannelEntryList.Add(id, value[id]);

                        // search for next entry id
                        int n = System.Convert.ToInt32(id);
                        if (n > _NextEntryID)
                            _NextEntryID = n;
                    }
                    // Also runs for an empty list, so a first assignment of an empty list sets the
                    // next ID to 1.
                    _NextEntryID++;
                    // Renders from the private copy; row order comes from the comparer used in
                    // that method, not from the keys.
                    EnergyCounterChannelListToTreeList(_EnergyCounterChannelEntryList, treeList1);

                    // Cleared before copying so repeated assignments do not accumulate names.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                        _UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the bar manager created in it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.btnImport = new DevExpress.XtraBars.BarButtonItem();
            this.btnExport = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Group = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPowerLineType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_PowerLineSelect = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcMainPower = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_MainPowerLine = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCosPhi = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_CosPhi = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcLowerLimitCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_LimitLowCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcUpperLimitCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_LimitHighCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcOverloadWarningCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcLowerLimitPower = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_LimitLowPower = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcUpperLimitPower = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_LimitHighPower = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcOverloadWarningPower = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_OverloadWarningLevelPower = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcOnTimeThreshold = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_OnTimeThreshold = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Group)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_PowerLineSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_MainPowerLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_CosPhi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitLowCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitHighCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OverloadWarningLevelCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitLowPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitHighPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OverloadWarningLevelPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OnTimeThreshold)).BeginInit();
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
            this.btnImport,
            this.btnExport});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExport)});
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
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Id = 5;
            this.btnImport.Name = "btnImport";
            this.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImport_ItemClick);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Id = 6;
            this.btnExport.Name = "btnExport";
            this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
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
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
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
            this.tcGroup,
            this.tcPowerLineType,
            this.tcMainPower,
            this.tcCosPhi,
            this.tcLowerLimitCurrent,
            this.tcUpperLimitCurrent,
            this.tcOverloadWarningCurrent,
            this.tcLowerLimitPower,
            this.tcUpperLimitPower,
            this.tcOverloadWarningPower,
            this.tcOnTimeThreshold,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit_Name,
            this.repositoryItemCalcEdit_CosPhi,
            this.repositoryItemCalcEdit_LimitLowCurrent,
            this.repositoryItemCalcEdit_LimitHighCurrent,
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent,
            this.repositoryItemTextEdit_Group,
            this.repositoryItemCalcEdit_LimitLowPower,
            this.repositoryItemCalcEdit_LimitHighPower,
            this.repositoryItemCalcEdit_OverloadWarningLevelPower,
            this.repositoryItemComboBox_MainPowerLine,
            this.repositoryItemComboBox_PowerLineSelect,
            this.repositoryItemCalcEdit_OnTimeThreshold});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Name
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
            this.repositoryItemTextEdit_Name.Mask.EditMask = resources.GetString("repositoryItemTextEdit_Name.Mask.EditMask");
            this.repositoryItemTextEdit_Name.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit_Name.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.SaveLiteral")));
            this.repositoryItemTextEdit_Name.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
            this.repositoryItemTextEdit_Name.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcGroup
            // 
            this.tcGroup.ColumnEdit = this.repositoryItemTextEdit_Group;
            resources.ApplyResources(this.tcGroup, "tcGroup");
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
            // tcPowerLineType
            // 
            this.tcPowerLineType.ColumnEdit = this.repositoryItemComboBox_PowerLineSelect;
            resources.ApplyResources(this.tcPowerLineType, "tcPowerLineType");
            this.tcPowerLineType.FieldName = "PowerLineType";
            this.tcPowerLineType.Name = "tcPowerLineType";
            this.tcPowerLineType.OptionsColumn.AllowMove = false;
            this.tcPowerLineType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcPowerLineType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox_PowerLineSelect
            // 
            resources.ApplyResources(this.repositoryItemComboBox_PowerLineSelect, "repositoryItemComboBox_PowerLineSelect");
            this.repositoryItemComboBox_PowerLineSelect.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_PowerLineSelect.Buttons"))))});
            this.repositoryItemComboBox_PowerLineSelect.Name = "repositoryItemComboBox_PowerLineSelect";
            this.repositoryItemComboBox_PowerLineSelect.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcMainPower
            // 
            this.tcMainPower.ColumnEdit = this.repositoryItemComboBox_MainPowerLine;
            resources.ApplyResources(this.tcMainPower, "tcMainPower");
            this.tcMainPower.FieldName = "Main Power Line";
            this.tcMainPower.Name = "tcMainPower";
            // 
            // repositoryItemComboBox_MainPowerLine
            // 
            resources.ApplyResources(this.repositoryItemComboBox_MainPowerLine, "repositoryItemComboBox_MainPowerLine");
            this.repositoryItemComboBox_MainPowerLine.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_MainPowerLine.Buttons"))))});
            this.repositoryItemComboBox_MainPowerLine.Name = "repositoryItemComboBox_MainPowerLine";
            this.repositoryItemComboBox_MainPowerLine.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcCosPhi
            // 
            this.tcCosPhi.ColumnEdit = this.repositoryItemCalcEdit_CosPhi;
            resources.ApplyResources(this.tcCosPhi, "tcCosPhi");
            this.tcCosPhi.FieldName = "Cos Phi";
            this.tcCosPhi.Name = "tcCosPhi";
            this.tcCosPhi.OptionsColumn.AllowMove = false;
            this.tcCosPhi.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcCosPhi.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCalcEdit_CosPhi
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_CosPhi, "repositoryItemCalcEdit_CosPhi");
            this.repositoryItemCalcEdit_CosPhi.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_CosPhi.Buttons"))))});
            this.repositoryItemCalcEdit_CosPhi.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_CosPhi.Mask.EditMask = resources.GetString("repositoryItemCalcEdit_CosPhi.Mask.EditMask");
            this.repositoryItemCalcEdit_CosPhi.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemCalcEdit_CosPhi.Mask.IgnoreMaskBlank")));
            this.repositoryItemCalcEdit_CosPhi.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemCalcEdit_CosPhi.Mask.SaveLiteral")));
            this.repositoryItemCalcEdit_CosPhi.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemCalcEdit_CosPhi.Mask.ShowPlaceHolders")));
            this.repositoryItemCalcEdit_CosPhi.Name = "repositoryItemCalcEdit_CosPhi";
            this.repositoryItemCalcEdit_CosPhi.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit1_Validating);
            // 
            // tcLowerLimitCurrent
            // 
            this.tcLowerLimitCurrent.ColumnEdit = this.repositoryItemCalcEdit_LimitLowCurrent;
            resources.ApplyResources(this.tcLowerLimitCurrent, "tcLowerLimitCurrent");
            this.tcLowerLimitCurrent.FieldName = "Lower Limit Current";
            this.tcLowerLimitCurrent.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.tcLowerLimitCurrent.Name = "tcLowerLimitCurrent";
            this.tcLowerLimitCurrent.OptionsColumn.AllowMove = false;
            this.tcLowerLimitCurrent.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcLowerLimitCurrent.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCalcEdit_LimitLowCurrent
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_LimitLowCurrent, "repositoryItemCalcEdit_LimitLowCurrent");
            this.repositoryItemCalcEdit_LimitLowCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_LimitLowCurrent.Buttons"))))});
            this.repositoryItemCalcEdit_LimitLowCurrent.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_LimitLowCurrent.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitLowCurrent.Mask.IgnoreMaskBlank")));
            this.repositoryItemCalcEdit_LimitLowCurrent.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitLowCurrent.Mask.SaveLiteral")));
            this.repositoryItemCalcEdit_LimitLowCurrent.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitLowCurrent.Mask.ShowPlaceHolders")));
            this.repositoryItemCalcEdit_LimitLowCurrent.Name = "repositoryItemCalcEdit_LimitLowCurrent";
            this.repositoryItemCalcEdit_LimitLowCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_LowLimitCurrent_Validating);
            // 
            // tcUpperLimitCurrent
            // 
            this.tcUpperLimitCurrent.ColumnEdit = this.repositoryItemCalcEdit_LimitHighCurrent;
            resources.ApplyResources(this.tcUpperLimitCurrent, "tcUpperLimitCurrent");
            this.tcUpperLimitCurrent.FieldName = "Upper Limit Current";
            this.tcUpperLimitCurrent.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.tcUpperLimitCurrent.Name = "tcUpperLimitCurrent";
            this.tcUpperLimitCurrent.OptionsColumn.AllowMove = false;
            this.tcUpperLimitCurrent.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcUpperLimitCurrent.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCalcEdit_LimitHighCurrent
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_LimitHighCurrent, "repositoryItemCalcEdit_LimitHighCurrent");
            this.repositoryItemCalcEdit_LimitHighCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_LimitHighCurrent.Buttons"))))});
            this.repositoryItemCalcEdit_LimitHighCurrent.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_LimitHighCurrent.Mask.EditMask = resources.GetString("repositoryItemCalcEdit_LimitHighCurrent.Mask.EditMask");
            this.repositoryItemCalcEdit_LimitHighCurrent.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitHighCurrent.Mask.IgnoreMaskBlank")));
            this.repositoryItemCalcEdit_LimitHighCurrent.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitHighCurrent.Mask.SaveLiteral")));
            this.repositoryItemCalcEdit_LimitHighCurrent.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemCalcEdit_LimitHighCurrent.Mask.ShowPlaceHolders")));
            this.repositoryItemCalcEdit_LimitHighCurrent.Name = "repositoryItemCalcEdit_LimitHighCurrent";
            this.repositoryItemCalcEdit_LimitHighCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_HighLimitCurrent_Validating);
            // 
            // tcOverloadWarningCurrent
            // 
            this.tcOverloadWarningCurrent.ColumnEdit = this.repositoryItemCalcEdit_OverloadWarningLevelCurrent;
            resources.ApplyResources(this.tcOverloadWarningCurrent, "tcOverloadWarningCurrent");
            this.tcOverloadWarningCurrent.FieldName = "Overload Current";
            this.tcOverloadWarningCurrent.Name = "tcOverloadWarningCurrent";
            this.tcOverloadWarningCurrent.OptionsColumn.AllowMove = false;
            this.tcOverloadWarningCurrent.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcOverloadWarningCurrent.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCalcEdit_OverloadWarningLevelCurrent
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_OverloadWarningLevelCurrent, "repositoryItemCalcEdit_OverloadWarningLevelCurrent");
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_OverloadWarningLevelCurrent.Buttons"))))});
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.EditMask = resources.GetString("repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.EditMask");
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.IgnoreMaskBlank")));
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.SaveLiteral")));
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemCalcEdit_OverloadWarningLevelCurrent.Mask.ShowPlaceHolders")));
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Name = "repositoryItemCalcEdit_OverloadWarningLevelCurrent";
            this.repositoryItemCalcEdit_OverloadWarningLevelCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_OverCurrent_Validating);
            // 
            // tcLowerLimitPower
            // 
            this.tcLowerLimitPower.ColumnEdit = this.repositoryItemCalcEdit_LimitLowPower;
            resources.ApplyResources(this.tcLowerLimitPower, "tcLowerLimitPower");
            this.tcLowerLimitPower.FieldName = "Lower Limit Power";
            this.tcLowerLimitPower.Name = "tcLowerLimitPower";
            // 
            // repositoryItemCalcEdit_LimitLowPower
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_LimitLowPower, "repositoryItemCalcEdit_LimitLowPower");
            this.repositoryItemCalcEdit_LimitLowPower.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_LimitLowPower.Buttons"))))});
            this.repositoryItemCalcEdit_LimitLowPower.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_LimitLowPower.Name = "repositoryItemCalcEdit_LimitLowPower";
            this.repositoryItemCalcEdit_LimitLowPower.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_LimitLowPower_Validating);
            // 
            // tcUpperLimitPower
            // 
            this.tcUpperLimitPower.ColumnEdit = this.repositoryItemCalcEdit_LimitHighPower;
            resources.ApplyResources(this.tcUpperLimitPower, "tcUpperLimitPower");
            this.tcUpperLimitPower.FieldName = "Upper Limit Power";
            this.tcUpperLimitPower.Name = "tcUpperLimitPower";
            // 
            // repositoryItemCalcEdit_LimitHighPower
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_LimitHighPower, "repositoryItemCalcEdit_LimitHighPower");
            this.repositoryItemCalcEdit_LimitHighPower.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_LimitHighPower.Buttons"))))});
            this.repositoryItemCalcEdit_LimitHighPower.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_LimitHighPower.Name = "repositoryItemCalcEdit_LimitHighPower";
            this.repositoryItemCalcEdit_LimitHighPower.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_LimitHighPower_Validating);
            // 
            // tcOverloadWarningPower
            // 
            this.tcOverloadWarningPower.ColumnEdit = this.repositoryItemCalcEdit_OverloadWarningLevelPower;
            resources.ApplyResources(this.tcOverloadWarningPower, "tcOverloadWarningPower");
            this.tcOverloadWarningPower.FieldName = "Overload Power";
            this.tcOverloadWarningPower.Name = "tcOverloadWarningPower";
            // 
            // repositoryItemCalcEdit_OverloadWarningLevelPower
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_OverloadWarningLevelPower, "repositoryItemCalcEdit_OverloadWarningLevelPower");
            this.repositoryItemCalcEdit_OverloadWarningLevelPower.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_OverloadWarningLevelPower.Buttons"))))});
            this.repositoryItemCalcEdit_OverloadWarningLevelPower.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_OverloadWarningLevelPower.Name = "repositoryItemCalcEdit_OverloadWarningLevelPower";
            this.repositoryItemCalcEdit_OverloadWarningLevelPower.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_OverloadWarningLevelPower_Validating);
            // 
            // tcOnTimeThreshold
            // 
            this.tcOnTimeThreshold.ColumnEdit = this.repositoryItemCalcEdit_OnTimeThreshold;
            resources.ApplyResources(this.tcOnTimeThreshold, "tcOnTimeThreshold");
            this.tcOnTimeThreshold.FieldName = "On-Time Threshold [h]";
            this.tcOnTimeThreshold.Name = "tcOnTimeThreshold";
            // 
            // repositoryItemCalcEdit_OnTimeThreshold
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_OnTimeThreshold, "repositoryItemCalcEdit_OnTimeThreshold");
            this.repositoryItemCalcEdit_OnTimeThreshold.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_OnTimeThreshold.Buttons"))))});
            this.repositoryItemCalcEdit_OnTimeThreshold.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit_OnTimeThreshold.Name = "repositoryItemCalcEdit_OnTimeThreshold";
            this.repositoryItemCalcEdit_OnTimeThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_OnTimeThreshold_Validating);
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
            // ChannelListEditorForm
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
            this.Name = "ChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Group)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_PowerLineSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_MainPowerLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_CosPhi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitLowCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitHighCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OverloadWarningLevelCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitLowPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_LimitHighPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OverloadWarningLevelPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_OnTimeThreshold)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Button Handling
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any cell still being edited, so the name generator sees the committed
                // names.
                treeList1.PostEditor();

                // An empty requested name is passed together with the name column index, the
                // base-name resource, the unallowed names and "000"; whatever the generator
                // returns becomes the new row's name.
                string strNewName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.ENERGYCOUNTER_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // defaults
                string strPowerLineType = GetEnergyCounterChannelPowerLineTypeEnumValue(PowerLineType.PowerLineL1_230V);
                string strGroup = "";
                // "select" is also the fallback text of GetMainPowerLineString. Unless a main
                // power channel is actually named "select", GetMainPowerLineId turns it into -1
                // when rows are read.
                string strMainPower = "select";
                double dCosPhi = 1.0;
                double dLowerLimitCurrent = 0.0;
                double dUpperLimitCurrent = 0.0;
                double dOverloadWarningLevelCurrent = 0.0;
                double dLowerLimitPower = 0.0;
                double dUpperLimitPower = 0.0;
                double dOverloadWarningLevelPower = 0.0;
                // Stored as an int; the On-Time editor later writes back a double, and
                // TreeListToEnergyCounterChannelList reads either type through Convert.ToInt32.
                int OnTimeThresholdValue = 1000;
                bool bUsed = false;
                // New rows start with a fresh SharedPropertyID, as do imported rows with no
                // same-named predecessor.
                SharedPropertyID spid = new SharedPropertyID();

                // Element order follows the columns: name, group, power line, main power, cos phi,
                // three current values, three power values, on-time threshold, in-use, SPID, ID. A
                // null parent appends at top level. The ID must stay a boxed int, because the
                // reader unboxes it with a direct cast.
                TreeListNode nf = treeList1.AppendNode(new object[] { strNewName, strGroup, strPowerLineType, strMainPower, dCosPhi, dLowerLimitCurrent, dUpperLimitCurrent, dOverloadWarningLevelCurrent, dLowerLimitPower, dUpperLimitPower, dOverloadWarningLevelPower, OnTimeThresholdValue, bUsed, spid, _NextEntryID }, null);
                // Incremented after use so the next new row gets a different ID.
                _NextEntryID++;
                treeList1.FocusedNode = nf;
                _Modified = true;
            }
            catch (System.Exception ex)
            {
                // The error is shown to the user and traced; depending on where the exception
                // arose, the row may not have been appended.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Does nothing when no row is focused.
                if (treeList1.FocusedNode != null)
                {
                    // Removes from the top-level node collection, which is where this form appends
                    // every row.
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (System.Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts each node of the given collection into an EnergyCounterChannel keyed by its ID
        /// as text; child nodes are not visited. A node whose cells fail to convert or cast is
        /// traced and skipped, so the result can hold fewer channels than there are rows.
        /// </summary>
        public void TreeListToEnergyCounterChannelList(TreeListNodes nodes, EnergyCounterChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                EnergyCounterChannel ece = new EnergyCounterChannel();
                try
                {
                    // A null name leaves whatever Name a new EnergyCounterChannel starts with.
                    string strName = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (strName != null)
                        ece.Name = strName;
                    ece.Group = (string)node.GetValue(tcGroup.AbsoluteIndex);
                    // Power line text that matches none of the five resource strings becomes
                    // PowerLineL1_230V.
                    ece.PowerLineType = GetEnergyCounterChannelPowerLineTypeEnumValue((string)node.GetValue(tcPowerLineType.AbsoluteIndex));
                    // Text that matches no main power channel name, including the "select"
                    // placeholder, becomes -1.
                    ece.MainPowerLineId = GetMainPowerLineId(Convert.ToString(node.GetValue(tcMainPower.AbsoluteIndex)));
                    ece.CosPhi = Convert.ToDouble(node.GetValue(tcCosPhi.AbsoluteIndex));
                    ece.LowerLimitCurrent = Convert.ToDouble(node.GetValue(tcLowerLimitCurrent.AbsoluteIndex));
                    ece.UpperLimitCurrent = Convert.ToDouble(node.GetValue(tcUpperLimitCurrent.AbsoluteIndex));
                    ece.LineWarningOverCurrent = Convert.ToDouble(node.GetValue(tcOverloadWarningCurrent.AbsoluteIndex));
                    ece.LowerLimitPower = Convert.ToDouble(node.GetValue(tcLowerLimitPower.AbsoluteIndex));
                    ece.UpperLimitPower = Convert.ToDouble(node.GetValue(tcUpperLimitPower.AbsoluteIndex));
                    ece.LineWarningOverPower = Convert.ToDouble(node.GetValue(tcOverloadWarningPower.AbsoluteIndex));
                    // Convert.ToInt32 accepts both the int default and the double written back by
                    // the On-Time editor.
                    ece.OnTimeThreshold = Convert.ToInt32(node.GetValue(tcOnTimeThreshold.AbsoluteIndex));
                    // These are direct casts, so SPID must hold a SharedPropertyID and ID a boxed
                    // int. Otherwise the row is dropped by the catch below.
                    ece.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    ece.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    // store entry
                    ssel.Add(ece.ID.ToString(), ece);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps a PowerLineType to its display string. Any value not listed returns String.Empty,
        /// which the string overload reads back as PowerLineL1_230V.
        /// </summary>
        private string GetEnergyCounterChannelPowerLineTypeEnumValue(PowerLineType EnumValue)
        {
            string value = String.Empty;

            switch (EnumValue)
            {
                case PowerLineType.PowerLineL1_230V:
                    value = InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_230V;
                    break;
                case PowerLineType.PowerLineL2_230V:
                    value = InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L2_230V;
                    break;
                case PowerLineType.PowerLineL3_230V:
                    value = InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L3_230V;
                    break;
                case PowerLineType.PowerLineL1_L2_L3_400V_STAR:
                    value = InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_STAR;
                    break;
                case PowerLineType.PowerLineL1_L2_L3_400V_DELTA:
                    value = InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_DELTA;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Reverse mapping by exact string equality. Null or unknown text yields PowerLineL1_230V,
        /// the same result as a genuine L1 string.
        /// </summary>
        private PowerLineType GetEnergyCounterChannelPowerLineTypeEnumValue(string sValue)
        {
            PowerLineType value = PowerLineType.PowerLineL1_230V;
            if (sValue == InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_230V)
            {
                value = PowerLineType.PowerLineL1_230V;
            }
            else if (sValue == InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L2_230V)
            {
                value = PowerLineType.PowerLineL2_230V;
            }
            else if (sValue == InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L3_230V)
            {
                value = PowerLineType.PowerLineL3_230V;
            }
            else if (sValue == InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_STAR)
            {
                value = PowerLineType.PowerLineL1_L2_L3_400V_STAR;
            }
            else if (sValue == InvisibleRes.ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_DELTA)
            {
                value = PowerLineType.PowerLineL1_L2_L3_400V_DELTA;
            }
            return value;
        }

        /// <summary>
        /// Rebuilds every row of treeList1 from the channels in ssel, with layout suspended while
        /// the nodes are appended.
        /// </summary>
        public void EnergyCounterChannelListToTreeList(EnergyCounterChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            // Um alle Channels in der Baumdarstellung nach dem Namen zu sortieren, müssen die
            // Channelobjekte in ein ArrayList abgelegt werden.
            ArrayList al = new ArrayList();
            foreach (String key in ssel.Keys)
            {
                EnergyCounterChannel ece = ssel[key];
                al.Add(ece);
            }
            // The channel objects themselves are sorted with CompareStringsWithDigits, so
            // displayed order comes from that comparer rather than from the dictionary keys.
            IComparer icChannel = new CompareStringsWithDigits();
            al.Sort(icChannel);
            for (int i = 0; i < al.Count; i++)
            {
                EnergyCounterChannel ece = (EnergyCounterChannel)al[i];
                string strPowerLineType = GetEnergyCounterChannelPowerLineTypeEnumValue(ece.PowerLineType);
                string strGroup = ece.Group;
                // A MainPowerLineId with no matching main power channel, such as -1, is shown as
                // "select".
                string strMainPower = GetMainPowerLineString(ece.MainPowerLineId);

                // Element order must match the column order, as in btnNew_ItemClick, and a parent
                // of -1 appends at the root. The in-use value comes from GetInUse and cannot be
                // edited, because treeList1_ShowingEditor cancels that column.
                TreeListNode tn = treeList1.AppendNode(
                        new object[] {
                        ece.Name,
                        strGroup,
                        strPowerLineType,
                        strMainPower,
                        ece.CosPhi,
                        ece.LowerLimitCurrent,
                        ece.UpperLimitCurrent,
                        ece.LineWarningOverCurrent,
                        ece.LowerLimitPower,
                        ece.UpperLimitPower,
                        ece.LineWarningOverPower,
                        ece.OnTimeThreshold,
                        ece.GetInUse(),
                        ece.SPID,
                        ece.ID
                        }, -1);
            }
            // Layout resumes and the list repaints once, after all rows have been appended.
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Linear search in which the first main power channel with the given ID wins; when nothing
        /// matches, the result is "select".
        /// </summary>
        private string GetMainPowerLineString(int powerLineId)
        {
            string value = "select";

            foreach (MainPowerChannel entry in _MainPowerLineChannelList.Values)
            {
                if (entry.ID == powerLineId)
                {
                    value = entry.Name;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// Exact name match in which the first channel wins and no match gives -1. If two main
        /// power channels share a name, only the first one's ID can come out of this lookup.
        /// </summary>
        private int GetMainPowerLineId(string powerLineName)
        {
            int id = -1;

            foreach (MainPowerChannel entry in _MainPowerLineChannelList.Values)
            {
                if (entry.Name == powerLineName)
                {
                    id = entry.ID;
                    break;
                }
            }
            return id;
        }


        /// <summary>
        /// Replaces the Cancel button's preset result. With changes from New or Delete,
        /// DataChanged.CheckYesNo decides: Yes closes with Cancel, and any other answer closes with
        /// OK. Without such changes, the form closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // wenn Modified, dann ok/cancel abfrage
                // ansonsten kein Prompt
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);

                    if (dr == DialogResult.Yes)
                        DialogResult = DialogResult.Cancel;
                    else
                        DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (System.Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs when a name cell validates. The typed text goes through
        /// EditorUtils.GenerateChannelName with the other names, and the result replaces it.
        /// Validation is never cancelled; on an exception, the failure is only traced and the typed
        /// text stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string strName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue =
                    EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, strName, InvisibleRes.ENERGYCOUNTER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Cancelling here keeps the in-use column read-only while every other column stays
        /// editable.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode nodeFocused = treeList1.FocusedNode;
            int focusedColumnIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
            if (focusedColumnIndex == tcInUse.AbsoluteIndex)
                e.Cancel = true;
        }

        /// <summary>
        /// The Help button is hidden in InitializeComponent, and this handler has no body.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void repositoryItemCalcEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dCos = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dCos < 0.0) dCos = 0.0;
                if (dCos > 1.0) dCos = 1.0;

                ((CalcEdit)sender).EditValue = Math.Round(dCos,2);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clamps the lower current limit to 0..99, raises the upper limit and the overload warning
        /// to it where they lie below, and rounds the cell to one decimal. For example, 12.34 with
        /// upper 10 and overload 11 sets both siblings to the unrounded 12.34 and the cell to 12.3.
        /// </summary>
        private void repositoryItemCalcEdit_LowLimitCurrent_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99.0) dValue = 99.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcUpperLimitCurrent);
                if (dValue > dTargetValue)
                    treeList1.FocusedNode.SetValue(tcUpperLimitCurrent, dValue);

                // überlast darf nicht niedriger als low
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcOverloadWarningCurrent);
                if (dValue > dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcOverloadWarningCurrent, dValue);

                ((CalcEdit)sender).EditValue = Math.Round(dValue,1);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clamps the upper current limit to 0..99, lowers the lower limit to it, and raises the
        /// overload warning to it. For example, 5 with lower 8 and overload 4 sets both siblings to
        /// 5, keeping lower ≤ upper ≤ overload.
        /// </summary>
        private void repositoryItemCalcEdit_HighLimitCurrent_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99.0) dValue = 99.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcLowerLimitCurrent);
                if (dValue < dTargetValue)
                    treeList1.FocusedNode.SetValue(tcLowerLimitCurrent, dValue);

                // überlast darf nicht niedriger als high
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcOverloadWarningCurrent);
                if (dValue > dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcOverloadWarningCurrent, dValue);

                ((CalcEdit)sender).EditValue = Math.Round(dValue,1);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clamps the overload warning to 0..99 and pulls the lower and upper limits down to it
        /// where they lie above. For example, 6 with lower 8 and upper 9 sets both to 6, preserving
        /// lower ≤ upper ≤ overload.
        /// </summary>
        private void repositoryItemCalcEdit_OverCurrent_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99.0) dValue = 99.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcLowerLimitCurrent);
                if (dValue < dTargetValue)
                    treeList1.FocusedNode.SetValue(tcLowerLimitCurrent, dValue);
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcUpperLimitCurrent);
                if (dValue < dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcUpperLimitCurrent, dValue);

                ((CalcEdit)sender).EditValue = Math.Round(dValue,1);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void btnExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Serializes the current rows after the user picks a file; cancelling the dialog writes
        /// nothing. Failures while opening or serializing are shown and traced, and the writer is
        /// closed in finally.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            DialogResult dr = dlg.ShowDialog();
            if (dr == DialogResult.OK)
            {
                EnergyCounterChannelList ssel = new EnergyCounterChannelList();
                TreeListToEnergyCounterChannelList(treeList1.Nodes, ssel);
                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(dlg.FileName);
                    System.Xml.Serialization.XmlSerializer ser =
                        new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    ser.Serialize(writer, ssel);
                }
                catch (System.Exception ex)
                {
                    MsgBoxes.Error("EnergyCounter Channel Editor: Error exporting channels/events." + ex.ToString());
                    SimpleTrace.Error("EnergyCounter Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (writer != null)
                        writer.Close();
                }
            }
        }

        /// <summary>
        /// Lets the user pick an XML file and deserializes it as an EnergyCounterChannelList.
        /// Cancelling the dialog changes nothing.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;
            OpenFileDialog dlg = new OpenFileDialog();
            EnergyCounterChannelList ssel = new EnergyCounterChannelList();
            DialogResult dr = dlg.ShowDialog();
            if (dr == DialogResult.OK)
            {

                try
                {
                    reader = new StreamReader(dlg.FileName);
                    System.Xml.Serialization.XmlSerializer ser =
                        new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    ssel = (EnergyCounterChannelList)ser.Deserialize(reader);
                    bool bInUseError = false;
                    // Es dürfen keine InUse Objekte durch den Import verschwinden.                        
                    foreach (EnergyCounterChannel entry in _EnergyCounterChannelEntryList.Values)
                    {
                        // Checks only channels that were in use in the list from the last
                        // EditValue assignment, and matches them by Name, not ID. For example, an
                        // in-use channel missing from the file by name blocks the whole import.
                        if (entry.GetInUse())
                        {
                            bool bInImport = false;
                            foreach (EnergyCounterChannel import in ssel.Values)
                            {
                                if (import.Name == entry.Name)
                                {
                                    bInImport = true;
                                    break;
                                }
                            }
                            // if not in import...
                            if (!bInImport)
                            {
                                bInUseError = true;
                                break;
                            }
                        }
                    } // foreach
                    if (bInUseError)
                    {
                        // The message text comes from this form's own resources under "sError";
                        // the rows are left as they were.
                        ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelListEditorForm));
                        MsgBoxes.Error(resources.GetString("sError"));
                    }
                    else // move schon gesetzte spid...
                    {
                        foreach (EnergyCounterChannel import in ssel.Values)
                        {
                            // A same-named channel from the last assigned list passes its SPID to
                            // the imported one. Otherwise the imported SPID is replaced by a fresh
                            // SharedPropertyID, so no SPID read from the file survives.
                            EnergyCounterChannel old = null;
                            foreach (EnergyCounterChannel entry in _EnergyCounterChannelEntryList.Values)
                            {
                                if (import.Name == entry.Name)
                                {
                                    old = entry;
                                    break;
                                }
                            }
                            // Keeps new rows from reusing imported IDs; for example, an imported
                            // ID of 12 while the next ID is 5 raises it to 13.
                            if (import.ID >= _NextEntryID)
                                _NextEntryID = import.ID + 1;
                            // found -> fill spid
                            if (old != null)
                                import.SetSPID(old.GetSPID());
                            else // or delete existing spids if obsolete
                                import.SetSPID(new SharedPropertyID());
                        }
                        // Replaces all rows, while _Modified and _EnergyCounterChannelEntryList
                        // stay unchanged.
                        EnergyCounterChannelListToTreeList(ssel, treeList1);
                    }
                }
                catch (System.Exception ex)
                {
                    // Read, parse and conversion failures are only traced; the user sees no
                    // message.
                    SimpleTrace.Error("EnergyCounter Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        /// <summary>
        /// Clamps the lower power limit to 0..99999 and raises the upper limit and overload warning
        /// to it where they lie below. The cell is floored to a whole number. For example, 250.9
        /// with upper 200 sets the upper limit to the unfloored 250.9 and the cell to 250.
        /// </summary>
        private void repositoryItemCalcEdit_LimitLowPower_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99999.0) dValue = 99999.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcUpperLimitPower);
                if (dValue > dTargetValue)
                    treeList1.FocusedNode.SetValue(tcUpperLimitPower, dValue);

                // überlast darf nicht niedriger als low
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcOverloadWarningPower);
                if (dValue > dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcOverloadWarningPower, dValue);

                ((CalcEdit)sender).EditValue = Math.Floor(dValue);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Clamps the upper power limit to 0..99999, lowers the lower limit to it, and raises the
        /// overload warning to it. The cell is then floored. For example, 120.5 with lower 150 sets
        /// the lower limit to 120.5 and the cell to 120.
        /// </summary>
        private void repositoryItemCalcEdit_LimitHighPower_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99999.0) dValue = 99999.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcLowerLimitPower);
                if (dValue < dTargetValue)
                    treeList1.FocusedNode.SetValue(tcLowerLimitPower, dValue);

                // überlast darf nicht niedriger als high
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcOverloadWarningPower);
                if (dValue > dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcOverloadWarningPower, dValue);

                ((CalcEdit)sender).EditValue = Math.Floor(dValue);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }        
        }

        /// <summary>
        /// Clamps the power overload warning to 0..99999 and pulls the lower and upper power limits
        /// down to it where they lie above. The cell is then floored.
        /// </summary>
        private void repositoryItemCalcEdit_OverloadWarningLevelPower_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99999.0) dValue = 99999.0;

                // hoch- und niedriglimit dürfen sich nicht schneiden
                double dTargetValue = (double)treeList1.FocusedNode.GetValue(tcLowerLimitPower);
                if (dValue < dTargetValue)
                    treeList1.FocusedNode.SetValue(tcLowerLimitPower, dValue);
                double dBoundaryValue = (double)treeList1.FocusedNode.GetValue(tcUpperLimitPower);
                if (dValue < dBoundaryValue)
                    treeList1.FocusedNode.SetValue(tcUpperLimitPower, dValue);

                ((CalcEdit)sender).EditValue = Math.Floor(dValue);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Only clamps to 0..99999 and floors, with no sibling checks. For example, 1500.8 becomes
        /// 1500 and -3 becomes 0.
        /// </summary>
        private void repositoryItemCalcEdit_OnTimeThreshold_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                double dValue = Convert.ToDouble(((CalcEdit)sender).EditValue);
                // validate
                if (dValue < 0.0) dValue = 0.0;
                if (dValue > 99999.0) dValue = 99999.0;

                ((CalcEdit)sender).EditValue = Math.Floor(dValue);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
