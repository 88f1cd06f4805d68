namespace Sydefen.Editors.OpcUaClient
{
  partial class RenameForm
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.SimpleButton button_Ok;
    private DevExpress.XtraEditors.SimpleButton button1;
    private DevExpress.XtraEditors.CheckEdit checkEdit_IncludeName;
    private DevExpress.XtraEditors.CheckEdit checkEdit_IncludeId;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit textEdit_Replace;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit textEdit_With;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameForm));
      this.button_Ok = new DevExpress.XtraEditors.SimpleButton();
      this.button1 = new DevExpress.XtraEditors.SimpleButton();
      this.checkEdit_IncludeName = new DevExpress.XtraEditors.CheckEdit();
      this.checkEdit_IncludeId = new DevExpress.XtraEditors.CheckEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_Replace = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_With = new DevExpress.XtraEditors.TextEdit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IncludeName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IncludeId.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Replace.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_With.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // button_Ok
      // 
      resources.ApplyResources(this.button_Ok, "button_Ok");
      this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button_Ok.Name = "button_Ok";
      this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button1.Name = "button1";
      // 
      // checkEdit_IncludeName
      // 
      resources.ApplyResources(this.checkEdit_IncludeName, "checkEdit_IncludeName");
      this.checkEdit_IncludeName.Name = "checkEdit_IncludeName";
      this.checkEdit_IncludeName.Properties.Caption = resources.GetString("checkEdit_IncludeName.Properties.Caption");
      this.checkEdit_IncludeName.Properties.DisplayValueChecked = resources.GetString("checkEdit_IncludeName.Properties.DisplayValueChecked");
      this.checkEdit_IncludeName.Properties.DisplayValueGrayed = resources.GetString("checkEdit_IncludeName.Properties.DisplayValueGrayed");
      this.checkEdit_IncludeName.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_IncludeName.Properties.DisplayValueUnchecked");
      this.checkEdit_IncludeName.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_IncludeName.Properties.GlyphVerticalAlignment")));
      // 
      // checkEdit_IncludeId
      // 
      resources.ApplyResources(this.checkEdit_IncludeId, "checkEdit_IncludeId");
      this.checkEdit_IncludeId.Name = "checkEdit_IncludeId";
      this.checkEdit_IncludeId.Properties.Caption = resources.GetString("checkEdit_IncludeId.Properties.Caption");
      this.checkEdit_IncludeId.Properties.DisplayValueChecked = resources.GetString("checkEdit_IncludeId.Properties.DisplayValueChecked");
      this.checkEdit_IncludeId.Properties.DisplayValueGrayed = resources.GetString("checkEdit_IncludeId.Properties.DisplayValueGrayed");
      this.checkEdit_IncludeId.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_IncludeId.Properties.DisplayValueUnchecked");
      this.checkEdit_IncludeId.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_IncludeId.Properties.GlyphVerticalAlignment")));
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // textEdit_Replace
      // 
      resources.ApplyResources(this.textEdit_Replace, "textEdit_Replace");
      this.textEdit_Replace.Name = "textEdit_Replace";
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // textEdit_With
      // 
      resources.ApplyResources(this.textEdit_With, "textEdit_With");
      this.textEdit_With.Name = "textEdit_With";
      // 
      // RenameForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textEdit_With);
      this.Controls.Add(this.textEdit_Replace);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.labelControl1);
      this.Controls.Add(this.checkEdit_IncludeId);
      this.Controls.Add(this.checkEdit_IncludeName);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.button_Ok);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.MaximizeBox = false;
      this.Name = "RenameForm";
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IncludeName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IncludeId.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Replace.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_With.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
