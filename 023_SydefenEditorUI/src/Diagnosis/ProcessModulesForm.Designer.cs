namespace Sydefen.Editor.UI.Diagnosis
{
    partial class ProcessModulesForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.tlModules = new DevExpress.XtraTreeList.TreeList();
            this.tlcModules = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcFileVersion = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcProductVersion = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tlModules)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(586, 446);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(115, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            // 
            // tlModules
            // 
            this.tlModules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlModules.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcModules,
            this.tlcPath,
            this.tlcFileVersion,
            this.tlcProductVersion});
            this.tlModules.Location = new System.Drawing.Point(12, 12);
            this.tlModules.Name = "tlModules";
            this.tlModules.Size = new System.Drawing.Size(1261, 417);
            this.tlModules.TabIndex = 2;
            // 
            // tlcModules
            // 
            this.tlcModules.Caption = "Module";
            this.tlcModules.FieldName = "Module";
            this.tlcModules.Name = "tlcModules";
            this.tlcModules.OptionsColumn.AllowEdit = false;
            this.tlcModules.OptionsColumn.AllowMove = false;
            this.tlcModules.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcModules.OptionsColumn.ReadOnly = true;
            this.tlcModules.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcModules.Visible = true;
            this.tlcModules.VisibleIndex = 0;
            this.tlcModules.Width = 50;
            // 
            // tlcPath
            // 
            this.tlcPath.Caption = "Path";
            this.tlcPath.FieldName = "Path";
            this.tlcPath.Name = "tlcPath";
            this.tlcPath.OptionsColumn.AllowEdit = false;
            this.tlcPath.OptionsColumn.AllowMove = false;
            this.tlcPath.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcPath.OptionsColumn.ReadOnly = true;
            this.tlcPath.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcPath.Visible = true;
            this.tlcPath.VisibleIndex = 1;
            this.tlcPath.Width = 150;
            // 
            // tlcFileVersion
            // 
            this.tlcFileVersion.Caption = "File Version";
            this.tlcFileVersion.FieldName = "Version";
            this.tlcFileVersion.Name = "tlcFileVersion";
            this.tlcFileVersion.OptionsColumn.AllowEdit = false;
            this.tlcFileVersion.OptionsColumn.AllowMove = false;
            this.tlcFileVersion.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcFileVersion.OptionsColumn.ReadOnly = true;
            this.tlcFileVersion.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcFileVersion.Visible = true;
            this.tlcFileVersion.VisibleIndex = 2;
            this.tlcFileVersion.Width = 30;
            // 
            // tlcProductVersion
            // 
            this.tlcProductVersion.Caption = "Product Version";
            this.tlcProductVersion.FieldName = "Product Version";
            this.tlcProductVersion.Name = "tlcProductVersion";
            this.tlcProductVersion.OptionsColumn.AllowEdit = false;
            this.tlcProductVersion.OptionsColumn.AllowMove = false;
            this.tlcProductVersion.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcProductVersion.OptionsColumn.ReadOnly = true;
            this.tlcProductVersion.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcProductVersion.Visible = true;
            this.tlcProductVersion.VisibleIndex = 3;
            this.tlcProductVersion.Width = 30;
            // 
            // ProcessModulesForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1286, 481);
            this.Controls.Add(this.tlModules);
            this.Controls.Add(this.btnOK);
            this.Name = "ProcessModulesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProcessModulesForm";
            ((System.ComponentModel.ISupportInitialize)(this.tlModules)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraTreeList.TreeList tlModules;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcModules;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPath;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcFileVersion;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcProductVersion;
    }
}
