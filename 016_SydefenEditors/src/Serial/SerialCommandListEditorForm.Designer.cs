namespace Sydefen.Editors.Serial
{
    partial class SerialCommandListEditorForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCommand;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCommand;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcExpectResponse;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditHasAnswer;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCyclicTrigger;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditCyclicRequest;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFilter;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFilterType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxFilterType;
        private RepositoryItemFilterExpressionControl _repItemFilterExpression = new RepositoryItemFilterExpressionControl();
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCondition;
        private DevExpress.XtraTreeList.Columns.TreeListColumn TcCondition;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSubstitution;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditSubstitution;
        private bool _Modified;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialCommandListEditorForm));
            this.repositoryItemComboBoxType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEditCommand = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEditHasAnswer = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEditCyclicRequest = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBoxFilterType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEditCondition = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEditSubstitution = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCommand = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcExpectResponse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFilterType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcFilter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.TcCondition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSubstitution = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcCyclicTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCommand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditHasAnswer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditCyclicRequest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxFilterType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSubstitution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemComboBoxType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxType, "repositoryItemComboBoxType");
            this.repositoryItemComboBoxType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxType.Buttons"))))});
            this.repositoryItemComboBoxType.Name = "repositoryItemComboBoxType";
            this.repositoryItemComboBoxType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemTextEditCommand
            // 
            resources.ApplyResources(this.repositoryItemTextEditCommand, "repositoryItemTextEditCommand");
            this.repositoryItemTextEditCommand.Name = "repositoryItemTextEditCommand";
            // 
            // repositoryItemCheckEditHasAnswer
            // 
            resources.ApplyResources(this.repositoryItemCheckEditHasAnswer, "repositoryItemCheckEditHasAnswer");
            this.repositoryItemCheckEditHasAnswer.Name = "repositoryItemCheckEditHasAnswer";
            // 
            // repositoryItemCheckEditCyclicRequest
            // 
            resources.ApplyResources(this.repositoryItemCheckEditCyclicRequest, "repositoryItemCheckEditCyclicRequest");
            this.repositoryItemCheckEditCyclicRequest.Name = "repositoryItemCheckEditCyclicRequest";
            // 
            // repositoryItemComboBoxFilterType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxFilterType, "repositoryItemComboBoxFilterType");
            this.repositoryItemComboBoxFilterType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxFilterType.Buttons"))))});
            this.repositoryItemComboBoxFilterType.Name = "repositoryItemComboBoxFilterType";
            this.repositoryItemComboBoxFilterType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxFilterType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxFilterType_Validating);
            // 
            // repositoryItemTextEditCondition
            // 
            resources.ApplyResources(this.repositoryItemTextEditCondition, "repositoryItemTextEditCondition");
            this.repositoryItemTextEditCondition.Name = "repositoryItemTextEditCondition";
            // 
            // repositoryItemTextEditSubstitution
            // 
            resources.ApplyResources(this.repositoryItemTextEditSubstitution, "repositoryItemTextEditSubstitution");
            this.repositoryItemTextEditSubstitution.Name = "repositoryItemTextEditSubstitution";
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
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 7;
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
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
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);

            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcType,
            this.tcCommand,
            this.tcExpectResponse,
            this.tcDataType,
            this.tcFilterType,
            this.tcFilter,
            this.TcCondition,
            this.tcSubstitution,
            this.tcCyclicTrigger,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.EmptyTreeHtmlTemplate.Styles = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Styles");
            this.treeList1.EmptyTreeHtmlTemplate.Template = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Template");
            this.treeList1.Name = "treeList1";
            this.treeList1.NodeHtmlTemplate.Styles = resources.GetString("treeList1.NodeHtmlTemplate.Styles");
            this.treeList1.NodeHtmlTemplate.Template = resources.GetString("treeList1.NodeHtmlTemplate.Template");
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBoxType,
            this.repositoryItemTextEditCommand,
            this.repositoryItemCheckEditHasAnswer,
            this.repositoryItemCheckEditCyclicRequest,
            this.repositoryItemTextEditCondition,
            this.repositoryItemComboBoxFilterType,
            this.repositoryItemTextEditSubstitution,
            this.repositoryItemComboBox_DataType});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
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
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.ColumnEdit = this.repositoryItemComboBoxType;
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            // 
            // tcCommand
            // 
            resources.ApplyResources(this.tcCommand, "tcCommand");
            this.tcCommand.ColumnEdit = this.repositoryItemTextEditCommand;
            this.tcCommand.FieldName = "Command";
            this.tcCommand.Name = "tcCommand";
            this.tcCommand.OptionsColumn.AllowMove = false;
            this.tcCommand.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcCommand.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcExpectResponse
            // 
            resources.ApplyResources(this.tcExpectResponse, "tcExpectResponse");
            this.tcExpectResponse.ColumnEdit = this.repositoryItemCheckEditHasAnswer;
            this.tcExpectResponse.FieldName = "Expect response";
            this.tcExpectResponse.Name = "tcExpectResponse";
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox_DataType;
            this.tcDataType.FieldName = "Data type";
            this.tcDataType.Name = "tcDataType";
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            this.repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcFilterType
            // 
            resources.ApplyResources(this.tcFilterType, "tcFilterType");
            this.tcFilterType.ColumnEdit = this.repositoryItemComboBoxFilterType;
            this.tcFilterType.FieldName = "Response filter type";
            this.tcFilterType.Name = "tcFilterType";
            // 
            // tcFilter
            // 
            resources.ApplyResources(this.tcFilter, "tcFilter");
            this.tcFilter.FieldName = "Response filter expression";
            this.tcFilter.Name = "tcFilter";
            // 
            // TcCondition
            // 
            resources.ApplyResources(this.TcCondition, "TcCondition");
            this.TcCondition.ColumnEdit = this.repositoryItemTextEditCondition;
            this.TcCondition.FieldName = "Response condition";
            this.TcCondition.Name = "TcCondition";
            // 
            // tcSubstitution
            // 
            resources.ApplyResources(this.tcSubstitution, "tcSubstitution");
            this.tcSubstitution.ColumnEdit = this.repositoryItemTextEditSubstitution;
            this.tcSubstitution.FieldName = "Response substitution";
            this.tcSubstitution.Name = "tcSubstitution";
            // 
            // tcCyclicTrigger
            // 
            resources.ApplyResources(this.tcCyclicTrigger, "tcCyclicTrigger");
            this.tcCyclicTrigger.ColumnEdit = this.repositoryItemCheckEditCyclicRequest;
            this.tcCyclicTrigger.FieldName = "Cyclic trigger";
            this.tcCyclicTrigger.Name = "tcCyclicTrigger";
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
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // SerialCommandListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SerialCommandListEditorForm.IconOptions.Icon")));
            this.Name = "SerialCommandListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCommand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditHasAnswer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditCyclicRequest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxFilterType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSubstitution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
