using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.Info;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks how the components of the clipboard are pasted: how many times and what happens to
	/// their nets. PasteInformation seeds the dialog and, after OK, holds the choice; the paste
	/// position is kept as it came. In export/import mode (components read from a file) they are
	/// pasted once, so the count is not offered.
	/// </summary>
	public class AskForPasteComponentsForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblPasteNTimes;
		private DevExpress.XtraEditors.SpinEdit spinPasteNTimes;
		private DevExpress.XtraEditors.LabelControl lblNetCopyOptions;
		private DevExpress.XtraEditors.RadioGroup rgNetCopyOptions;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		private PasteInfo _PasteInfo = new PasteInfo();
		private bool _ExportImportMode;

		public AskForPasteComponentsForm()
		{
			InitializeComponent();
			rgNetCopyOptions.EditValue = NetCopyOptions.NoChange;
		}

		public PasteInfo PasteInformation
		{
			get { return _PasteInfo; }
			set
			{
				_PasteInfo = value ?? new PasteInfo();
				spinPasteNTimes.Value = Math.Max(1, _PasteInfo.PasteNTimes);
				rgNetCopyOptions.EditValue = _PasteInfo.NetCopyOptions;
			}
		}

		public void SetMode(bool bExportImportMode)
		{
			_ExportImportMode = bExportImportMode;
			lblPasteNTimes.Visible = !bExportImportMode;
			spinPasteNTimes.Visible = !bExportImportMode;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			_PasteInfo.PasteNTimes = _ExportImportMode ? 1 : Convert.ToInt32(spinPasteNTimes.Value);
			_PasteInfo.NetCopyOptions = (NetCopyOptions)rgNetCopyOptions.EditValue;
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
			this.lblPasteNTimes = new DevExpress.XtraEditors.LabelControl();
			this.spinPasteNTimes = new DevExpress.XtraEditors.SpinEdit();
			this.lblNetCopyOptions = new DevExpress.XtraEditors.LabelControl();
			this.rgNetCopyOptions = new DevExpress.XtraEditors.RadioGroup();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblPasteNTimes
			// 
			this.lblPasteNTimes.Location = new Point(12, 15);
			this.lblPasteNTimes.Name = "lblPasteNTimes";
			this.lblPasteNTimes.Size = new Size(120, 13);
			this.lblPasteNTimes.Text = "Number of copies:";
			// 
			// spinPasteNTimes
			// 
			this.spinPasteNTimes.Location = new Point(140, 12);
			this.spinPasteNTimes.Name = "spinPasteNTimes";
			this.spinPasteNTimes.Properties.MinValue = 1;
			this.spinPasteNTimes.Properties.MaxValue = 1000;
			this.spinPasteNTimes.EditValue = 1m;
			this.spinPasteNTimes.Size = new Size(80, 20);
			// 
			// lblNetCopyOptions
			// 
			this.lblNetCopyOptions.Location = new Point(12, 44);
			this.lblNetCopyOptions.Name = "lblNetCopyOptions";
			this.lblNetCopyOptions.Size = new Size(120, 13);
			this.lblNetCopyOptions.Text = "Nets of the copies:";
			// 
			// rgNetCopyOptions
			// 
			this.rgNetCopyOptions.Location = new Point(12, 62);
			this.rgNetCopyOptions.Name = "rgNetCopyOptions";
			this.rgNetCopyOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(NetCopyOptions.NoChange, "Join the nets of the originals"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(NetCopyOptions.CopyWithRelation, "New nets, joined as the originals are"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(NetCopyOptions.NewAndCreateDuringRuntime, "New nets, created at runtime")});
			this.rgNetCopyOptions.Size = new Size(320, 80);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(176, 152);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// AskForPasteComponentsForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 187);
			this.Controls.Add(this.lblPasteNTimes);
			this.Controls.Add(this.spinPasteNTimes);
			this.Controls.Add(this.lblNetCopyOptions);
			this.Controls.Add(this.rgNetCopyOptions);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AskForPasteComponentsForm";
			this.Text = "Paste";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
