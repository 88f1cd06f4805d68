/*
 * Lets a user edit a list of GlobalCache IR codes as rows of a DevExpress TreeList inside an
 * OK/Cancel dialog. Setting EditValue clones the entries into a private snapshot, raises the next
 * free ID and fills the tree. Reading EditValue builds a new list from the tree rows, keyed by
 * each row's ID. Toolbar buttons add and delete rows, export the rows to XML, and replace them
 * from an XML file or from a text file of bracketed names followed by brace-wrapped fields. Both
 * imports match names against the snapshot so that namesakes keep their SharedPropertyID and ID,
 * and both draw new IDs from the shared _NextEntryID counter.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Editors.Properties;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.GlobalCache
{
    /// <summary>
    /// Every row holds its cells in the column order Name, Frequency, Code, Preamble, Repeat,
    /// InUse, SPID, ID. Both places that append nodes build their object arrays in that order, so
    /// adding or reordering a column means changing both arrays.
    /// </summary>
    public class GlobalCacheIrCodesListEditorForm : XtraForm
    {
        /// <summary>
        /// Set by adding, deleting and both imports, and read only by the Cancel handler; edits
        /// typed into cells do not set it.
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Next ID handed to a new row. The EditValue setter raises it past the highest key, each
        /// added row takes it and then increments it, and both imports reset it to 1 before raising
        /// it past every imported and snapshot ID.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Passed to EditorUtils.GenerateChannelName whenever a name is proposed or validated, and
        /// copied from and into the UnallowedNames of the lists passed through EditValue.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Cloned snapshot of the list last given to the EditValue setter. Additions, deletions,
        /// edits and imports change only the tree and never this snapshot, so both imports match
        /// names against the entries the dialog was opened with.
        /// </summary>
        private GlobalCacheIrCodeList _GlobalCacheChannelEntryList = new GlobalCacheIrCodeList();

        /// <summary>
        /// Failures in InitializeComponent are logged rather than thrown.
        /// </summary>
        public GlobalCacheIrCodesListEditorForm()
        {
            try
            {
                InitializeComponent();        
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            treeList1.ColumnPanelRowHeight = 20;
        }

        public GlobalCacheIrCodeList EditValue
        {
            // Builds a new list from the tree on every read instead of returning the snapshot, so
            // added, deleted, edited and imported rows all appear; rows that fail conversion are
            // left out.
            get
            {
                GlobalCacheIrCodeList result = new GlobalCacheIrCodeList();
                TreeListToGlobalCacheChannelList(treeList1.Nodes, result);
                result.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    result.UnallowedNames.AddRange(_UnallowedNames);
                }
                return result;
            }
            set
            {
                // A null value is ignored and leaves the form unchanged.
                if (value != null)
                {
                    _GlobalCacheChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        // Each entry is stored as a clone, not as the caller's object.
                        _GlobalCacheChannelEntryList.Add(key, (GlobalCacheIRCode)value[key].Clone());
                        // Keys must parse as integers, or Convert.ToInt32 throws out of the
                        // setter. The counter is only raised here: with keys "1" and "3" on a
                        // fresh form it goes from 0 to 3, then to 4 at the increment below.
                        int i = Convert.ToInt32(key);
                        if (i > _NextEntryID)
                        {
                            _NextEntryID = i;
                        }
                    }
                    // Runs even for an empty list, so a fresh form given an empty list starts new
                    // rows at ID 1.
                    _NextEntryID++;

                    GlobalCacheChannelListToTreeList(_GlobalCacheChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


#pragma warning disable CS0649,RCS1213,IDE1006 // CS0649: unused fields; RCS1213: remove unused member declaration; IDE1006: missing underscore at prefix
        #region Designer variables
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFrequency;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditIdentifier;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        /// <summary>
        /// This is the toolbar link for the text-file import: bar1 shows it, and it runs the same
        /// handler as barButtonItem_ImportFromFile.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportXml;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromFile;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcIrCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPreamble;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRepeat;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportXml;
        #endregion
#pragma warning restore CS0649,RCS1213,IDE1006

        #region component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalCacheIrCodesListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportXml = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportXml = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem_ImportFromFile = new DevExpress.XtraBars.BarButtonItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFrequency = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcIrCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcPreamble = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRepeat = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditIdentifier = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemSpinEditCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBoxDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEditBitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).BeginInit();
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
            this.barButtonItemExportXml,
            this.barButtonItem_ImportFromFile,
            this.barButtonItem_ImportXml});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExportXml),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportXml),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp)});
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
            this.btnNew.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.AddFile_16;
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.btnDelete_Glyph;
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromFile_ItemClick);
            // 
            // barButtonItemExportXml
            // 
            resources.ApplyResources(this.barButtonItemExportXml, "barButtonItemExportXml");
            this.barButtonItemExportXml.Id = 6;
            this.barButtonItemExportXml.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItemExportXml.ImageOptions.ImageIndex")));
            this.barButtonItemExportXml.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItemExportXml.ImageOptions.LargeImageIndex")));
            this.barButtonItemExportXml.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemExportXml.ImageOptions.SvgImage")));
            this.barButtonItemExportXml.Name = "barButtonItemExportXml";
            this.barButtonItemExportXml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportXml_ItemClick);
            // 
            // barButtonItem_ImportXml
            // 
            resources.ApplyResources(this.barButtonItem_ImportXml, "barButtonItem_ImportXml");
            this.barButtonItem_ImportXml.Id = 8;
            this.barButtonItem_ImportXml.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportXml.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportXml.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportXml.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportXml.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportXml.ImageOptions.SvgImage")));
            this.barButtonItem_ImportXml.Name = "barButtonItem_ImportXml";
            this.barButtonItem_ImportXml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportXml_ItemClick);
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
            // barButtonItem_ImportFromFile
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromFile, "barButtonItem_ImportFromFile");
            this.barButtonItem_ImportFromFile.Id = 7;
            this.barButtonItem_ImportFromFile.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportFromFile.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportFromFile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.SvgImage")));
            this.barButtonItem_ImportFromFile.Name = "barButtonItem_ImportFromFile";
            this.barButtonItem_ImportFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromFile_ItemClick);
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
            this.tcFrequency,
            this.tcIrCode,
            this.tcPreamble,
            this.tcRepeat,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditIdentifier,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemSpinEditCount,
            this.repositoryItemComboBoxDirection,
            this.repositoryItemCheckEditBitAccess});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcFrequency
            // 
            resources.ApplyResources(this.tcFrequency, "tcFrequency");
            this.tcFrequency.FieldName = "Frequency";
            this.tcFrequency.Name = "tcFrequency";
            this.tcFrequency.OptionsColumn.AllowMove = false;
            this.tcFrequency.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFrequency.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcIrCode
            // 
            resources.ApplyResources(this.tcIrCode, "tcIrCode");
            this.tcIrCode.FieldName = "Code";
            this.tcIrCode.Name = "tcIrCode";
            // 
            // tcPreamble
            // 
            resources.ApplyResources(this.tcPreamble, "tcPreamble");
            this.tcPreamble.FieldName = "Preamble";
            this.tcPreamble.Name = "tcPreamble";
            // 
            // tcRepeat
            // 
            resources.ApplyResources(this.tcRepeat, "tcRepeat");
            this.tcRepeat.FieldName = "Repeat";
            this.tcRepeat.Name = "tcRepeat";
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
            // repositoryItemSpinEditIdentifier
            // 
            this.repositoryItemSpinEditIdentifier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditIdentifier.IsFloatValue = false;
            this.repositoryItemSpinEditIdentifier.Mask.EditMask = resources.GetString("repositoryItemSpinEditIdentifier.Mask.EditMask");
            this.repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditIdentifier.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.SaveLiteral")));
            this.repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditIdentifier.MaxValue = new decimal(new int[] {
            247,
            0,
            0,
            0});
            this.repositoryItemSpinEditIdentifier.Name = "repositoryItemSpinEditIdentifier";
            // 
            // repositoryItemComboBoxDataType
            // 
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxDataType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
            this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
            // 
            // repositoryItemSpinEditCount
            // 
            this.repositoryItemSpinEditCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditCount.Mask.EditMask = resources.GetString("repositoryItemSpinEditCount.Mask.EditMask");
            this.repositoryItemSpinEditCount.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditCount.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.SaveLiteral")));
            this.repositoryItemSpinEditCount.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditCount.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.Name = "repositoryItemSpinEditCount";
            // 
            // repositoryItemComboBoxDirection
            // 
            this.repositoryItemComboBoxDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDirection.Buttons"))))});
            this.repositoryItemComboBoxDirection.Name = "repositoryItemComboBoxDirection";
            this.repositoryItemComboBoxDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemCheckEditBitAccess
            // 
            resources.ApplyResources(this.repositoryItemCheckEditBitAccess, "repositoryItemCheckEditBitAccess");
            this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // GlobalCacheIrCodesListEditorForm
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
            this.Name = "GlobalCacheIrCodesListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                treeList1.PostEditor(); // commit changed data before adding new one
                // sehe nach, welche Name noch frei ist, und vorschlagen
                string proposedName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.GLOBALCACHE_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                bool bit = false;

                // The values give a row with frequency 0, empty code and preamble, repeat 1, not
                // in use, a fresh SharedPropertyID and the next ID; a null parent appends it at
                // the root.
                TreeListNode tln = treeList1.AppendNode(new object[] { proposedName, 0, "", "", 1, bit, new SharedPropertyID(), _NextEntryID }, null);
                // Incremented right after use, so rows added in one session do not share an ID.
                _NextEntryID++;
                treeList1.FocusedNode = tln;
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    // Only the row leaves the tree; the snapshot keeps the entry, so a later
                    // import can still match its name and reuse its ID.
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
        /// Writes the nodes of the treeList in the raw structure of the IR code list.
        /// We don't use set_editvalue, as the data for each row is put in place by the user
        /// by pressing buttons and therefore available in the TreeList, but not commited to the 
        /// variable holding the IR code list.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="ssel"></param>
        public void TreeListToGlobalCacheChannelList(TreeListNodes nodes, GlobalCacheIrCodeList ssel)
        {
            // Walks only the nodes passed in, without their children, which covers every row
            // because all rows are appended at the root.
            foreach (TreeListNode tln in nodes)
            {
                GlobalCacheIRCode t = new GlobalCacheIRCode();
                try
                {
                    // A null name leaves the code's default Name in place.
                    string name = (string)tln.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        t.Name = name;
                    }
                    // SPID and ID are cast directly, so a cell holding another type throws and the
                    // catch below drops only that row. Frequency, Code, Preamble and Repeat go
                    // through Convert, which turns a null cell into 0 or an empty string instead
                    // of throwing.
                    t.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);
                    t.ID = (int)tln.GetValue(tlcID.AbsoluteIndex);
                    t.Frequency = Convert.ToInt32(tln.GetValue(tcFrequency.AbsoluteIndex));
                    t.Code = Convert.ToString(tln.GetValue(tcIrCode.AbsoluteIndex));
                    t.Preamble = Convert.ToString(tln.GetValue(tcPreamble.AbsoluteIndex));
                    t.Repeat = Convert.ToInt32(tln.GetValue(tcRepeat.AbsoluteIndex));
                    // Keyed by the ID's text, matching the keys that the EditValue setter parses
                    // back with Convert.ToInt32.
                    ssel.Add(t.ID.ToString(), t);
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the IR code list in TreeList
        /// </summary>
        /// <param name="ssel"></param>
        /// <param name="tl"></param>
        public void GlobalCacheChannelListToTreeList(GlobalCacheIrCodeList ssel, TreeList tl)
        {
            // Always fills treeList1, whatever tree is passed, and drops every existing row first,
            // so each call replaces the whole tree rather than adding to it.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            ArrayList tmpList = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                GlobalCacheIRCode rle = ssel[key];
                tmpList.Add(rle);
            }
            // we need to order the Strings to hopefully avoid future problems with " "(blank) vs 0
            System.Collections.IComparer myComparer = new CompareStringsWithDigits();
            // Sorting with CompareStringsWithDigits makes the row order independent of the list's
            // key order.
            tmpList.Sort(myComparer);

            for (int i = 0; i < tmpList.Count; i++)
            {
                GlobalCacheIRCode rle = (GlobalCacheIRCode)tmpList[i];
                // InUse comes from GetInUse and is not read back by
                // TreeListToGlobalCacheChannelList. Parent ID -1 appends the node at the root.
                treeList1.AppendNode(new object[] { rle.Name, rle.Frequency, rle.Code, rle.Preamble, rle.Repeat, rle.GetInUse(), rle.SPID, rle.ID }, -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The user is asked only after an add, delete or import. A Yes answer closes with
                // Cancel, and any other answer overrides the button's Cancel result with OK.
                if (_Modified)
                {
                    DialogResult msgBoxResult = DataChanged.CheckYesNo(this);
                    if (msgBoxResult == DialogResult.Yes)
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

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The typed name goes through the same generator as new rows, and the editor's
                // value is replaced with the result, so the stored name may differ from what was
                // typed. e.Cancel is never set, so this handler does not hold focus in the cell.
                string newChannelName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newChannelName, InvisibleRes.GLOBALCACHE_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }          
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItemExportXml_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        private void barButtonItem_ImportXml_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void Export()
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sd.DefaultExt = "xml";

            // Cancelling the dialog writes nothing.
            if (sd.ShowDialog() == DialogResult.OK)
            {
                GlobalCacheIrCodeList ew = new GlobalCacheIrCodeList();
                // Exports the rows now in the tree, not the snapshot, so additions and imports are
                // included.
                TreeListToGlobalCacheChannelList(treeList1.Nodes, ew);
                TextWriter writer = null;
                try
                {
                    //Write the request to the XML file.
                    writer = new StreamWriter(sd.FileName);
                    // The serializer is built for the list's runtime type, and Import reads the
                    // file back with the same type.
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(ew.GetType());
                    x.Serialize(writer, ew);
                }
                catch (Exception e)
                {
                    // Errors are shown with their full text and logged, and the finally block
                    // still closes the writer.
                    MsgBoxes.Error(e.ToString());
                    SimpleTrace.Error("GlobalCache Channel Editor: Error exporting channels/events." + e.ToString());
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }  
            }
        }

        private void Import()
        {
            StreamReader read = null;
            OpenFileDialog od = new OpenFileDialog();
            GlobalCacheIrCodeList ew = new GlobalCacheIrCodeList();
            od.Filter = "XML files |*.xml|All files (*.*)|*.*";
            od.DefaultExt = "xml";

            if (od.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // A file that does not deserialize is only logged, with no message to the
                    // user, and the tree and counter stay as they were, because the counter is
                    // reset only after deserializing.
                    read = new StreamReader(od.FileName);
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(ew.GetType());
                    ew = (GlobalCacheIrCodeList)x.Deserialize(read);

                    // The next ID restarts at 1 and is then raised past the highest imported and existing ID.
                    // For imported IDs 2 and 5 and no higher existing ID, _NextEntryID becomes 6.
                    _NextEntryID = 1;
                    // die Eintrage mischen wir hier nicht unters Volk, denn wir nehmen stattdessen von den Importierten den Hoechstwert aller IDs
                    // und setzen dann _NextEntryID = Hoechsterwert + 1

                    // zuerst ermitteln wir die hoechste von den importierten IDs
                    foreach (GlobalCacheIRCode entry in ew.Values)
                    {
                        if (entry.ID >= _NextEntryID)
                        {
                            _NextEntryID = entry.ID + 1;
                        }
                    }
                    foreach (GlobalCacheIRCode entry in _GlobalCacheChannelEntryList.Values)
                    {
                        if (entry.ID >= _NextEntryID)
                        {
                            _NextEntryID = entry.ID + 1;
                        }
                    }
                    // Holds snapshot IDs already given to an imported entry, so two imported
                    // entries never both take the same preserved ID.
                    List<int> usedIDs = new List<int>();
                    // noch nicht verwendet und frei sind: die wollen wir aber bewahren, die aus gleichnamigen
                    foreach (GlobalCacheIRCode entry in ew.Values)
                    {
                        GlobalCacheIRCode entryBundle = null;
                        // suche gleichnamige im Bestand
                        foreach (GlobalCacheIRCode entryExisting in _GlobalCacheChannelEntryList.Values)
                        {
                            // Names are compared exactly and case-sensitively, and only the first
                            // snapshot entry with the name counts.
                            if (entry.Name == entryExisting.Name)
                            {
                                entryBundle = entryExisting;
                                break;
                            }
                        }
                        if (entryBundle != null)
                        {
                            // A name that already exists keeps its SharedPropertyID and ID, so
                            // references to that code stay valid after the import. A second
                            // match gets a new ID but keeps the shared SPID.
                            entry.SetSPID(entryBundle.GetSPID());
                            if (!usedIDs.Contains(entryBundle.ID))
                            {
                                entry.ID = entryBundle.ID;
                                usedIDs.Add(entryBundle.ID);
                            }
                            else
                            {
                                entry.ID = _NextEntryID++;
                            }
                        }
                        else
                        {
                            entry.SetSPID(new SharedPropertyID());
                            // New IDs start above every imported and snapshot ID, so they cannot
                            // clash with a preserved ID.
                            entry.ID = _NextEntryID++;
                        }
                    }
                    // The imported list replaces every row in the tree, so earlier rows are gone.
                    // The keys of ew still hold the file's old IDs, but the tree and EditValue use
                    // each entry's ID field.
                    GlobalCacheChannelListToTreeList(ew, treeList1);
                    _Modified = true;
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("GlobalCache Channel Editor - Error importing channels: " + ex.Message);
                }
              }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
            
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void repositoryItemComboBoxDataType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
         
        }

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        private void barButtonItem_ImportFromFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportFromFile();
        }

        /// <summary>
        /// Parses a text file where each entry is a bracketed name followed by a brace-wrapped
        /// field list, possibly spread over several lines, and replaces the tree with the result.
        /// </summary>
        private void ImportFromFile()
        {
            OpenFileDialog od = new OpenFileDialog();
            if (od.ShowDialog() == DialogResult.OK)
            {
                GlobalCacheIrCodeList channels = new GlobalCacheIrCodeList();
                // Errors from reading the file are not caught here and leave the handler.
                string[] lines = System.IO.File.ReadAllLines(od.FileName);

                List<string> faultyLines = new List<string>();
                List<string> doubbletNames = new List<string>();
                List<string> usedNamesInFile = new List<string>();
                List<string> doubbletName = new List<string>();

                List<string> oneLineFormats = new List<string>();
                string current = "";
                // Lines are joined until the joined text ends with "}", so one entry may span
                // several lines. Blank lines and lines starting with "#" are skipped, and leftover
                // text with no closing brace is dropped.
                foreach (string currentLine in lines)
                {
                    if (!string.IsNullOrEmpty(currentLine) && !currentLine.Trim().StartsWith("#"))
                    {
                        // Tabs are removed anywhere in the line, not only at its ends, and a line
                        // ending in "}" closes the entry even if that brace sits inside a quoted
                        // value.
                        current += currentLine.Trim().Replace("\r", "").Replace("\n", "").Replace("\t", "");
                        if (current.EndsWith("}"))
                        {
                            oneLineFormats.Add(current);
                            current = "";
                        }
                    }
                }

                foreach (string currentLine in oneLineFormats)
                {
                    if (!string.IsNullOrEmpty(currentLine))
                    {
                        string tmp = currentLine.Trim();
                        if (!tmp.StartsWith("#"))
                        {
                            // Joined entries that do not start with "[" are ignored without being
                            // reported.
                            if (tmp.StartsWith("["))
                            {

                                // ex: [Int51]{"frequency": 38, "Code":"0000 ...", "preamble":"", "repeat": 1}

                                string[] split = tmp.Split(']');
                                // Exactly one "]" is allowed, so a name containing "]" or a "]"
                                // among the fields makes the entry faulty.
                                if (split.Length == 2)
                                {
                                    string name = split[0].Replace("[", "").Replace("]", "");
                                    // The name is recorded before its fields are parsed, so a
                                    // first occurrence that turns out faulty still makes later
                                    // ones count as duplicates. A duplicate appears in both error
                                    // messages below.
                                    if (usedNamesInFile.Contains(name))
                                    {
                                        doubbletName.Add(name);
                                        faultyLines.Add(currentLine);
                                        // Every continue here skips only this entry, and the
                                        // entries before and after it are still imported.
                                        continue;
                                    }

                                    usedNamesInFile.Add(name);

                                    string remaining = split[1].Trim();

                                    // Every brace is removed, including any inside quoted values.
                                    string Json1 = remaining.Replace("{", "").Replace("}", "");
                                    // The fields are taken by position, in the order frequency,
                                    // code, preamble, repeat, and the key names are not checked. A
                                    // missing comma marks the entry as faulty.
                                    int CurentCharIndex = Json1.IndexOf(",");
                                    if (CurentCharIndex < 0)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;
                                    }
                                    // In the example above, this first field is "frequency": 38,
                                    // the text up to the quote-comma pair gives code 0000 ..., the
                                    // next comma-ended field gives an empty preamble, and the rest
                                    // gives repeat 1.
                                    string field1 = Json1.Substring(0, CurentCharIndex);

                                    int frequency;

                                    // Splitting on ':' must give two parts, so a value that itself
                                    // contains ':' is rejected.
                                    string[] split1 = field1.Split(':');
                                    if (split1.Length != 2)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;
                                    }
                                    else
                                    {
                                        if (!int.TryParse(split1[1].Trim(), out frequency))
                                        {
                                            faultyLines.Add(currentLine);
                                            continue;
                                        }
                                    }

                                    Json1 = Json1.Substring(CurentCharIndex+1, Json1.Length - CurentCharIndex-1);
                                    // The code field ends at the first quote followed by a comma,
                                    // so a code may contain plain commas but not that pair.
                                    CurentCharIndex = Json1.IndexOf("\",");
                                    if (CurentCharIndex < 0)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;
                                    }
                                    field1 = Json1.Substring(0, CurentCharIndex);

                                    split1 = field1.Split(':');
                                    if (split1.Length != 2)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;
                                    }

                                    // All quotes are stripped, both around and inside the value.
                                    string code = split1[1].Trim().Replace("\"", "");

                                    // Skips the two characters of the quote-comma pair.
                                    Json1 = Json1.Substring(CurentCharIndex+2, Json1.Length - CurentCharIndex-2);
                                    // The preamble ends at the next comma, so a comma inside the
                                    // preamble silently cuts it short there.
                                    CurentCharIndex = Json1.IndexOf(",");
                                    if (CurentCharIndex < 0)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;
                                    }
                                    field1 = Json1.Substring(0, CurentCharIndex);

                                    split1 = field1.Split(':');
                                    if (split1.Length != 2)
                                    {
                                       faultyLines.Add(currentLine);
                                        continue;
                                    }

                                    string preamble = split1[1].Trim().Replace("\"", "");

                                    Json1 = Json1.Substring(CurentCharIndex+1, Json1.Length - CurentCharIndex-1);
                                    // Everything left is taken as the repeat field, so any extra
                                    // field after it makes the ':' split fail.
                                    field1 = Json1;

                                    split1 = field1.Split(':');
                                    if (split1.Length != 2)
                                    {
                                        faultyLines.Add(currentLine);
                                        continue;

                                    }

                                    int repeat; 
                                    if(!int.TryParse(split1[1].Trim(), out repeat))
                                    {
                                       faultyLines.Add(currentLine);
                                        continue;
                                    }

                                    GlobalCacheIRCode newChannel = new GlobalCacheIRCode();
                                    // A temporary ID equal to the current entry count, giving 0,
                                    // 1, 2 and so on, which also becomes the key; PreserveIds
                                    // replaces every one of these IDs.
                                    newChannel.ID = channels.Count;
                                    newChannel.Name = name;
                                    newChannel.Frequency = frequency;
                                    newChannel.Code = code;
                                    newChannel.Preamble = preamble;
                                    newChannel.Repeat = repeat;

                                    channels.Add(newChannel.ID.ToString(), newChannel);
                                }
                                else
                                {
                                    faultyLines.Add(currentLine);
                                    continue;
                                }
                            }
                        }
                    }
                }

                // Duplicates are reported first, then all faulty entries, and the import still
                // goes ahead with the entries that parsed.
                if (doubbletName.Count > 0)
                {
                    string text = "Found the following name doublettes. The corresponding lines were skipped!";
                    foreach (string faultyLine in doubbletName)
                    {
                        text += System.Environment.NewLine + faultyLine;
                    }
                    MsgBoxes.Error(text);
                }
                if (faultyLines.Count > 0)
                {
                    string text = "Error at the following line(s):";
                    foreach (string faultyLine in faultyLines)
                    {
                        text += System.Environment.NewLine + faultyLine;
                    }
                    MsgBoxes.Error(text);
                }

                PreserveIds(channels);
                // Runs even when no entry parsed, which then empties the tree.
                GlobalCacheChannelListToTreeList(channels, treeList1);
                _Modified = true;
            }
        }

        /// <summary>
        /// Gives text-imported entries IDs and SharedPropertyIDs by the same name matching as
        /// Import. For entries A and B with temporary IDs 0 and 1 and a snapshot holding A with ID
        /// 7, the counter goes from 1 to 2 and then to 8. A then takes ID 7 and the snapshot's
        /// SPID, and B gets ID 8 with a new SharedPropertyID.
        /// </summary>
        private void PreserveIds(GlobalCacheIrCodeList channelList)
        {
            // Restarting at 1 can lower the counter below where new rows left it, so rows added
            // after an import take IDs just above the imported and snapshot ones.
            _NextEntryID = 1;
            foreach (GlobalCacheIRCode entry in channelList.Values)
            {
                if (entry.ID >= _NextEntryID)
                {
                    _NextEntryID = entry.ID + 1;
                }
            }
            // noch nicht verwendet und frei sind: die wollen wir aber bewahren, die aus gleichnamigen
            foreach (GlobalCacheIRCode entry in _GlobalCacheChannelEntryList.Values)
            {
                if (entry.ID >= _NextEntryID)
                {
                    _NextEntryID = entry.ID + 1;
                }
            }

            List<int> usedIDs = new List<int>();
            foreach (GlobalCacheIRCode entry in channelList.Values)
            {
                GlobalCacheIRCode globalCacheIRCodeExisting = null;
                // suche gleichnamige im Bestand
                foreach (GlobalCacheIRCode tmpGlobalCacheIRCode in _GlobalCacheChannelEntryList.Values)
                {
                    if (entry.Name == tmpGlobalCacheIRCode.Name)
                    {
                        globalCacheIRCodeExisting = tmpGlobalCacheIRCode;
                        break;
                    }
                }
                if (globalCacheIRCodeExisting != null)
                {
                    entry.SetSPID(globalCacheIRCodeExisting.GetSPID());
                    // A second imported entry with the same name shares the SPID but gets a new
                    // ID.
                    if (!usedIDs.Contains(globalCacheIRCodeExisting.ID))
                    {
                        entry.ID = globalCacheIRCodeExisting.ID;
                        usedIDs.Add(globalCacheIRCodeExisting.ID);
                    }
                    else
                    {
                        entry.ID = _NextEntryID++;
                    }
                }
                else
                {
                    // New IDs start above every imported and snapshot ID, so they cannot clash
                    // with a preserved one.
                    entry.ID = _NextEntryID++;
                    entry.SetSPID(new SharedPropertyID());
                }
            }
        }
    }
}
