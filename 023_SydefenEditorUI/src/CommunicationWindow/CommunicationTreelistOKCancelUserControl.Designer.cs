namespace Sydefen.Editor.UI.CommunicationWindow
{
    partial class CommunicationTreelistOKCancelUserControl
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
            this.tlComponentsView = new DevExpress.XtraTreeList.TreeList();
            this.tlcSolution = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riReadOnlyTextEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tlcCheckState = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riSelectedCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.tlComponentsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSelectedCheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // tlComponentsView
            // 
            this.tlComponentsView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlComponentsView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcSolution,
            this.tlcCheckState});
            this.tlComponentsView.Location = new System.Drawing.Point(0, 0);
            this.tlComponentsView.Name = "tlComponentsView";
            this.tlComponentsView.OptionsBehavior.AllowExpandOnDblClick = false;
            this.tlComponentsView.OptionsBehavior.AllowIncrementalSearch = true;
            this.tlComponentsView.OptionsBehavior.AutoSelectAllInEditor = false;
            this.tlComponentsView.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.tlComponentsView.OptionsBehavior.DragNodes = true;
            this.tlComponentsView.OptionsBehavior.ExpandNodeOnDrag = false;
            this.tlComponentsView.OptionsBehavior.MoveOnEdit = false;
            this.tlComponentsView.OptionsMenu.EnableColumnMenu = false;
            this.tlComponentsView.OptionsMenu.EnableFooterMenu = false;
            this.tlComponentsView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlComponentsView.OptionsView.ShowColumns = false;
            this.tlComponentsView.OptionsView.ShowFocusedFrame = false;
            this.tlComponentsView.OptionsView.ShowHorzLines = false;
            this.tlComponentsView.OptionsView.ShowIndicator = false;
            this.tlComponentsView.OptionsView.ShowVertLines = false;
            this.tlComponentsView.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riSelectedCheckEdit,
            this.riReadOnlyTextEditor});
            this.tlComponentsView.Size = new System.Drawing.Size(277, 155);
            this.tlComponentsView.TabIndex = 0;
            this.tlComponentsView.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.tlComponentsView_CustomNodeCellEdit);
            // 
            // tlcSolution
            // 
            this.tlcSolution.ColumnEdit = this.riReadOnlyTextEditor;
            this.tlcSolution.FieldName = "Project";
            this.tlcSolution.Name = "tlcSolution";
            this.tlcSolution.Visible = true;
            this.tlcSolution.VisibleIndex = 0;
            this.tlcSolution.Width = 194;
            // 
            // riReadOnlyTextEditor
            // 
            this.riReadOnlyTextEditor.AllowFocused = false;
            this.riReadOnlyTextEditor.AutoHeight = false;
            this.riReadOnlyTextEditor.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.Value;
            this.riReadOnlyTextEditor.Name = "riReadOnlyTextEditor";
            this.riReadOnlyTextEditor.ReadOnly = true;
            // 
            // tlcCheckState
            // 
            this.tlcCheckState.ColumnEdit = this.riSelectedCheckEdit;
            this.tlcCheckState.FieldName = "Checked";
            this.tlcCheckState.Name = "tlcCheckState";
            this.tlcCheckState.OptionsColumn.AllowMove = false;
            this.tlcCheckState.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcCheckState.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcCheckState.Visible = true;
            this.tlcCheckState.VisibleIndex = 1;
            // 
            // riSelectedCheckEdit
            // 
            this.riSelectedCheckEdit.AutoHeight = false;
            this.riSelectedCheckEdit.Name = "riSelectedCheckEdit";
            this.riSelectedCheckEdit.ValueGrayed = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 161);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 161);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // CommunicationTreelistOKCancelUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tlComponentsView);
            this.Name = "CommunicationTreelistOKCancelUserControl";
            this.Size = new System.Drawing.Size(277, 194);
            ((System.ComponentModel.ISupportInitialize)(this.tlComponentsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riReadOnlyTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSelectedCheckEdit)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraTreeList.TreeList tlComponentsView;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSolution;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCheckState;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riSelectedCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riReadOnlyTextEditor;
    }
}
