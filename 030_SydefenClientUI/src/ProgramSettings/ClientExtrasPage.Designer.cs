namespace Sydefen.Client.UI.ProgramSettings
{
		partial class ClientExtrasPage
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
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientExtrasPage));
				this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
				this.chkEditSetClientAutoStart = new DevExpress.XtraEditors.CheckEdit();
				this.label2 = new System.Windows.Forms.Label();
				this.label1 = new System.Windows.Forms.Label();
				this.btnDeleteClientProjects = new DevExpress.XtraEditors.SimpleButton();
				this.cmbComPort = new DevExpress.XtraEditors.ComboBoxEdit();
				this.label5 = new System.Windows.Forms.Label();
				this.lblCachingSize = new System.Windows.Forms.Label();
				this.spinEditBaudRate = new DevExpress.XtraEditors.SpinEdit();
				this.chkEnableEisTouch6RGB = new DevExpress.XtraEditors.CheckEdit();
				this.label3 = new System.Windows.Forms.Label();
				((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
				this.groupControl1.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.chkEditSetClientAutoStart.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.cmbComPort.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.spinEditBaudRate.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.chkEnableEisTouch6RGB.Properties)).BeginInit();
				this.SuspendLayout();
				// 
				// groupControl1
				// 
				resources.ApplyResources(this.groupControl1, "groupControl1");
				this.groupControl1.Controls.Add(this.chkEditSetClientAutoStart);
				this.groupControl1.Controls.Add(this.label2);
				this.groupControl1.Controls.Add(this.label1);
				this.groupControl1.Controls.Add(this.btnDeleteClientProjects);
				this.groupControl1.Controls.Add(this.cmbComPort);
				this.groupControl1.Controls.Add(this.label5);
				this.groupControl1.Controls.Add(this.lblCachingSize);
				this.groupControl1.Controls.Add(this.spinEditBaudRate);
				this.groupControl1.Controls.Add(this.chkEnableEisTouch6RGB);
				this.groupControl1.Name = "groupControl1";
				// 
				// chkEditSetClientAutoStart
				// 
				resources.ApplyResources(this.chkEditSetClientAutoStart, "chkEditSetClientAutoStart");
				this.chkEditSetClientAutoStart.Name = "chkEditSetClientAutoStart";
				this.chkEditSetClientAutoStart.Properties.Caption = resources.GetString("chkEditSetClientAutoStart.Properties.Caption");
				this.chkEditSetClientAutoStart.Properties.DisplayValueChecked = resources.GetString("chkEditSetClientAutoStart.Properties.DisplayValueChecked");
				this.chkEditSetClientAutoStart.Properties.DisplayValueGrayed = resources.GetString("chkEditSetClientAutoStart.Properties.DisplayValueGrayed");
				this.chkEditSetClientAutoStart.Properties.DisplayValueUnchecked = resources.GetString("chkEditSetClientAutoStart.Properties.DisplayValueUnchecked");
				this.chkEditSetClientAutoStart.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEditSetClientAutoStart.Properties.GlyphVerticalAlignment")));
				this.chkEditSetClientAutoStart.CheckedChanged += new System.EventHandler(this.chkEditSetClientAutoStart_CheckedChanged);
				// 
				// label2
				// 
				resources.ApplyResources(this.label2, "label2");
				this.label2.Name = "label2";
				// 
				// label1
				// 
				resources.ApplyResources(this.label1, "label1");
				this.label1.Name = "label1";
				// 
				// btnDeleteClientProjects
				// 
				resources.ApplyResources(this.btnDeleteClientProjects, "btnDeleteClientProjects");
				this.btnDeleteClientProjects.Name = "btnDeleteClientProjects";
				this.btnDeleteClientProjects.Click += new System.EventHandler(this.btnDeleteClientProjects_Click);
				// 
				// cmbComPort
				// 
				resources.ApplyResources(this.cmbComPort, "cmbComPort");
				this.cmbComPort.Name = "cmbComPort";
				this.cmbComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
					new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbComPort.Properties.Buttons"))))});
				this.cmbComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
				// 
				// label5
				// 
				resources.ApplyResources(this.label5, "label5");
				this.label5.Name = "label5";
				// 
				// lblCachingSize
				// 
				resources.ApplyResources(this.lblCachingSize, "lblCachingSize");
				this.lblCachingSize.Name = "lblCachingSize";
				// 
				// spinEditBaudRate
				// 
				resources.ApplyResources(this.spinEditBaudRate, "spinEditBaudRate");
				this.spinEditBaudRate.Name = "spinEditBaudRate";
				this.spinEditBaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
					new DevExpress.XtraEditors.Controls.EditorButton()});
				this.spinEditBaudRate.Properties.IsFloatValue = false;
				this.spinEditBaudRate.Properties.Mask.EditMask = resources.GetString("spinEditBaudRate.Properties.Mask.EditMask");
				this.spinEditBaudRate.Properties.MaxValue = new decimal(new int[] {
					500,
					0,
					0,
					0});
				this.spinEditBaudRate.Properties.MinValue = new decimal(new int[] {
					1,
					0,
					0,
					0});
				// 
				// chkEnableEisTouch6RGB
				// 
				resources.ApplyResources(this.chkEnableEisTouch6RGB, "chkEnableEisTouch6RGB");
				this.chkEnableEisTouch6RGB.Name = "chkEnableEisTouch6RGB";
				this.chkEnableEisTouch6RGB.Properties.Caption = resources.GetString("chkEnableEisTouch6RGB.Properties.Caption");
				this.chkEnableEisTouch6RGB.Properties.DisplayValueChecked = resources.GetString("chkEnableEisTouch6RGB.Properties.DisplayValueChecked");
				this.chkEnableEisTouch6RGB.Properties.DisplayValueGrayed = resources.GetString("chkEnableEisTouch6RGB.Properties.DisplayValueGrayed");
				this.chkEnableEisTouch6RGB.Properties.DisplayValueUnchecked = resources.GetString("chkEnableEisTouch6RGB.Properties.DisplayValueUnchecked");
				this.chkEnableEisTouch6RGB.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEnableEisTouch6RGB.Properties.GlyphVerticalAlignment")));
				this.chkEnableEisTouch6RGB.CheckedChanged += new System.EventHandler(this.chkEnableEisTouch6RGB_CheckedChanged);
				// 
				// label3
				// 
				resources.ApplyResources(this.label3, "label3");
				this.label3.Name = "label3";
				// 
				// ClientExtrasPage
				// 
				resources.ApplyResources(this, "$this");
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.label3);
				this.Controls.Add(this.groupControl1);
				this.Name = "ClientExtrasPage";
				((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
				this.groupControl1.ResumeLayout(false);
				this.groupControl1.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.chkEditSetClientAutoStart.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.cmbComPort.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.spinEditBaudRate.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.chkEnableEisTouch6RGB.Properties)).EndInit();
				this.ResumeLayout(false);
			}
			#endregion

			private DevExpress.XtraEditors.GroupControl groupControl1;
			private DevExpress.XtraEditors.CheckEdit chkEnableEisTouch6RGB;
			private DevExpress.XtraEditors.SpinEdit spinEditBaudRate;
			private System.Windows.Forms.Label lblCachingSize;
			private System.Windows.Forms.Label label5;
			private DevExpress.XtraEditors.ComboBoxEdit cmbComPort;
			private DevExpress.XtraEditors.SimpleButton btnDeleteClientProjects;
			private System.Windows.Forms.Label label1;
			private System.Windows.Forms.Label label2;
			private System.Windows.Forms.Label label3;
			private DevExpress.XtraEditors.CheckEdit chkEditSetClientAutoStart;
		}
}
