namespace Sydefen.Editors.SnmpCommon
{
    partial class MibExport
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MibExport));
            this.simpleButton_ExportObjectId = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_ExportParentName = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_MibName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_MibName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_ExportObjectId
            // 
			resources.ApplyResources(this.simpleButton_ExportObjectId, "simpleButton_ExportObjectId");
            this.simpleButton_ExportObjectId.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_ExportObjectId.Name = "simpleButton_ExportObjectId";
            this.simpleButton_ExportObjectId.Click += new System.EventHandler(this.simpleButton_ExportObjectId_Click);
            // 
            // simpleButton_ExportParentName
            // 
			resources.ApplyResources(this.simpleButton_ExportParentName, "simpleButton_ExportParentName");
            this.simpleButton_ExportParentName.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_ExportParentName.Name = "simpleButton_ExportParentName";
            this.simpleButton_ExportParentName.Click += new System.EventHandler(this.simpleButton_ExportParentName_Click);
            // 
            // simpleButton_Cancel
            // 
			resources.ApplyResources(this.simpleButton_Cancel, "simpleButton_Cancel");
            this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            // 
            // labelControl1
            // 
			resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // textEdit_MibName
            // 
			resources.ApplyResources(this.textEdit_MibName, "textEdit_MibName");
            this.textEdit_MibName.Name = "textEdit_MibName";
            // 
            // MibExport
            // 
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textEdit_MibName);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.simpleButton_ExportParentName);
            this.Controls.Add(this.simpleButton_ExportObjectId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MibExport";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_MibName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton simpleButton_ExportObjectId;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ExportParentName;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        public bool ExportWithFullOID;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit textEdit_MibName;
		public string MibName = "";
    }
}
