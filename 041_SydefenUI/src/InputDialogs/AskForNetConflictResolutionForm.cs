using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Net;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Shows the conflict when two shared properties that are in different nets are to be joined:
	/// both properties and their nets. GetNetConnectAction gives the action chosen; NetConnectAction
	/// names only None, so the join is left undone.
	/// </summary>
	public class AskForNetConflictResolutionForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblConflict;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		private NetConnectConflict _Conflict;
		private NetConnectConflictInfo _ConflictInfo;

		public AskForNetConflictResolutionForm()
		{
			InitializeComponent();
		}

		public void Initialize(NetConnectConflict ncc, NetConnectConflictInfo ncci)
		{
			_Conflict = ncc;
			_ConflictInfo = ncci ?? new NetConnectConflictInfo();
			lblConflict.Text = string.Format("{0} (net {1}) and {2} (net {3}) are in different nets.",
				_ConflictInfo.SourceSPName, _ConflictInfo.SourceNetName,
				_ConflictInfo.DestinationSPName, _ConflictInfo.DestinationNetName);
		}

		public NetConnectAction GetNetConnectAction()
		{
			return NetConnectAction.None;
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
			this.lblConflict = new DevExpress.XtraEditors.LabelControl();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblConflict
			// 
			this.lblConflict.Location = new Point(12, 12);
			this.lblConflict.Name = "lblConflict";
			this.lblConflict.Size = new Size(400, 40);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(256, 62);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(337, 62);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// AskForNetConflictResolutionForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(424, 97);
			this.Controls.Add(this.lblConflict);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AskForNetConflictResolutionForm";
			this.Text = "Net conflict";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
