namespace Sydefen.UI.Rights
{
  partial class RightsEditorUserControl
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RightsEditorUserControl));
      this.xtcRightsView = new DevExpress.XtraTab.XtraTabControl();
      this.xtpUserView = new DevExpress.XtraTab.XtraTabPage();
      this.tlUserView = new DevExpress.XtraTreeList.TreeList();
      this.tlcUserViewUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.riReadOnlyTextEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tlcUserViewModifiableBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.riModifiableCkeckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.tlcUserViewUsableBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.riUsableCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.tlcUserViewVisibleBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.riVisibleCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.xtratpRightsView = new DevExpress.XtraTab.XtraTabPage();
      this.tlRightsView = new DevExpress.XtraTreeList.TreeList();
      this.tlcRightsViewRight = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tlcRightsViewModifiableBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.tlcRightsViewUsableBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.tlcRightsViewVisibleBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit7 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.repositoryItemCheckEdit8 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.riReadOnlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.barManager1 = new DevExpress.XtraBars.BarManager();
      this.bar2 = new DevExpress.XtraBars.Bar();
      this.beiFullAccess = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemCheckEdit9 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.bbiSelectAll = new DevExpress.XtraBars.BarButtonItem();
      this.bbiDeselectAll = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnOK = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.xtcRightsView)).BeginInit();
      this.xtcRightsView.SuspendLayout();
      this.xtpUserView.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tlUserView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riModifiableCkeckEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riUsableCheckEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riVisibleCheckEdit)).BeginInit();
      this.xtratpRightsView.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tlRightsView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit9)).BeginInit();
      this.SuspendLayout();
      // 
      // xtcRightsView
      // 
      resources.ApplyResources(this.xtcRightsView, "xtcRightsView");
      this.xtcRightsView.Name = "xtcRightsView";
      this.xtcRightsView.SelectedTabPage = this.xtpUserView;
      this.xtcRightsView.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpUserView,
            this.xtratpRightsView});
      // 
      // xtpUserView
      // 
      this.xtpUserView.Controls.Add(this.tlUserView);
      this.xtpUserView.Name = "xtpUserView";
      resources.ApplyResources(this.xtpUserView, "xtpUserView");
      // 
      // tlUserView
      // 
      this.tlUserView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcUserViewUser,
            this.tlcUserViewModifiableBy,
            this.tlcUserViewUsableBy,
            this.tlcUserViewVisibleBy});
      resources.ApplyResources(this.tlUserView, "tlUserView");
      this.tlUserView.Name = "tlUserView";
      this.tlUserView.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riModifiableCkeckEdit,
            this.riUsableCheckEdit,
            this.riVisibleCheckEdit,
            this.riReadOnlyTextEditor});
      this.tlUserView.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.tlUserView_CustomNodeCellEdit);
      // 
      // tlcUserViewUser
      // 
      resources.ApplyResources(this.tlcUserViewUser, "tlcUserViewUser");
      this.tlcUserViewUser.ColumnEdit = this.riReadOnlyTextEditor;
      this.tlcUserViewUser.FieldName = "User";
      this.tlcUserViewUser.Name = "tlcUserViewUser";
      this.tlcUserViewUser.OptionsColumn.AllowEdit = false;
      this.tlcUserViewUser.OptionsColumn.AllowMove = false;
      this.tlcUserViewUser.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcUserViewUser.OptionsColumn.ReadOnly = true;
      this.tlcUserViewUser.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // riReadOnlyTextEditor
      // 
      this.riReadOnlyTextEditor.AllowFocused = false;
      resources.ApplyResources(this.riReadOnlyTextEditor, "riReadOnlyTextEditor");
      this.riReadOnlyTextEditor.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.Value;
      this.riReadOnlyTextEditor.Name = "riReadOnlyTextEditor";
      this.riReadOnlyTextEditor.ReadOnly = true;
      // 
      // tlcUserViewModifiableBy
      // 
      resources.ApplyResources(this.tlcUserViewModifiableBy, "tlcUserViewModifiableBy");
      this.tlcUserViewModifiableBy.ColumnEdit = this.riModifiableCkeckEdit;
      this.tlcUserViewModifiableBy.FieldName = "Modifiable By";
      this.tlcUserViewModifiableBy.Name = "tlcUserViewModifiableBy";
      this.tlcUserViewModifiableBy.OptionsColumn.AllowMove = false;
      this.tlcUserViewModifiableBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcUserViewModifiableBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // riModifiableCkeckEdit
      // 
      resources.ApplyResources(this.riModifiableCkeckEdit, "riModifiableCkeckEdit");
      this.riModifiableCkeckEdit.Name = "riModifiableCkeckEdit";
      this.riModifiableCkeckEdit.ValueGrayed = false;
      this.riModifiableCkeckEdit.CheckedChanged += new System.EventHandler(this.riModifiableCkeckEdit_CheckedChanged);
      this.riModifiableCkeckEdit.CheckStateChanged += new System.EventHandler(this.riModifiableCkeckEdit_CheckStateChanged);
      this.riModifiableCkeckEdit.EditValueChanged += new System.EventHandler(this.riModifiableCkeckEdit_EditValueChanged);
      // 
      // tlcUserViewUsableBy
      // 
      resources.ApplyResources(this.tlcUserViewUsableBy, "tlcUserViewUsableBy");
      this.tlcUserViewUsableBy.ColumnEdit = this.riUsableCheckEdit;
      this.tlcUserViewUsableBy.FieldName = "Usable By";
      this.tlcUserViewUsableBy.Name = "tlcUserViewUsableBy";
      this.tlcUserViewUsableBy.OptionsColumn.AllowMove = false;
      this.tlcUserViewUsableBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcUserViewUsableBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // riUsableCheckEdit
      // 
      resources.ApplyResources(this.riUsableCheckEdit, "riUsableCheckEdit");
      this.riUsableCheckEdit.Name = "riUsableCheckEdit";
      this.riUsableCheckEdit.ValueGrayed = false;
      this.riUsableCheckEdit.CheckedChanged += new System.EventHandler(this.riUsableCheckEdit_CheckedChanged);
      this.riUsableCheckEdit.CheckStateChanged += new System.EventHandler(this.riUsableCheckEdit_CheckStateChanged);
      this.riUsableCheckEdit.EditValueChanged += new System.EventHandler(this.riUsableCheckEdit_EditValueChanged);
      // 
      // tlcUserViewVisibleBy
      // 
      resources.ApplyResources(this.tlcUserViewVisibleBy, "tlcUserViewVisibleBy");
      this.tlcUserViewVisibleBy.ColumnEdit = this.riVisibleCheckEdit;
      this.tlcUserViewVisibleBy.FieldName = "Visible By";
      this.tlcUserViewVisibleBy.Name = "tlcUserViewVisibleBy";
      this.tlcUserViewVisibleBy.OptionsColumn.AllowMove = false;
      this.tlcUserViewVisibleBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcUserViewVisibleBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // riVisibleCheckEdit
      // 
      resources.ApplyResources(this.riVisibleCheckEdit, "riVisibleCheckEdit");
      this.riVisibleCheckEdit.Name = "riVisibleCheckEdit";
      this.riVisibleCheckEdit.ValueGrayed = false;
      this.riVisibleCheckEdit.CheckedChanged += new System.EventHandler(this.riVisibleCheckEdit_CheckedChanged);
      this.riVisibleCheckEdit.CheckStateChanged += new System.EventHandler(this.riVisibleCheckEdit_CheckStateChanged);
      this.riVisibleCheckEdit.EditValueChanged += new System.EventHandler(this.riVisibleCheckEdit_EditValueChanged);
      // 
      // xtratpRightsView
      // 
      this.xtratpRightsView.Controls.Add(this.tlRightsView);
      this.xtratpRightsView.Name = "xtratpRightsView";
      resources.ApplyResources(this.xtratpRightsView, "xtratpRightsView");
      // 
      // tlRightsView
      // 
      this.tlRightsView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcRightsViewRight,
            this.tlcRightsViewModifiableBy,
            this.tlcRightsViewUsableBy,
            this.tlcRightsViewVisibleBy});
      resources.ApplyResources(this.tlRightsView, "tlRightsView");
      this.tlRightsView.Name = "tlRightsView";
      this.tlRightsView.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit5,
            this.repositoryItemCheckEdit8,
            this.repositoryItemCheckEdit6,
            this.repositoryItemCheckEdit7,
            this.riReadOnlyTextEdit});
      // 
      // tlcRightsViewRight
      // 
      resources.ApplyResources(this.tlcRightsViewRight, "tlcRightsViewRight");
      this.tlcRightsViewRight.ColumnEdit = this.riReadOnlyTextEditor;
      this.tlcRightsViewRight.FieldName = "Right";
      this.tlcRightsViewRight.Name = "tlcRightsViewRight";
      this.tlcRightsViewRight.OptionsColumn.AllowEdit = false;
      this.tlcRightsViewRight.OptionsColumn.AllowMove = false;
      this.tlcRightsViewRight.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcRightsViewRight.OptionsColumn.ReadOnly = true;
      this.tlcRightsViewRight.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // tlcRightsViewModifiableBy
      // 
      resources.ApplyResources(this.tlcRightsViewModifiableBy, "tlcRightsViewModifiableBy");
      this.tlcRightsViewModifiableBy.ColumnEdit = this.repositoryItemCheckEdit5;
      this.tlcRightsViewModifiableBy.FieldName = "Modifiable By";
      this.tlcRightsViewModifiableBy.Name = "tlcRightsViewModifiableBy";
      this.tlcRightsViewModifiableBy.OptionsColumn.AllowMove = false;
      this.tlcRightsViewModifiableBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcRightsViewModifiableBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemCheckEdit5
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit5, "repositoryItemCheckEdit5");
      this.repositoryItemCheckEdit5.Name = "repositoryItemCheckEdit5";
      // 
      // tlcRightsViewUsableBy
      // 
      resources.ApplyResources(this.tlcRightsViewUsableBy, "tlcRightsViewUsableBy");
      this.tlcRightsViewUsableBy.ColumnEdit = this.repositoryItemCheckEdit6;
      this.tlcRightsViewUsableBy.FieldName = "Usable By";
      this.tlcRightsViewUsableBy.Name = "tlcRightsViewUsableBy";
      this.tlcRightsViewUsableBy.OptionsColumn.AllowMove = false;
      this.tlcRightsViewUsableBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcRightsViewUsableBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemCheckEdit6
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit6, "repositoryItemCheckEdit6");
      this.repositoryItemCheckEdit6.Name = "repositoryItemCheckEdit6";
      // 
      // tlcRightsViewVisibleBy
      // 
      resources.ApplyResources(this.tlcRightsViewVisibleBy, "tlcRightsViewVisibleBy");
      this.tlcRightsViewVisibleBy.ColumnEdit = this.repositoryItemCheckEdit7;
      this.tlcRightsViewVisibleBy.FieldName = "Visible By";
      this.tlcRightsViewVisibleBy.Name = "tlcRightsViewVisibleBy";
      this.tlcRightsViewVisibleBy.OptionsColumn.AllowMove = false;
      this.tlcRightsViewVisibleBy.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tlcRightsViewVisibleBy.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemCheckEdit7
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit7, "repositoryItemCheckEdit7");
      this.repositoryItemCheckEdit7.Name = "repositoryItemCheckEdit7";
      // 
      // repositoryItemCheckEdit8
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit8, "repositoryItemCheckEdit8");
      this.repositoryItemCheckEdit8.Name = "repositoryItemCheckEdit8";
      // 
      // riReadOnlyTextEdit
      // 
      resources.ApplyResources(this.riReadOnlyTextEdit, "riReadOnlyTextEdit");
      this.riReadOnlyTextEdit.Name = "riReadOnlyTextEdit";
      this.riReadOnlyTextEdit.ReadOnly = true;
      // 
      // barManager1
      // 
      this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
      this.barManager1.DockControls.Add(this.barDockControlTop);
      this.barManager1.DockControls.Add(this.barDockControlBottom);
      this.barManager1.DockControls.Add(this.barDockControlLeft);
      this.barManager1.DockControls.Add(this.barDockControlRight);
      this.barManager1.Form = this;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beiFullAccess,
            this.bbiSelectAll,
            this.bbiDeselectAll});
      this.barManager1.MainMenu = this.bar2;
      this.barManager1.MaxItemId = 4;
      this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit9});
      // 
      // bar2
      // 
      this.bar2.BarName = "Main menu";
      this.bar2.DockCol = 0;
      this.bar2.DockRow = 0;
      this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.beiFullAccess, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSelectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDeselectAll)});
      this.bar2.OptionsBar.MultiLine = true;
      this.bar2.OptionsBar.UseWholeRow = true;
      resources.ApplyResources(this.bar2, "bar2");
      // 
      // beiFullAccess
      // 
      resources.ApplyResources(this.beiFullAccess, "beiFullAccess");
      this.beiFullAccess.Edit = this.repositoryItemCheckEdit9;
      this.beiFullAccess.Id = 1;
      this.beiFullAccess.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
      this.beiFullAccess.Name = "beiFullAccess";
      this.beiFullAccess.EditValueChanged += new System.EventHandler(this.beiFullAccess_EditValueChanged);
      this.beiFullAccess.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.beiFullAccess_ItemClick);
      // 
      // repositoryItemCheckEdit9
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit9, "repositoryItemCheckEdit9");
      this.repositoryItemCheckEdit9.Name = "repositoryItemCheckEdit9";
      this.repositoryItemCheckEdit9.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit9_EditValueChanged);
      // 
      // bbiSelectAll
      // 
      resources.ApplyResources(this.bbiSelectAll, "bbiSelectAll");
      this.bbiSelectAll.Id = 2;
      this.bbiSelectAll.Name = "bbiSelectAll";
      this.bbiSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSelectAll_ItemClick);
      // 
      // bbiDeselectAll
      // 
      resources.ApplyResources(this.bbiDeselectAll, "bbiDeselectAll");
      this.bbiDeselectAll.Id = 3;
      this.bbiDeselectAll.Name = "bbiDeselectAll";
      this.bbiDeselectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDeselectAll_ItemClick);
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // RightsEditorUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.xtcRightsView);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "RightsEditorUserControl";
      ((System.ComponentModel.ISupportInitialize)(this.xtcRightsView)).EndInit();
      this.xtcRightsView.ResumeLayout(false);
      this.xtpUserView.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tlUserView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riModifiableCkeckEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riUsableCheckEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riVisibleCheckEdit)).EndInit();
      this.xtratpRightsView.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tlRightsView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit7)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit8)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit9)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraTab.XtraTabControl xtcRightsView;
    private DevExpress.XtraTab.XtraTabPage xtpUserView;
    private DevExpress.XtraTreeList.TreeList tlUserView;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUserViewUser;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUserViewModifiableBy;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUserViewUsableBy;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUserViewVisibleBy;
    private DevExpress.XtraTab.XtraTabPage xtratpRightsView;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riModifiableCkeckEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riUsableCheckEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riVisibleCheckEdit;
    private DevExpress.XtraTreeList.TreeList tlRightsView;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRightsViewRight;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRightsViewModifiableBy;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit5;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRightsViewUsableBy;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit6;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRightsViewVisibleBy;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit7;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit8;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.Bar bar2;
    private DevExpress.XtraBars.BarEditItem beiFullAccess;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit9;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem bbiSelectAll;
    private DevExpress.XtraBars.BarButtonItem bbiDeselectAll;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOK;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riReadOnlyTextEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riReadOnlyTextEditor;
  }
}
