using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Asks for the settings of a new page of a project: its name, its resolution and, for a
	/// normal page, the master page shown below it. The name is checked with NameCheckerFunc
	/// (project id, name), which returns true when the name may be used.
	/// </summary>
	public class InputNewPageInfoForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lblName;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.LabelControl lblResolution;
		private DevExpress.XtraEditors.SpinEdit spinHorizontalResolution;
		private DevExpress.XtraEditors.SpinEdit spinVerticalResolution;
		private DevExpress.XtraEditors.LabelControl lblMasterPage;
		private DevExpress.XtraEditors.ComboBoxEdit cbMasterPage;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;

		private readonly PPCID _ProjID;
		private readonly bool _IsMasterPage;
		private readonly Func<PPCID, string, bool> _NameCheckerFunc;
		private readonly PageInfo _NoMasterPage = new PageInfo { Name = "-" };
		private PageInfo _PageInfo;

		public InputNewPageInfoForm(PPCID ProjID, bool bMasterPage, string sTitle, List<PageInfo> MasterPages, Func<PPCID, string, bool> NameCheckerFunc)
		{
			InitializeComponent();

			_ProjID = ProjID;
			_IsMasterPage = bMasterPage;
			_NameCheckerFunc = NameCheckerFunc;
			Text = sTitle;

			// A master page lies below other pages; it has no master page itself.
			cbMasterPage.Properties.Items.Add(_NoMasterPage);
			if (!bMasterPage && (MasterPages != null))
			{
				foreach (PageInfo mp in MasterPages)
				{
					cbMasterPage.Properties.Items.Add(mp);
				}
			}
			cbMasterPage.SelectedItem = _NoMasterPage;
			lblMasterPage.Visible = !bMasterPage;
			cbMasterPage.Visible = !bMasterPage;
		}

		/// <summary>
		/// The page as entered, set when the dialog was confirmed.
		/// </summary>
		public PageInfo GetPageInfo()
		{
			return _PageInfo;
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
			if ((_NameCheckerFunc != null) && !_NameCheckerFunc(_ProjID, sName))
			{
				dxErrorProvider1.SetError(txtName, string.Format(SydefenUIRes.PAGE_ALREADY_EXISTS, sName));
				DialogResult = DialogResult.None;
				return;
			}

			_PageInfo = new PageInfo();
			_PageInfo.Name = sName;
			_PageInfo.IsMasterPage = _IsMasterPage;
			_PageInfo.HorizontalResolution = Convert.ToUInt32(spinHorizontalResolution.Value);
			_PageInfo.VerticalResolution = Convert.ToUInt32(spinVerticalResolution.Value);
			PageInfo mpi = cbMasterPage.SelectedItem as PageInfo;
			if ((mpi != null) && (mpi != _NoMasterPage))
			{
				_PageInfo.MasterPageID = mpi.ID;
			}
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
			this.lblResolution = new DevExpress.XtraEditors.LabelControl();
			this.spinHorizontalResolution = new DevExpress.XtraEditors.SpinEdit();
			this.spinVerticalResolution = new DevExpress.XtraEditors.SpinEdit();
			this.lblMasterPage = new DevExpress.XtraEditors.LabelControl();
			this.cbMasterPage = new DevExpress.XtraEditors.ComboBoxEdit();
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
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new Point(110, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(222, 20);
			// 
			// lblResolution
			// 
			this.lblResolution.Location = new Point(12, 41);
			this.lblResolution.Name = "lblResolution";
			this.lblResolution.Size = new Size(90, 13);
			this.lblResolution.Text = "Resolution:";
			// 
			// spinHorizontalResolution
			// 
			this.spinHorizontalResolution.Location = new Point(110, 38);
			this.spinHorizontalResolution.Name = "spinHorizontalResolution";
			this.spinHorizontalResolution.Properties.MinValue = 1;
			this.spinHorizontalResolution.Properties.MaxValue = 10000;
			this.spinHorizontalResolution.EditValue = 1024m;
			this.spinHorizontalResolution.Size = new Size(105, 20);
			// 
			// spinVerticalResolution
			// 
			this.spinVerticalResolution.Location = new Point(227, 38);
			this.spinVerticalResolution.Name = "spinVerticalResolution";
			this.spinVerticalResolution.Properties.MinValue = 1;
			this.spinVerticalResolution.Properties.MaxValue = 10000;
			this.spinVerticalResolution.EditValue = 768m;
			this.spinVerticalResolution.Size = new Size(105, 20);
			// 
			// lblMasterPage
			// 
			this.lblMasterPage.Location = new Point(12, 67);
			this.lblMasterPage.Name = "lblMasterPage";
			this.lblMasterPage.Size = new Size(90, 13);
			this.lblMasterPage.Text = "Master page:";
			// 
			// cbMasterPage
			// 
			this.cbMasterPage.Location = new Point(110, 64);
			this.cbMasterPage.Name = "cbMasterPage";
			this.cbMasterPage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbMasterPage.Size = new Size(222, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new Point(176, 98);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new Point(257, 98);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// dxErrorProvider1
			// 
			this.dxErrorProvider1.ContainerControl = this;
			// 
			// InputNewPageInfoForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 133);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblResolution);
			this.Controls.Add(this.spinHorizontalResolution);
			this.Controls.Add(this.spinVerticalResolution);
			this.Controls.Add(this.lblMasterPage);
			this.Controls.Add(this.cbMasterPage);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "InputNewPageInfoForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
