using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// User interface to set or change the solution password. Pwd holds the current password when
	/// the dialog opens (empty when none is set) and the new one after OK. OK is enabled only when
	/// the current password is typed correctly (if there is one) and the new password is not empty
	/// and typed the same twice.
	/// </summary>
	public class SolutionPwdChange : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.TextEdit txtOldPwd;
		private DevExpress.XtraEditors.TextEdit txtNewPwd;
		private DevExpress.XtraEditors.TextEdit txtConfirmPwd;
		private DevExpress.XtraEditors.LabelControl lblOldPwd;
		private DevExpress.XtraEditors.LabelControl lblNewPwd;
		private DevExpress.XtraEditors.LabelControl lblConfirmPwd;
		private string _Pwd = string.Empty;

		/// <summary>
		/// The current password before the dialog, the new one after OK, as plain text.
		/// </summary>
		public string Pwd
		{
			get { return _Pwd; }
			set
			{
				_Pwd = value ?? string.Empty;
				// Without a current password there is nothing to confirm.
				txtOldPwd.Enabled = _Pwd.Length > 0;
				UpdateOKButton();
			}
		}

		public SolutionPwdChange()
		{
			InitializeComponent();
			txtOldPwd.Enabled = false;
			UpdateOKButton();
		}

		private void Pwd_TextChanged(object sender, EventArgs e)
		{
			UpdateOKButton();
		}

		private void UpdateOKButton()
		{
			bool bOldOK = (_Pwd.Length == 0) || (txtOldPwd.Text == _Pwd);
			btnOK.Enabled = bOldOK && (txtNewPwd.Text.Length > 0) && (txtNewPwd.Text == txtConfirmPwd.Text);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			_Pwd = txtNewPwd.Text;
		}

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
			this.lblOldPwd = new DevExpress.XtraEditors.LabelControl();
			this.lblNewPwd = new DevExpress.XtraEditors.LabelControl();
			this.lblConfirmPwd = new DevExpress.XtraEditors.LabelControl();
			this.txtOldPwd = new DevExpress.XtraEditors.TextEdit();
			this.txtNewPwd = new DevExpress.XtraEditors.TextEdit();
			this.txtConfirmPwd = new DevExpress.XtraEditors.TextEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.txtOldPwd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNewPwd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtConfirmPwd.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblOldPwd
			// 
			this.lblOldPwd.Location = new Point(12, 15);
			this.lblOldPwd.Name = "lblOldPwd";
			this.lblOldPwd.Size = new Size(110, 13);
			this.lblOldPwd.Text = "Current password:";
			// 
			// lblNewPwd
			// 
			this.lblNewPwd.Location = new Point(12, 41);
			this.lblNewPwd.Name = "lblNewPwd";
			this.lblNewPwd.Size = new Size(110, 13);
			this.lblNewPwd.Text = "New password:";
			// 
			// lblConfirmPwd
			// 
			this.lblConfirmPwd.Location = new Point(12, 67);
			this.lblConfirmPwd.Name = "lblConfirmPwd";
			this.lblConfirmPwd.Size = new Size(110, 13);
			this.lblConfirmPwd.Text = "Confirm password:";
			// 
			// txtOldPwd
			// 
			this.txtOldPwd.Location = new Point(130, 12);
			this.txtOldPwd.Name = "txtOldPwd";
			this.txtOldPwd.Properties.PasswordChar = '*';
			this.txtOldPwd.Size = new Size(182, 20);
			this.txtOldPwd.TextChanged += new System.EventHandler(this.Pwd_TextChanged);
			// 
			// txtNewPwd
			// 
			this.txtNewPwd.Location = new Point(130, 38);
			this.txtNewPwd.Name = "txtNewPwd";
			this.txtNewPwd.Properties.PasswordChar = '*';
			this.txtNewPwd.Size = new Size(182, 20);
			this.txtNewPwd.TextChanged += new System.EventHandler(this.Pwd_TextChanged);
			// 
			// txtConfirmPwd
			// 
			this.txtConfirmPwd.Location = new Point(130, 64);
			this.txtConfirmPwd.Name = "txtConfirmPwd";
			this.txtConfirmPwd.Properties.PasswordChar = '*';
			this.txtConfirmPwd.Size = new Size(182, 20);
			this.txtConfirmPwd.TextChanged += new System.EventHandler(this.Pwd_TextChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(156, 98);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 98);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// SolutionPwdChange
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(324, 133);
			this.Controls.Add(this.lblOldPwd);
			this.Controls.Add(this.lblNewPwd);
			this.Controls.Add(this.lblConfirmPwd);
			this.Controls.Add(this.txtOldPwd);
			this.Controls.Add(this.txtNewPwd);
			this.Controls.Add(this.txtConfirmPwd);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SolutionPwdChange";
			this.Text = "Solution password";
			((System.ComponentModel.ISupportInitialize)(this.txtOldPwd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNewPwd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtConfirmPwd.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
