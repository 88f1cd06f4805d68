namespace Sydefen.Editors.SwitchText
{
    partial class TextListEditorForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private global::DevExpress.XtraBars.BarManager barManager1;
        private global::DevExpress.XtraBars.BarDockControl barDockControlTop;
        private global::DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private global::DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private global::DevExpress.XtraBars.BarDockControl barDockControlRight;
        private global::DevExpress.XtraBars.Bar bar1;
        private global::DevExpress.XtraBars.BarButtonItem btnNew;
        private global::DevExpress.XtraBars.BarButtonItem btnDelete;
        private global::DevExpress.XtraBars.Bar bar2;
        private global::DevExpress.XtraTreeList.TreeList treeList1;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditText;
        private global::DevExpress.XtraEditors.SimpleButton btnOkay;
        private global::DevExpress.XtraEditors.SimpleButton btnCancel;
        private global::DevExpress.XtraTreeList.Columns.TreeListColumn tcNumber;
        private global::DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private global::DevExpress.XtraBars.BarButtonItem btnHelp;
        private global::DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private int _NextEntryID;
        private global::DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;

        private global::DevExpress.XtraTreeList.Columns.TreeListColumn tcText;
        private global::DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNumber;
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextListEditorForm));
            this.barManager1 = new global::DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new global::DevExpress.XtraBars.Bar();
            this.btnNew = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new global::DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new global::DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new global::DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new global::DevExpress.XtraBars.Bar();
            this.treeList1 = new global::DevExpress.XtraTreeList.TreeList();
            this.tcNumber = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditNumber = new global::DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcText = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditText = new global::DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcInUse = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditText)).BeginInit();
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
            this.btnHelp});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 5;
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
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image) (resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image) (resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image) (resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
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
            this.tcNumber,
            this.tcText,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditText,
            this.repositoryItemSpinEditNumber});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcNumber
            // 
            resources.ApplyResources(this.tcNumber, "tcNumber");
            this.tcNumber.ColumnEdit = this.repositoryItemSpinEditNumber;
            this.tcNumber.FieldName = "Number";
            this.tcNumber.Name = "tcNumber";
            this.tcNumber.OptionsColumn.AllowMove = false;
            this.tcNumber.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNumber.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEditNumber
            // 
            resources.ApplyResources(this.repositoryItemSpinEditNumber, "repositoryItemSpinEditNumber");
            this.repositoryItemSpinEditNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditNumber.IsFloatValue = false;
            this.repositoryItemSpinEditNumber.Mask.EditMask = resources.GetString("repositoryItemSpinEditNumber.Mask.EditMask");
            this.repositoryItemSpinEditNumber.Mask.SaveLiteral = ((bool) (resources.GetObject("repositoryItemSpinEditNumber.Mask.SaveLiteral")));
            this.repositoryItemSpinEditNumber.Mask.ShowPlaceHolders = ((bool) (resources.GetObject("repositoryItemSpinEditNumber.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditNumber.Name = "repositoryItemSpinEditNumber";
            this.repositoryItemSpinEditNumber.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEditNumber_Validating);
            // 
            // tcText
            // 
            resources.ApplyResources(this.tcText, "tcText");
            this.tcText.ColumnEdit = this.repositoryItemTextEditText;
            this.tcText.FieldName = "Text";
            this.tcText.Name = "tcText";
            // 
            // repositoryItemTextEditText
            // 
            resources.ApplyResources(this.repositoryItemTextEditText, "repositoryItemTextEditText");
            this.repositoryItemTextEditText.Name = "repositoryItemTextEditText";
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
            // TextListEditorForm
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
            this.Name = "TextListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
