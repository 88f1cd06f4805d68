namespace Sydefen.Editors.Plotter
{
  partial class PlotterChannelListEditorForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotterChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcChannelVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcShowLabel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcShowCrosshairCursor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcConstantLine = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcChannelColor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Unit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_Factor = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Type = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcMinDiff = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcFilter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCyclicMonitoring = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcGuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditGroupName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcGroupID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditGroupID = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcGroupColor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemGroupColorEdit = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repItemGroupColorPick = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
            this.chkIsClone = new DevExpress.XtraEditors.CheckEdit();
            this.cmbPlotterList = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Unit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_Factor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGroupName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGroupID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemGroupColorEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemGroupColorPick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIsClone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlotterList.Properties)).BeginInit();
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
            this.barButtonItem_Import});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 6;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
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
            // barButtonItem_Import
            // 
            resources.ApplyResources(this.barButtonItem_Import, "barButtonItem_Import");
            this.barButtonItem_Import.Id = 5;
            this.barButtonItem_Import.Name = "barButtonItem_Import";
            this.barButtonItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick);
            // 
            // barButtonItem_Export
            // 
            resources.ApplyResources(this.barButtonItem_Export, "barButtonItem_Export");
            this.barButtonItem_Export.Id = 4;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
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
            this.tcChannelVisible,
            this.tcShowLabel,
            this.tcShowCrosshairCursor,
            this.tcConstantLine,
            this.tcChannelColor,
            this.tcName,
            this.tcUnit,
            this.tcFactor,
            this.tcType,
            this.tcMinDiff,
            this.tcFilter,
            this.tcCyclicMonitoring,
            this.tcSPID,
            this.tcGuid,
            this.tcInUse,
            this.tcID,
            this.tcGroup,
            this.tcGroupID,
            this.tcGroupColor});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCalcEdit_Factor,
            this.repositoryItemCheckEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox_Type,
            this.repositoryItemColorEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemTextEdit_Unit,
            this.repItemTextEditGroupID,
            this.repItemTextEditGroupName,
            this.repItemGroupColorPick,
            this.repItemGroupColorEdit});
            this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList1_FocusedNodeChanged);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcChannelVisible
            // 
            resources.ApplyResources(this.tcChannelVisible, "tcChannelVisible");
            this.tcChannelVisible.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcChannelVisible.FieldName = "ChannelVisible";
            this.tcChannelVisible.Name = "tcChannelVisible";
            this.tcChannelVisible.OptionsColumn.AllowMove = false;
            this.tcChannelVisible.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcChannelVisible.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // tcShowLabel
            // 
            resources.ApplyResources(this.tcShowLabel, "tcShowLabel");
            this.tcShowLabel.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcShowLabel.FieldName = "LabelVisible";
            this.tcShowLabel.Name = "tcShowLabel";
            this.tcShowLabel.OptionsColumn.AllowMove = false;
            this.tcShowLabel.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcShowLabel.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcShowCrosshairCursor
            // 
            resources.ApplyResources(this.tcShowCrosshairCursor, "tcShowCrosshairCursor");
            this.tcShowCrosshairCursor.ColumnEdit = this.repositoryItemCheckEdit2;
            this.tcShowCrosshairCursor.FieldName = "CrosshairCursorVisible";
            this.tcShowCrosshairCursor.Name = "tcShowCrosshairCursor";
            this.tcShowCrosshairCursor.OptionsColumn.AllowMove = false;
            this.tcShowCrosshairCursor.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcShowCrosshairCursor.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemCheckEdit2.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit2_CheckedChanged);
            // 
            // tcConstantLine
            // 
            resources.ApplyResources(this.tcConstantLine, "tcConstantLine");
            this.tcConstantLine.ColumnEdit = this.repositoryItemCheckEdit3;
            this.tcConstantLine.FieldName = "ConstantLine";
            this.tcConstantLine.Name = "tcConstantLine";
            this.tcConstantLine.OptionsColumn.AllowMove = false;
            this.tcConstantLine.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcConstantLine.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEdit3
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit3_CheckedChanged);
            // 
            // tcChannelColor
            // 
            resources.ApplyResources(this.tcChannelColor, "tcChannelColor");
            this.tcChannelColor.ColumnEdit = this.repositoryItemColorEdit1;
            this.tcChannelColor.FieldName = "ChannelColor";
            this.tcChannelColor.Name = "tcChannelColor";
            this.tcChannelColor.OptionsColumn.AllowMove = false;
            this.tcChannelColor.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcChannelColor.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit1.Buttons")))),
            });
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            this.repositoryItemColorEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemColorEdit1_Validating);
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
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcUnit
            // 
            resources.ApplyResources(this.tcUnit, "tcUnit");
            this.tcUnit.ColumnEdit = this.repositoryItemTextEdit_Unit;
            this.tcUnit.FieldName = "Unit";
            this.tcUnit.Name = "tcUnit";
            this.tcUnit.OptionsColumn.AllowMove = false;
            this.tcUnit.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcUnit.OptionsColumn.ShowInCustomizationForm = false;
            this.tcUnit.Tag = "multiselect";
            // 
            // repositoryItemTextEdit_Unit
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Unit, "repositoryItemTextEdit_Unit");
            this.repositoryItemTextEdit_Unit.Name = "repositoryItemTextEdit_Unit";
            this.repositoryItemTextEdit_Unit.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemCalcEdit_Factor;
            this.tcFactor.FieldName = "treeListColumn3";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.OptionsColumn.AllowMove = false;
            this.tcFactor.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFactor.OptionsColumn.ShowInCustomizationForm = false;
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemCalcEdit_Factor
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_Factor, "repositoryItemCalcEdit_Factor");
            this.repositoryItemCalcEdit_Factor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_Factor.Buttons")))),
            });
            this.repositoryItemCalcEdit_Factor.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemCalcEdit_Factor.Mask.MaskType")));
            this.repositoryItemCalcEdit_Factor.Name = "repositoryItemCalcEdit_Factor";
            this.repositoryItemCalcEdit_Factor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.ColumnEdit = this.repositoryItemComboBox_Type;
            this.tcType.FieldName = "treeListColumn1";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowMove = false;
            this.tcType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Type
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Type, "repositoryItemComboBox_Type");
            this.repositoryItemComboBox_Type.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Type.Buttons")))),
            });
            this.repositoryItemComboBox_Type.Name = "repositoryItemComboBox_Type";
            this.repositoryItemComboBox_Type.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_Type.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinDiff
            // 
            resources.ApplyResources(this.tcMinDiff, "tcMinDiff");
            this.tcMinDiff.ColumnEdit = this.repositoryItemCalcEdit_Factor;
            this.tcMinDiff.FieldName = "MinDiffFactor";
            this.tcMinDiff.Name = "tcMinDiff";
            this.tcMinDiff.OptionsColumn.AllowMove = false;
            this.tcMinDiff.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMinDiff.OptionsColumn.ShowInCustomizationForm = false;
            this.tcMinDiff.Tag = "multiselect";
            // 
            // tcFilter
            // 
            resources.ApplyResources(this.tcFilter, "tcFilter");
            this.tcFilter.ColumnEdit = this.repositoryItemComboBox1;
            this.tcFilter.FieldName = "Filter";
            this.tcFilter.Name = "tcFilter";
            this.tcFilter.OptionsColumn.AllowMove = false;
            this.tcFilter.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFilter.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))),
            });
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // tcCyclicMonitoring
            // 
            resources.ApplyResources(this.tcCyclicMonitoring, "tcCyclicMonitoring");
            this.tcCyclicMonitoring.ColumnEdit = this.repositoryItemCalcEdit_Factor;
            this.tcCyclicMonitoring.FieldName = "CyclicMonitoring";
            this.tcCyclicMonitoring.Name = "tcCyclicMonitoring";
            this.tcCyclicMonitoring.OptionsColumn.AllowMove = false;
            this.tcCyclicMonitoring.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcCyclicMonitoring.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "treeListColumn1";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcGuid
            // 
            resources.ApplyResources(this.tcGuid, "tcGuid");
            this.tcGuid.FieldName = "treeListColumn1";
            this.tcGuid.Name = "tcGuid";
            this.tcGuid.OptionsColumn.AllowMove = false;
            this.tcGuid.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcGuid.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "In Use";
            this.tcInUse.Name = "tcInUse";
            // 
            // tcID
            // 
            resources.ApplyResources(this.tcID, "tcID");
            this.tcID.FieldName = "tcID";
            this.tcID.Name = "tcID";
            // 
            // tcGroup
            // 
            resources.ApplyResources(this.tcGroup, "tcGroup");
            this.tcGroup.ColumnEdit = this.repItemTextEditGroupName;
            this.tcGroup.FieldName = "Group Name";
            this.tcGroup.Name = "tcGroup";
            // 
            // repItemTextEditGroupName
            // 
            resources.ApplyResources(this.repItemTextEditGroupName, "repItemTextEditGroupName");
            this.repItemTextEditGroupName.Name = "repItemTextEditGroupName";
            this.repItemTextEditGroupName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditGroupName_Validating);
            // 
            // tcGroupID
            // 
            resources.ApplyResources(this.tcGroupID, "tcGroupID");
            this.tcGroupID.ColumnEdit = this.repItemTextEditGroupID;
            this.tcGroupID.FieldName = "treeListColumn1";
            this.tcGroupID.Name = "tcGroupID";
            // 
            // repItemTextEditGroupID
            // 
            resources.ApplyResources(this.repItemTextEditGroupID, "repItemTextEditGroupID");
            this.repItemTextEditGroupID.Name = "repItemTextEditGroupID";
            // 
            // tcGroupColor
            // 
            resources.ApplyResources(this.tcGroupColor, "tcGroupColor");
            this.tcGroupColor.ColumnEdit = this.repItemGroupColorEdit;
            this.tcGroupColor.FieldName = "GroupColor";
            this.tcGroupColor.Name = "tcGroupColor";
            // 
            // repItemGroupColorEdit
            // 
            resources.ApplyResources(this.repItemGroupColorEdit, "repItemGroupColorEdit");
            this.repItemGroupColorEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemGroupColorEdit.Buttons")))),
            });
            this.repItemGroupColorEdit.Name = "repItemGroupColorEdit";
            this.repItemGroupColorEdit.EditValueChanged += new System.EventHandler(this.repItemGroupColorEdit_EditValueChanged);
            // 
            // repItemGroupColorPick
            // 
            resources.ApplyResources(this.repItemGroupColorPick, "repItemGroupColorPick");
            this.repItemGroupColorPick.AutomaticColor = System.Drawing.Color.Black;
            this.repItemGroupColorPick.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemGroupColorPick.Buttons")))),
            });
            this.repItemGroupColorPick.Name = "repItemGroupColorPick";
            this.repItemGroupColorPick.EditValueChanged += new System.EventHandler(this.repItemGroupColorPick_EditValueChanged);
            this.repItemGroupColorPick.Validating += new System.ComponentModel.CancelEventHandler(this.repItemGroupColorPick_Validating);
            // 
            // chkIsClone
            // 
            resources.ApplyResources(this.chkIsClone, "chkIsClone");
            this.chkIsClone.Name = "chkIsClone";
            this.chkIsClone.Properties.Caption = resources.GetString("chkIsClone.Properties.Caption");
            // 
            // cmbPlotterList
            // 
            resources.ApplyResources(this.cmbPlotterList, "cmbPlotterList");
            this.cmbPlotterList.Name = "cmbPlotterList";
            this.cmbPlotterList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbPlotterList.Properties.Buttons")))),
            });
            this.cmbPlotterList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // PlotterChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.cmbPlotterList);
            this.Controls.Add(this.chkIsClone);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("PlotterChannelListEditorForm.IconOptions.Icon")));
            this.Name = "PlotterChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Unit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_Factor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGroupName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGroupID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemGroupColorEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemGroupColorPick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIsClone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlotterList.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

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
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
    private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_Factor;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Type;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelColor;
    private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelVisible;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcShowLabel;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcShowCrosshairCursor;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcConstantLine;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFilter;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcCyclicMonitoring;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinDiff;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcGuid;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
    private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
    private DevExpress.XtraBars.BarButtonItem barButtonItem_Import;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Unit;
    private DevExpress.XtraEditors.CheckEdit chkIsClone;
    private DevExpress.XtraEditors.ComboBoxEdit cmbPlotterList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroup;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupID;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditGroupID;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repItemGroupColorPick;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repItemGroupColorEdit;
    }
}
