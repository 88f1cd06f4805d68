namespace Sydefen.Editors.Gnuplot
{
	partial class XRangeUserControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XRangeUserControl));
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.checkEditDayPlot = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.checkEdit_StoreAll = new DevExpress.XtraEditors.CheckEdit();
			this.spinEdit_Forecast = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_Plot = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_Store = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDayPlot.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_StoreAll.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Forecast.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Plot.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Store.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// button_OK
			// 
			resources.ApplyResources(this.button_OK, "button_OK");
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.Name = "button_OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// button_Cancel
			// 
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// checkEditDayPlot
			// 
			resources.ApplyResources(this.checkEditDayPlot, "checkEditDayPlot");
			this.checkEditDayPlot.Name = "checkEditDayPlot";
			this.checkEditDayPlot.Properties.Caption = resources.GetString("checkEditDayPlot.Properties.Caption");
			this.checkEditDayPlot.CheckedChanged += new System.EventHandler(this.checkEditDayPlot_CheckedChanged);
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.checkEdit_StoreAll);
			this.groupControl1.Controls.Add(this.spinEdit_Forecast);
			this.groupControl1.Controls.Add(this.labelControl2);
			this.groupControl1.Controls.Add(this.spinEdit_Plot);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Controls.Add(this.spinEdit_Store);
			this.groupControl1.Controls.Add(this.labelControl7);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// checkEdit_StoreAll
			// 
			resources.ApplyResources(this.checkEdit_StoreAll, "checkEdit_StoreAll");
			this.checkEdit_StoreAll.Name = "checkEdit_StoreAll";
			this.checkEdit_StoreAll.Properties.Caption = resources.GetString("checkEdit_StoreAll.Properties.Caption");
			this.checkEdit_StoreAll.CheckedChanged += new System.EventHandler(this.checkEdit_StoreAll_CheckedChanged);
			// 
			// spinEdit_Forecast
			// 
			resources.ApplyResources(this.spinEdit_Forecast, "spinEdit_Forecast");
			this.spinEdit_Forecast.Name = "spinEdit_Forecast";
			this.spinEdit_Forecast.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Forecast.Properties.Buttons"))))});
			this.spinEdit_Forecast.Properties.IsFloatValue = false;
			this.spinEdit_Forecast.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Forecast.Properties.MaxValue = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.spinEdit_Forecast.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// spinEdit_Plot
			// 
			resources.ApplyResources(this.spinEdit_Plot, "spinEdit_Plot");
			this.spinEdit_Plot.Name = "spinEdit_Plot";
			this.spinEdit_Plot.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Plot.Properties.Buttons"))))});
			this.spinEdit_Plot.Properties.IsFloatValue = false;
			this.spinEdit_Plot.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Plot.Properties.MaxValue = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.spinEdit_Plot.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// spinEdit_Store
			// 
			resources.ApplyResources(this.spinEdit_Store, "spinEdit_Store");
			this.spinEdit_Store.Name = "spinEdit_Store";
			this.spinEdit_Store.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Store.Properties.Buttons"))))});
			this.spinEdit_Store.Properties.IsFloatValue = false;
			this.spinEdit_Store.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Store.Properties.MaxValue = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.spinEdit_Store.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// XRangeUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.checkEditDayPlot);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Cancel);
			this.Name = "XRangeUserControl";
			((System.ComponentModel.ISupportInitialize)(this.checkEditDayPlot.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_StoreAll.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Forecast.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Plot.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Store.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.CheckEdit checkEditDayPlot;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SpinEdit spinEdit_Forecast;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.SpinEdit spinEdit_Plot;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SpinEdit spinEdit_Store;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.CheckEdit checkEdit_StoreAll;
	}
}
