namespace Sydefen.Editors.BacNetClient
{
    partial class BacNetClientChannelListEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacNetClientChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
            this.barButtonItem_ImportEde = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonAddEDE = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonDiscover = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ChangeDeviceSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButton_Discover = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcChannelName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Use = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcKeyName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEdit_Name = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcObjectName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEdit_ObjectName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditDescription = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcObjectInstance = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEdit_ObjectInstance = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcObjectType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemCmb_ObjectType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEdit_DeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcStateText = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxTextReference = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxUnit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUseAsStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_UseAsStatus = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcMinValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcMaxValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcLowerLimit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcUpperLimit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSetable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Setable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcReadType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxUpdateType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcPollingInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditUpdateInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditPriority = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Use)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEdit_ObjectName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEdit_ObjectInstance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmb_ObjectType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEdit_DeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTextReference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Setable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUpdateType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUpdateInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).BeginInit();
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
            this.btnDelete,
            this.btnHelp,
            this.barButtonAddEDE,
            this.barButton_Discover,
            this.barButtonDiscover,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barListItem_Seperator,
            this.barButtonItem_ImportEde,
            this.barButtonItem_ChangeDeviceSettings,
            this.barButtonItem_ExportCsv,
            this.barButtonItem_Import,
            this.barButtonItem_Export,
            this.barButtonItem3});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 21;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export),
            new DevExpress.XtraBars.LinkPersistInfo(this.barListItem_Seperator),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportEde),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonAddEDE),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonDiscover),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ChangeDeviceSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 13;
            this.barButtonItem2.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.btnDelete_Glyph;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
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
            // barButtonItem_Import
            // 
            resources.ApplyResources(this.barButtonItem_Import, "barButtonItem_Import");
            this.barButtonItem_Import.Id = 18;
            this.barButtonItem_Import.Name = "barButtonItem_Import";
            this.barButtonItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick_1);
            // 
            // barButtonItem_Export
            // 
            resources.ApplyResources(this.barButtonItem_Export, "barButtonItem_Export");
            this.barButtonItem_Export.Id = 19;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
            // 
            // barListItem_Seperator
            // 
            resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
            this.barListItem_Seperator.Id = 14;
            this.barListItem_Seperator.Name = "barListItem_Seperator";
            this.barListItem_Seperator.ShowChecks = true;
            // 
            // barButtonItem_ImportEde
            // 
            resources.ApplyResources(this.barButtonItem_ImportEde, "barButtonItem_ImportEde");
            this.barButtonItem_ImportEde.Id = 15;
            this.barButtonItem_ImportEde.Name = "barButtonItem_ImportEde";
            this.barButtonItem_ImportEde.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick);
            // 
            // barButtonAddEDE
            // 
            resources.ApplyResources(this.barButtonAddEDE, "barButtonAddEDE");
            this.barButtonAddEDE.Id = 5;
            this.barButtonAddEDE.Name = "barButtonAddEDE";
            this.barButtonAddEDE.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonAddEDE_ItemClick);
            // 
            // barButtonItem_ExportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ExportCsv, "barButtonItem_ExportCsv");
            this.barButtonItem_ExportCsv.Id = 17;
            this.barButtonItem_ExportCsv.Name = "barButtonItem_ExportCsv";
            this.barButtonItem_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportCsv_ItemClick);
            // 
            // barButtonDiscover
            // 
            resources.ApplyResources(this.barButtonDiscover, "barButtonDiscover");
            this.barButtonDiscover.Id = 9;
            this.barButtonDiscover.Name = "barButtonDiscover";
            this.barButtonDiscover.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonDiscover_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 12;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem_ChangeDeviceSettings
            // 
            resources.ApplyResources(this.barButtonItem_ChangeDeviceSettings, "barButtonItem_ChangeDeviceSettings");
            this.barButtonItem_ChangeDeviceSettings.Id = 16;
            this.barButtonItem_ChangeDeviceSettings.Name = "barButtonItem_ChangeDeviceSettings";
            this.barButtonItem_ChangeDeviceSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem_ChangeDeviceSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ChangeDeviceSettings_ItemClick);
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
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // barButton_Discover
            // 
            resources.ApplyResources(this.barButton_Discover, "barButton_Discover");
            this.barButton_Discover.Id = 7;
            this.barButton_Discover.Name = "barButton_Discover";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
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
            this.tcChannelName,
            this.tcUse,
            this.tcKeyName,
            this.tcObjectName,
            this.tcDescription,
            this.tcObjectInstance,
            this.tcObjectType,
            this.tcDeviceId,
            this.tcStateText,
            this.tcUnit,
            this.tcFactor,
            this.tcUseAsStatus,
            this.tcMinValue,
            this.tcMaxValue,
            this.tcLowerLimit,
            this.tcUpperLimit,
            this.tcSetable,
            this.tcReadType,
            this.tcPollingInterval,
            this.tcPriority,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemSpinEdit_ObjectInstance,
            this.repItemCmb_ObjectType,
            this.repItemSpinEdit_DeviceId,
            this.repItemTextEdit_ObjectName,
            this.repItemTextEdit_Name,
            this.repositoryItemComboBoxTextReference,
            this.repositoryItemComboBoxUnit,
            this.repositoryItemCheckEdit_UseAsStatus,
            this.repositoryItemCheckEdit_Setable,
            this.repositoryItemTextEditDescription,
            this.repositoryItemSpinEditPriority,
            this.repositoryItemComboBoxUpdateType,
            this.repositoryItemSpinEditUpdateInterval,
            this.repositoryItemSpinEdit2,
            this.repositoryItemCheckEdit_Use});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcChannelName
            // 
            resources.ApplyResources(this.tcChannelName, "tcChannelName");
            this.tcChannelName.FieldName = "treeListColumn1";
            this.tcChannelName.Name = "tcChannelName";
            // 
            // tcUse
            // 
            resources.ApplyResources(this.tcUse, "tcUse");
            this.tcUse.ColumnEdit = this.repositoryItemCheckEdit_Use;
            this.tcUse.FieldName = "Use";
            this.tcUse.Name = "tcUse";
            this.tcUse.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Use
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Use, "repositoryItemCheckEdit_Use");
            this.repositoryItemCheckEdit_Use.Name = "repositoryItemCheckEdit_Use";
            this.repositoryItemCheckEdit_Use.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcKeyName
            // 
            resources.ApplyResources(this.tcKeyName, "tcKeyName");
            this.tcKeyName.ColumnEdit = this.repItemTextEdit_Name;
            this.tcKeyName.FieldName = "Key Name";
            this.tcKeyName.Name = "tcKeyName";
            this.tcKeyName.OptionsColumn.AllowEdit = false;
            this.tcKeyName.OptionsColumn.AllowFocus = false;
            this.tcKeyName.OptionsColumn.AllowMove = false;
            this.tcKeyName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcKeyName.OptionsColumn.ReadOnly = true;
            this.tcKeyName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEdit_Name
            // 
            resources.ApplyResources(this.repItemTextEdit_Name, "repItemTextEdit_Name");
            this.repItemTextEdit_Name.Name = "repItemTextEdit_Name";
            this.repItemTextEdit_Name.ReadOnly = true;
            this.repItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEdit_Name_Validating);
            // 
            // tcObjectName
            // 
            resources.ApplyResources(this.tcObjectName, "tcObjectName");
            this.tcObjectName.ColumnEdit = this.repItemTextEdit_ObjectName;
            this.tcObjectName.FieldName = "Object Name";
            this.tcObjectName.Name = "tcObjectName";
            this.tcObjectName.OptionsColumn.AllowEdit = false;
            this.tcObjectName.OptionsColumn.ReadOnly = true;
            // 
            // repItemTextEdit_ObjectName
            // 
            resources.ApplyResources(this.repItemTextEdit_ObjectName, "repItemTextEdit_ObjectName");
            this.repItemTextEdit_ObjectName.Name = "repItemTextEdit_ObjectName";
            this.repItemTextEdit_ObjectName.ReadOnly = true;
            // 
            // tcDescription
            // 
            resources.ApplyResources(this.tcDescription, "tcDescription");
            this.tcDescription.ColumnEdit = this.repositoryItemTextEditDescription;
            this.tcDescription.FieldName = "Description";
            this.tcDescription.Name = "tcDescription";
            // 
            // repositoryItemTextEditDescription
            // 
            resources.ApplyResources(this.repositoryItemTextEditDescription, "repositoryItemTextEditDescription");
            this.repositoryItemTextEditDescription.Name = "repositoryItemTextEditDescription";
            // 
            // tcObjectInstance
            // 
            resources.ApplyResources(this.tcObjectInstance, "tcObjectInstance");
            this.tcObjectInstance.ColumnEdit = this.repItemSpinEdit_ObjectInstance;
            this.tcObjectInstance.FieldName = "Object Instance";
            this.tcObjectInstance.Name = "tcObjectInstance";
            this.tcObjectInstance.OptionsColumn.AllowEdit = false;
            this.tcObjectInstance.OptionsColumn.ReadOnly = true;
            // 
            // repItemSpinEdit_ObjectInstance
            // 
            resources.ApplyResources(this.repItemSpinEdit_ObjectInstance, "repItemSpinEdit_ObjectInstance");
            this.repItemSpinEdit_ObjectInstance.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEdit_ObjectInstance.Name = "repItemSpinEdit_ObjectInstance";
            this.repItemSpinEdit_ObjectInstance.ReadOnly = true;
            // 
            // tcObjectType
            // 
            resources.ApplyResources(this.tcObjectType, "tcObjectType");
            this.tcObjectType.ColumnEdit = this.repItemCmb_ObjectType;
            this.tcObjectType.FieldName = "Object Type";
            this.tcObjectType.Name = "tcObjectType";
            this.tcObjectType.OptionsColumn.AllowEdit = false;
            this.tcObjectType.OptionsColumn.ReadOnly = true;
            // 
            // repItemCmb_ObjectType
            // 
            resources.ApplyResources(this.repItemCmb_ObjectType, "repItemCmb_ObjectType");
            this.repItemCmb_ObjectType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmb_ObjectType.Buttons"))))});
            this.repItemCmb_ObjectType.Name = "repItemCmb_ObjectType";
            this.repItemCmb_ObjectType.ReadOnly = true;
            this.repItemCmb_ObjectType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemCmb_ObjectType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDeviceId
            // 
            resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
            this.tcDeviceId.ColumnEdit = this.repItemSpinEdit_DeviceId;
            this.tcDeviceId.FieldName = "Device Id";
            this.tcDeviceId.Name = "tcDeviceId";
            this.tcDeviceId.OptionsColumn.AllowEdit = false;
            this.tcDeviceId.OptionsColumn.ReadOnly = true;
            // 
            // repItemSpinEdit_DeviceId
            // 
            resources.ApplyResources(this.repItemSpinEdit_DeviceId, "repItemSpinEdit_DeviceId");
            this.repItemSpinEdit_DeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEdit_DeviceId.MaxValue = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.repItemSpinEdit_DeviceId.Name = "repItemSpinEdit_DeviceId";
            this.repItemSpinEdit_DeviceId.ReadOnly = true;
            this.repItemSpinEdit_DeviceId.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcStateText
            // 
            resources.ApplyResources(this.tcStateText, "tcStateText");
            this.tcStateText.ColumnEdit = this.repositoryItemComboBoxTextReference;
            this.tcStateText.FieldName = "State Text";
            this.tcStateText.Name = "tcStateText";
            this.tcStateText.Tag = "multiselect";
            // 
            // repositoryItemComboBoxTextReference
            // 
            resources.ApplyResources(this.repositoryItemComboBoxTextReference, "repositoryItemComboBoxTextReference");
            this.repositoryItemComboBoxTextReference.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxTextReference.Buttons"))))});
            this.repositoryItemComboBoxTextReference.Name = "repositoryItemComboBoxTextReference";
            this.repositoryItemComboBoxTextReference.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxTextReference.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcUnit
            // 
            resources.ApplyResources(this.tcUnit, "tcUnit");
            this.tcUnit.ColumnEdit = this.repositoryItemComboBoxUnit;
            this.tcUnit.FieldName = "Unit";
            this.tcUnit.Name = "tcUnit";
            this.tcUnit.Tag = "multiselect";
            // 
            // repositoryItemComboBoxUnit
            // 
            resources.ApplyResources(this.repositoryItemComboBoxUnit, "repositoryItemComboBoxUnit");
            this.repositoryItemComboBoxUnit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxUnit.Buttons"))))});
            this.repositoryItemComboBoxUnit.Name = "repositoryItemComboBoxUnit";
            this.repositoryItemComboBoxUnit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxUnit.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEdit2;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit2.Buttons"))))});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // tcUseAsStatus
            // 
            resources.ApplyResources(this.tcUseAsStatus, "tcUseAsStatus");
            this.tcUseAsStatus.ColumnEdit = this.repositoryItemCheckEdit_UseAsStatus;
            this.tcUseAsStatus.FieldName = "Use as status indicator";
            this.tcUseAsStatus.Name = "tcUseAsStatus";
            // 
            // repositoryItemCheckEdit_UseAsStatus
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_UseAsStatus, "repositoryItemCheckEdit_UseAsStatus");
            this.repositoryItemCheckEdit_UseAsStatus.Name = "repositoryItemCheckEdit_UseAsStatus";
            this.repositoryItemCheckEdit_UseAsStatus.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit_UseAsStatus_EditValueChanged);
            // 
            // tcMinValue
            // 
            resources.ApplyResources(this.tcMinValue, "tcMinValue");
            this.tcMinValue.FieldName = "Min Value";
            this.tcMinValue.Name = "tcMinValue";
            this.tcMinValue.OptionsColumn.AllowEdit = false;
            this.tcMinValue.OptionsColumn.AllowFocus = false;
            this.tcMinValue.OptionsColumn.ReadOnly = true;
            // 
            // tcMaxValue
            // 
            resources.ApplyResources(this.tcMaxValue, "tcMaxValue");
            this.tcMaxValue.FieldName = "Max Value";
            this.tcMaxValue.Name = "tcMaxValue";
            this.tcMaxValue.OptionsColumn.AllowEdit = false;
            this.tcMaxValue.OptionsColumn.AllowFocus = false;
            this.tcMaxValue.OptionsColumn.ReadOnly = true;
            // 
            // tcLowerLimit
            // 
            resources.ApplyResources(this.tcLowerLimit, "tcLowerLimit");
            this.tcLowerLimit.FieldName = "Lower Limit";
            this.tcLowerLimit.Name = "tcLowerLimit";
            this.tcLowerLimit.OptionsColumn.AllowEdit = false;
            this.tcLowerLimit.OptionsColumn.ReadOnly = true;
            // 
            // tcUpperLimit
            // 
            resources.ApplyResources(this.tcUpperLimit, "tcUpperLimit");
            this.tcUpperLimit.FieldName = "Upper Limit";
            this.tcUpperLimit.Name = "tcUpperLimit";
            this.tcUpperLimit.OptionsColumn.AllowEdit = false;
            this.tcUpperLimit.OptionsColumn.ReadOnly = true;
            // 
            // tcSetable
            // 
            resources.ApplyResources(this.tcSetable, "tcSetable");
            this.tcSetable.ColumnEdit = this.repositoryItemCheckEdit_Setable;
            this.tcSetable.FieldName = "Setable";
            this.tcSetable.Name = "tcSetable";
            this.tcSetable.OptionsColumn.AllowEdit = false;
            this.tcSetable.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemCheckEdit_Setable
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Setable, "repositoryItemCheckEdit_Setable");
            this.repositoryItemCheckEdit_Setable.Name = "repositoryItemCheckEdit_Setable";
            this.repositoryItemCheckEdit_Setable.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcReadType
            // 
            resources.ApplyResources(this.tcReadType, "tcReadType");
            this.tcReadType.ColumnEdit = this.repositoryItemComboBoxUpdateType;
            this.tcReadType.FieldName = "Read Type";
            this.tcReadType.Name = "tcReadType";
            // 
            // repositoryItemComboBoxUpdateType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxUpdateType, "repositoryItemComboBoxUpdateType");
            this.repositoryItemComboBoxUpdateType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxUpdateType.Buttons"))))});
            this.repositoryItemComboBoxUpdateType.Name = "repositoryItemComboBoxUpdateType";
            this.repositoryItemComboBoxUpdateType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcPollingInterval
            // 
            resources.ApplyResources(this.tcPollingInterval, "tcPollingInterval");
            this.tcPollingInterval.ColumnEdit = this.repositoryItemSpinEditUpdateInterval;
            this.tcPollingInterval.FieldName = "Polling Interval";
            this.tcPollingInterval.Name = "tcPollingInterval";
            this.tcPollingInterval.Tag = "multiselect";
            // 
            // repositoryItemSpinEditUpdateInterval
            // 
            resources.ApplyResources(this.repositoryItemSpinEditUpdateInterval, "repositoryItemSpinEditUpdateInterval");
            this.repositoryItemSpinEditUpdateInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditUpdateInterval.Buttons"))))});
            this.repositoryItemSpinEditUpdateInterval.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.repositoryItemSpinEditUpdateInterval.Name = "repositoryItemSpinEditUpdateInterval";
            this.repositoryItemSpinEditUpdateInterval.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPriority
            // 
            resources.ApplyResources(this.tcPriority, "tcPriority");
            this.tcPriority.ColumnEdit = this.repositoryItemSpinEditPriority;
            this.tcPriority.FieldName = "Priority";
            this.tcPriority.Name = "tcPriority";
            this.tcPriority.Tag = "multiselect";
            // 
            // repositoryItemSpinEditPriority
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPriority, "repositoryItemSpinEditPriority");
            this.repositoryItemSpinEditPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditPriority.Buttons"))))});
            this.repositoryItemSpinEditPriority.MaxValue = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.repositoryItemSpinEditPriority.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEditPriority.Name = "repositoryItemSpinEditPriority";
            this.repositoryItemSpinEditPriority.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 20;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // BacNetClientChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("BacNetClientChannelListEditorForm.IconOptions.Icon")));
            this.Name = "BacNetClientChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Use)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEdit_ObjectName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEdit_ObjectInstance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmb_ObjectType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEdit_DeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTextReference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Setable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxUpdateType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUpdateInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcKeyName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraBars.BarButtonItem barButtonAddEDE;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectInstance;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEdit_ObjectInstance;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmb_ObjectType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEdit_DeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcStateText;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEdit_ObjectName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEdit_Name;
        private DevExpress.XtraBars.BarButtonItem barButton_Discover;
        private DevExpress.XtraBars.BarButtonItem barButtonDiscover;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxTextReference;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxUnit;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarListItem barListItem_Seperator;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseAsStatus;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_UseAsStatus;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMaxValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLowerLimit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUpperLimit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSetable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Setable;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcReadType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPollingInterval;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelName;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportEde;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxUpdateType;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditUpdateInterval;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ChangeDeviceSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportCsv;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Import;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUse;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Use;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    }
}
