using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks for the name of a project, of the server it runs on and of its first page. OK is
	/// enabled once all three are given.
	/// </summary>
	public class InputProjectServerPageName : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblProjectName;
		private DevExpress.XtraEditors.TextEdit txtProjectName;
		private DevExpress.XtraEditors.LabelControl lblServerName;
		private DevExpress.XtraEditors.TextEdit txtServerName;
		private DevExpress.XtraEditors.LabelControl lblPageName;
		private DevExpress.XtraEditors.TextEdit txtPageName;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public InputProjectServerPageName()
		{
			InitializeComponent();
			txtProjectName.Text = SydefenUIRes.PROJECT_DEFAULT_NAME;
			txtServerName.Text = Environment.MachineName;
			txtPageName.Text = SydefenUIRes.PAGE_DEFAULT_NAME;
			UpdateOKButton();
		}

		public string ProjectName
		{
			get { return txtProjectName.Text.Trim(); }
		}

		public string ServerName
		{
			get { return txtServerName.Text.Trim(); }
		}

		public string PageName
		{
			get { return txtPageName.Text.Trim(); }
		}

		private void Name_TextChanged(object sender, EventArgs e)
		{
			UpdateOKButton();
		}

		private void UpdateOKButton()
		{
			btnOK.Enabled = (ProjectName.Length > 0) && (ServerName.Length > 0) && (PageName.Length > 0);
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
			this.lblProjectName = new DevExpress.XtraEditors.LabelControl();
			this.txtProjectName = new DevExpress.XtraEditors.TextEdit();
			this.lblServerName = new DevExpress.XtraEditors.LabelControl();
			this.txtServerName = new DevExpress.XtraEditors.TextEdit();
			this.lblPageName = new DevExpress.XtraEditors.LabelControl();
			this.txtPageName = new DevExpress.XtraEditors.TextEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblProjectName
			// 
			this.lblProjectName.Location = new Point(12, 15);
			this.lblProjectName.Name = "lblProjectName";
			this.lblProjectName.Size = new Size(90, 13);
			this.lblProjectName.Text = "Project name:";
			// 
			// txtProjectName
			// 
			this.txtProjectName.Location = new Point(110, 12);
			this.txtProjectName.Name = "txtProjectName";
			this.txtProjectName.Size = new Size(222, 20);
			this.txtProjectName.TextChanged += new System.EventHandler(this.Name_TextChanged);
			// 
			// lblServerName
			// 
			this.lblServerName.Location = new Point(12, 41);
			this.lblServerName.Name = "lblServerName";
			this.lblServerName.Size = new Size(90, 13);
			this.lblServerName.Text = "Server name:";
			// 
			// txtServerName
			// 
			this.txtServerName.Location = new Point(110, 38);
			this.txtServerName.Name = "txtServerName";
			this.txtServerName.Size = new Size(222, 20);
			this.txtServerName.TextChanged += new System.EventHandler(this.Name_TextChanged);
			// 
			// lblPageName
			// 
			this.lblPageName.Location = new Point(12, 67);
			this.lblPageName.Name = "lblPageName";
			this.lblPageName.Size = new Size(90, 13);
			this.lblPageName.Text = "Page name:";
			// 
			// txtPageName
			// 
			this.txtPageName.Location = new Point(110, 64);
			this.txtPageName.Name = "txtPageName";
			this.txtPageName.Size = new Size(222, 20);
			this.txtPageName.TextChanged += new System.EventHandler(this.Name_TextChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(176, 98);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, 98);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// InputProjectServerPageName
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 133);
			this.Controls.Add(this.lblProjectName);
			this.Controls.Add(this.txtProjectName);
			this.Controls.Add(this.lblServerName);
			this.Controls.Add(this.txtServerName);
			this.Controls.Add(this.lblPageName);
			this.Controls.Add(this.txtPageName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "InputProjectServerPageName";
			this.Text = "Project, server and page";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
