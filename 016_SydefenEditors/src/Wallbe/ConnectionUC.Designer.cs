using System.Windows.Forms;

namespace Sydefen.Editors.Wallbe
{
	partial class ConnectionUC
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// ------------------------------
		// Winform-Designer generated code.
		#region Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUC));
			button_OK = new DevExpress.XtraEditors.SimpleButton();
			button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			groupBox1 = new DevExpress.XtraEditors.GroupControl();
			textEdit_ClientSecret = new DevExpress.XtraEditors.TextEdit();
			labelControl6 = new DevExpress.XtraEditors.LabelControl();
			textEdit_ClientId = new DevExpress.XtraEditors.TextEdit();
			labelControl5 = new DevExpress.XtraEditors.LabelControl();
			textEdit_Tenant = new DevExpress.XtraEditors.TextEdit();
			labelControl2 = new DevExpress.XtraEditors.LabelControl();
			textEdit_Password = new DevExpress.XtraEditors.TextEdit();
			labelControl4 = new DevExpress.XtraEditors.LabelControl();
			textEdit_User = new DevExpress.XtraEditors.TextEdit();
			labelControl1 = new DevExpress.XtraEditors.LabelControl();
			labelControl3 = new DevExpress.XtraEditors.LabelControl();
			spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)groupBox1).BeginInit();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)textEdit_ClientSecret.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)textEdit_ClientId.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)textEdit_Tenant.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)textEdit_Password.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)textEdit_User.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)spinEditTimeout.Properties).BeginInit();
			SuspendLayout();
			// 
			// button_OK
			// 
			button_OK.DialogResult = DialogResult.OK;
			resources.ApplyResources(button_OK, "button_OK");
			button_OK.Name = "button_OK";
			button_OK.Click += button_OK_Click;
			// 
			// button_Cancel
			// 
			button_Cancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(button_Cancel, "button_Cancel");
			button_Cancel.Name = "button_Cancel";
			button_Cancel.Click += button_Cancel_Click;
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(textEdit_ClientSecret);
			groupBox1.Controls.Add(labelControl6);
			groupBox1.Controls.Add(textEdit_ClientId);
			groupBox1.Controls.Add(labelControl5);
			groupBox1.Controls.Add(textEdit_Tenant);
			groupBox1.Controls.Add(labelControl2);
			groupBox1.Controls.Add(textEdit_Password);
			groupBox1.Controls.Add(labelControl4);
			groupBox1.Controls.Add(textEdit_User);
			groupBox1.Controls.Add(labelControl1);
			groupBox1.Controls.Add(labelControl3);
			groupBox1.Controls.Add(spinEditTimeout);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			// 
			// textEdit_ClientSecret
			// 
			resources.ApplyResources(textEdit_ClientSecret, "textEdit_ClientSecret");
			textEdit_ClientSecret.Name = "textEdit_ClientSecret";
			textEdit_ClientSecret.Properties.PasswordChar = '*';
			// 
			// labelControl6
			// 
			resources.ApplyResources(labelControl6, "labelControl6");
			labelControl6.Name = "labelControl6";
			// 
			// textEdit_ClientId
			// 
			resources.ApplyResources(textEdit_ClientId, "textEdit_ClientId");
			textEdit_ClientId.Name = "textEdit_ClientId";
			// 
			// labelControl5
			// 
			resources.ApplyResources(labelControl5, "labelControl5");
			labelControl5.Name = "labelControl5";
			// 
			// textEdit_Tenant
			// 
			resources.ApplyResources(textEdit_Tenant, "textEdit_Tenant");
			textEdit_Tenant.Name = "textEdit_Tenant";
			// 
			// labelControl2
			// 
			resources.ApplyResources(labelControl2, "labelControl2");
			labelControl2.Name = "labelControl2";
			// 
			// textEdit_Password
			// 
			resources.ApplyResources(textEdit_Password, "textEdit_Password");
			textEdit_Password.Name = "textEdit_Password";
			textEdit_Password.Properties.PasswordChar = '*';
			// 
			// labelControl4
			// 
			resources.ApplyResources(labelControl4, "labelControl4");
			labelControl4.Name = "labelControl4";
			// 
			// textEdit_User
			// 
			resources.ApplyResources(textEdit_User, "textEdit_User");
			textEdit_User.Name = "textEdit_User";
			// 
			// labelControl1
			// 
			resources.ApplyResources(labelControl1, "labelControl1");
			labelControl1.Name = "labelControl1";
			// 
			// labelControl3
			// 
			resources.ApplyResources(labelControl3, "labelControl3");
			labelControl3.Name = "labelControl3";
			// 
			// spinEditTimeout
			// 
			resources.ApplyResources(spinEditTimeout, "spinEditTimeout");
			spinEditTimeout.Name = "spinEditTimeout";
			spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
			spinEditTimeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// ConnectionUC
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupBox1);
			Controls.Add(button_OK);
			Controls.Add(button_Cancel);
			Name = "ConnectionUC";
			((System.ComponentModel.ISupportInitialize)groupBox1).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)textEdit_ClientSecret.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)textEdit_ClientId.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)textEdit_Tenant.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)textEdit_Password.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)textEdit_User.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)spinEditTimeout.Properties).EndInit();
			ResumeLayout(false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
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
		private DevExpress.XtraEditors.TextEdit textEdit_Tenant;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.TextEdit textEdit_ClientSecret;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.TextEdit textEdit_ClientId;
		private DevExpress.XtraEditors.LabelControl labelControl5;
	}
}
