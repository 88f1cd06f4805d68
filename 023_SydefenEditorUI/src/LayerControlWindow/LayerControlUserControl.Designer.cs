namespace Sydefen.Editor.UI.LayerControlWindow
{
    partial class LayerControlUserControl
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
            this.components = new System.ComponentModel.Container();
            this.tlLayersTreeList = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ceTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ceVisible = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colLocked = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ceLock = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colLayerID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barLayerControl = new DevExpress.XtraBars.Bar();
            this.bbiAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.tlLayersTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceVisible)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tlLayersTreeList
            // 
            this.tlLayersTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlLayersTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName,
            this.colVisible,
            this.colLocked,
            this.colLayerID});
            this.tlLayersTreeList.Location = new System.Drawing.Point(0, 51);
            this.tlLayersTreeList.Name = "tlLayersTreeList";
            this.tlLayersTreeList.OptionsBehavior.PopulateServiceColumns = true;
            this.tlLayersTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlLayersTreeList.OptionsView.ShowColumns = false;
            this.tlLayersTreeList.OptionsView.ShowIndicator = false;
            this.tlLayersTreeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ceVisible,
            this.ceLock,
            this.ceTextEdit});
            this.tlLayersTreeList.Size = new System.Drawing.Size(267, 364);
            this.tlLayersTreeList.TabIndex = 3;
            this.tlLayersTreeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.tlLayersTreeList_NodeCellStyle);
            this.tlLayersTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tlLayersTreeList_FocusedNodeChanged);
            this.tlLayersTreeList.FocusedColumnChanged += new DevExpress.XtraTreeList.FocusedColumnChangedEventHandler(this.tlLayersTreeList_FocusedColumnChanged);
            // 
            // colName
            // 
            this.colName.Caption = "colName";
            this.colName.ColumnEdit = this.ceTextEdit;
            this.colName.FieldName = "Name";
            this.colName.MinWidth = 32;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colName.OptionsColumn.AllowSort = false;
            this.colName.OptionsColumn.ShowInCustomizationForm = false;
            this.colName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 225;
            // 
            // ceTextEdit
            // 
            this.ceTextEdit.AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.ceTextEdit.AppearanceFocused.Options.UseBackColor = true;
            this.ceTextEdit.AutoHeight = false;
            this.ceTextEdit.Name = "ceTextEdit";
            this.ceTextEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.ceTextEdit_EditValueChanging);
            this.ceTextEdit.Leave += new System.EventHandler(this.ceTextEdit_Leave);
            // 
            // colVisible
            // 
            this.colVisible.Caption = "colVisible";
            this.colVisible.ColumnEdit = this.ceVisible;
            this.colVisible.FieldName = "Visible";
            this.colVisible.Name = "colVisible";
            this.colVisible.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colVisible.OptionsColumn.AllowSort = false;
            this.colVisible.OptionsColumn.FixedWidth = true;
            this.colVisible.OptionsColumn.ShowInCustomizationForm = false;
            this.colVisible.Visible = true;
            this.colVisible.VisibleIndex = 1;
            this.colVisible.Width = 20;
            // 
            // ceVisible
            // 
            this.ceVisible.AutoHeight = false;
            this.ceVisible.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.ceVisible.ImageOptions.ImageIndexChecked = 1;
            this.ceVisible.ImageOptions.ImageIndexGrayed = 2;
            this.ceVisible.ImageOptions.ImageIndexUnchecked = 3;
            this.ceVisible.Name = "ceVisible";
            this.ceVisible.CheckedChanged += new System.EventHandler(this.ceVisible_CheckedChanged);
            // 
            // colLocked
            // 
            this.colLocked.Caption = "colLocked";
            this.colLocked.ColumnEdit = this.ceLock;
            this.colLocked.FieldName = "Locked";
            this.colLocked.Name = "colLocked";
            this.colLocked.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colLocked.OptionsColumn.AllowSort = false;
            this.colLocked.OptionsColumn.FixedWidth = true;
            this.colLocked.OptionsColumn.ShowInCustomizationForm = false;
            this.colLocked.Visible = true;
            this.colLocked.VisibleIndex = 2;
            this.colLocked.Width = 20;
            // 
            // ceLock
            // 
            this.ceLock.AutoHeight = false;
            this.ceLock.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.ceLock.ImageOptions.ImageIndexChecked = 4;
            this.ceLock.ImageOptions.ImageIndexGrayed = 3;
            this.ceLock.ImageOptions.ImageIndexUnchecked = 2;
            this.ceLock.Name = "ceLock";
            this.ceLock.CheckedChanged += new System.EventHandler(this.ceLock_CheckedChanged);
            // 
            // colLayerID
            // 
            this.colLayerID.Caption = "colLayerID";
            this.colLayerID.FieldName = "LayerID";
            this.colLayerID.Name = "colLayerID";
            this.colLayerID.OptionsColumn.AllowEdit = false;
            this.colLayerID.OptionsColumn.AllowFocus = false;
            this.colLayerID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colLayerID.OptionsColumn.AllowSort = false;
            this.colLayerID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barLayerControl});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.bbiAdd,
            this.bbiDelete});
            this.barManager1.MaxItemId = 4;
            // 
            // barLayerControl
            // 
            this.barLayerControl.BarName = "Tools";
            this.barLayerControl.DockCol = 0;
            this.barLayerControl.DockRow = 0;
            this.barLayerControl.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barLayerControl.FloatLocation = new System.Drawing.Point(189, 525);
            this.barLayerControl.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete)});
            this.barLayerControl.Offset = 1;
            this.barLayerControl.OptionsBar.AllowQuickCustomization = false;
            this.barLayerControl.OptionsBar.DrawDragBorder = false;
            this.barLayerControl.Text = "Tools";
            // 
            // bbiAdd
            // 
            this.bbiAdd.Id = 1;
            this.bbiAdd.ImageOptions.Image = Sydefen.Editor.UI.Properties.Resources.Frontend_Datei_Neu;
            this.bbiAdd.Name = "bbiAdd";
            this.bbiAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAdd_ItemClick);
            // 
            // bbiDelete
            // 
            this.bbiDelete.Id = 2;
            this.bbiDelete.ImageOptions.Image = Sydefen.Editor.UI.Properties.Resources.Components_Delete;
            this.bbiDelete.Name = "bbiDelete";
            this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(267, 24);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 415);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(267, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 24);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 391);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(267, 24);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 391);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // textEdit1
            // 
            this.textEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEdit1.EditValue = "";
            this.textEdit1.Location = new System.Drawing.Point(3, 25);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Properties.NullText = "search item ...";
            this.textEdit1.Properties.NullValuePrompt = "search item ...";
            this.textEdit1.Size = new System.Drawing.Size(261, 20);
            this.textEdit1.TabIndex = 12;
            this.textEdit1.EditValueChanged += new System.EventHandler(this.textEdit1_EditValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = Sydefen.Editor.UI.Properties.Resources.lupe_trans;
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(246, 27);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(18, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // LayerControlUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textEdit1);
            this.Controls.Add(this.tlLayersTreeList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "LayerControlUserControl";
            this.Size = new System.Drawing.Size(267, 415);
            ((System.ComponentModel.ISupportInitialize)(this.tlLayersTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceVisible)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlLayersTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colVisible;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLocked;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLayerID;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ceVisible;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ceLock;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barLayerControl;
        private DevExpress.XtraBars.BarButtonItem bbiAdd;
        private DevExpress.XtraBars.BarButtonItem bbiDelete;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ceTextEdit;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
