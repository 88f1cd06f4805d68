namespace Sydefen.Editors.CanBus {
	partial class CanBusChannelListEditorForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

		private int _NextEntryID = 0;

		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIdentifier;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditIdentifier;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOf;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCount;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDirection;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDirection;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcBitAccess;

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanBusChannelListEditorForm));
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
			this.tcIdentifier = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditIdentifier = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBoxDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcNumberOf = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcBitAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditBitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).BeginInit();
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
            this.barButtonItem2});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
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
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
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
            this.tcIdentifier,
            this.tcDirection,
            this.tcDataType,
            this.tcNumberOf,
            this.tcBitAccess,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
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
			this.tcName.FieldName = "treeListColumn1";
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
			// tcIdentifier
			// 
			resources.ApplyResources(this.tcIdentifier, "tcIdentifier");
			this.tcIdentifier.ColumnEdit = this.repositoryItemSpinEditIdentifier;
			this.tcIdentifier.FieldName = "Message Identifier";
			this.tcIdentifier.Name = "tcIdentifier";
			this.tcIdentifier.OptionsColumn.AllowMove = false;
			this.tcIdentifier.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcIdentifier.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemSpinEditIdentifier
			// 
			resources.ApplyResources(this.repositoryItemSpinEditIdentifier, "repositoryItemSpinEditIdentifier");
			this.repositoryItemSpinEditIdentifier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditIdentifier.IsFloatValue = false;
			this.repositoryItemSpinEditIdentifier.Mask.EditMask = resources.GetString("repositoryItemSpinEditIdentifier.Mask.EditMask");
			this.repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEditIdentifier.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.SaveLiteral")));
			this.repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEditIdentifier.MaxValue = new decimal(new int[] {
            2047,
            0,
            0,
            0});
			this.repositoryItemSpinEditIdentifier.Name = "repositoryItemSpinEditIdentifier";
			// 
			// tcDirection
			// 
			resources.ApplyResources(this.tcDirection, "tcDirection");
			this.tcDirection.ColumnEdit = this.repositoryItemComboBoxDirection;
			this.tcDirection.FieldName = "Direction";
			this.tcDirection.Name = "tcDirection";
			// 
			// repositoryItemComboBoxDirection
			// 
			resources.ApplyResources(this.repositoryItemComboBoxDirection, "repositoryItemComboBoxDirection");
			this.repositoryItemComboBoxDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDirection.Buttons"))))});
			this.repositoryItemComboBoxDirection.Name = "repositoryItemComboBoxDirection";
			this.repositoryItemComboBoxDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
			this.tcDataType.FieldName = "Datatype";
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowMove = false;
			this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemComboBoxDataType
			// 
			resources.ApplyResources(this.repositoryItemComboBoxDataType, "repositoryItemComboBoxDataType");
			this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
			this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
			this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.repositoryItemComboBoxDataType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
			this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
			// 
			// tcNumberOf
			// 
			resources.ApplyResources(this.tcNumberOf, "tcNumberOf");
			this.tcNumberOf.ColumnEdit = this.repositoryItemSpinEditCount;
			this.tcNumberOf.FieldName = "Count";
			this.tcNumberOf.Name = "tcNumberOf";
			this.tcNumberOf.OptionsColumn.AllowMove = false;
			this.tcNumberOf.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcNumberOf.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemSpinEditCount
			// 
			resources.ApplyResources(this.repositoryItemSpinEditCount, "repositoryItemSpinEditCount");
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
			// tcBitAccess
			// 
			resources.ApplyResources(this.tcBitAccess, "tcBitAccess");
			this.tcBitAccess.ColumnEdit = this.repositoryItemCheckEditBitAccess;
			this.tcBitAccess.FieldName = "BitAccess";
			this.tcBitAccess.Name = "tcBitAccess";
			// 
			// repositoryItemCheckEditBitAccess
			// 
			resources.ApplyResources(this.repositoryItemCheckEditBitAccess, "repositoryItemCheckEditBitAccess");
			this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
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
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
			// 
			// CanBusChannelListEditorForm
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
			this.Name = "CanBusChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

	}
}
