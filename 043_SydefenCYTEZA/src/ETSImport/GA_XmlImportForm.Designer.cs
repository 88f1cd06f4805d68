namespace Sydefen.CYTEZA.ETSImport {
    partial class GA_XmlImportForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GA_XmlImportForm));
            this.btnCloseAndImport = new DevExpress.XtraEditors.SimpleButton();
            this.radioGrpAddrStruct = new DevExpress.XtraEditors.RadioGroup();
            this.chkOverwriteManualChangedEisTypes = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)this.radioGrpAddrStruct.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.chkOverwriteManualChangedEisTypes.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // btnCloseAndImport
            // 
            resources.ApplyResources(this.btnCloseAndImport, "btnCloseAndImport");
            this.btnCloseAndImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCloseAndImport.Name = "btnCloseAndImport";
            // 
            // radioGrpAddrStruct
            // 
            resources.ApplyResources(this.radioGrpAddrStruct, "radioGrpAddrStruct");
            this.radioGrpAddrStruct.Name = "radioGrpAddrStruct";
            this.radioGrpAddrStruct.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGrpAddrStruct.Properties.Items"), resources.GetString("radioGrpAddrStruct.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGrpAddrStruct.Properties.Items2"), resources.GetString("radioGrpAddrStruct.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGrpAddrStruct.Properties.Items4"), resources.GetString("radioGrpAddrStruct.Properties.Items5"))});
            // 
            // chkOverwriteManualChangedEisTypes
            // 
            resources.ApplyResources(this.chkOverwriteManualChangedEisTypes, "chkOverwriteManualChangedEisTypes");
            this.chkOverwriteManualChangedEisTypes.Name = "chkOverwriteManualChangedEisTypes";
            this.chkOverwriteManualChangedEisTypes.Properties.Caption = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.Caption");
            this.chkOverwriteManualChangedEisTypes.Properties.DisplayValueChecked = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.DisplayValueChecked");
            this.chkOverwriteManualChangedEisTypes.Properties.DisplayValueGrayed = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.DisplayValueGrayed");
            this.chkOverwriteManualChangedEisTypes.Properties.DisplayValueUnchecked = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.DisplayValueUnchecked");
            this.chkOverwriteManualChangedEisTypes.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkOverwriteManualChangedEisTypes.Properties.GlyphVerticalAlignment")));
            // 
            // GA_XmlImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkOverwriteManualChangedEisTypes);
            this.Controls.Add(this.radioGrpAddrStruct);
            this.Controls.Add(this.btnCloseAndImport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GA_XmlImportForm";
            ((System.ComponentModel.ISupportInitialize)(this.radioGrpAddrStruct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwriteManualChangedEisTypes.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.SimpleButton btnCloseAndImport;
        private DevExpress.XtraEditors.RadioGroup radioGrpAddrStruct;
        private DevExpress.XtraEditors.CheckEdit chkOverwriteManualChangedEisTypes;
    }
}
