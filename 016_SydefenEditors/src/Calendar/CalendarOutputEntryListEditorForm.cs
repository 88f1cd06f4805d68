/*
 * Lets a user edit a list of calendar outputs as rows of a DevExpress tree list, one root row per
 * output. The row columns hold the name, active and inactive values, color, start and end offsets
 * with their values, send state, visibility, selected users as a comma-separated string, an in-use
 * flag, a shared property ID and a unique ID. The EditValue setter copies an incoming list and
 * fills the rows through CalendarOutputEntryListToTreeList. The getter rebuilds a new list from
 * the rows through TreeListToCalendarOutputEntryList, so between the two the rows are the only
 * working copy. Toolbar buttons add, delete, export and import rows, and the user names passed to
 * the constructor fill the users drop-down and give new rows their default selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Calendar;
using System.Collections.Generic;
using Sydefen.Definitions.DataPoint;
using System.IO;
using System.Xml.Serialization;
using Sydefen.Editors.DataPoint;
using System.Windows.Forms;
using System.Linq;
using Sydefen.CYTEZAObjectsHandling;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;
using CSharpUtils;
using Sydefen.Definitions.ConsumptionValueStorage;

namespace Sydefen.Editors.Calendar
{
    /// <summary>
    /// Editor for the calendar output channels.
    /// </summary>
    public partial class CalendarOutputEntryListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Channel management
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit_Users;
        private TreeListColumn tcUsers;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImport;
        private TreeListColumn tcAppointmentVisible;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemChkEdit_Visible;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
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
        private TreeListColumn tcValueActive;
        private TreeListColumn tcValueInactive;
        private TreeListColumn tcColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit_Color;
        private TreeListColumn tcName;
        private TreeListColumn tcSPID;
        private TreeListColumn tcSendState;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_SendState;
        private TreeListColumn tcGuid;
        private TreeListColumn tcInUse;
        private TreeListColumn tcAppointmentStartOffset;
        private TreeListColumn tcAppointmentStartValue;
        private TreeListColumn tcAppointmentEndOffset;
        private TreeListColumn tcAppointmentEndValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_StartOffset;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_EndOffset;
        /// <summary>
        /// Set to true by adding a row, deleting a row and importing a name list, and read only by
        /// btnCancel_Click to decide whether to ask before closing.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Feeds the users drop-down through init, the default users string of new rows, and the
        /// user entries built by SetAllSelectedUsers and SetSelectedUser; init only appends items
        /// and does not clear ones already there.
        /// </summary>
        public List<string> UserNameList
        {
            get { return _UserNameList; }
            set { _UserNameList = value; }
        }
        private List<string> _UserNameList = new List<string>();

        /// <summary>
        /// One editor instance shared by the four value columns; it is created here rather than in
        /// components, so Dispose releases it separately.
        /// </summary>
        public Sydefen.Editors.DataPoint.RepositoryItemValueEditor valEdit1 = new Sydefen.Editors.DataPoint.RepositoryItemValueEditor();

        /// <summary>
        /// The calendar output scene list
        /// </summary>
        CalendarOutputList _CalendarOutputList = new CalendarOutputList();
        /// <summary>
        /// Names that generated output names must avoid; copied in by the EditValue setter and
        /// handed back by the getter.
        /// </summary>
        StringList _UnallowedNames = new StringList();


        /// <summary>
        /// Constuructor
        /// </summary>
        public CalendarOutputEntryListEditorForm(List<string> UserNameList)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Has to be set after InitializeComponent and before init, which reads it; a null list
            // makes the foreach in init throw.
            this.UserNameList = UserNameList;

            // Active, inactive, start-offset and end-offset values all use the same value editor.
            tcValueActive.ColumnEdit = valEdit1;
            tcValueInactive.ColumnEdit = valEdit1;
            tcAppointmentStartValue.ColumnEdit = valEdit1;
            tcAppointmentEndValue.ColumnEdit = valEdit1;


            // Value edits go to the same change handler that the check edits, the users drop-down
            // and the spin edits use.
            valEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);

            treeList1.ColumnPanelRowHeight = 20;

            // Fills the users drop-down with the names just stored.
            init();
        }

        public void init()
        {
            foreach (var item in UserNameList)
            {
                repositoryItemCheckedComboBoxEdit_Users.Items.Add(item);
            }
        }

        public CalendarOutputList EditValue
        {
            get
            {
                // Each get builds a new list from the current rows, so rows edited since the last
                // get are included, and rows that fail conversion are left out.
                CalendarOutputList list = new CalendarOutputList();
                TreeListToCalendarOutputEntryList(treeList1.Nodes, list);
                // A new StringList is used so the caller does not share the form's own list of
                // forbidden names.
                list.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    list.UnallowedNames.AddRange(_UnallowedNames);
                }
                return list;
            }

            set
            {
                // A null value leaves the rows and the forbidden names as they were.
                if (value != null)
                {
                    // The entries are copied by key into the form's own list before the rows are
                    // built from it.
                    _CalendarOutputList.Clear();
                    foreach (Guid key in value.Keys)
                    {
                        _CalendarOutputList.Add(key, value[key]);
                    }
                    // This clears all existing rows first, so the incoming list replaces
                    // everything the grid showed.
                    CalendarOutputEntryListToTreeList(_CalendarOutputList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }
        public BaseEdit be { get; set; }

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
                // valEdit1 was never added to components, so it would not be released without this
                // call.
                valEdit1.Dispose();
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalendarOutputEntryListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemImport = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcValueActive = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcValueInactive = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcColor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemColorEdit_Color = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.tcAppointmentStartOffset = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_StartOffset = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAppointmentStartValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcAppointmentEndOffset = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_EndOffset = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAppointmentEndValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSendState = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_SendState = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAppointmentVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemChkEdit_Visible = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcUsers = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckedComboBoxEdit_Users = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcGuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit_Color)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_StartOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_EndOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_SendState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkEdit_Visible)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Users)).BeginInit();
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
            this.barButtonItem_Export,
            this.barButtonItemImport,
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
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
            // barButtonItem_Export
            // 
            resources.ApplyResources(this.barButtonItem_Export, "barButtonItem_Export");
            this.barButtonItem_Export.Id = 4;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
            // 
            // barButtonItemImport
            // 
            resources.ApplyResources(this.barButtonItemImport, "barButtonItemImport");
            this.barButtonItemImport.Id = 5;
            this.barButtonItemImport.Name = "barButtonItemImport";
            this.barButtonItemImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImport_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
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
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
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
            this.tcValueActive,
            this.tcValueInactive,
            this.tcColor,
            this.tcAppointmentStartOffset,
            this.tcAppointmentStartValue,
            this.tcAppointmentEndOffset,
            this.tcAppointmentEndValue,
            this.tcSendState,
            this.tcAppointmentVisible,
            this.tcUsers,
            this.tcInUse,
            this.tcSPID,
            this.tcGuid});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.CustomizationFormBounds = new System.Drawing.Rectangle(1521, 701, 250, 200);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemColorEdit_Color,
            this.repositoryItemTextEdit_Name,
            this.repositoryItemCheckEdit_SendState,
            this.repositoryItemSpinEdit_StartOffset,
            this.repositoryItemSpinEdit_EndOffset,
            this.repositoryItemCheckedComboBoxEdit_Users,
            this.repItemChkEdit_Visible});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            // 
            // repositoryItemTextEdit_Name
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
            this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
            this.repositoryItemTextEdit_Name.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcValueActive
            // 
            resources.ApplyResources(this.tcValueActive, "tcValueActive");
            this.tcValueActive.FieldName = "Value Active ";
            this.tcValueActive.Name = "tcValueActive";
            this.tcValueActive.Tag = "multiselect";
            // 
            // tcValueInactive
            // 
            resources.ApplyResources(this.tcValueInactive, "tcValueInactive");
            this.tcValueInactive.FieldName = "Value Inactive";
            this.tcValueInactive.Name = "tcValueInactive";
            this.tcValueInactive.Tag = "multiselect";
            // 
            // tcColor
            // 
            resources.ApplyResources(this.tcColor, "tcColor");
            this.tcColor.ColumnEdit = this.repositoryItemColorEdit_Color;
            this.tcColor.FieldName = "Color";
            this.tcColor.Name = "tcColor";
            this.tcColor.OptionsColumn.AllowMove = false;
            this.tcColor.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcColor.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemColorEdit_Color
            // 
            this.repositoryItemColorEdit_Color.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit_Color.Buttons"))))});
            this.repositoryItemColorEdit_Color.Name = "repositoryItemColorEdit_Color";
            this.repositoryItemColorEdit_Color.NullColor = System.Drawing.Color.Empty;
            // 
            // tcAppointmentStartOffset
            // 
            resources.ApplyResources(this.tcAppointmentStartOffset, "tcAppointmentStartOffset");
            this.tcAppointmentStartOffset.ColumnEdit = this.repositoryItemSpinEdit_StartOffset;
            this.tcAppointmentStartOffset.FieldName = "Start Offset";
            this.tcAppointmentStartOffset.Name = "tcAppointmentStartOffset";
            this.tcAppointmentStartOffset.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_StartOffset
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_StartOffset, "repositoryItemSpinEdit_StartOffset");
            this.repositoryItemSpinEdit_StartOffset.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_StartOffset.MaskSettings.Set("mask", "n0");
            this.repositoryItemSpinEdit_StartOffset.Name = "repositoryItemSpinEdit_StartOffset";
            this.repositoryItemSpinEdit_StartOffset.Leave += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);
            // 
            // tcAppointmentStartValue
            // 
            resources.ApplyResources(this.tcAppointmentStartValue, "tcAppointmentStartValue");
            this.tcAppointmentStartValue.FieldName = "Start Offset Value";
            this.tcAppointmentStartValue.Name = "tcAppointmentStartValue";
            this.tcAppointmentStartValue.Tag = "multiselect";
            // 
            // tcAppointmentEndOffset
            // 
            resources.ApplyResources(this.tcAppointmentEndOffset, "tcAppointmentEndOffset");
            this.tcAppointmentEndOffset.ColumnEdit = this.repositoryItemSpinEdit_EndOffset;
            this.tcAppointmentEndOffset.FieldName = "End Offset";
            this.tcAppointmentEndOffset.Name = "tcAppointmentEndOffset";
            this.tcAppointmentEndOffset.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_EndOffset
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_EndOffset, "repositoryItemSpinEdit_EndOffset");
            this.repositoryItemSpinEdit_EndOffset.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_EndOffset.Name = "repositoryItemSpinEdit_EndOffset";
            this.repositoryItemSpinEdit_EndOffset.Leave += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);
            // 
            // tcAppointmentEndValue
            // 
            resources.ApplyResources(this.tcAppointmentEndValue, "tcAppointmentEndValue");
            this.tcAppointmentEndValue.FieldName = "End Offset Value";
            this.tcAppointmentEndValue.Name = "tcAppointmentEndValue";
            this.tcAppointmentEndValue.Tag = "multiselect";
            // 
            // tcSendState
            // 
            resources.ApplyResources(this.tcSendState, "tcSendState");
            this.tcSendState.ColumnEdit = this.repositoryItemCheckEdit_SendState;
            this.tcSendState.FieldName = "Send state";
            this.tcSendState.Name = "tcSendState";
            this.tcSendState.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_SendState
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_SendState, "repositoryItemCheckEdit_SendState");
            this.repositoryItemCheckEdit_SendState.Name = "repositoryItemCheckEdit_SendState";
            this.repositoryItemCheckEdit_SendState.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);
            // 
            // tcAppointmentVisible
            // 
            resources.ApplyResources(this.tcAppointmentVisible, "tcAppointmentVisible");
            this.tcAppointmentVisible.ColumnEdit = this.repItemChkEdit_Visible;
            this.tcAppointmentVisible.FieldName = "Visible";
            this.tcAppointmentVisible.Name = "tcAppointmentVisible";
            this.tcAppointmentVisible.Tag = "multiselect";
            // 
            // repItemChkEdit_Visible
            // 
            resources.ApplyResources(this.repItemChkEdit_Visible, "repItemChkEdit_Visible");
            this.repItemChkEdit_Visible.Name = "repItemChkEdit_Visible";
            this.repItemChkEdit_Visible.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repItemChkEdit_Visible.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);
            // 
            // tcUsers
            // 
            resources.ApplyResources(this.tcUsers, "tcUsers");
            this.tcUsers.ColumnEdit = this.repositoryItemCheckedComboBoxEdit_Users;
            this.tcUsers.FieldName = "Users";
            this.tcUsers.Name = "tcUsers";
            this.tcUsers.Tag = "multiselect";
            // 
            // repositoryItemCheckedComboBoxEdit_Users
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit_Users, "repositoryItemCheckedComboBoxEdit_Users");
            this.repositoryItemCheckedComboBoxEdit_Users.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit_Users.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit_Users.Name = "repositoryItemCheckedComboBoxEdit_Users";
            this.repositoryItemCheckedComboBoxEdit_Users.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit_EditValueChanged);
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
            // tcGuid
            // 
            this.tcGuid.Name = "tcGuid";
            this.tcGuid.OptionsColumn.AllowMove = false;
            this.tcGuid.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcGuid.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // CalendarOutputEntryListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("CalendarOutputEntryListEditorForm.IconOptions.Icon")));
            this.Name = "CalendarOutputEntryListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit_Color)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_StartOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_EndOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_SendState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkEdit_Visible)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Users)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// User has pressed the add button
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The new name comes from EditorUtils.GenerateChannelName, which is given the name
                // column, the output-name resource text, _UnallowedNames and a "000" argument; the
                // name validator calls it the same way.
                string sel = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.OUTPUT_NAME, _UnallowedNames, "000");


                // Each new row gets a random opaque color; Color.FromArgb with three bytes sets
                // alpha to 255.
                Random random = new Random();
                byte r = (byte)random.Next(0, 255);
                byte g = (byte)random.Next(0, 255);
                byte b = (byte)random.Next(0, 255);
                Color c = Color.FromArgb(r, g, b);

                // AppendNode assigns these values by position, so their order must match the order
                // of treeList1.Columns.AddRange. A null parent makes the node a root row. A new
                // row is active true, inactive false, has zero offsets, has send state off, is
                // visible, has every known user selected, is not in use, and gets a new
                // SharedPropertyID and Guid.
                TreeListNode node = treeList1.AppendNode(new object[] {
                    sel,                                                    //The output name
                    new DataPointBooleanValue(true),                        //StartValue
                    new DataPointBooleanValue(false),                      //EndValue
                    c,                                                      //Color
                    0,                                                      // tcAppointmentStartOffset
                    new DataPointDataEdit(new DataPointBooleanValue(true)) ,    // tcAppointmentStartValue
                    0,                                                      // tcAppointmentEndOffset
                    new DataPointDataEdit(new DataPointBooleanValue(false)),   // tcAppointmentEndValue
                    false,                                                  //SendState
                    true,                                                        //Visibility state


                    GetCsvFromUserNames(),                                  //UserCSV
                    false,                                                  //In use
                    new SharedPropertyID(),                                 //SPIO
                    Guid.NewGuid()                                          //Unique ID


                }, null);

                // Focusing the new row brings it into view for immediate editing.
                treeList1.FocusedNode = node;
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Joins UserNameList with commas and removes the trailing one: {"U1","U2"} builds
        /// "U1,U2,", LastIndexOf gives 5, and Substring(0,5) returns "U1,U2". An empty list returns
        /// "". A single empty name gives "," with the comma at 0, which is kept. A null list
        /// throws, is traced, and returns "".
        /// </summary>
        private string GetCsvFromUserNames()
        {
            string retVal = string.Empty;
            try
            {
                foreach (string item in UserNameList)
                {
                    retVal += item + ",";
                }
                if (retVal.Length > 0)
                {
                    int pos = retVal.LastIndexOf(",");
                    if (pos != 0)
                    {
                        retVal = retVal.Substring(0, pos);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;

        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode tln = treeList1.FocusedNode;
            int col = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            // The in-use column is display only: opening its editor is cancelled, while every
            // other column stays editable.
            if (col == tcInUse.AbsoluteIndex)
                e.Cancel = true;

        }

        /// <summary>
        /// Delete button has been pressed
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Only the focused row is removed, even though MultiSelect lets several rows be
                // selected.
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
        /// Copy the tree list into the list
        /// </summary>
        public void TreeListToCalendarOutputEntryList(TreeListNodes nodes, CalendarOutputList ssel)
        {
            // Only the given nodes are read, not their children. Each becomes one CalendarOutput
            // keyed by its ID. A failing cast in a row throws, is traced, and skips that row. Add
            // is the last step, so no partial entry is added.
            foreach (TreeListNode tln in nodes)
            {
                CalendarOutput entry = new CalendarOutput();
                try
                {
                    object sel;
                    string selTestString;
                    sel = tln.GetValue(tcName.AbsoluteIndex);
                    // A non-string cell would throw here; a null name leaves entry.Name at
                    // whatever CalendarOutput starts with.
                    selTestString = (string)sel;
                    if (selTestString != null)
                        entry.Name = (string)sel;


                    entry.StartValue = (DataPointValue)tln.GetValue(tcValueActive.AbsoluteIndex);


                    entry.EndValue = (DataPointValue)tln.GetValue(tcValueInactive.AbsoluteIndex);


                    // Converts the grid's System.Drawing color to the WPF color stored on the
                    // output, keeping alpha.
                    Color col = (Color)tln.GetValue(tcColor.AbsoluteIndex);
                    entry.OutputColor = System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B);

                    entry.SendState = (bool)tln.GetValue(tcSendState.AbsoluteIndex);




                    entry.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);

                    entry.ID = (Guid)tln.GetValue(tcGuid.AbsoluteIndex);


                    // Convert.ToInt32 accepts whatever numeric type the spin editor stored. A
                    // decimal 3 becomes 3, and a half value is rounded to even, so 2.5 becomes 2.
                    entry.AppointmentStartOffset = Convert.ToInt32(tln.GetValue(tcAppointmentStartOffset));
                    entry.AppointmentStartOffsetValue = (DataPointDataEdit)tln.GetValue(tcAppointmentStartValue);
                    entry.AppointmentEndOffset = Convert.ToInt32(tln.GetValue(tcAppointmentEndOffset));
                    entry.AppointmentEndOffsetValue = (DataPointDataEdit)tln.GetValue(tcAppointmentEndValue);

                    // Fills entry.SelectedUsers from the users string in this row.
                    SetSelectedUser(tln, entry);

                    entry.AppointmentVisible = (bool)tln.GetValue(tcAppointmentVisible);

                    ssel.Add(entry.ID, entry);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());

                }
            }

        }

        /// <summary>
        /// Rebuilds treeList1 from the list. It clears the rows, sorts the outputs with
        /// CompareStringsWithDigits, and appends one root row per output in that order.
        /// </summary>
        public void CalendarOutputEntryListToTreeList(CalendarOutputList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();


            ArrayList arr = new ArrayList();
            foreach (Guid guid in ssel.Keys)
            {
                CalendarOutput y = ssel[guid];
                arr.Add(y);

            }

            // The row order comes from CompareStringsWithDigits applied to the CalendarOutput
            // objects.
            IComparer comparer = new CompareStringsWithDigits();
            arr.Sort(comparer);


            foreach (CalendarOutput co in arr)
            {
                // Reverse of the conversion in TreeListToCalendarOutputEntryList, so alpha
                // survives a round trip.
                Color col = Color.FromArgb(co.OutputColor.A, co.OutputColor.R, co.OutputColor.G, co.OutputColor.B);

                // An output with no user entries gets every known user added as selected. This
                // changes the CalendarOutput object itself, not only the row.
                if (co.SelectedUsers.Count == 0)
                {
                    SetAllSelectedUsers(co);
                }
                SelectedUserList users = co.SelectedUsers;
                // A parent index of -1 makes the node a root row; the values follow the same
                // column order as in btnNew_ItemClick.
                TreeListNode node = treeList1.AppendNode(new object[] {
                        co.Name,    //Output name
                        co.StartValue,   //Start value
                        co.EndValue,    //End value
                        col,        //Color
                        co.AppointmentStartOffset,   //Start offset in days
                        co.AppointmentStartOffsetValue,   //Start offset as data point edit object
                        co.AppointmentEndOffset,     //End offset in days
                        co.AppointmentEndOffsetValue,    //End offset as data point edit object
                        co.SendState,    //Send or not
                        co.AppointmentVisible,   //Visible or not
                        co.SelectedUsers.GetSelectedUserAsCsvString(),  //Users comma separated value

                        co.GetInUse(),     //In use
                        co.SPID,             //Shared Property ID
                        co.ID               //Unique ID

                    }, -1);
            }
            treeList1.ResumeLayout();
            // Redraws once, after all rows are appended inside the suspended layout.
            treeList1.Refresh();
        }

        /// <summary>
        /// Set all selected users
        /// </summary>
        /// <param name="output"></param>
        private void SetAllSelectedUsers(CalendarOutput output)
        {
            try
            {
                // Each name is added with Selected true, with no check for an entry that already
                // exists; the only caller reaches this when the list is empty.
                foreach (string item in UserNameList)
                {
                    output.SelectedUsers.Add(new SelectedUser() { UserName = item, Selected = true });
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        /// <summary>
        /// Cancel event
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The designer already sets DialogResult.Cancel on this button, and this handler
                // overrides it. Unmodified data closes with Cancel. With changes, a Yes from
                // DataChanged.CheckYesNo closes with Cancel, and any other answer closes with OK,
                // so the caller can then read EditValue.
                if (_Modified)
                {
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                    DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Value changed.  validate
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Replaces the typed name with the result of GenerateChannelName, using the typed
                // text as the base. An exception is only traced and leaves the typed text in the
                // editor.
                string sel = (string)((TextEdit)sender).EditValue;

                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, sel, Sydefen.Resources.InvisibleRes.OUTPUT_NAME, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Okay pressed
        /// </summary>
        private void btnOkay_Click(object sender, System.EventArgs e)
        {

        }








        /// <summary>
        /// Makes sure fmd.SelectedUsers has an entry for each known user, adding missing ones as
        /// unselected. It then marks as selected every user named in the row's users string.
        /// Entries that already exist keep their flag, and this method only ever sets flags to
        /// true.
        /// </summary>
        private void SetSelectedUser(TreeListNode node, CalendarOutput fmd)
        {
            try
            {
                //First make sure that for each name there is an entry and set all to false
                foreach (string tagName in UserNameList)
                {
                    // A user entry with a null UserName throws here; the exception is caught below
                    // and stops the update.
                    bool nameExstis = fmd.SelectedUsers.Any(c => c.UserName.Equals(tagName));
                    if (!nameExstis)
                    {
                        fmd.SelectedUsers.Add(new SelectedUser() { UserName = tagName, Selected = false });
                    }
                }



                // A non-string or empty cell skips the marking loop, so only the added false
                // entries change.
                string csv = node.GetValue(tcUsers.AbsoluteIndex) as string;

                if (!string.IsNullOrEmpty(csv))
                {
                    string[] arr = csv.Split(',');
                    for (int i = 0; i < arr.Length; i++)
                    {
                        foreach (SelectedUser item in fmd.SelectedUsers)
                        {
                            // Spaces around each name are ignored, so "U1, U2" matches both U1 and
                            // U2; the match itself is case-sensitive.
                            string str = arr[i].Trim();
                            if (item.UserName.Equals(str))
                            {
                                item.Selected = true;
                            }
                        }
                    }
                }




            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }



        /// <summary>
        /// Click on export button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItem_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Click on import button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Writes the current rows, converted the same way as EditValue, to a user-chosen XML file
        /// with XmlSerializer. Rows that fail conversion are not written. Errors are shown with the
        /// full exception text and traced, and the writer is closed in every case.
        /// </summary>
        private void Export()
        {            
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                CalendarOutputList screenList = new CalendarOutputList();
                TreeListToCalendarOutputEntryList(treeList1.Nodes, screenList);


                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(sfd.FileName);
                    // The serializer is built for the list's runtime type, which is what Import
                    // deserializes.
                    XmlSerializer ser = new XmlSerializer(screenList.GetType());
                    ser.Serialize(writer, screenList);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());

                    SimpleTrace.Error("Calendar Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (writer != null)
                        writer.Close();
                }

            }

        }

        /// <summary>
        /// Reads a list from a user-chosen XML file and replaces all rows with it. _Modified and
        /// _UnallowedNames are left unchanged. Errors are traced without a message box, so a failed
        /// import leaves the rows as they were.
        /// </summary>
        private void Import()
        {

            TextReader reader = null;
            OpenFileDialog ofd = new OpenFileDialog();
            CalendarOutputList screenList = new CalendarOutputList();

            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(ofd.FileName);
                    XmlSerializer ser = new XmlSerializer(screenList.GetType());
                    screenList = (CalendarOutputList)ser.Deserialize(reader);
                    // This clears the grid, so imported outputs replace the existing ones instead
                    // of being merged.
                    CalendarOutputEntryListToTreeList(screenList, treeList1);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("OCPP Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        /// <summary>
        /// Imports output names from a text file, one per line. Lines starting with # after
        /// trimming are ignored. Repeated names are reported, and the first occurrence is kept.
        /// Names already in the grid are skipped and listed. Each remaining name becomes a new row
        /// with the same defaults as btnNew_ItemClick. A blank line yields the name "".
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {

                    string[] lines = System.IO.File.ReadAllLines(ofd.FileName);



                    List<string> importNames = new List<string>();
                    List<string> doubleVals = new List<string>();

                    // Counts from 1, so messages match the line numbers a text editor shows.
                    int line = 0;
                    foreach (string str in lines)
                    {
                        line++;
                        string trimmStr = str.Trim();
                        if (!trimmStr.StartsWith("#"))
                        {
                            //check double value
                            if (!importNames.Contains(trimmStr))
                            {
                                importNames.Add(trimmStr);
                            }
                            else
                            {
                                doubleVals.Add(string.Format("line {0}: {1}", line, trimmStr));
                            }
                        }
                    }
                    if (doubleVals.Count > 0)
                    {
                        MsgBoxes.Info("Double lines detected:\r\n" + string.Join("\r\n", doubleVals), null);
                    }


                    //Get all output names from channel list
                    CalendarOutputList channelList = new CalendarOutputList();
                    // Existing names are read through the same conversion as EditValue, so a row
                    // that fails conversion does not count as existing.
                    TreeListToCalendarOutputEntryList(treeList1.Nodes, channelList);

                    //build a list of all channels already configured outputs
                    List<string> existingNames = new List<string>();
                    foreach (CalendarOutput item in channelList.Values)
                    {
                        if (!existingNames.Contains(item.Name))
                            existingNames.Add(item.Name);
                    }


                    //Add entry for all new names and ignore existing 
                    List<string> skippedScenes = new List<string>();
                    TreeListNode tln = null;
                    foreach (string item in importNames)
                    {

                        Random random = new Random();
                        byte r = (byte)random.Next(0, 255);
                        byte g = (byte)random.Next(0, 255);
                        byte b = (byte)random.Next(0, 255);
                        Color c = Color.FromArgb(r, g, b);

                        // List<string>.Contains compares exactly and case-sensitively, so "Out1"
                        // and "out1" are different names. Imported names do not pass through
                        // GenerateChannelName, so _UnallowedNames is not checked here.
                        if (!existingNames.Contains(item))
                        {
                            tln = treeList1.AppendNode(new object[] {
                                item,                                     //The output name
                                new DataPointBooleanValue(true),                        //StartValue
                                new DataPointBooleanValue(false),                      //EndValue
                                c,                                                      //Color
                                0,                                                      // tcAppointmentStartOffset
                                new DataPointDataEdit(new DataPointBooleanValue(true)) ,    // tcAppointmentStartValue
                                0,                                                      // tcAppointmentEndOffset
                                new DataPointDataEdit(new DataPointBooleanValue(false)),   // tcAppointmentEndValue
                                false,                                                  //SendState
                                true,                                                        //Visibility state
                                GetCsvFromUserNames(),                                 //UserCSV
                                false,                                                  //In use
                                new SharedPropertyID(),                                 //SPIO
                                Guid.NewGuid()                                          //Unique ID


                            }, null);
                        }
                        else
                        {
                            skippedScenes.Add(item);
                        }
                    }

                    // tln holds the last appended row. If it is still null, nothing was added, so
                    // _Modified and the focus are left alone.
                    if (tln != null)
                    {
                        treeList1.FocusedNode = tln;
                        _Modified = true;
                    }
                    if (skippedScenes.Count > 0)
                    {
                        MsgBoxes.Info("Scenes already existed. Skiped during import:\r\n" + string.Join("\r\n", skippedScenes), null);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading or appending shows only the exception message;
                    // rows appended before the failure stay in the grid.
                    MsgBoxes.Error("Exception importing data: " + ex.Message);
                }

            }
        }
    }
}
