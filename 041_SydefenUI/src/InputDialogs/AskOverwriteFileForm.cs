using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks whether an existing file is overwritten: Yes, No or Cancel. OverwriteAll tells whether
	/// the answer is meant for all further files too.
	/// </summary>
	public class AskOverwriteFileForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblQuestion;
		private DevExpress.XtraEditors.CheckEdit chkOverwriteAll;
		private DevExpress.XtraEditors.SimpleButton btnYes;
		private DevExpress.XtraEditors.SimpleButton btnNo;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public AskOverwriteFileForm(string sFile)
		{
			InitializeComponent();
			lblQuestion.Text = "The file already exists. Overwrite it?" + Environment.NewLine + sFile;
		}

		public bool OverwriteAll
		{
			get { return chkOverwriteAll.Checked; }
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
			this.lblQuestion = new DevExpress.XtraEditors.LabelControl();
			this.chkOverwriteAll = new DevExpress.XtraEditors.CheckEdit();
			this.btnYes = new DevExpress.XtraEditors.SimpleButton();
			this.btnNo = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblQuestion
			// 
			this.lblQuestion.Location = new Point(12, 12);
			this.lblQuestion.Name = "lblQuestion";
			this.lblQuestion.Size = new Size(400, 40);
			// 
			// chkOverwriteAll
			// 
			this.chkOverwriteAll.Location = new Point(12, 60);
			this.chkOverwriteAll.Name = "chkOverwriteAll";
			this.chkOverwriteAll.Properties.Caption = "Same answer for all files";
			this.chkOverwriteAll.Size = new Size(250, 19);
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new Point(175, 90);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new Size(75, 23);
			this.btnYes.Text = "Yes";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new Point(256, 90);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new Size(75, 23);
			this.btnNo.Text = "No";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(337, 90);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// AskOverwriteFileForm
			// 
			this.AcceptButton = this.btnYes;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(424, 125);
			this.Controls.Add(this.lblQuestion);
			this.Controls.Add(this.chkOverwriteAll);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AskOverwriteFileForm";
			this.Text = "Overwrite file";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
