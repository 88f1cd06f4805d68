using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// User interface to enter the password of a protected solution before it is opened. SlnId
	/// and Signature name the solution asked for; after OK, Pwd holds the typed password as plain
	/// text, and the caller checks it.
	/// </summary>
	public class SolutionPwdQuery : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.TextEdit txtPwd;
		private DevExpress.XtraEditors.LabelControl lblPwd;
		private DevExpress.XtraEditors.LabelControl lblSolution;
		private string _SlnId = string.Empty;

		/// <summary>
		/// Signature of the solution as the server sent it.
		/// </summary>
		public string Signature { get; set; }

		/// <summary>
		/// Id of the solution; it is shown above the password box.
		/// </summary>
		public string SlnId
		{
			get { return _SlnId; }
			set
			{
				_SlnId = value;
				lblSolution.Text = "Solution: " + value;
			}
		}

		/// <summary>
		/// The typed password, set when the dialog is confirmed.
		/// </summary>
		public string Pwd { get; private set; } = string.Empty;

		public SolutionPwdQuery()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Pwd = txtPwd.Text;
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
			this.lblSolution = new DevExpress.XtraEditors.LabelControl();
			this.lblPwd = new DevExpress.XtraEditors.LabelControl();
			this.txtPwd = new DevExpress.XtraEditors.TextEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.txtPwd.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSolution
			// 
			this.lblSolution.Location = new Point(12, 12);
			this.lblSolution.Name = "lblSolution";
			this.lblSolution.Size = new Size(300, 13);
			// 
			// lblPwd
			// 
			this.lblPwd.Location = new Point(12, 38);
			this.lblPwd.Name = "lblPwd";
			this.lblPwd.Size = new Size(60, 13);
			this.lblPwd.Text = "Password:";
			// 
			// txtPwd
			// 
			this.txtPwd.Location = new Point(90, 35);
			this.txtPwd.Name = "txtPwd";
			this.txtPwd.Properties.PasswordChar = '*';
			this.txtPwd.Size = new Size(222, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(156, 70);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 70);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// SolutionPwdQuery
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(324, 105);
			this.Controls.Add(this.lblSolution);
			this.Controls.Add(this.lblPwd);
			this.Controls.Add(this.txtPwd);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SolutionPwdQuery";
			this.Text = "Solution password";
			((System.ComponentModel.ISupportInitialize)(this.txtPwd.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
