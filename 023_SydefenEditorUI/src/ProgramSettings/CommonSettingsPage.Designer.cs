namespace Sydefen.Editor.UI.ProgramSettings
{
	partial class CommonSettingsPage
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.CheckEdit cboAutoFocus;
		private DevExpress.XtraEditors.SimpleButton btnBrowse;
		private DevExpress.XtraEditors.TextEdit tbDefPath;
		private DevExpress.XtraEditors.LabelControl lblAutosaveInterval;
		private DevExpress.XtraEditors.SpinEdit seInterval;
		private DevExpress.XtraEditors.CheckEdit cbEnableAutoSave;
		private DevExpress.XtraEditors.CheckEdit cbSaveBackups;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.CheckEdit chkEnableUndoRedo;
		private DevExpress.XtraEditors.CheckEdit chkLoadAllPages;
		private DevExpress.XtraEditors.CheckEdit chkCreateConnectionsLikeOldSydefen;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit teSplitChars;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.CheckEdit chbEnableBackup;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.CheckEdit chkSaveBeforeRun;
		private DevExpress.XtraEditors.CheckEdit chkSaveBeforeSimulationOn;
		private System.Windows.Forms.Panel panel3;
		private DevExpress.XtraEditors.ButtonEdit buttonEditMakroPath;
		private DevExpress.XtraEditors.ButtonEdit buttonEditScadaCompPath;
		private DevExpress.XtraEditors.CheckEdit chkEdit4k;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.RadioGroup rdSaveOptions;
		private DevExpress.XtraEditors.SpinEdit spinMarginRight;
		private DevExpress.XtraEditors.SpinEdit spinMarginBottom;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.ButtonEdit buttonEditProjectPath;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonSettingsPage));
			this.cboAutoFocus = new DevExpress.XtraEditors.CheckEdit();
			this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
			this.tbDefPath = new DevExpress.XtraEditors.TextEdit();
			this.lblAutosaveInterval = new DevExpress.XtraEditors.LabelControl();
			this.seInterval = new DevExpress.XtraEditors.SpinEdit();
			this.cbEnableAutoSave = new DevExpress.XtraEditors.CheckEdit();
			this.cbSaveBackups = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.spinMarginRight = new DevExpress.XtraEditors.SpinEdit();
			this.spinMarginBottom = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.chkEdit4k = new DevExpress.XtraEditors.CheckEdit();
			this.panel3 = new System.Windows.Forms.Panel();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.buttonEditProjectPath = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.buttonEditScadaCompPath = new DevExpress.XtraEditors.ButtonEdit();
			this.buttonEditMakroPath = new DevExpress.XtraEditors.ButtonEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.chkSaveBeforeSimulationOn = new DevExpress.XtraEditors.CheckEdit();
			this.chkSaveBeforeRun = new DevExpress.XtraEditors.CheckEdit();
			this.chbEnableBackup = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.rdSaveOptions = new DevExpress.XtraEditors.RadioGroup();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.teSplitChars = new DevExpress.XtraEditors.TextEdit();
			this.chkCreateConnectionsLikeOldSydefen = new DevExpress.XtraEditors.CheckEdit();
			this.chkLoadAllPages = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.chkEnableUndoRedo = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.cboAutoFocus.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDefPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seInterval.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEnableAutoSave.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSaveBackups.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinMarginRight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinMarginBottom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEdit4k.Properties)).BeginInit();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditProjectPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditScadaCompPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditMakroPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSaveBeforeSimulationOn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSaveBeforeRun.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chbEnableBackup.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdSaveOptions.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teSplitChars.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCreateConnectionsLikeOldSydefen.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLoadAllPages.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEnableUndoRedo.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cboAutoFocus
			// 
			resources.ApplyResources(this.cboAutoFocus, "cboAutoFocus");
			this.cboAutoFocus.Name = "cboAutoFocus";
			this.cboAutoFocus.Properties.Caption = resources.GetString("cboAutoFocus.Properties.Caption");
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			// 
			// tbDefPath
			// 
			resources.ApplyResources(this.tbDefPath, "tbDefPath");
			this.tbDefPath.Name = "tbDefPath";
			this.tbDefPath.Properties.ReadOnly = true;
			// 
			// lblAutosaveInterval
			// 
			resources.ApplyResources(this.lblAutosaveInterval, "lblAutosaveInterval");
			this.lblAutosaveInterval.Name = "lblAutosaveInterval";
			// 
			// seInterval
			// 
			resources.ApplyResources(this.seInterval, "seInterval");
			this.seInterval.Name = "seInterval";
			this.seInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.seInterval.Properties.IsFloatValue = false;
			this.seInterval.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("seInterval.Properties.Mask.MaskType")));
			this.seInterval.Properties.MaxValue = new decimal(new int[] {
				30,
				0,
				0,
				0});
			this.seInterval.Properties.MinValue = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.seInterval.EditValueChanged += new System.EventHandler(this.seInterval_EditValueChanged);
			// 
			// cbEnableAutoSave
			// 
			resources.ApplyResources(this.cbEnableAutoSave, "cbEnableAutoSave");
			this.cbEnableAutoSave.Name = "cbEnableAutoSave";
			this.cbEnableAutoSave.Properties.Caption = resources.GetString("cbEnableAutoSave.Properties.Caption");
			this.cbEnableAutoSave.CheckedChanged += new System.EventHandler(this.cbEnableAutoSave_CheckedChanged);
			// 
			// cbSaveBackups
			// 
			resources.ApplyResources(this.cbSaveBackups, "cbSaveBackups");
			this.cbSaveBackups.Name = "cbSaveBackups";
			this.cbSaveBackups.Properties.Caption = resources.GetString("cbSaveBackups.Properties.Caption");
			// 
			// groupControl1
			// 
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.labelControl2);
			this.groupControl1.Controls.Add(this.spinMarginRight);
			this.groupControl1.Controls.Add(this.spinMarginBottom);
			this.groupControl1.Controls.Add(this.labelControl7);
			this.groupControl1.Controls.Add(this.labelControl6);
			this.groupControl1.Controls.Add(this.chkEdit4k);
			this.groupControl1.Controls.Add(this.panel3);
			this.groupControl1.Controls.Add(this.groupControl3);
			this.groupControl1.Controls.Add(this.chbEnableBackup);
			this.groupControl1.Controls.Add(this.groupControl2);
			this.groupControl1.Controls.Add(this.labelControl3);
			this.groupControl1.Controls.Add(this.teSplitChars);
			this.groupControl1.Controls.Add(this.chkCreateConnectionsLikeOldSydefen);
			this.groupControl1.Controls.Add(this.chkLoadAllPages);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Controls.Add(this.chkEnableUndoRedo);
			this.groupControl1.Controls.Add(this.cbSaveBackups);
			this.groupControl1.Controls.Add(this.cboAutoFocus);
			this.groupControl1.Controls.Add(this.btnBrowse);
			this.groupControl1.Controls.Add(this.tbDefPath);
			this.groupControl1.Name = "groupControl1";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// spinMarginRight
			// 
			resources.ApplyResources(this.spinMarginRight, "spinMarginRight");
			this.spinMarginRight.Name = "spinMarginRight";
			this.spinMarginRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinMarginRight.Properties.Buttons"))))});
			this.spinMarginRight.Properties.MaxValue = new decimal(new int[] {
				500,
				0,
				0,
				0});
			this.spinMarginRight.EditValueChanged += new System.EventHandler(this.spinMarginRight_EditValueChanged);
			// 
			// spinMarginBottom
			// 
			resources.ApplyResources(this.spinMarginBottom, "spinMarginBottom");
			this.spinMarginBottom.Name = "spinMarginBottom";
			this.spinMarginBottom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinMarginBottom.Properties.Buttons"))))});
			this.spinMarginBottom.Properties.MaxValue = new decimal(new int[] {
				500,
				0,
				0,
				0});
			this.spinMarginBottom.EditValueChanged += new System.EventHandler(this.spinMarginBottom_EditValueChanged);
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// chkEdit4k
			// 
			resources.ApplyResources(this.chkEdit4k, "chkEdit4k");
			this.chkEdit4k.Name = "chkEdit4k";
			this.chkEdit4k.Properties.Caption = resources.GetString("chkEdit4k.Properties.Caption");
			this.chkEdit4k.CheckedChanged += new System.EventHandler(this.chkEdit4k_CheckedChanged);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.labelControl8);
			this.panel3.Controls.Add(this.buttonEditProjectPath);
			this.panel3.Controls.Add(this.labelControl5);
			this.panel3.Controls.Add(this.labelControl4);
			this.panel3.Controls.Add(this.buttonEditScadaCompPath);
			this.panel3.Controls.Add(this.buttonEditMakroPath);
			this.panel3.Name = "panel3";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// buttonEditProjectPath
			// 
			resources.ApplyResources(this.buttonEditProjectPath, "buttonEditProjectPath");
			this.buttonEditProjectPath.Name = "buttonEditProjectPath";
			this.buttonEditProjectPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditProjectPath.Properties.ReadOnly = true;
			this.buttonEditProjectPath.Properties.UseReadOnlyAppearance = false;
			this.buttonEditProjectPath.Click += new System.EventHandler(this.buttonEditProjectPath_Click);
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// buttonEditScadaCompPath
			// 
			resources.ApplyResources(this.buttonEditScadaCompPath, "buttonEditScadaCompPath");
			this.buttonEditScadaCompPath.Name = "buttonEditScadaCompPath";
			this.buttonEditScadaCompPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditScadaCompPath.Properties.ReadOnly = true;
			this.buttonEditScadaCompPath.Properties.UseReadOnlyAppearance = false;
			this.buttonEditScadaCompPath.Click += new System.EventHandler(this.buttonEditScadaCompPath_Click);
			// 
			// buttonEditMakroPath
			// 
			resources.ApplyResources(this.buttonEditMakroPath, "buttonEditMakroPath");
			this.buttonEditMakroPath.Name = "buttonEditMakroPath";
			this.buttonEditMakroPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditMakroPath.Properties.ReadOnly = true;
			this.buttonEditMakroPath.Properties.UseReadOnlyAppearance = false;
			this.buttonEditMakroPath.Click += new System.EventHandler(this.buttonEditMakroPath_Click);
			// 
			// groupControl3
			// 
			resources.ApplyResources(this.groupControl3, "groupControl3");
			this.groupControl3.Controls.Add(this.chkSaveBeforeSimulationOn);
			this.groupControl3.Controls.Add(this.chkSaveBeforeRun);
			this.groupControl3.Name = "groupControl3";
			// 
			// chkSaveBeforeSimulationOn
			// 
			resources.ApplyResources(this.chkSaveBeforeSimulationOn, "chkSaveBeforeSimulationOn");
			this.chkSaveBeforeSimulationOn.Name = "chkSaveBeforeSimulationOn";
			this.chkSaveBeforeSimulationOn.Properties.Caption = resources.GetString("chkSaveBeforeSimulationOn.Properties.Caption");
			this.chkSaveBeforeSimulationOn.CheckedChanged += new System.EventHandler(this.chkSaveBeforeSimulationOn_CheckedChanged);
			// 
			// chkSaveBeforeRun
			// 
			resources.ApplyResources(this.chkSaveBeforeRun, "chkSaveBeforeRun");
			this.chkSaveBeforeRun.Name = "chkSaveBeforeRun";
			this.chkSaveBeforeRun.Properties.Caption = resources.GetString("chkSaveBeforeRun.Properties.Caption");
			this.chkSaveBeforeRun.CheckedChanged += new System.EventHandler(this.chkSaveBeforeRun_CheckedChanged);
			// 
			// chbEnableBackup
			// 
			resources.ApplyResources(this.chbEnableBackup, "chbEnableBackup");
			this.chbEnableBackup.Name = "chbEnableBackup";
			this.chbEnableBackup.Properties.Caption = resources.GetString("chbEnableBackup.Properties.Caption");
			this.chbEnableBackup.CheckedChanged += new System.EventHandler(this.chbEnableBackup_CheckedChanged);
			// 
			// groupControl2
			// 
			resources.ApplyResources(this.groupControl2, "groupControl2");
			this.groupControl2.Controls.Add(this.rdSaveOptions);
			this.groupControl2.Controls.Add(this.cbEnableAutoSave);
			this.groupControl2.Controls.Add(this.lblAutosaveInterval);
			this.groupControl2.Controls.Add(this.seInterval);
			this.groupControl2.Name = "groupControl2";
			// 
			// rdSaveOptions
			// 
			resources.ApplyResources(this.rdSaveOptions, "rdSaveOptions");
			this.rdSaveOptions.Name = "rdSaveOptions";
			this.rdSaveOptions.Properties.Appearance.BorderColor = System.Drawing.Color.Transparent;
			this.rdSaveOptions.Properties.Appearance.Options.UseBorderColor = true;
			this.rdSaveOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdSaveOptions.Properties.Items"), resources.GetString("rdSaveOptions.Properties.Items1")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rdSaveOptions.Properties.Items2"), resources.GetString("rdSaveOptions.Properties.Items3"))});
			this.rdSaveOptions.SelectedIndexChanged += new System.EventHandler(this.rdSaveOptions_SelectedIndexChanged);
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// teSplitChars
			// 
			resources.ApplyResources(this.teSplitChars, "teSplitChars");
			this.teSplitChars.Name = "teSplitChars";
			// 
			// chkCreateConnectionsLikeOldSydefen
			// 
			resources.ApplyResources(this.chkCreateConnectionsLikeOldSydefen, "chkCreateConnectionsLikeOldSydefen");
			this.chkCreateConnectionsLikeOldSydefen.Name = "chkCreateConnectionsLikeOldSydefen";
			this.chkCreateConnectionsLikeOldSydefen.Properties.Caption = resources.GetString("chkCreateConnectionsLikeOldSydefen.Properties.Caption");
			this.chkCreateConnectionsLikeOldSydefen.CheckedChanged += new System.EventHandler(this.chkCreateConnectionsLikeOldSydefen_CheckedChanged);
			// 
			// chkLoadAllPages
			// 
			resources.ApplyResources(this.chkLoadAllPages, "chkLoadAllPages");
			this.chkLoadAllPages.Name = "chkLoadAllPages";
			this.chkLoadAllPages.Properties.Caption = resources.GetString("chkLoadAllPages.Properties.Caption");
			this.chkLoadAllPages.CheckedChanged += new System.EventHandler(this.chkLoadAllPages_CheckedChanged);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// chkEnableUndoRedo
			// 
			resources.ApplyResources(this.chkEnableUndoRedo, "chkEnableUndoRedo");
			this.chkEnableUndoRedo.Name = "chkEnableUndoRedo";
			this.chkEnableUndoRedo.Properties.Caption = resources.GetString("chkEnableUndoRedo.Properties.Caption");
			this.chkEnableUndoRedo.CheckedChanged += new System.EventHandler(this.chkEnableUndoRedo_CheckedChanged);
			// 
			// CommonSettingsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl1);
			this.Name = "CommonSettingsPage";
			((System.ComponentModel.ISupportInitialize)(this.cboAutoFocus.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDefPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seInterval.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEnableAutoSave.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSaveBackups.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinMarginRight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinMarginBottom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEdit4k.Properties)).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditProjectPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditScadaCompPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditMakroPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkSaveBeforeSimulationOn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSaveBeforeRun.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chbEnableBackup.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			this.groupControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rdSaveOptions.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teSplitChars.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCreateConnectionsLikeOldSydefen.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLoadAllPages.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEnableUndoRedo.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
