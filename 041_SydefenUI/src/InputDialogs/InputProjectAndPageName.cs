using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks for the name of a project and of its first page (and, for InputProjectServerPageName,
	/// of the server it runs on, between the two). OK is enabled once all names are given.
	/// </summary>
	public class InputProjectAndPageName : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.TextEdit txtProjectName;
		protected DevExpress.XtraEditors.TextEdit txtServerName;
		private DevExpress.XtraEditors.TextEdit txtPageName;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public InputProjectAndPageName()
			: this(false)
		{
		}

		/// <param name="askServer">adds the row of the server name, filled with this machine's name</param>
		protected InputProjectAndPageName(bool askServer)
		{
			InitializeComponent(askServer);
			txtProjectName.Text = SydefenUIRes.PROJECT_DEFAULT_NAME;
			if (askServer)
				txtServerName.Text = Environment.MachineName;
			txtPageName.Text = SydefenUIRes.PAGE_DEFAULT_NAME;
			UpdateOKButton();
		}

		public string ProjectName
		{
			get { return txtProjectName.Text.Trim(); }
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
			btnOK.Enabled = (ProjectName.Length > 0) && (txtServerName == null || txtServerName.Text.Trim().Length > 0) && (PageName.Length > 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds a label ("Project name:") and its text box (txtProjectName) at the given height.
		/// </summary>
		private DevExpress.XtraEditors.TextEdit AddNameRow(string what, int top)
		{
			DevExpress.XtraEditors.LabelControl label = new DevExpress.XtraEditors.LabelControl();
			label.Location = new Point(12, top + 3);
			label.Name = "lbl" + what + "Name";
			label.Size = new Size(90, 13);
			label.Text = what + " name:";
			DevExpress.XtraEditors.TextEdit text = new DevExpress.XtraEditors.TextEdit();
			text.Location = new Point(110, top);
			text.Name = "txt" + what + "Name";
			text.Size = new Size(222, 20);
			text.TextChanged += new System.EventHandler(this.Name_TextChanged);
			this.Controls.Add(label);
			this.Controls.Add(text);
			return text;
		}

		private void InitializeComponent(bool askServer)
		{
			this.SuspendLayout();
			// One row every 26 pixels: project, server (when asked), page.
			int top = 12;
			this.txtProjectName = AddNameRow("Project", top);
			if (askServer)
				this.txtServerName = AddNameRow("Server", top += 26);
			this.txtPageName = AddNameRow("Page", top += 26);
			top += 34;
			// 
			// btnOK
			// 
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(176, top);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, top);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// the form
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, top + 35);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = askServer ? "InputProjectServerPageName" : "InputProjectAndPageName";
			this.Text = askServer ? "Project, server and page" : "Project and page";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
