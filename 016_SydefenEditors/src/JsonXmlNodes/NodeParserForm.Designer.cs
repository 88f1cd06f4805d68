namespace Sydefen.Editors.JsonXmlNodes
{
    partial class NodeParserForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeParserForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSelectValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditSelectValue = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCmbEditDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcTag = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcTreeListPath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblUrl = new DevExpress.XtraEditors.LabelControl();
            this.textEditUrl = new DevExpress.XtraEditors.TextEdit();
            this.btnRequest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.cmbEditResponseFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblResponseFormat = new DevExpress.XtraEditors.LabelControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bBtntemImport = new DevExpress.XtraBars.BarButtonItem();
            this.bBtnItemExport = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.memoEdit_Cookies = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.memoEdit_Headers = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.cmbEditAuthentication = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditUser = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblBody = new DevExpress.XtraEditors.LabelControl();
            this.textEditBody = new DevExpress.XtraEditors.TextEdit();
            this.cmbEditRequestType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblRequestType = new DevExpress.XtraEditors.LabelControl();
            this.radioButton_LocaleFile = new DevExpress.XtraEditors.CheckEdit();
            this.radioButton_WebRequest = new DevExpress.XtraEditors.CheckEdit();
            this.radioButton_Textbox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSelectValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCmbEditDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditResponseFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Cookies.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Headers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditRequestType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_LocaleFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_WebRequest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_Textbox.Properties)).BeginInit();
            this.SuspendLayout();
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
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcValue,
            this.tcSelectValue,
            this.tcDataType,
            this.tcTag,
            this.tcID,
            this.tcSPID,
            this.tcInUse,
            this.tcTreeListPath});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.MinWidth = 17;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCmbEditDataType,
            this.repositoryItemTextEditName,
            this.repositoryItemCheckEditSelectValue,
            this.repositoryItemTextEditValue});
            this.treeList1.TreeLevelWidth = 15;
            this.treeList1.CustomNodeCellEditForEditing += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeList1_CustomNodeCellEditForEditing);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditName_Validating);
            // 
            // tcValue
            // 
            resources.ApplyResources(this.tcValue, "tcValue");
            this.tcValue.ColumnEdit = this.repositoryItemTextEditValue;
            this.tcValue.FieldName = "tcValue";
            this.tcValue.Name = "tcValue";
            // 
            // repositoryItemTextEditValue
            // 
            resources.ApplyResources(this.repositoryItemTextEditValue, "repositoryItemTextEditValue");
            this.repositoryItemTextEditValue.Mask.EditMask = resources.GetString("repositoryItemTextEditValue.Mask.EditMask");
            this.repositoryItemTextEditValue.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditValue.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditValue.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditValue.Mask.SaveLiteral")));
            this.repositoryItemTextEditValue.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditValue.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditValue.Name = "repositoryItemTextEditValue";
            // 
            // tcSelectValue
            // 
            resources.ApplyResources(this.tcSelectValue, "tcSelectValue");
            this.tcSelectValue.ColumnEdit = this.repositoryItemCheckEditSelectValue;
            this.tcSelectValue.FieldName = "tcSelectValue";
            this.tcSelectValue.Name = "tcSelectValue";
            // 
            // repositoryItemCheckEditSelectValue
            // 
            resources.ApplyResources(this.repositoryItemCheckEditSelectValue, "repositoryItemCheckEditSelectValue");
            this.repositoryItemCheckEditSelectValue.Name = "repositoryItemCheckEditSelectValue";
            this.repositoryItemCheckEditSelectValue.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEditSelected_EditValueChanged);
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemCmbEditDataType;
            this.tcDataType.FieldName = "Data Type";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.Tag = "multiselect";
            // 
            // repositoryItemCmbEditDataType
            // 
            resources.ApplyResources(this.repositoryItemCmbEditDataType, "repositoryItemCmbEditDataType");
            this.repositoryItemCmbEditDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCmbEditDataType.Buttons"))))});
            this.repositoryItemCmbEditDataType.Name = "repositoryItemCmbEditDataType";
            this.repositoryItemCmbEditDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemCmbEditDataType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTag
            // 
            resources.ApplyResources(this.tcTag, "tcTag");
            this.tcTag.FieldName = "Tag";
            this.tcTag.Name = "tcTag";
            // 
            // tcID
            // 
            resources.ApplyResources(this.tcID, "tcID");
            this.tcID.FieldName = "ID";
            this.tcID.Name = "tcID";
            this.tcID.OptionsColumn.AllowMove = false;
            this.tcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcID.OptionsColumn.ShowInCustomizationForm = false;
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
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcTreeListPath
            // 
            resources.ApplyResources(this.tcTreeListPath, "tcTreeListPath");
            this.tcTreeListPath.FieldName = "tcTreeListPath";
            this.tcTreeListPath.Name = "tcTreeListPath";
            // 
            // lblUrl
            // 
            resources.ApplyResources(this.lblUrl, "lblUrl");
            this.lblUrl.Name = "lblUrl";
            // 
            // textEditUrl
            // 
            resources.ApplyResources(this.textEditUrl, "textEditUrl");
            this.textEditUrl.Name = "textEditUrl";
            this.textEditUrl.Properties.AutoHeight = ((bool)(resources.GetObject("textEditUrl.Properties.AutoHeight")));
            this.textEditUrl.Properties.Mask.EditMask = resources.GetString("textEditUrl.Properties.Mask.EditMask");
            this.textEditUrl.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditUrl.Properties.Mask.IgnoreMaskBlank")));
            this.textEditUrl.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditUrl.Properties.Mask.SaveLiteral")));
            this.textEditUrl.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditUrl.Properties.Mask.ShowPlaceHolders")));
            this.textEditUrl.Properties.NullValuePrompt = resources.GetString("textEditUrl.Properties.NullValuePrompt");
            this.textEditUrl.EditValueChanged += new System.EventHandler(this.textEditUrl_EditValueChanged);
            // 
            // btnRequest
            // 
            resources.ApplyResources(this.btnRequest, "btnRequest");
            this.btnRequest.Name = "btnRequest";
            this.btnRequest.Click += new System.EventHandler(this.btnRequest_Click);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditTimeout.Properties.AutoHeight")));
            this.spinEditTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditTimeout.Properties.MaskSettings.Set("showPlaceholders", false);
            this.spinEditTimeout.Properties.MaskSettings.Set("ignoreMaskBlank", false);
            this.spinEditTimeout.Properties.MaskSettings.Set("saveLiterals", false);
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.NullValuePrompt = resources.GetString("spinEditTimeout.Properties.NullValuePrompt");
            // 
            // cmbEditResponseFormat
            // 
            resources.ApplyResources(this.cmbEditResponseFormat, "cmbEditResponseFormat");
            this.cmbEditResponseFormat.Name = "cmbEditResponseFormat";
            this.cmbEditResponseFormat.Properties.AutoHeight = ((bool)(resources.GetObject("cmbEditResponseFormat.Properties.AutoHeight")));
            this.cmbEditResponseFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEditResponseFormat.Properties.Buttons"))))});
            this.cmbEditResponseFormat.Properties.NullValuePrompt = resources.GetString("cmbEditResponseFormat.Properties.NullValuePrompt");
            this.cmbEditResponseFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbEditResponseFormat.SelectedIndexChanged += new System.EventHandler(this.cmbEditResponseFormat_SelectedIndexChanged);
            // 
            // lblResponseFormat
            // 
            resources.ApplyResources(this.lblResponseFormat, "lblResponseFormat");
            this.lblResponseFormat.Name = "lblResponseFormat";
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
            this.bBtntemImport,
            this.bBtnItemExport});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtntemImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnItemExport)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bBtntemImport
            // 
            resources.ApplyResources(this.bBtntemImport, "bBtntemImport");
            this.bBtntemImport.Id = 5;
            this.bBtntemImport.Name = "bBtntemImport";
            this.bBtntemImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtntemImport_ItemClick);
            // 
            // bBtnItemExport
            // 
            resources.ApplyResources(this.bBtnItemExport, "bBtnItemExport");
            this.bBtnItemExport.Id = 6;
            this.bBtnItemExport.Name = "bBtnItemExport";
            this.bBtnItemExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnItemExport_ItemClick);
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
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.memoEdit_Cookies);
            this.groupBox1.Controls.Add(this.labelControl6);
            this.groupBox1.Controls.Add(this.labelControl7);
            this.groupBox1.Controls.Add(this.memoEdit_Headers);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.cmbEditAuthentication);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textEditPassword);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.textEditUser);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.lblBody);
            this.groupBox1.Controls.Add(this.textEditBody);
            this.groupBox1.Controls.Add(this.cmbEditRequestType);
            this.groupBox1.Controls.Add(this.lblRequestType);
            this.groupBox1.Name = "groupBox1";
            // 
            // memoEdit_Cookies
            // 
            resources.ApplyResources(this.memoEdit_Cookies, "memoEdit_Cookies");
            this.memoEdit_Cookies.Name = "memoEdit_Cookies";
            this.memoEdit_Cookies.Properties.NullValuePrompt = resources.GetString("memoEdit_Cookies.Properties.NullValuePrompt");
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // memoEdit_Headers
            // 
            resources.ApplyResources(this.memoEdit_Headers, "memoEdit_Headers");
            this.memoEdit_Headers.Name = "memoEdit_Headers";
            this.memoEdit_Headers.Properties.NullValuePrompt = resources.GetString("memoEdit_Headers.Properties.NullValuePrompt");
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // cmbEditAuthentication
            // 
            resources.ApplyResources(this.cmbEditAuthentication, "cmbEditAuthentication");
            this.cmbEditAuthentication.Name = "cmbEditAuthentication";
            this.cmbEditAuthentication.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEditAuthentication.Properties.Buttons"))))});
            this.cmbEditAuthentication.Properties.Items.AddRange(new object[] {
            resources.GetString("cmbEditAuthentication.Properties.Items")});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textEditPassword
            // 
            resources.ApplyResources(this.textEditPassword, "textEditPassword");
            this.textEditPassword.Name = "textEditPassword";
            this.textEditPassword.Properties.PasswordChar = '*';
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // textEditUser
            // 
            resources.ApplyResources(this.textEditUser, "textEditUser");
            this.textEditUser.Name = "textEditUser";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // lblBody
            // 
            resources.ApplyResources(this.lblBody, "lblBody");
            this.lblBody.Name = "lblBody";
            // 
            // textEditBody
            // 
            resources.ApplyResources(this.textEditBody, "textEditBody");
            this.textEditBody.Name = "textEditBody";
            this.textEditBody.Properties.Mask.EditMask = resources.GetString("textEditBody.Properties.Mask.EditMask");
            this.textEditBody.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditBody.Properties.Mask.IgnoreMaskBlank")));
            this.textEditBody.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditBody.Properties.Mask.SaveLiteral")));
            this.textEditBody.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditBody.Properties.Mask.ShowPlaceHolders")));
            this.textEditBody.Properties.NullValuePrompt = resources.GetString("textEditBody.Properties.NullValuePrompt");
            // 
            // cmbEditRequestType
            // 
            resources.ApplyResources(this.cmbEditRequestType, "cmbEditRequestType");
            this.cmbEditRequestType.Name = "cmbEditRequestType";
            this.cmbEditRequestType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEditRequestType.Properties.Buttons"))))});
            this.cmbEditRequestType.Properties.Items.AddRange(new object[] {
            resources.GetString("cmbEditRequestType.Properties.Items")});
            this.cmbEditRequestType.Properties.NullValuePrompt = resources.GetString("cmbEditRequestType.Properties.NullValuePrompt");
            // 
            // lblRequestType
            // 
            resources.ApplyResources(this.lblRequestType, "lblRequestType");
            this.lblRequestType.Name = "lblRequestType";
            // 
            // radioButton_LocaleFile
            // 
            resources.ApplyResources(this.radioButton_LocaleFile, "radioButton_LocaleFile");
            this.radioButton_LocaleFile.MenuManager = this.barManager1;
            this.radioButton_LocaleFile.Name = "radioButton_LocaleFile";
            this.radioButton_LocaleFile.Properties.Caption = resources.GetString("radioButton_LocaleFile.Properties.Caption");
            this.radioButton_LocaleFile.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this.radioButton_LocaleFile.Properties.RadioGroupIndex = 1;
            this.radioButton_LocaleFile.TabStop = false;
            this.radioButton_LocaleFile.CheckedChanged += new System.EventHandler(this.radioButton_LocaleFile_CheckedChanged);
            // 
            // radioButton_WebRequest
            // 
            resources.ApplyResources(this.radioButton_WebRequest, "radioButton_WebRequest");
            this.radioButton_WebRequest.MenuManager = this.barManager1;
            this.radioButton_WebRequest.Name = "radioButton_WebRequest";
            this.radioButton_WebRequest.Properties.Caption = resources.GetString("radioButton_WebRequest.Properties.Caption");
            this.radioButton_WebRequest.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this.radioButton_WebRequest.Properties.RadioGroupIndex = 1;
            this.radioButton_WebRequest.TabStop = false;
            this.radioButton_WebRequest.CheckedChanged += new System.EventHandler(this.radioButton_WebRequest_CheckedChanged);
            // 
            // radioButton_Textbox
            // 
            resources.ApplyResources(this.radioButton_Textbox, "radioButton_Textbox");
            this.radioButton_Textbox.MenuManager = this.barManager1;
            this.radioButton_Textbox.Name = "radioButton_Textbox";
            this.radioButton_Textbox.Properties.Caption = resources.GetString("radioButton_Textbox.Properties.Caption");
            this.radioButton_Textbox.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this.radioButton_Textbox.Properties.RadioGroupIndex = 1;
            this.radioButton_Textbox.TabStop = false;
            // 
            // NodeParserForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButton_Textbox);
            this.Controls.Add(this.radioButton_WebRequest);
            this.Controls.Add(this.radioButton_LocaleFile);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblResponseFormat);
            this.Controls.Add(this.cmbEditResponseFormat);
            this.Controls.Add(this.spinEditTimeout);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnRequest);
            this.Controls.Add(this.textEditUrl);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "NodeParserForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSelectValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCmbEditDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditResponseFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Cookies.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Headers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEditRequestType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_LocaleFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_WebRequest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_Textbox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton btnRequest;
        private DevExpress.XtraEditors.TextEdit textEditUrl;
        private DevExpress.XtraEditors.LabelControl lblUrl;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEditResponseFormat;
        private DevExpress.XtraEditors.LabelControl lblResponseFormat;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSelectValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemCmbEditDataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTag;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditSelectValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTreeListPath;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditValue;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem bBtntemImport;
        private DevExpress.XtraBars.BarButtonItem bBtnItemExport;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEditAuthentication;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditUser;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblBody;
        private DevExpress.XtraEditors.TextEdit textEditBody;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEditRequestType;
        private DevExpress.XtraEditors.LabelControl lblRequestType;
        private DevExpress.XtraEditors.CheckEdit radioButton_WebRequest;
        private DevExpress.XtraEditors.CheckEdit radioButton_LocaleFile;
        private DevExpress.XtraEditors.CheckEdit radioButton_Textbox;
        private DevExpress.XtraEditors.MemoEdit memoEdit_Headers;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.MemoEdit memoEdit_Cookies;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
    }
}
