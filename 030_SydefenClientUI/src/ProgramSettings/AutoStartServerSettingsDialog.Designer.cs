namespace Sydefen.Client.UI.ProgramSettings
{
  partial class AutoStartServerSettingsDialog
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

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoStartServerSettingsDialog));
      this.btnOk = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.lblServerIP = new DevExpress.XtraEditors.LabelControl();
      this.lblDownloadPort = new DevExpress.XtraEditors.LabelControl();
      this.lblCommunicationPort = new DevExpress.XtraEditors.LabelControl();
      this.txtIP = new DevExpress.XtraEditors.TextEdit();
      this.spEditDownPort = new DevExpress.XtraEditors.SpinEdit();
      this.spinEditCommPort = new DevExpress.XtraEditors.SpinEdit();
      ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEditDownPort.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditCommPort.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Name = "btnOk";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // lblServerIP
      // 
      resources.ApplyResources(this.lblServerIP, "lblServerIP");
      this.lblServerIP.Name = "lblServerIP";
      // 
      // lblDownloadPort
      // 
      resources.ApplyResources(this.lblDownloadPort, "lblDownloadPort");
      this.lblDownloadPort.Name = "lblDownloadPort";
      // 
      // lblCommunicationPort
      // 
      resources.ApplyResources(this.lblCommunicationPort, "lblCommunicationPort");
      this.lblCommunicationPort.Name = "lblCommunicationPort";
      // 
      // txtIP
      // 
      resources.ApplyResources(this.txtIP, "txtIP");
      this.txtIP.Name = "txtIP";
      this.txtIP.Properties.AccessibleDescription = resources.GetString("txtIP.Properties.AccessibleDescription");
      this.txtIP.Properties.AccessibleName = resources.GetString("txtIP.Properties.AccessibleName");
      this.txtIP.Properties.AutoHeight = ((bool)(resources.GetObject("txtIP.Properties.AutoHeight")));
      this.txtIP.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtIP.Properties.Mask.AutoComplete")));
      this.txtIP.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtIP.Properties.Mask.BeepOnError")));
      this.txtIP.Properties.Mask.EditMask = resources.GetString("txtIP.Properties.Mask.EditMask");
      this.txtIP.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtIP.Properties.Mask.IgnoreMaskBlank")));
      this.txtIP.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtIP.Properties.Mask.MaskType")));
      this.txtIP.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtIP.Properties.Mask.PlaceHolder")));
      this.txtIP.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtIP.Properties.Mask.SaveLiteral")));
      this.txtIP.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtIP.Properties.Mask.ShowPlaceHolders")));
      this.txtIP.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtIP.Properties.Mask.UseMaskAsDisplayFormat")));
      this.txtIP.Properties.NullValuePrompt = resources.GetString("txtIP.Properties.NullValuePrompt");
      this.txtIP.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtIP.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // spEditDownPort
      // 
      resources.ApplyResources(this.spEditDownPort, "spEditDownPort");
      this.spEditDownPort.Name = "spEditDownPort";
      this.spEditDownPort.Properties.AccessibleDescription = resources.GetString("spEditDownPort.Properties.AccessibleDescription");
      this.spEditDownPort.Properties.AccessibleName = resources.GetString("spEditDownPort.Properties.AccessibleName");
      this.spEditDownPort.Properties.AutoHeight = ((bool)(resources.GetObject("spEditDownPort.Properties.AutoHeight")));
      this.spEditDownPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spEditDownPort.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spEditDownPort.Properties.Mask.AutoComplete")));
      this.spEditDownPort.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spEditDownPort.Properties.Mask.BeepOnError")));
      this.spEditDownPort.Properties.Mask.EditMask = resources.GetString("spEditDownPort.Properties.Mask.EditMask");
      this.spEditDownPort.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEditDownPort.Properties.Mask.IgnoreMaskBlank")));
      this.spEditDownPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEditDownPort.Properties.Mask.MaskType")));
      this.spEditDownPort.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spEditDownPort.Properties.Mask.PlaceHolder")));
      this.spEditDownPort.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEditDownPort.Properties.Mask.SaveLiteral")));
      this.spEditDownPort.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEditDownPort.Properties.Mask.ShowPlaceHolders")));
      this.spEditDownPort.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spEditDownPort.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spEditDownPort.Properties.NullValuePrompt = resources.GetString("spEditDownPort.Properties.NullValuePrompt");
      this.spEditDownPort.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spEditDownPort.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // spinEditCommPort
      // 
      resources.ApplyResources(this.spinEditCommPort, "spinEditCommPort");
      this.spinEditCommPort.Name = "spinEditCommPort";
      this.spinEditCommPort.Properties.AccessibleDescription = resources.GetString("spinEditCommPort.Properties.AccessibleDescription");
      this.spinEditCommPort.Properties.AccessibleName = resources.GetString("spinEditCommPort.Properties.AccessibleName");
      this.spinEditCommPort.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditCommPort.Properties.AutoHeight")));
      this.spinEditCommPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditCommPort.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinEditCommPort.Properties.Mask.AutoComplete")));
      this.spinEditCommPort.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spinEditCommPort.Properties.Mask.BeepOnError")));
      this.spinEditCommPort.Properties.Mask.EditMask = resources.GetString("spinEditCommPort.Properties.Mask.EditMask");
      this.spinEditCommPort.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditCommPort.Properties.Mask.IgnoreMaskBlank")));
      this.spinEditCommPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditCommPort.Properties.Mask.MaskType")));
      this.spinEditCommPort.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spinEditCommPort.Properties.Mask.PlaceHolder")));
      this.spinEditCommPort.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEditCommPort.Properties.Mask.SaveLiteral")));
      this.spinEditCommPort.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditCommPort.Properties.Mask.ShowPlaceHolders")));
      this.spinEditCommPort.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditCommPort.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spinEditCommPort.Properties.NullValuePrompt = resources.GetString("spinEditCommPort.Properties.NullValuePrompt");
      this.spinEditCommPort.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spinEditCommPort.Properties.NullValuePromptShowForEmptyValue")));
      // 
      // AutoStartServerSettingsDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.spinEditCommPort);
      this.Controls.Add(this.spEditDownPort);
      this.Controls.Add(this.txtIP);
      this.Controls.Add(this.lblCommunicationPort);
      this.Controls.Add(this.lblDownloadPort);
      this.Controls.Add(this.lblServerIP);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "AutoStartServerSettingsDialog";
      ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spEditDownPort.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditCommPort.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.LabelControl lblServerIP;
    private DevExpress.XtraEditors.LabelControl lblDownloadPort;
    private DevExpress.XtraEditors.LabelControl lblCommunicationPort;
    private DevExpress.XtraEditors.TextEdit txtIP;
    private DevExpress.XtraEditors.SpinEdit spEditDownPort;
    private DevExpress.XtraEditors.SpinEdit spinEditCommPort;
  }
}
