using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Info;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks for the name of a new project. A name for which NameExistsFunc returns true is
	/// refused and the dialog stays open.
	/// </summary>
	public class InputNewProjectInfoForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblName;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;

		private readonly Func<string, bool> _NameExistsFunc;
		private ProjectInfo _ProjectInfo;

		public InputNewProjectInfoForm(string sTitle, Func<string, bool> NameExistsFunc)
		{
			InitializeComponent();
			Text = sTitle;
			_NameExistsFunc = NameExistsFunc;
		}

		/// <summary>
		/// The project as entered, set when the dialog was confirmed.
		/// </summary>
		public ProjectInfo GetProjectInfo()
		{
			return _ProjectInfo;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			dxErrorProvider1.ClearErrors();
			string sName = txtName.Text.Trim();
			if (string.IsNullOrEmpty(sName))
			{
				dxErrorProvider1.SetError(txtName, "A name is needed.");
				DialogResult = DialogResult.None;
				return;
			}
			if ((_NameExistsFunc != null) && _NameExistsFunc(sName))
			{
				dxErrorProvider1.SetError(txtName, string.Format(SydefenUIRes.PROJECT_ALREADY_EXISTS, sName));
				DialogResult = DialogResult.None;
				return;
			}

			_ProjectInfo = new ProjectInfo();
			_ProjectInfo.Name = sName;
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
			this.components = new System.ComponentModel.Container();
			this.lblName = new DevExpress.XtraEditors.LabelControl();
			this.txtName = new DevExpress.XtraEditors.TextEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new Point(12, 15);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(90, 13);
			this.lblName.Text = "Project name:";
			// 
			// txtName
			// 
			this.txtName.Location = new Point(110, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(222, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(176, 46);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, 46);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// dxErrorProvider1
			// 
			this.dxErrorProvider1.ContainerControl = this;
			// 
			// InputNewProjectInfoForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 81);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "InputNewProjectInfoForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
