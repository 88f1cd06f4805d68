namespace Sydefen.Editors.HCL
{
    partial class ModeUserControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModeUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEdit_Endless = new DevExpress.XtraEditors.CheckEdit();
            this.timeSpanEdit_Period = new DevExpress.XtraEditors.TimeSpanEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.timeEdit_End = new DevExpress.XtraEditors.TimeEdit();
            this.timeSpanEdit_Active = new DevExpress.XtraEditors.TimeSpanEdit();
            this.timeEdit_Start = new DevExpress.XtraEditors.TimeEdit();
            this.comboBoxEdit_Mode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Endless.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeSpanEdit_Period.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit_End.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeSpanEdit_Active.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit_Start.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Mode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.ImageOptions.ImageIndex = ((int)(resources.GetObject("button_OK.ImageOptions.ImageIndex")));
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("button_Cancel.ImageOptions.ImageIndex")));
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkEdit_Endless);
            this.groupBox1.Controls.Add(this.timeSpanEdit_Period);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.timeEdit_End);
            this.groupBox1.Controls.Add(this.timeSpanEdit_Active);
            this.groupBox1.Controls.Add(this.timeEdit_Start);
            this.groupBox1.Controls.Add(this.comboBoxEdit_Mode);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkEdit_Endless
            // 
            resources.ApplyResources(this.checkEdit_Endless, "checkEdit_Endless");
            this.checkEdit_Endless.Name = "checkEdit_Endless";
            this.checkEdit_Endless.Properties.AccessibleDescription = resources.GetString("checkEdit_Endless.Properties.AccessibleDescription");
            this.checkEdit_Endless.Properties.AccessibleName = resources.GetString("checkEdit_Endless.Properties.AccessibleName");
            this.checkEdit_Endless.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_Endless.Properties.AutoHeight")));
            this.checkEdit_Endless.Properties.Caption = resources.GetString("checkEdit_Endless.Properties.Caption");
            this.checkEdit_Endless.Properties.DisplayValueChecked = resources.GetString("checkEdit_Endless.Properties.DisplayValueChecked");
            this.checkEdit_Endless.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Endless.Properties.DisplayValueGrayed");
            this.checkEdit_Endless.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Endless.Properties.DisplayValueUnchecked");
            this.checkEdit_Endless.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Endless.Properties.GlyphVerticalAlignment")));
            // 
            // timeSpanEdit_Period
            // 
            resources.ApplyResources(this.timeSpanEdit_Period, "timeSpanEdit_Period");
            this.timeSpanEdit_Period.Name = "timeSpanEdit_Period";
            this.timeSpanEdit_Period.Properties.AccessibleDescription = resources.GetString("timeSpanEdit_Period.Properties.AccessibleDescription");
            this.timeSpanEdit_Period.Properties.AccessibleName = resources.GetString("timeSpanEdit_Period.Properties.AccessibleName");
            this.timeSpanEdit_Period.Properties.AutoHeight = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.AutoHeight")));
            this.timeSpanEdit_Period.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("timeSpanEdit_Period.Properties.Buttons"))))});
            this.timeSpanEdit_Period.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.AutoComplete")));
            this.timeSpanEdit_Period.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.BeepOnError")));
            this.timeSpanEdit_Period.Properties.Mask.EditMask = resources.GetString("timeSpanEdit_Period.Properties.Mask.EditMask");
            this.timeSpanEdit_Period.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.IgnoreMaskBlank")));
            this.timeSpanEdit_Period.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.MaskType")));
            this.timeSpanEdit_Period.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.PlaceHolder")));
            this.timeSpanEdit_Period.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.SaveLiteral")));
            this.timeSpanEdit_Period.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.ShowPlaceHolders")));
            this.timeSpanEdit_Period.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.Mask.UseMaskAsDisplayFormat")));
            this.timeSpanEdit_Period.Properties.NullValuePrompt = resources.GetString("timeSpanEdit_Period.Properties.NullValuePrompt");
            this.timeSpanEdit_Period.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("timeSpanEdit_Period.Properties.NullValuePromptShowForEmptyValue")));
            this.timeSpanEdit_Period.EditValueChanged += new System.EventHandler(this.timeSpanEdit_Period_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // timeEdit_End
            // 
            resources.ApplyResources(this.timeEdit_End, "timeEdit_End");
            this.timeEdit_End.Name = "timeEdit_End";
            this.timeEdit_End.Properties.AccessibleDescription = resources.GetString("timeEdit_End.Properties.AccessibleDescription");
            this.timeEdit_End.Properties.AccessibleName = resources.GetString("timeEdit_End.Properties.AccessibleName");
            this.timeEdit_End.Properties.AutoHeight = ((bool)(resources.GetObject("timeEdit_End.Properties.AutoHeight")));
            this.timeEdit_End.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("timeEdit_End.Properties.Buttons"))))});
            this.timeEdit_End.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("timeEdit_End.Properties.Mask.AutoComplete")));
            this.timeEdit_End.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("timeEdit_End.Properties.Mask.BeepOnError")));
            this.timeEdit_End.Properties.Mask.EditMask = resources.GetString("timeEdit_End.Properties.Mask.EditMask");
            this.timeEdit_End.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("timeEdit_End.Properties.Mask.IgnoreMaskBlank")));
            this.timeEdit_End.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("timeEdit_End.Properties.Mask.MaskType")));
            this.timeEdit_End.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("timeEdit_End.Properties.Mask.PlaceHolder")));
            this.timeEdit_End.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("timeEdit_End.Properties.Mask.SaveLiteral")));
            this.timeEdit_End.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("timeEdit_End.Properties.Mask.ShowPlaceHolders")));
            this.timeEdit_End.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("timeEdit_End.Properties.Mask.UseMaskAsDisplayFormat")));
            this.timeEdit_End.Properties.NullValuePrompt = resources.GetString("timeEdit_End.Properties.NullValuePrompt");
            this.timeEdit_End.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("timeEdit_End.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // timeSpanEdit_Active
            // 
            resources.ApplyResources(this.timeSpanEdit_Active, "timeSpanEdit_Active");
            this.timeSpanEdit_Active.Name = "timeSpanEdit_Active";
            this.timeSpanEdit_Active.Properties.AccessibleDescription = resources.GetString("timeSpanEdit_Active.Properties.AccessibleDescription");
            this.timeSpanEdit_Active.Properties.AccessibleName = resources.GetString("timeSpanEdit_Active.Properties.AccessibleName");
            this.timeSpanEdit_Active.Properties.AutoHeight = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.AutoHeight")));
            this.timeSpanEdit_Active.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("timeSpanEdit_Active.Properties.Buttons"))))});
            this.timeSpanEdit_Active.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.AutoComplete")));
            this.timeSpanEdit_Active.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.BeepOnError")));
            this.timeSpanEdit_Active.Properties.Mask.EditMask = resources.GetString("timeSpanEdit_Active.Properties.Mask.EditMask");
            this.timeSpanEdit_Active.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.IgnoreMaskBlank")));
            this.timeSpanEdit_Active.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.MaskType")));
            this.timeSpanEdit_Active.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.PlaceHolder")));
            this.timeSpanEdit_Active.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.SaveLiteral")));
            this.timeSpanEdit_Active.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.ShowPlaceHolders")));
            this.timeSpanEdit_Active.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.Mask.UseMaskAsDisplayFormat")));
            this.timeSpanEdit_Active.Properties.NullValuePrompt = resources.GetString("timeSpanEdit_Active.Properties.NullValuePrompt");
            this.timeSpanEdit_Active.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("timeSpanEdit_Active.Properties.NullValuePromptShowForEmptyValue")));
            this.timeSpanEdit_Active.EditValueChanged += new System.EventHandler(this.timeSpanEdit_Active_EditValueChanged);
            // 
            // timeEdit_Start
            // 
            resources.ApplyResources(this.timeEdit_Start, "timeEdit_Start");
            this.timeEdit_Start.Name = "timeEdit_Start";
            this.timeEdit_Start.Properties.AccessibleDescription = resources.GetString("timeEdit_Start.Properties.AccessibleDescription");
            this.timeEdit_Start.Properties.AccessibleName = resources.GetString("timeEdit_Start.Properties.AccessibleName");
            this.timeEdit_Start.Properties.AutoHeight = ((bool)(resources.GetObject("timeEdit_Start.Properties.AutoHeight")));
            this.timeEdit_Start.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("timeEdit_Start.Properties.Buttons"))))});
            this.timeEdit_Start.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("timeEdit_Start.Properties.Mask.AutoComplete")));
            this.timeEdit_Start.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("timeEdit_Start.Properties.Mask.BeepOnError")));
            this.timeEdit_Start.Properties.Mask.EditMask = resources.GetString("timeEdit_Start.Properties.Mask.EditMask");
            this.timeEdit_Start.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("timeEdit_Start.Properties.Mask.IgnoreMaskBlank")));
            this.timeEdit_Start.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("timeEdit_Start.Properties.Mask.MaskType")));
            this.timeEdit_Start.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("timeEdit_Start.Properties.Mask.PlaceHolder")));
            this.timeEdit_Start.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("timeEdit_Start.Properties.Mask.SaveLiteral")));
            this.timeEdit_Start.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("timeEdit_Start.Properties.Mask.ShowPlaceHolders")));
            this.timeEdit_Start.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("timeEdit_Start.Properties.Mask.UseMaskAsDisplayFormat")));
            this.timeEdit_Start.Properties.NullValuePrompt = resources.GetString("timeEdit_Start.Properties.NullValuePrompt");
            this.timeEdit_Start.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("timeEdit_Start.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // comboBoxEdit_Mode
            // 
            resources.ApplyResources(this.comboBoxEdit_Mode, "comboBoxEdit_Mode");
            this.comboBoxEdit_Mode.Name = "comboBoxEdit_Mode";
            this.comboBoxEdit_Mode.Properties.AccessibleDescription = resources.GetString("comboBoxEdit_Mode.Properties.AccessibleDescription");
            this.comboBoxEdit_Mode.Properties.AccessibleName = resources.GetString("comboBoxEdit_Mode.Properties.AccessibleName");
            this.comboBoxEdit_Mode.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEdit_Mode.Properties.AutoHeight")));
            this.comboBoxEdit_Mode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_Mode.Properties.Buttons"))))});
            this.comboBoxEdit_Mode.Properties.NullValuePrompt = resources.GetString("comboBoxEdit_Mode.Properties.NullValuePrompt");
            this.comboBoxEdit_Mode.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("comboBoxEdit_Mode.Properties.NullValuePromptShowForEmptyValue")));
            this.comboBoxEdit_Mode.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Mode_SelectedIndexChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // ModeUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ModeUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Endless.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeSpanEdit_Period.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit_End.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeSpanEdit_Active.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit_Start.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Mode.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TimeEdit timeEdit_End;
        private DevExpress.XtraEditors.TimeSpanEdit timeSpanEdit_Active;
        private DevExpress.XtraEditors.TimeEdit timeEdit_Start;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Mode;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TimeSpanEdit timeSpanEdit_Period;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Endless;
    }
}
