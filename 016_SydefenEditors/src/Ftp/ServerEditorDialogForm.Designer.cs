namespace Sydefen.Editors.Ftp
{
    partial class ServerEditorDialogForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerEditorDialogForm));
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_Username = new DevExpress.XtraEditors.TextEdit();
			this.textBox_Password = new DevExpress.XtraEditors.TextEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_Server = new DevExpress.XtraEditors.TextEdit();
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_BaseFolder = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
			this.checkEdit_FTPS = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_SFTP = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.groupControl_Encryption = new DevExpress.XtraEditors.GroupControl();
			this.checkEdit_AcceptAnyCertificate = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_EncImplicit = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_EncNone = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_EncExplicit = new DevExpress.XtraEditors.CheckEdit();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Server.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_BaseFolder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_FTPS.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SFTP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl_Encryption)).BeginInit();
			this.groupControl_Encryption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCertificate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncImplicit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncNone.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncExplicit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBox_Username
			// 
			resources.ApplyResources(this.textBox_Username, "textBox_Username");
			this.textBox_Username.Name = "textBox_Username";
			// 
			// textBox_Password
			// 
			resources.ApplyResources(this.textBox_Password, "textBox_Password");
			this.textBox_Password.Name = "textBox_Password";
			this.textBox_Password.Properties.PasswordChar = '*';
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBox_Server
			// 
			resources.ApplyResources(this.textBox_Server, "textBox_Server");
			this.textBox_Server.Name = "textBox_Server";
			// 
			// button_OK
			// 
			resources.ApplyResources(this.button_OK, "button_OK");
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.Name = "button_OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// button_Cancel
			// 
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// textBox_BaseFolder
			// 
			resources.ApplyResources(this.textBox_BaseFolder, "textBox_BaseFolder");
			this.textBox_BaseFolder.Name = "textBox_BaseFolder";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// spinEdit_Port
			// 
			resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
			this.spinEdit_Port.Name = "spinEdit_Port";
			this.spinEdit_Port.Properties.IsFloatValue = false;
			this.spinEdit_Port.Properties.Mask.EditMask = resources.GetString("spinEdit_Port.Properties.Mask.EditMask");
			// 
			// checkEdit_FTPS
			// 
			resources.ApplyResources(this.checkEdit_FTPS, "checkEdit_FTPS");
			this.checkEdit_FTPS.Name = "checkEdit_FTPS";
			this.checkEdit_FTPS.Properties.Caption = resources.GetString("checkEdit_FTPS.Properties.Caption");
			this.checkEdit_FTPS.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioItem2;
			this.checkEdit_FTPS.Properties.RadioGroupIndex = 1;
			this.checkEdit_FTPS.TabStop = false;
			this.checkEdit_FTPS.CheckedChanged += new System.EventHandler(this.checkBox_FTPS_CheckedChanged);
			// 
			// checkEdit_SFTP
			// 
			resources.ApplyResources(this.checkEdit_SFTP, "checkEdit_SFTP");
			this.checkEdit_SFTP.Name = "checkEdit_SFTP";
			this.checkEdit_SFTP.Properties.Caption = resources.GetString("checkEdit_SFTP.Properties.Caption");
			this.checkEdit_SFTP.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioItem2;
			this.checkEdit_SFTP.Properties.RadioGroupIndex = 1;
			this.checkEdit_SFTP.TabStop = false;
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.checkEdit_FTPS);
			this.groupControl1.Controls.Add(this.checkEdit_SFTP);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// groupControl_Encryption
			// 
			this.groupControl_Encryption.Controls.Add(this.checkEdit_AcceptAnyCertificate);
			this.groupControl_Encryption.Controls.Add(this.checkEdit_EncImplicit);
			this.groupControl_Encryption.Controls.Add(this.checkEdit_EncNone);
			this.groupControl_Encryption.Controls.Add(this.checkEdit_EncExplicit);
			resources.ApplyResources(this.groupControl_Encryption, "groupControl_Encryption");
			this.groupControl_Encryption.Name = "groupControl_Encryption";
			// 
			// checkEdit_AcceptAnyCertificate
			// 
			resources.ApplyResources(this.checkEdit_AcceptAnyCertificate, "checkEdit_AcceptAnyCertificate");
			this.checkEdit_AcceptAnyCertificate.Name = "checkEdit_AcceptAnyCertificate";
			this.checkEdit_AcceptAnyCertificate.Properties.Caption = resources.GetString("checkEdit_AcceptAnyCertificate.Properties.Caption");
			// 
			// checkEdit_EncImplicit
			// 
			resources.ApplyResources(this.checkEdit_EncImplicit, "checkEdit_EncImplicit");
			this.checkEdit_EncImplicit.Name = "checkEdit_EncImplicit";
			this.checkEdit_EncImplicit.Properties.Caption = resources.GetString("checkEdit_EncImplicit.Properties.Caption");
			this.checkEdit_EncImplicit.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioItem2;
			this.checkEdit_EncImplicit.Properties.RadioGroupIndex = 2;
			this.checkEdit_EncImplicit.TabStop = false;
			// 
			// checkEdit_EncNone
			// 
			resources.ApplyResources(this.checkEdit_EncNone, "checkEdit_EncNone");
			this.checkEdit_EncNone.Name = "checkEdit_EncNone";
			this.checkEdit_EncNone.Properties.Caption = resources.GetString("checkEdit_EncNone.Properties.Caption");
			this.checkEdit_EncNone.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioItem2;
			this.checkEdit_EncNone.Properties.RadioGroupIndex = 2;
			this.checkEdit_EncNone.TabStop = false;
			// 
			// checkEdit_EncExplicit
			// 
			resources.ApplyResources(this.checkEdit_EncExplicit, "checkEdit_EncExplicit");
			this.checkEdit_EncExplicit.Name = "checkEdit_EncExplicit";
			this.checkEdit_EncExplicit.Properties.Caption = resources.GetString("checkEdit_EncExplicit.Properties.Caption");
			this.checkEdit_EncExplicit.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioItem2;
			this.checkEdit_EncExplicit.Properties.RadioGroupIndex = 2;
			this.checkEdit_EncExplicit.TabStop = false;
			// 
			// simpleButton1
			// 
			resources.ApplyResources(this.simpleButton1, "simpleButton1");
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// ServerEditorDialogForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.groupControl_Encryption);
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.spinEdit_Port);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox_Server);
			this.Controls.Add(this.textBox_BaseFolder);
			this.Controls.Add(this.textBox_Username);
			this.Controls.Add(this.textBox_Password);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ServerEditorDialogForm";
			((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Server.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_BaseFolder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_FTPS.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SFTP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl_Encryption)).EndInit();
			this.groupControl_Encryption.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCertificate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncImplicit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncNone.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncExplicit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.TextEdit textBox_Username;
		private DevExpress.XtraEditors.TextEdit textBox_Password;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.TextEdit textBox_Server;
		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit textBox_BaseFolder;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.CheckEdit checkEdit_FTPS;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SFTP;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl_Encryption;
		private DevExpress.XtraEditors.CheckEdit checkEdit_EncImplicit;
		private DevExpress.XtraEditors.CheckEdit checkEdit_EncNone;
		private DevExpress.XtraEditors.CheckEdit checkEdit_EncExplicit;
		private DevExpress.XtraEditors.CheckEdit checkEdit_AcceptAnyCertificate;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
