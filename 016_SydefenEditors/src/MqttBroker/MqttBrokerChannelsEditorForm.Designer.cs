namespace Sydefen.Editors.MqttBroker
{
    partial class MqttBrokerChannelsEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttBrokerChannelsEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportAddCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem_ImportSelection = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItem_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcTopic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditTopic = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcTrueString = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditTrueValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFalseString = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditFalseValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcQos = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxQos = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcRetain = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditRetain = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcPublish = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Publish = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSubscribe = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Subscribe = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAllowedClients = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckedComboBoxEdit_Clients = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.tcProfile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Profile = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCytezaReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcModbusReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcBacnetServerReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_TtnLoraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTrueValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditFalseValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxQos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRetain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Publish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Subscribe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Clients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Profile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            // 
            // bar2
            // 
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem_ImportCsv,
            this.barButtonItem_ExportCsv,
            this.barButtonItem_ImportAddCsv,
            this.barEditItem_ImportSelection,
            this.barButtonItem_Import,
            this.barButtonItem1});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 13;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            // 
            // bar3
            // 
            resources.ApplyResources(this.bar3, "bar3");
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportAddCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_ImportSelection, "", false, true, true, 71),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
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
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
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
            // barButtonItem_ImportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
            this.barButtonItem_ImportCsv.Id = 7;
            this.barButtonItem_ImportCsv.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportCsv.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportCsv.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportCsv.ImageOptions.SvgImage")));
            this.barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
            this.barButtonItem_ImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportCsv_ItemClick);
            // 
            // barButtonItem_ImportAddCsv
            // 
            resources.ApplyResources(this.barButtonItem_ImportAddCsv, "barButtonItem_ImportAddCsv");
            this.barButtonItem_ImportAddCsv.Id = 9;
            this.barButtonItem_ImportAddCsv.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportAddCsv.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportAddCsv.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportAddCsv.ImageOptions.SvgImage")));
            this.barButtonItem_ImportAddCsv.Name = "barButtonItem_ImportAddCsv";
            this.barButtonItem_ImportAddCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportAddCsv_ItemClick);
            // 
            // barButtonItem_ExportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ExportCsv, "barButtonItem_ExportCsv");
            this.barButtonItem_ExportCsv.Id = 8;
            this.barButtonItem_ExportCsv.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ExportCsv.ImageOptions.ImageIndex")));
            this.barButtonItem_ExportCsv.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ExportCsv.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ExportCsv.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ExportCsv.ImageOptions.SvgImage")));
            this.barButtonItem_ExportCsv.Name = "barButtonItem_ExportCsv";
            this.barButtonItem_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportCsv_ItemClick);
            // 
            // barEditItem_ImportSelection
            // 
            resources.ApplyResources(this.barEditItem_ImportSelection, "barEditItem_ImportSelection");
            this.barEditItem_ImportSelection.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barEditItem_ImportSelection.Edit = this.repositoryItemComboBox1;
            this.barEditItem_ImportSelection.Id = 10;
            this.barEditItem_ImportSelection.ImageOptions.ImageIndex = ((int)(resources.GetObject("barEditItem_ImportSelection.ImageOptions.ImageIndex")));
            this.barEditItem_ImportSelection.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barEditItem_ImportSelection.ImageOptions.LargeImageIndex")));
            this.barEditItem_ImportSelection.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barEditItem_ImportSelection.ImageOptions.SvgImage")));
            this.barEditItem_ImportSelection.Name = "barEditItem_ImportSelection";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // barButtonItem_Import
            // 
            resources.ApplyResources(this.barButtonItem_Import, "barButtonItem_Import");
            this.barButtonItem_Import.Id = 11;
            this.barButtonItem_Import.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_Import.ImageOptions.ImageIndex")));
            this.barButtonItem_Import.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_Import.ImageOptions.LargeImageIndex")));
            this.barButtonItem_Import.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Import.ImageOptions.SvgImage")));
            this.barButtonItem_Import.Name = "barButtonItem_Import";
            this.barButtonItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 12;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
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
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcTopic,
            this.tcName,
            this.tcDataType,
            this.tcTrueString,
            this.tcFalseString,
            this.tcFactor,
            this.tcQos,
            this.tcRetain,
            this.tcPublish,
            this.tcSubscribe,
            this.tcAllowedClients,
            this.tcProfile,
            this.tcCytezaReference,
            this.tcModbusReference,
            this.tcBacnetServerReference,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditTopic,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEditFactor,
            this.repositoryItemSpinEdit_TtnLoraPort,
            this.repositoryItemCheckEditRetain,
            this.repositoryItemComboBoxQos,
            this.repositoryItemCheckedComboBoxEdit_Clients,
            this.repositoryItemCheckEdit_Publish,
            this.repositoryItemCheckEdit_Subscribe,
            this.repositoryItemComboBox_Profile,
            this.repositoryItemTextEditTrueValue,
            this.repositoryItemTextEditFalseValue});
            // 
            // tcTopic
            // 
            resources.ApplyResources(this.tcTopic, "tcTopic");
            this.tcTopic.ColumnEdit = this.repositoryItemTextEditTopic;
            this.tcTopic.FieldName = "Topic";
            this.tcTopic.Name = "tcTopic";
            this.tcTopic.OptionsColumn.AllowMove = false;
            this.tcTopic.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcTopic.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditTopic
            // 
            resources.ApplyResources(this.repositoryItemTextEditTopic, "repositoryItemTextEditTopic");
            this.repositoryItemTextEditTopic.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditTopic.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.SaveLiteral")));
            this.repositoryItemTextEditTopic.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditTopic.Name = "repositoryItemTextEditTopic";
            this.repositoryItemTextEditTopic.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditTopic_Validating);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            this.tcName.Tag = "multiselect";
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ValidateOnEnterKey = true;
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.RepositoryItem_Validating);
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox_DataType;
            this.tcDataType.FieldName = "DataType";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            this.repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_DataType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTrueString
            // 
            resources.ApplyResources(this.tcTrueString, "tcTrueString");
            this.tcTrueString.ColumnEdit = this.repositoryItemTextEditTrueValue;
            this.tcTrueString.FieldName = "True String";
            this.tcTrueString.Name = "tcTrueString";
            this.tcTrueString.Tag = "multiselect";
            // 
            // repositoryItemTextEditTrueValue
            // 
            resources.ApplyResources(this.repositoryItemTextEditTrueValue, "repositoryItemTextEditTrueValue");
            this.repositoryItemTextEditTrueValue.Name = "repositoryItemTextEditTrueValue";
            this.repositoryItemTextEditTrueValue.Validating += new System.ComponentModel.CancelEventHandler(this.RepositoryItem_Validating);
            // 
            // tcFalseString
            // 
            resources.ApplyResources(this.tcFalseString, "tcFalseString");
            this.tcFalseString.ColumnEdit = this.repositoryItemTextEditFalseValue;
            this.tcFalseString.FieldName = "False String";
            this.tcFalseString.Name = "tcFalseString";
            this.tcFalseString.Tag = "multiselect";
            // 
            // repositoryItemTextEditFalseValue
            // 
            resources.ApplyResources(this.repositoryItemTextEditFalseValue, "repositoryItemTextEditFalseValue");
            this.repositoryItemTextEditFalseValue.Name = "repositoryItemTextEditFalseValue";
            this.repositoryItemTextEditFalseValue.Validating += new System.ComponentModel.CancelEventHandler(this.RepositoryItem_Validating);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEditFactor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
            this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            this.repositoryItemSpinEditFactor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcQos
            // 
            resources.ApplyResources(this.tcQos, "tcQos");
            this.tcQos.ColumnEdit = this.repositoryItemComboBoxQos;
            this.tcQos.FieldName = "QoS Level";
            this.tcQos.Name = "tcQos";
            this.tcQos.Tag = "multiselect";
            // 
            // repositoryItemComboBoxQos
            // 
            resources.ApplyResources(this.repositoryItemComboBoxQos, "repositoryItemComboBoxQos");
            this.repositoryItemComboBoxQos.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxQos.Buttons"))))});
            this.repositoryItemComboBoxQos.Name = "repositoryItemComboBoxQos";
            this.repositoryItemComboBoxQos.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcRetain
            // 
            resources.ApplyResources(this.tcRetain, "tcRetain");
            this.tcRetain.ColumnEdit = this.repositoryItemCheckEditRetain;
            this.tcRetain.FieldName = "Retain";
            this.tcRetain.Name = "tcRetain";
            this.tcRetain.Tag = "multiselect";
            // 
            // repositoryItemCheckEditRetain
            // 
            resources.ApplyResources(this.repositoryItemCheckEditRetain, "repositoryItemCheckEditRetain");
            this.repositoryItemCheckEditRetain.Name = "repositoryItemCheckEditRetain";
            this.repositoryItemCheckEditRetain.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPublish
            // 
            resources.ApplyResources(this.tcPublish, "tcPublish");
            this.tcPublish.ColumnEdit = this.repositoryItemCheckEdit_Publish;
            this.tcPublish.FieldName = "Publish";
            this.tcPublish.Name = "tcPublish";
            this.tcPublish.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Publish
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Publish, "repositoryItemCheckEdit_Publish");
            this.repositoryItemCheckEdit_Publish.Name = "repositoryItemCheckEdit_Publish";
            this.repositoryItemCheckEdit_Publish.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSubscribe
            // 
            resources.ApplyResources(this.tcSubscribe, "tcSubscribe");
            this.tcSubscribe.ColumnEdit = this.repositoryItemCheckEdit_Subscribe;
            this.tcSubscribe.FieldName = "Subscribe";
            this.tcSubscribe.Name = "tcSubscribe";
            this.tcSubscribe.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Subscribe
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Subscribe, "repositoryItemCheckEdit_Subscribe");
            this.repositoryItemCheckEdit_Subscribe.Name = "repositoryItemCheckEdit_Subscribe";
            this.repositoryItemCheckEdit_Subscribe.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAllowedClients
            // 
            resources.ApplyResources(this.tcAllowedClients, "tcAllowedClients");
            this.tcAllowedClients.ColumnEdit = this.repositoryItemCheckedComboBoxEdit_Clients;
            this.tcAllowedClients.FieldName = "Allowed Clients";
            this.tcAllowedClients.Name = "tcAllowedClients";
            this.tcAllowedClients.Tag = "multiselect";
            // 
            // repositoryItemCheckedComboBoxEdit_Clients
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit_Clients, "repositoryItemCheckedComboBoxEdit_Clients");
            this.repositoryItemCheckedComboBoxEdit_Clients.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit_Clients.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit_Clients.Name = "repositoryItemCheckedComboBoxEdit_Clients";
            this.repositoryItemCheckedComboBoxEdit_Clients.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.DoubleClick;
            // 
            // tcProfile
            // 
            resources.ApplyResources(this.tcProfile, "tcProfile");
            this.tcProfile.ColumnEdit = this.repositoryItemComboBox_Profile;
            this.tcProfile.FieldName = "Profile";
            this.tcProfile.Name = "tcProfile";
            this.tcProfile.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Profile
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Profile, "repositoryItemComboBox_Profile");
            this.repositoryItemComboBox_Profile.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Profile.Buttons"))))});
            this.repositoryItemComboBox_Profile.Name = "repositoryItemComboBox_Profile";
            this.repositoryItemComboBox_Profile.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_Profile.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcCytezaReference
            // 
            resources.ApplyResources(this.tcCytezaReference, "tcCytezaReference");
            this.tcCytezaReference.FieldName = "treeListColumn3";
            this.tcCytezaReference.Name = "tcCytezaReference";
            // 
            // tcModbusReference
            // 
            resources.ApplyResources(this.tcModbusReference, "tcModbusReference");
            this.tcModbusReference.FieldName = "treeListColumn2";
            this.tcModbusReference.Name = "tcModbusReference";
            // 
            // tcBacnetServerReference
            // 
            resources.ApplyResources(this.tcBacnetServerReference, "tcBacnetServerReference");
            this.tcBacnetServerReference.FieldName = "treeListColumn1";
            this.tcBacnetServerReference.Name = "tcBacnetServerReference";
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn2";
            this.tcInUse.Name = "tcInUse";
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
            // repositoryItemSpinEdit_TtnLoraPort
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_TtnLoraPort, "repositoryItemSpinEdit_TtnLoraPort");
            this.repositoryItemSpinEdit_TtnLoraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_TtnLoraPort.Buttons"))))});
            this.repositoryItemSpinEdit_TtnLoraPort.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_TtnLoraPort.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_TtnLoraPort.Name = "repositoryItemSpinEdit_TtnLoraPort";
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
            // MqttBrokerChannelsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "MqttBrokerChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTrueValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditFalseValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxQos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRetain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Publish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Subscribe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Clients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Profile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTopic;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTopic;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_TtnLoraPort;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportCsv;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportCsv;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcQos;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxQos;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRetain;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRetain;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAllowedClients;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit_Clients;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportAddCsv;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPublish;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Publish;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSubscribe;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Subscribe;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcProfile;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Profile;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrueString;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTrueValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFalseString;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditFalseValue;
        private DevExpress.XtraBars.BarEditItem barEditItem_ImportSelection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Import;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCytezaReference;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcModbusReference;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBacnetServerReference;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    }
}
