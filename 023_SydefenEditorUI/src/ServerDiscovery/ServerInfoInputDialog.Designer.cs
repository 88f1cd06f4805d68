namespace Sydefen.Editor.UI.ServerDiscovery
{
    partial class ServerInfoInputDialog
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerInfoInputDialog));
            this.txtIP = new DevExpress.XtraEditors.TextEdit();
            this.txtPort = new DevExpress.XtraEditors.TextEdit();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblIP = new DevExpress.XtraEditors.LabelControl();
            this.lblPort = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            this.txtIP.Properties.AccessibleDescription = resources.GetString("txtIP.Properties.AccessibleDescription");
            this.txtIP.Properties.AccessibleName = resources.GetString("txtIP.Properties.AccessibleName");
            this.txtIP.Properties.AutoHeight = ((bool)(resources.GetObject("txtIP.Properties.AutoHeight")));
            this.txtIP.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtIP.Properties.Mask.AutoComplete")));
            this.txtIP.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtIP.Properties.Mask.BeepOnError")));
            this.txtIP.Properties.Mask.EditMask = resources.GetString("txtIP.Properties.Mask.EditMask");
            this.txtIP.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtIP.Properties.Mask.IgnoreMaskBlank")));
            this.txtIP.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtIP.Properties.Mask.MaskType")));
            this.txtIP.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtIP.Properties.Mask.PlaceHolder")));
            this.txtIP.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtIP.Properties.Mask.SaveLiteral")));
            this.txtIP.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtIP.Properties.Mask.ShowPlaceHolders")));
            this.txtIP.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtIP.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtIP.Properties.NullValuePrompt = resources.GetString("txtIP.Properties.NullValuePrompt");
            this.txtIP.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtIP.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            this.txtPort.Properties.AccessibleDescription = resources.GetString("txtPort.Properties.AccessibleDescription");
            this.txtPort.Properties.AccessibleName = resources.GetString("txtPort.Properties.AccessibleName");
            this.txtPort.Properties.AutoHeight = ((bool)(resources.GetObject("txtPort.Properties.AutoHeight")));
            this.txtPort.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtPort.Properties.Mask.AutoComplete")));
            this.txtPort.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtPort.Properties.Mask.BeepOnError")));
            this.txtPort.Properties.Mask.EditMask = resources.GetString("txtPort.Properties.Mask.EditMask");
            this.txtPort.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtPort.Properties.Mask.IgnoreMaskBlank")));
            this.txtPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtPort.Properties.Mask.MaskType")));
            this.txtPort.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtPort.Properties.Mask.PlaceHolder")));
            this.txtPort.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtPort.Properties.Mask.SaveLiteral")));
            this.txtPort.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtPort.Properties.Mask.ShowPlaceHolders")));
            this.txtPort.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtPort.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtPort.Properties.NullValuePrompt = resources.GetString("txtPort.Properties.NullValuePrompt");
            this.txtPort.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtPort.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblIP
            // 
            resources.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.Name = "lblIP";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // ServerInfoInputDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblIP);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.txtIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ServerInfoInputDialog";
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtIP;
        private DevExpress.XtraEditors.TextEdit txtPort;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblIP;
        private DevExpress.XtraEditors.LabelControl lblPort;
    }
}
