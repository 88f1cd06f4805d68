namespace Sydefen.Editor.UI.ProgramSettings
{
	partial class AppearancePage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppearancePage));
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkEditGraphicOptimizing = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.buttonEdit1 = new DevExpress.XtraEditors.ButtonEdit();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkEditUnderline = new DevExpress.XtraEditors.CheckEdit();
			this.chkEditItalic = new DevExpress.XtraEditors.CheckEdit();
			this.chkEditBold = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rdBtnAlignJustify = new System.Windows.Forms.RadioButton();
			this.rdBtnAlignRight = new System.Windows.Forms.RadioButton();
			this.rdBtnAlignMiddle = new System.Windows.Forms.RadioButton();
			this.rdBtnAlignLeft = new System.Windows.Forms.RadioButton();
			this.cmbFontSize = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cmbColorEdit = new DevExpress.XtraEditors.ColorEdit();
			this.cmbFontEdit = new DevExpress.XtraEditors.FontEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.cbWPFSkinForNewProject = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbSkins = new DevExpress.XtraEditors.ComboBoxEdit();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEditGraphicOptimizing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEditUnderline.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEditItalic.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEditBold.Properties)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbFontSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbColorEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFontEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWPFSkinForNewProject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSkins.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControl1
			// 
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.labelControl5);
			this.groupControl1.Controls.Add(this.labelControl4);
			this.groupControl1.Controls.Add(this.panel3);
			this.groupControl1.Controls.Add(this.panel1);
			this.groupControl1.Controls.Add(this.cbWPFSkinForNewProject);
			this.groupControl1.Controls.Add(this.cbSkins);
			this.groupControl1.Name = "groupControl1";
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
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.toolTipController1.SetAllowHtmlText(this.panel3, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("panel3.AllowHtmlText"))));
			this.panel3.Controls.Add(this.chkEditGraphicOptimizing);
			this.panel3.Controls.Add(this.labelControl7);
			this.panel3.Controls.Add(this.buttonEdit1);
			this.panel3.Name = "panel3";
			this.toolTipController1.SetTitle(this.panel3, resources.GetString("panel3.Title"));
			this.toolTipController1.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.panel3, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("panel3.ToolTipIconType"))));
			// 
			// chkEditGraphicOptimizing
			// 
			resources.ApplyResources(this.chkEditGraphicOptimizing, "chkEditGraphicOptimizing");
			this.chkEditGraphicOptimizing.Name = "chkEditGraphicOptimizing";
			this.chkEditGraphicOptimizing.Properties.Caption = resources.GetString("chkEditGraphicOptimizing.Properties.Caption");
			this.chkEditGraphicOptimizing.Properties.DisplayValueChecked = resources.GetString("chkEditGraphicOptimizing.Properties.DisplayValueChecked");
			this.chkEditGraphicOptimizing.Properties.DisplayValueGrayed = resources.GetString("chkEditGraphicOptimizing.Properties.DisplayValueGrayed");
			this.chkEditGraphicOptimizing.Properties.DisplayValueUnchecked = resources.GetString("chkEditGraphicOptimizing.Properties.DisplayValueUnchecked");
			this.chkEditGraphicOptimizing.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEditGraphicOptimizing.Properties.GlyphVerticalAlignment")));
			this.chkEditGraphicOptimizing.CheckedChanged += new System.EventHandler(this.chkGraphicOptimizing_CheckedChanged);
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl7.Appearance.Font")));
			this.labelControl7.Appearance.Options.UseFont = true;
			this.labelControl7.Name = "labelControl7";
			// 
			// buttonEdit1
			// 
			resources.ApplyResources(this.buttonEdit1, "buttonEdit1");
			this.buttonEdit1.Name = "buttonEdit1";
			this.buttonEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEdit1.Properties.ReadOnly = true;
			this.buttonEdit1.Click += new System.EventHandler(this.buttonEdit1_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.toolTipController1.SetAllowHtmlText(this.panel1, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("panel1.AllowHtmlText"))));
			this.panel1.Controls.Add(this.chkEditUnderline);
			this.panel1.Controls.Add(this.chkEditItalic);
			this.panel1.Controls.Add(this.chkEditBold);
			this.panel1.Controls.Add(this.labelControl6);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.cmbFontSize);
			this.panel1.Controls.Add(this.cmbColorEdit);
			this.panel1.Controls.Add(this.cmbFontEdit);
			this.panel1.Controls.Add(this.labelControl3);
			this.panel1.Controls.Add(this.labelControl2);
			this.panel1.Controls.Add(this.labelControl1);
			this.panel1.Name = "panel1";
			this.toolTipController1.SetTitle(this.panel1, resources.GetString("panel1.Title"));
			this.toolTipController1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.panel1, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("panel1.ToolTipIconType"))));
			// 
			// chkEditUnderline
			// 
			resources.ApplyResources(this.chkEditUnderline, "chkEditUnderline");
			this.chkEditUnderline.Name = "chkEditUnderline";
			this.chkEditUnderline.Properties.Caption = resources.GetString("chkEditUnderline.Properties.Caption");
			this.chkEditUnderline.Properties.DisplayValueChecked = resources.GetString("chkEditUnderline.Properties.DisplayValueChecked");
			this.chkEditUnderline.Properties.DisplayValueGrayed = resources.GetString("chkEditUnderline.Properties.DisplayValueGrayed");
			this.chkEditUnderline.Properties.DisplayValueUnchecked = resources.GetString("chkEditUnderline.Properties.DisplayValueUnchecked");
			this.chkEditUnderline.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEditUnderline.Properties.GlyphVerticalAlignment")));
			this.chkEditUnderline.CheckedChanged += new System.EventHandler(this.chkUnderline_CheckedChanged);
			// 
			// chkEditItalic
			// 
			resources.ApplyResources(this.chkEditItalic, "chkEditItalic");
			this.chkEditItalic.Name = "chkEditItalic";
			this.chkEditItalic.Properties.Caption = resources.GetString("chkEditItalic.Properties.Caption");
			this.chkEditItalic.Properties.DisplayValueChecked = resources.GetString("chkEditItalic.Properties.DisplayValueChecked");
			this.chkEditItalic.Properties.DisplayValueGrayed = resources.GetString("chkEditItalic.Properties.DisplayValueGrayed");
			this.chkEditItalic.Properties.DisplayValueUnchecked = resources.GetString("chkEditItalic.Properties.DisplayValueUnchecked");
			this.chkEditItalic.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEditItalic.Properties.GlyphVerticalAlignment")));
			this.chkEditItalic.CheckedChanged += new System.EventHandler(this.chkItalic_CheckedChanged);
			// 
			// chkEditBold
			// 
			resources.ApplyResources(this.chkEditBold, "chkEditBold");
			this.chkEditBold.Name = "chkEditBold";
			this.chkEditBold.Properties.Caption = resources.GetString("chkEditBold.Properties.Caption");
			this.chkEditBold.Properties.DisplayValueChecked = resources.GetString("chkEditBold.Properties.DisplayValueChecked");
			this.chkEditBold.Properties.DisplayValueGrayed = resources.GetString("chkEditBold.Properties.DisplayValueGrayed");
			this.chkEditBold.Properties.DisplayValueUnchecked = resources.GetString("chkEditBold.Properties.DisplayValueUnchecked");
			this.chkEditBold.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkEditBold.Properties.GlyphVerticalAlignment")));
			this.chkEditBold.CheckedChanged += new System.EventHandler(this.chkBold_CheckedChanged);
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl6.Appearance.Font")));
			this.labelControl6.Appearance.Options.UseFont = true;
			this.labelControl6.Name = "labelControl6";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.toolTipController1.SetAllowHtmlText(this.panel2, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("panel2.AllowHtmlText"))));
			this.panel2.Controls.Add(this.rdBtnAlignJustify);
			this.panel2.Controls.Add(this.rdBtnAlignRight);
			this.panel2.Controls.Add(this.rdBtnAlignMiddle);
			this.panel2.Controls.Add(this.rdBtnAlignLeft);
			this.panel2.Name = "panel2";
			this.toolTipController1.SetTitle(this.panel2, resources.GetString("panel2.Title"));
			this.toolTipController1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.panel2, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("panel2.ToolTipIconType"))));
			// 
			// rdBtnAlignJustify
			// 
			resources.ApplyResources(this.rdBtnAlignJustify, "rdBtnAlignJustify");
			this.toolTipController1.SetAllowHtmlText(this.rdBtnAlignJustify, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("rdBtnAlignJustify.AllowHtmlText"))));
			this.rdBtnAlignJustify.Name = "rdBtnAlignJustify";
			this.rdBtnAlignJustify.TabStop = true;
			this.toolTipController1.SetTitle(this.rdBtnAlignJustify, resources.GetString("rdBtnAlignJustify.Title"));
			this.toolTipController1.SetToolTip(this.rdBtnAlignJustify, resources.GetString("rdBtnAlignJustify.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.rdBtnAlignJustify, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("rdBtnAlignJustify.ToolTipIconType"))));
			this.rdBtnAlignJustify.UseVisualStyleBackColor = true;
			this.rdBtnAlignJustify.CheckedChanged += new System.EventHandler(this.rdBtnAlignJustify_CheckedChanged);
			// 
			// rdBtnAlignRight
			// 
			resources.ApplyResources(this.rdBtnAlignRight, "rdBtnAlignRight");
			this.toolTipController1.SetAllowHtmlText(this.rdBtnAlignRight, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("rdBtnAlignRight.AllowHtmlText"))));
			this.rdBtnAlignRight.Name = "rdBtnAlignRight";
			this.rdBtnAlignRight.TabStop = true;
			this.toolTipController1.SetTitle(this.rdBtnAlignRight, resources.GetString("rdBtnAlignRight.Title"));
			this.toolTipController1.SetToolTip(this.rdBtnAlignRight, resources.GetString("rdBtnAlignRight.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.rdBtnAlignRight, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("rdBtnAlignRight.ToolTipIconType"))));
			this.rdBtnAlignRight.UseVisualStyleBackColor = true;
			this.rdBtnAlignRight.CheckedChanged += new System.EventHandler(this.rdBtnAlignRight_CheckedChanged);
			// 
			// rdBtnAlignMiddle
			// 
			resources.ApplyResources(this.rdBtnAlignMiddle, "rdBtnAlignMiddle");
			this.toolTipController1.SetAllowHtmlText(this.rdBtnAlignMiddle, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("rdBtnAlignMiddle.AllowHtmlText"))));
			this.rdBtnAlignMiddle.Name = "rdBtnAlignMiddle";
			this.rdBtnAlignMiddle.TabStop = true;
			this.toolTipController1.SetTitle(this.rdBtnAlignMiddle, resources.GetString("rdBtnAlignMiddle.Title"));
			this.toolTipController1.SetToolTip(this.rdBtnAlignMiddle, resources.GetString("rdBtnAlignMiddle.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.rdBtnAlignMiddle, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("rdBtnAlignMiddle.ToolTipIconType"))));
			this.rdBtnAlignMiddle.UseVisualStyleBackColor = true;
			this.rdBtnAlignMiddle.CheckedChanged += new System.EventHandler(this.rdBtnAlignMiddle_CheckedChanged);
			// 
			// rdBtnAlignLeft
			// 
			resources.ApplyResources(this.rdBtnAlignLeft, "rdBtnAlignLeft");
			this.toolTipController1.SetAllowHtmlText(this.rdBtnAlignLeft, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("rdBtnAlignLeft.AllowHtmlText"))));
			this.rdBtnAlignLeft.Name = "rdBtnAlignLeft";
			this.rdBtnAlignLeft.TabStop = true;
			this.toolTipController1.SetTitle(this.rdBtnAlignLeft, resources.GetString("rdBtnAlignLeft.Title"));
			this.toolTipController1.SetToolTip(this.rdBtnAlignLeft, resources.GetString("rdBtnAlignLeft.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this.rdBtnAlignLeft, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("rdBtnAlignLeft.ToolTipIconType"))));
			this.rdBtnAlignLeft.UseVisualStyleBackColor = true;
			this.rdBtnAlignLeft.CheckedChanged += new System.EventHandler(this.rdBtnAlignLeft_CheckedChanged);
			// 
			// cmbFontSize
			// 
			resources.ApplyResources(this.cmbFontSize, "cmbFontSize");
			this.cmbFontSize.Name = "cmbFontSize";
			this.cmbFontSize.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cmbFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbFontSize.Properties.Buttons"))))});
			this.cmbFontSize.Properties.DisplayFormat.FormatString = "###";
			this.cmbFontSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.cmbFontSize.Properties.EditFormat.FormatString = "###";
			this.cmbFontSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.cmbFontSize.SelectedValueChanged += new System.EventHandler(this.cmbFontSize_SelectedValueChanged);
			// 
			// cmbColorEdit
			// 
			resources.ApplyResources(this.cmbColorEdit, "cmbColorEdit");
			this.cmbColorEdit.Name = "cmbColorEdit";
			this.cmbColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbColorEdit.Properties.Buttons"))))});
			this.cmbColorEdit.EditValueChanged += new System.EventHandler(this.cmbColorEdit_EditValueChanged);
			// 
			// cmbFontEdit
			// 
			resources.ApplyResources(this.cmbFontEdit, "cmbFontEdit");
			this.cmbFontEdit.Name = "cmbFontEdit";
			this.cmbFontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbFontEdit.Properties.Buttons"))))});
			this.cmbFontEdit.Properties.ShowSymbolFontPreview = false;
			this.cmbFontEdit.SelectedValueChanged += new System.EventHandler(this.cmbFontEdit_SelectedValueChanged);
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// cbWPFSkinForNewProject
			// 
			resources.ApplyResources(this.cbWPFSkinForNewProject, "cbWPFSkinForNewProject");
			this.cbWPFSkinForNewProject.Name = "cbWPFSkinForNewProject";
			this.cbWPFSkinForNewProject.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbWPFSkinForNewProject.EditValueChanged += new System.EventHandler(this.cbWPFSkinForNewProject_EditValueChanged);
			// 
			// cbSkins
			// 
			resources.ApplyResources(this.cbSkins, "cbSkins");
			this.cbSkins.Name = "cbSkins";
			this.cbSkins.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbSkins.SelectedIndexChanged += new System.EventHandler(this.cbSkins_SelectedIndexChanged);
			this.cbSkins.SelectedValueChanged += new System.EventHandler(this.cbSkins_SelectedValueChanged);
			// 
			// AppearancePage
			// 
			resources.ApplyResources(this, "$this");
			this.toolTipController1.SetAllowHtmlText(this, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("$this.AllowHtmlText"))));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl1);
			this.Name = "AppearancePage";
			this.toolTipController1.SetTitle(this, resources.GetString("$this.Title"));
			this.toolTipController1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.toolTipController1.SetToolTipIconType(this, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("$this.ToolTipIconType"))));
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEditGraphicOptimizing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEditUnderline.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEditItalic.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEditBold.Properties)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbFontSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbColorEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFontEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWPFSkinForNewProject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSkins.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ComboBoxEdit cbSkins;
		private DevExpress.Utils.ToolTipController toolTipController1;
		private DevExpress.XtraEditors.ComboBoxEdit cbWPFSkinForNewProject;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.FontEdit cmbFontEdit;
		private DevExpress.XtraEditors.ColorEdit cmbColorEdit;
		private DevExpress.XtraEditors.ComboBoxEdit cmbFontSize;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rdBtnAlignLeft;
		private System.Windows.Forms.RadioButton rdBtnAlignMiddle;
		private System.Windows.Forms.RadioButton rdBtnAlignRight;
		private System.Windows.Forms.RadioButton rdBtnAlignJustify;
		private System.Windows.Forms.Panel panel3;
		private DevExpress.XtraEditors.ButtonEdit buttonEdit1;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.CheckEdit chkEditUnderline;
		private DevExpress.XtraEditors.CheckEdit chkEditItalic;
		private DevExpress.XtraEditors.CheckEdit chkEditBold;
		private DevExpress.XtraEditors.CheckEdit chkEditGraphicOptimizing;
	}
}
