namespace Sydefen.Editors.Casambi
{
	partial class ConnectionUC
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUC));
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.checkEdit_UserSession = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_SecureWebsocket = new DevExpress.XtraEditors.CheckEdit();
			this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_UserSession.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.button_OK, "button_OK");
			this.button_OK.Name = "button_OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkEdit_UserSession);
			this.groupBox1.Controls.Add(this.checkEdit_SecureWebsocket);
			this.groupBox1.Controls.Add(this.textEdit_Password);
			this.groupBox1.Controls.Add(this.labelControl4);
			this.groupBox1.Controls.Add(this.textEdit_User);
			this.groupBox1.Controls.Add(this.labelControl1);
			this.groupBox1.Controls.Add(this.labelControl3);
			this.groupBox1.Controls.Add(this.spinEditTimeout);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			// 
			// checkEdit_UserSession
			// 
			resources.ApplyResources(this.checkEdit_UserSession, "checkEdit_UserSession");
			this.checkEdit_UserSession.Name = "checkEdit_UserSession";
			this.checkEdit_UserSession.Properties.Caption = resources.GetString("checkEdit_UserSession.Properties.Caption");
			// 
			// checkEdit_SecureWebsocket
			// 
			resources.ApplyResources(this.checkEdit_SecureWebsocket, "checkEdit_SecureWebsocket");
			this.checkEdit_SecureWebsocket.Name = "checkEdit_SecureWebsocket";
			this.checkEdit_SecureWebsocket.Properties.Caption = resources.GetString("checkEdit_SecureWebsocket.Properties.Caption");
			// 
			// textEdit_Password
			// 
			resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
			this.textEdit_Password.Name = "textEdit_Password";
			this.textEdit_Password.Properties.PasswordChar = '*';
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// textEdit_User
			// 
			resources.ApplyResources(this.textEdit_User, "textEdit_User");
			this.textEdit_User.Name = "textEdit_User";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// spinEditTimeout
			// 
			resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
			this.spinEditTimeout.Name = "spinEditTimeout";
			this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
			this.spinEditTimeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// textEdit_Server
			// 
			resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
			this.textEdit_Server.Name = "textEdit_Server";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// ConnectionUC
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.textEdit_Server);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.button_Cancel);
			this.Name = "ConnectionUC";
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_UserSession.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit textEdit_User;
		private DevExpress.XtraEditors.TextEdit textEdit_Password;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.TextEdit textEdit_Server;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.CheckEdit checkEdit_SecureWebsocket;
		private DevExpress.XtraEditors.CheckEdit checkEdit_UserSession;
	}
}
