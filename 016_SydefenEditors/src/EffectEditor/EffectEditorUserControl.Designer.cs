namespace Sydefen.Editors.EffectEditor;

partial class EffectEditorUserControl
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EffectEditorUserControl));
        this.tabEffect = new DevExpress.XtraTab.XtraTabControl();
        this.tabShadow = new DevExpress.XtraTab.XtraTabPage();
        this.chkIsShadowOn = new DevExpress.XtraEditors.CheckEdit();
        this.lblShadowApplyStyle = new DevExpress.XtraEditors.LabelControl();
        this.colorShadow = new DevExpress.XtraEditors.ColorEdit();
        this.tbarShadowOpacity = new DevExpress.XtraEditors.TrackBarControl();
        this.tbarShadowBlurRadius = new DevExpress.XtraEditors.TrackBarControl();
        this.tbarShadowDepth = new DevExpress.XtraEditors.TrackBarControl();
        this.tbarShadowDirection = new DevExpress.XtraEditors.TrackBarControl();
        this.lblShadowOpacity = new DevExpress.XtraEditors.LabelControl();
        this.lblShadowBlurRadius = new DevExpress.XtraEditors.LabelControl();
        this.lblShadowDepth = new DevExpress.XtraEditors.LabelControl();
        this.lblShadowDirection = new DevExpress.XtraEditors.LabelControl();
        this.lblShadowColor = new DevExpress.XtraEditors.LabelControl();
        this.tabGlow = new DevExpress.XtraTab.XtraTabPage();
        this.chkIsGlowOn = new DevExpress.XtraEditors.CheckEdit();
        this.lblGlowApplyStyle = new DevExpress.XtraEditors.LabelControl();
        this.colorGlow = new DevExpress.XtraEditors.ColorEdit();
        this.tbarGlowBlurRadius = new DevExpress.XtraEditors.TrackBarControl();
        this.tbarGlowOpacity = new DevExpress.XtraEditors.TrackBarControl();
        this.lblGlowBlurRadius = new DevExpress.XtraEditors.LabelControl();
        this.lblGlowOpacity = new DevExpress.XtraEditors.LabelControl();
        this.lblGlowColor = new DevExpress.XtraEditors.LabelControl();
        this.tabReflection = new DevExpress.XtraTab.XtraTabPage();
        this.chkIsRefelectionOn = new DevExpress.XtraEditors.CheckEdit();
        this.lblReclectionApplyStyle = new DevExpress.XtraEditors.LabelControl();
        this.tbarReflectionDistance = new DevExpress.XtraEditors.TrackBarControl();
        this.tbarReflectionOpacity = new DevExpress.XtraEditors.TrackBarControl();
        this.lblReflectionDistance = new DevExpress.XtraEditors.LabelControl();
        this.lblReflectionOpacity = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)(this.tabEffect)).BeginInit();
        this.tabEffect.SuspendLayout();
        this.tabShadow.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsShadowOn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.colorShadow.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowOpacity)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowOpacity.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowBlurRadius)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowBlurRadius.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDepth)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDepth.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDirection)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDirection.Properties)).BeginInit();
        this.tabGlow.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsGlowOn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.colorGlow.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowBlurRadius)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowBlurRadius.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowOpacity)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowOpacity.Properties)).BeginInit();
        this.tabReflection.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsRefelectionOn.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionDistance)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionDistance.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionOpacity)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionOpacity.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // tabEffect
        // 
        resources.ApplyResources(this.tabEffect, "tabEffect");
        this.tabEffect.Name = "tabEffect";
        this.tabEffect.SelectedTabPage = this.tabShadow;
        this.tabEffect.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.tabShadow,
        this.tabGlow,
        this.tabReflection});
        // 
        // tabShadow
        // 
        this.tabShadow.Controls.Add(this.chkIsShadowOn);
        this.tabShadow.Controls.Add(this.lblShadowApplyStyle);
        this.tabShadow.Controls.Add(this.colorShadow);
        this.tabShadow.Controls.Add(this.tbarShadowOpacity);
        this.tabShadow.Controls.Add(this.tbarShadowBlurRadius);
        this.tabShadow.Controls.Add(this.tbarShadowDepth);
        this.tabShadow.Controls.Add(this.tbarShadowDirection);
        this.tabShadow.Controls.Add(this.lblShadowOpacity);
        this.tabShadow.Controls.Add(this.lblShadowBlurRadius);
        this.tabShadow.Controls.Add(this.lblShadowDepth);
        this.tabShadow.Controls.Add(this.lblShadowDirection);
        this.tabShadow.Controls.Add(this.lblShadowColor);
        this.tabShadow.Name = "tabShadow";
        resources.ApplyResources(this.tabShadow, "tabShadow");
        // 
        // chkIsShadowOn
        // 
        resources.ApplyResources(this.chkIsShadowOn, "chkIsShadowOn");
        this.chkIsShadowOn.Name = "chkIsShadowOn";
        this.chkIsShadowOn.Properties.Caption = resources.GetString("chkIsShadowOn.Properties.Caption");
        this.chkIsShadowOn.CheckedChanged += new System.EventHandler(this.chkIsShadowOn_CheckedChanged);
        // 
        // lblShadowApplyStyle
        // 
        resources.ApplyResources(this.lblShadowApplyStyle, "lblShadowApplyStyle");
        this.lblShadowApplyStyle.Name = "lblShadowApplyStyle";
        // 
        // colorShadow
        // 
        resources.ApplyResources(this.colorShadow, "colorShadow");
        this.colorShadow.Name = "colorShadow";
        this.colorShadow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorShadow.Properties.Buttons"))))});
        this.colorShadow.EditValueChanged += new System.EventHandler(this.colorShadow_EditValueChanged);
        // 
        // tbarShadowOpacity
        // 
        resources.ApplyResources(this.tbarShadowOpacity, "tbarShadowOpacity");
        this.tbarShadowOpacity.Name = "tbarShadowOpacity";
        this.tbarShadowOpacity.Properties.LargeChange = 1;
        this.tbarShadowOpacity.Properties.Maximum = 100;
        this.tbarShadowOpacity.Properties.ShowValueToolTip = true;
        this.tbarShadowOpacity.Properties.TickFrequency = 10;
        this.tbarShadowOpacity.ValueChanged += new System.EventHandler(this.tbarShadowOpacity_ValueChanged);
        // 
        // tbarShadowBlurRadius
        // 
        resources.ApplyResources(this.tbarShadowBlurRadius, "tbarShadowBlurRadius");
        this.tbarShadowBlurRadius.Name = "tbarShadowBlurRadius";
        this.tbarShadowBlurRadius.Properties.Maximum = 200;
        this.tbarShadowBlurRadius.Properties.ShowValueToolTip = true;
        this.tbarShadowBlurRadius.Properties.TickFrequency = 20;
        this.tbarShadowBlurRadius.ValueChanged += new System.EventHandler(this.tbarShadowBlurRadius_ValueChanged);
        // 
        // tbarShadowDepth
        // 
        resources.ApplyResources(this.tbarShadowDepth, "tbarShadowDepth");
        this.tbarShadowDepth.Name = "tbarShadowDepth";
        this.tbarShadowDepth.Properties.Maximum = 200;
        this.tbarShadowDepth.Properties.ShowValueToolTip = true;
        this.tbarShadowDepth.Properties.TickFrequency = 20;
        this.tbarShadowDepth.ValueChanged += new System.EventHandler(this.tbarShadowDepth_ValueChanged);
        // 
        // tbarShadowDirection
        // 
        resources.ApplyResources(this.tbarShadowDirection, "tbarShadowDirection");
        this.tbarShadowDirection.Name = "tbarShadowDirection";
        this.tbarShadowDirection.Properties.Maximum = 360;
        this.tbarShadowDirection.Properties.ShowValueToolTip = true;
        this.tbarShadowDirection.Properties.TickFrequency = 36;
        this.tbarShadowDirection.ValueChanged += new System.EventHandler(this.tbarShadowDirection_ValueChanged);
        // 
        // lblShadowOpacity
        // 
        resources.ApplyResources(this.lblShadowOpacity, "lblShadowOpacity");
        this.lblShadowOpacity.Name = "lblShadowOpacity";
        // 
        // lblShadowBlurRadius
        // 
        resources.ApplyResources(this.lblShadowBlurRadius, "lblShadowBlurRadius");
        this.lblShadowBlurRadius.Name = "lblShadowBlurRadius";
        // 
        // lblShadowDepth
        // 
        resources.ApplyResources(this.lblShadowDepth, "lblShadowDepth");
        this.lblShadowDepth.Name = "lblShadowDepth";
        // 
        // lblShadowDirection
        // 
        resources.ApplyResources(this.lblShadowDirection, "lblShadowDirection");
        this.lblShadowDirection.Name = "lblShadowDirection";
        // 
        // lblShadowColor
        // 
        resources.ApplyResources(this.lblShadowColor, "lblShadowColor");
        this.lblShadowColor.Name = "lblShadowColor";
        // 
        // tabGlow
        // 
        this.tabGlow.Controls.Add(this.chkIsGlowOn);
        this.tabGlow.Controls.Add(this.lblGlowApplyStyle);
        this.tabGlow.Controls.Add(this.colorGlow);
        this.tabGlow.Controls.Add(this.tbarGlowBlurRadius);
        this.tabGlow.Controls.Add(this.tbarGlowOpacity);
        this.tabGlow.Controls.Add(this.lblGlowBlurRadius);
        this.tabGlow.Controls.Add(this.lblGlowOpacity);
        this.tabGlow.Controls.Add(this.lblGlowColor);
        this.tabGlow.Name = "tabGlow";
        this.tabGlow.PageVisible = false;
        resources.ApplyResources(this.tabGlow, "tabGlow");
        // 
        // chkIsGlowOn
        // 
        resources.ApplyResources(this.chkIsGlowOn, "chkIsGlowOn");
        this.chkIsGlowOn.Name = "chkIsGlowOn";
        this.chkIsGlowOn.Properties.Caption = resources.GetString("chkIsGlowOn.Properties.Caption");
        this.chkIsGlowOn.CheckedChanged += new System.EventHandler(this.chkIsGlowOn_CheckedChanged);
        // 
        // lblGlowApplyStyle
        // 
        resources.ApplyResources(this.lblGlowApplyStyle, "lblGlowApplyStyle");
        this.lblGlowApplyStyle.Name = "lblGlowApplyStyle";
        // 
        // colorGlow
        // 
        resources.ApplyResources(this.colorGlow, "colorGlow");
        this.colorGlow.Name = "colorGlow";
        this.colorGlow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorGlow.Properties.Buttons"))))});
        this.colorGlow.EditValueChanged += new System.EventHandler(this.colorGlow_EditValueChanged);
        // 
        // tbarGlowBlurRadius
        // 
        resources.ApplyResources(this.tbarGlowBlurRadius, "tbarGlowBlurRadius");
        this.tbarGlowBlurRadius.Name = "tbarGlowBlurRadius";
        this.tbarGlowBlurRadius.Properties.Maximum = 200;
        this.tbarGlowBlurRadius.Properties.ShowValueToolTip = true;
        this.tbarGlowBlurRadius.Properties.TickFrequency = 20;
        this.tbarGlowBlurRadius.ValueChanged += new System.EventHandler(this.tbarGlowBlurRadius_ValueChanged);
        // 
        // tbarGlowOpacity
        // 
        resources.ApplyResources(this.tbarGlowOpacity, "tbarGlowOpacity");
        this.tbarGlowOpacity.Name = "tbarGlowOpacity";
        this.tbarGlowOpacity.Properties.Maximum = 100;
        this.tbarGlowOpacity.Properties.ShowValueToolTip = true;
        this.tbarGlowOpacity.Properties.TickFrequency = 10;
        this.tbarGlowOpacity.ValueChanged += new System.EventHandler(this.tbarGlowOpacity_ValueChanged);
        // 
        // lblGlowBlurRadius
        // 
        resources.ApplyResources(this.lblGlowBlurRadius, "lblGlowBlurRadius");
        this.lblGlowBlurRadius.Name = "lblGlowBlurRadius";
        // 
        // lblGlowOpacity
        // 
        resources.ApplyResources(this.lblGlowOpacity, "lblGlowOpacity");
        this.lblGlowOpacity.Name = "lblGlowOpacity";
        // 
        // lblGlowColor
        // 
        resources.ApplyResources(this.lblGlowColor, "lblGlowColor");
        this.lblGlowColor.Name = "lblGlowColor";
        // 
        // tabReflection
        // 
        this.tabReflection.Controls.Add(this.chkIsRefelectionOn);
        this.tabReflection.Controls.Add(this.lblReclectionApplyStyle);
        this.tabReflection.Controls.Add(this.tbarReflectionDistance);
        this.tabReflection.Controls.Add(this.tbarReflectionOpacity);
        this.tabReflection.Controls.Add(this.lblReflectionDistance);
        this.tabReflection.Controls.Add(this.lblReflectionOpacity);
        this.tabReflection.Name = "tabReflection";
        resources.ApplyResources(this.tabReflection, "tabReflection");
        // 
        // chkIsRefelectionOn
        // 
        resources.ApplyResources(this.chkIsRefelectionOn, "chkIsRefelectionOn");
        this.chkIsRefelectionOn.Name = "chkIsRefelectionOn";
        this.chkIsRefelectionOn.Properties.Caption = resources.GetString("chkIsRefelectionOn.Properties.Caption");
        this.chkIsRefelectionOn.CheckedChanged += new System.EventHandler(this.chkIsRefelectionOn_CheckedChanged);
        // 
        // lblReclectionApplyStyle
        // 
        resources.ApplyResources(this.lblReclectionApplyStyle, "lblReclectionApplyStyle");
        this.lblReclectionApplyStyle.Name = "lblReclectionApplyStyle";
        // 
        // tbarReflectionDistance
        // 
        resources.ApplyResources(this.tbarReflectionDistance, "tbarReflectionDistance");
        this.tbarReflectionDistance.Name = "tbarReflectionDistance";
        this.tbarReflectionDistance.Properties.Maximum = 200;
        this.tbarReflectionDistance.Properties.Minimum = 1;
        this.tbarReflectionDistance.Properties.ShowValueToolTip = true;
        this.tbarReflectionDistance.Properties.TickFrequency = 20;
        this.tbarReflectionDistance.Value = 1;
        this.tbarReflectionDistance.EditValueChanged += new System.EventHandler(this.tbarReflectionDistance_EditValueChanged);
        // 
        // tbarReflectionOpacity
        // 
        resources.ApplyResources(this.tbarReflectionOpacity, "tbarReflectionOpacity");
        this.tbarReflectionOpacity.Name = "tbarReflectionOpacity";
        this.tbarReflectionOpacity.Properties.Maximum = 100;
        this.tbarReflectionOpacity.Properties.ShowValueToolTip = true;
        this.tbarReflectionOpacity.Properties.TickFrequency = 10;
        this.tbarReflectionOpacity.Value = 40;
        this.tbarReflectionOpacity.EditValueChanged += new System.EventHandler(this.tbarReflectionOpacity_EditValueChanged);
        // 
        // lblReflectionDistance
        // 
        resources.ApplyResources(this.lblReflectionDistance, "lblReflectionDistance");
        this.lblReflectionDistance.Name = "lblReflectionDistance";
        // 
        // lblReflectionOpacity
        // 
        resources.ApplyResources(this.lblReflectionOpacity, "lblReflectionOpacity");
        this.lblReflectionOpacity.Name = "lblReflectionOpacity";
        // 
        // EffectEditorUserControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabEffect);
        this.Name = "EffectEditorUserControl";
        ((System.ComponentModel.ISupportInitialize)(this.tabEffect)).EndInit();
        this.tabEffect.ResumeLayout(false);
        this.tabShadow.ResumeLayout(false);
        this.tabShadow.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsShadowOn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.colorShadow.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowOpacity.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowOpacity)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowBlurRadius.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowBlurRadius)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDepth.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDepth)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDirection.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarShadowDirection)).EndInit();
        this.tabGlow.ResumeLayout(false);
        this.tabGlow.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsGlowOn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.colorGlow.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowBlurRadius.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowBlurRadius)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowOpacity.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarGlowOpacity)).EndInit();
        this.tabReflection.ResumeLayout(false);
        this.tabReflection.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.chkIsRefelectionOn.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionDistance.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionDistance)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionOpacity.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbarReflectionOpacity)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraTab.XtraTabControl tabEffect;
    private DevExpress.XtraTab.XtraTabPage tabShadow;
    private DevExpress.XtraEditors.ColorEdit colorShadow;
    private DevExpress.XtraEditors.TrackBarControl tbarShadowOpacity;
    private DevExpress.XtraEditors.TrackBarControl tbarShadowBlurRadius;
    private DevExpress.XtraEditors.TrackBarControl tbarShadowDepth;
    private DevExpress.XtraEditors.TrackBarControl tbarShadowDirection;
    private DevExpress.XtraEditors.LabelControl lblShadowOpacity;
    private DevExpress.XtraEditors.LabelControl lblShadowBlurRadius;
    private DevExpress.XtraEditors.LabelControl lblShadowDepth;
    private DevExpress.XtraEditors.LabelControl lblShadowDirection;
    private DevExpress.XtraEditors.LabelControl lblShadowColor;
    private DevExpress.XtraTab.XtraTabPage tabGlow;
    private DevExpress.XtraEditors.ColorEdit colorGlow;
    private DevExpress.XtraEditors.TrackBarControl tbarGlowBlurRadius;
    private DevExpress.XtraEditors.TrackBarControl tbarGlowOpacity;
    private DevExpress.XtraEditors.LabelControl lblGlowBlurRadius;
    private DevExpress.XtraEditors.LabelControl lblGlowOpacity;
    private DevExpress.XtraEditors.LabelControl lblGlowColor;
    private DevExpress.XtraTab.XtraTabPage tabReflection;
    private DevExpress.XtraEditors.TrackBarControl tbarReflectionDistance;
    private DevExpress.XtraEditors.TrackBarControl tbarReflectionOpacity;
    private DevExpress.XtraEditors.LabelControl lblReflectionDistance;
    private DevExpress.XtraEditors.LabelControl lblReflectionOpacity;
    private DevExpress.XtraEditors.CheckEdit chkIsShadowOn;
    private DevExpress.XtraEditors.LabelControl lblShadowApplyStyle;
    private DevExpress.XtraEditors.CheckEdit chkIsGlowOn;
    private DevExpress.XtraEditors.LabelControl lblGlowApplyStyle;
    private DevExpress.XtraEditors.CheckEdit chkIsRefelectionOn;
    private DevExpress.XtraEditors.LabelControl lblReclectionApplyStyle;
}
