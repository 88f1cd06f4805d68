namespace Sydefen.Editors.MaximumMonitor
{
  partial class ImpulseValueCalculation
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpulseValueCalculation));
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.btnApply = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.rbGroupCounterIndication = new DevExpress.XtraEditors.RadioGroup();
      this.spEValuekWhImpulse = new DevExpress.XtraEditors.SpinEdit();
      this.spEValueRotImpulse = new DevExpress.XtraEditors.SpinEdit();
      this.lblRotOverkWh = new DevExpress.XtraEditors.LabelControl();
      this.lblImpulseOverRot = new DevExpress.XtraEditors.LabelControl();
      this.spEValueImpulseRot = new DevExpress.XtraEditors.SpinEdit();
      this.lblCounterIndication = new DevExpress.XtraEditors.LabelControl();
      this.lblkWhOverImpulse = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.rbGroupCounterIndication.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValuekWhImpulse.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValueRotImpulse.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValueImpulseRot.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Appearance.DisabledImage = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.DisabledImage")));
      this.labelControl1.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("labelControl1.Appearance.GradientMode")));
      this.labelControl1.Appearance.HoverImage = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.HoverImage")));
      this.labelControl1.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.Image")));
      this.labelControl1.Appearance.PressedImage = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.PressedImage")));
      this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this.labelControl1.Name = "labelControl1";
      // 
      // btnApply
      // 
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.Name = "btnApply";
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // rbGroupCounterIndication
      // 
      resources.ApplyResources(this.rbGroupCounterIndication, "rbGroupCounterIndication");
      this.rbGroupCounterIndication.Name = "rbGroupCounterIndication";
      this.rbGroupCounterIndication.Properties.AccessibleDescription = resources.GetString("rbGroupCounterIndication.Properties.AccessibleDescription");
      this.rbGroupCounterIndication.Properties.AccessibleName = resources.GetString("rbGroupCounterIndication.Properties.AccessibleName");
      this.rbGroupCounterIndication.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbGroupCounterIndication.Properties.Items"), resources.GetString("rbGroupCounterIndication.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbGroupCounterIndication.Properties.Items2"), resources.GetString("rbGroupCounterIndication.Properties.Items3"), ((bool)(resources.GetObject("rbGroupCounterIndication.Properties.Items4"))))});
      this.rbGroupCounterIndication.SelectedIndexChanged += new System.EventHandler(this.rbGroupCounterIndication_SelectedIndexChanged);
      // 
      // spEValuekWhImpulse
      // 
      resources.ApplyResources(this.spEValuekWhImpulse, "spEValuekWhImpulse");
      this.spEValuekWhImpulse.Name = "spEValuekWhImpulse";
      this.spEValuekWhImpulse.Properties.AccessibleDescription = resources.GetString("spEValuekWhImpulse.Properties.AccessibleDescription");
      this.spEValuekWhImpulse.Properties.AccessibleName = resources.GetString("spEValuekWhImpulse.Properties.AccessibleName");
      this.spEValuekWhImpulse.Properties.AutoHeight = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.AutoHeight")));
      this.spEValuekWhImpulse.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spEValuekWhImpulse.Properties.DisplayFormat.FormatString = "N1";
      this.spEValuekWhImpulse.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spEValuekWhImpulse.Properties.EditFormat.FormatString = "N1";
      this.spEValuekWhImpulse.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spEValuekWhImpulse.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.AutoComplete")));
      this.spEValuekWhImpulse.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.BeepOnError")));
      this.spEValuekWhImpulse.Properties.Mask.EditMask = resources.GetString("spEValuekWhImpulse.Properties.Mask.EditMask");
      this.spEValuekWhImpulse.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.IgnoreMaskBlank")));
      this.spEValuekWhImpulse.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.MaskType")));
      this.spEValuekWhImpulse.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.PlaceHolder")));
      this.spEValuekWhImpulse.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.SaveLiteral")));
      this.spEValuekWhImpulse.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.ShowPlaceHolders")));
      this.spEValuekWhImpulse.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spEValuekWhImpulse.Properties.NullValuePrompt = resources.GetString("spEValuekWhImpulse.Properties.NullValuePrompt");
      this.spEValuekWhImpulse.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spEValuekWhImpulse.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // spEValueRotImpulse
      // 
      resources.ApplyResources(this.spEValueRotImpulse, "spEValueRotImpulse");
      this.spEValueRotImpulse.Name = "spEValueRotImpulse";
      this.spEValueRotImpulse.Properties.AccessibleDescription = resources.GetString("spEValueRotImpulse.Properties.AccessibleDescription");
      this.spEValueRotImpulse.Properties.AccessibleName = resources.GetString("spEValueRotImpulse.Properties.AccessibleName");
      this.spEValueRotImpulse.Properties.AutoHeight = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.AutoHeight")));
      this.spEValueRotImpulse.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spEValueRotImpulse.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spEValueRotImpulse.Properties.Mask.AutoComplete")));
      this.spEValueRotImpulse.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.Mask.BeepOnError")));
      this.spEValueRotImpulse.Properties.Mask.EditMask = resources.GetString("spEValueRotImpulse.Properties.Mask.EditMask");
      this.spEValueRotImpulse.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.Mask.IgnoreMaskBlank")));
      this.spEValueRotImpulse.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEValueRotImpulse.Properties.Mask.MaskType")));
      this.spEValueRotImpulse.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spEValueRotImpulse.Properties.Mask.PlaceHolder")));
      this.spEValueRotImpulse.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.Mask.SaveLiteral")));
      this.spEValueRotImpulse.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.Mask.ShowPlaceHolders")));
      this.spEValueRotImpulse.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spEValueRotImpulse.Properties.NullValuePrompt = resources.GetString("spEValueRotImpulse.Properties.NullValuePrompt");
      this.spEValueRotImpulse.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spEValueRotImpulse.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // lblRotOverkWh
      // 
      resources.ApplyResources(this.lblRotOverkWh, "lblRotOverkWh");
      this.lblRotOverkWh.Name = "lblRotOverkWh";
      // 
      // lblImpulseOverRot
      // 
      resources.ApplyResources(this.lblImpulseOverRot, "lblImpulseOverRot");
      this.lblImpulseOverRot.Name = "lblImpulseOverRot";
      // 
      // spEValueImpulseRot
      // 
      resources.ApplyResources(this.spEValueImpulseRot, "spEValueImpulseRot");
      this.spEValueImpulseRot.Name = "spEValueImpulseRot";
      this.spEValueImpulseRot.Properties.AccessibleDescription = resources.GetString("spEValueImpulseRot.Properties.AccessibleDescription");
      this.spEValueImpulseRot.Properties.AccessibleName = resources.GetString("spEValueImpulseRot.Properties.AccessibleName");
      this.spEValueImpulseRot.Properties.AutoHeight = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.AutoHeight")));
      this.spEValueImpulseRot.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spEValueImpulseRot.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spEValueImpulseRot.Properties.Mask.AutoComplete")));
      this.spEValueImpulseRot.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.Mask.BeepOnError")));
      this.spEValueImpulseRot.Properties.Mask.EditMask = resources.GetString("spEValueImpulseRot.Properties.Mask.EditMask");
      this.spEValueImpulseRot.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.Mask.IgnoreMaskBlank")));
      this.spEValueImpulseRot.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEValueImpulseRot.Properties.Mask.MaskType")));
      this.spEValueImpulseRot.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spEValueImpulseRot.Properties.Mask.PlaceHolder")));
      this.spEValueImpulseRot.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.Mask.SaveLiteral")));
      this.spEValueImpulseRot.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.Mask.ShowPlaceHolders")));
      this.spEValueImpulseRot.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spEValueImpulseRot.Properties.NullValuePrompt = resources.GetString("spEValueImpulseRot.Properties.NullValuePrompt");
      this.spEValueImpulseRot.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spEValueImpulseRot.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // lblCounterIndication
      // 
      resources.ApplyResources(this.lblCounterIndication, "lblCounterIndication");
      this.lblCounterIndication.Name = "lblCounterIndication";
      // 
      // lblkWhOverImpulse
      // 
      resources.ApplyResources(this.lblkWhOverImpulse, "lblkWhOverImpulse");
      this.lblkWhOverImpulse.Name = "lblkWhOverImpulse";
      // 
      // ImpulseValueCalculation
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblkWhOverImpulse);
      this.Controls.Add(this.lblCounterIndication);
      this.Controls.Add(this.lblImpulseOverRot);
      this.Controls.Add(this.spEValueImpulseRot);
      this.Controls.Add(this.lblRotOverkWh);
      this.Controls.Add(this.spEValueRotImpulse);
      this.Controls.Add(this.spEValuekWhImpulse);
      this.Controls.Add(this.rbGroupCounterIndication);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.labelControl1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "ImpulseValueCalculation";
      ((System.ComponentModel.ISupportInitialize)(this.rbGroupCounterIndication.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValuekWhImpulse.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValueRotImpulse.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEValueImpulseRot.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton btnApply;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.RadioGroup rbGroupCounterIndication;
    private DevExpress.XtraEditors.SpinEdit spEValuekWhImpulse;
    private DevExpress.XtraEditors.SpinEdit spEValueRotImpulse;
    private DevExpress.XtraEditors.LabelControl lblRotOverkWh;
    private DevExpress.XtraEditors.LabelControl lblImpulseOverRot;
    private DevExpress.XtraEditors.SpinEdit spEValueImpulseRot;
    private DevExpress.XtraEditors.LabelControl lblCounterIndication;
    private DevExpress.XtraEditors.LabelControl lblkWhOverImpulse;
  }
}
