namespace Sydefen.Editors.Common
{
    partial class EmailAccountEditorUserControl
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailAccountEditorUserControl));
            this.lblHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.lblMailServer = new DevExpress.XtraEditors.LabelControl();
            this.lblUser = new DevExpress.XtraEditors.LabelControl();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblServer = new DevExpress.XtraEditors.LabelControl();
            this.lblPort = new DevExpress.XtraEditors.LabelControl();
            this.lblSSL = new DevExpress.XtraEditors.LabelControl();
            this.txtServer = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtUser = new DevExpress.XtraEditors.TextEdit();
            this.chkAuthentication = new DevExpress.XtraEditors.CheckEdit();
            this.chkSSL = new DevExpress.XtraEditors.CheckEdit();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblYourName = new DevExpress.XtraEditors.LabelControl();
            this.lblEmailAddress = new DevExpress.XtraEditors.LabelControl();
            this.txtYourName = new DevExpress.XtraEditors.TextEdit();
            this.txtEmailAddress = new DevExpress.XtraEditors.TextEdit();
            this.spinEditPort = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYourName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPort.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeadLine
            // 
            resources.ApplyResources(this.lblHeadLine, "lblHeadLine");
            this.lblHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblHeadLine.Appearance.Font")));
            this.lblHeadLine.Appearance.Options.UseFont = true;
            this.lblHeadLine.Name = "lblHeadLine";
            // 
            // lblMailServer
            // 
            resources.ApplyResources(this.lblMailServer, "lblMailServer");
            this.lblMailServer.Name = "lblMailServer";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblServer
            // 
            resources.ApplyResources(this.lblServer, "lblServer");
            this.lblServer.Name = "lblServer";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // lblSSL
            // 
            resources.ApplyResources(this.lblSSL, "lblSSL");
            this.lblSSL.Name = "lblSSL";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            this.txtServer.EditValueChanged += new System.EventHandler(this.txtServer_EditValueChanged);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.EditValueChanged += new System.EventHandler(this.txtPassword_EditValueChanged);
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            this.txtUser.EditValueChanged += new System.EventHandler(this.txtUser_EditValueChanged);
            // 
            // chkAuthentication
            // 
            resources.ApplyResources(this.chkAuthentication, "chkAuthentication");
            this.chkAuthentication.Name = "chkAuthentication";
            this.chkAuthentication.Properties.Caption = resources.GetString("chkAuthentication.Properties.Caption");
            this.chkAuthentication.Properties.DisplayValueChecked = resources.GetString("chkAuthentication.Properties.DisplayValueChecked");
            this.chkAuthentication.Properties.DisplayValueGrayed = resources.GetString("chkAuthentication.Properties.DisplayValueGrayed");
            this.chkAuthentication.Properties.DisplayValueUnchecked = resources.GetString("chkAuthentication.Properties.DisplayValueUnchecked");
            this.chkAuthentication.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkAuthentication.Properties.GlyphVerticalAlignment")));
            this.chkAuthentication.CheckedChanged += new System.EventHandler(this.chkAuthentication_CheckedChanged);
            // 
            // chkSSL
            // 
            resources.ApplyResources(this.chkSSL, "chkSSL");
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Properties.Caption = resources.GetString("chkSSL.Properties.Caption");
            this.chkSSL.Properties.DisplayValueChecked = resources.GetString("chkSSL.Properties.DisplayValueChecked");
            this.chkSSL.Properties.DisplayValueGrayed = resources.GetString("chkSSL.Properties.DisplayValueGrayed");
            this.chkSSL.Properties.DisplayValueUnchecked = resources.GetString("chkSSL.Properties.DisplayValueUnchecked");
            this.chkSSL.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkSSL.Properties.GlyphVerticalAlignment")));
            this.chkSSL.CheckedChanged += new System.EventHandler(this.chkSSL_CheckedChanged);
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
            // lblYourName
            // 
            resources.ApplyResources(this.lblYourName, "lblYourName");
            this.lblYourName.Name = "lblYourName";
            // 
            // lblEmailAddress
            // 
            resources.ApplyResources(this.lblEmailAddress, "lblEmailAddress");
            this.lblEmailAddress.Name = "lblEmailAddress";
            // 
            // txtYourName
            // 
            resources.ApplyResources(this.txtYourName, "txtYourName");
            this.txtYourName.Name = "txtYourName";
            this.txtYourName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtYourName.Properties.Mask.ShowPlaceHolders")));
            this.txtYourName.EditValueChanged += new System.EventHandler(this.txtYourName_EditValueChanged);
            // 
            // txtEmailAddress
            // 
            resources.ApplyResources(this.txtEmailAddress, "txtEmailAddress");
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Properties.Mask.EditMask = resources.GetString("txtEmailAddress.Properties.Mask.EditMask");
            this.txtEmailAddress.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtEmailAddress.Properties.Mask.MaskType")));
            this.txtEmailAddress.EditValueChanged += new System.EventHandler(this.txtEmailAddress_EditValueChanged);
            // 
            // spinEditPort
            // 
            resources.ApplyResources(this.spinEditPort, "spinEditPort");
            this.spinEditPort.Name = "spinEditPort";
            this.spinEditPort.Properties.MaxValue = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.spinEditPort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditPort.EditValueChanged += new System.EventHandler(this.spinEditPort_EditValueChanged);
            // 
            // EmailAccountEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEditPort);
            this.Controls.Add(this.txtEmailAddress);
            this.Controls.Add(this.txtYourName);
            this.Controls.Add(this.lblEmailAddress);
            this.Controls.Add(this.lblYourName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.chkSSL);
            this.Controls.Add(this.chkAuthentication);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblSSL);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblMailServer);
            this.Controls.Add(this.lblHeadLine);
            this.Name = "EmailAccountEditorUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtYourName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPort.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblHeadLine;
        private DevExpress.XtraEditors.LabelControl lblMailServer;
        private DevExpress.XtraEditors.LabelControl lblUser;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private DevExpress.XtraEditors.LabelControl lblServer;
        private DevExpress.XtraEditors.LabelControl lblPort;
        private DevExpress.XtraEditors.LabelControl lblSSL;
        private DevExpress.XtraEditors.TextEdit txtServer;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.TextEdit txtUser;
        private DevExpress.XtraEditors.CheckEdit chkAuthentication;
        private DevExpress.XtraEditors.CheckEdit chkSSL;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblYourName;
        private DevExpress.XtraEditors.LabelControl lblEmailAddress;
        private DevExpress.XtraEditors.TextEdit txtYourName;
        private DevExpress.XtraEditors.TextEdit txtEmailAddress;
        private DevExpress.XtraEditors.SpinEdit spinEditPort;
    }
}
