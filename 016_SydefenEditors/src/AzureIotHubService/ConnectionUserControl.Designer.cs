namespace Sydefen.Editors.AzureIotHubService
{
  partial class ConnectionUserControl
  {
    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
      this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
      this.textEdit_ProtocolGateway = new DevExpress.XtraEditors.TextEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_ConnectionString = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProtocolGateway.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ConnectionString.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.textEdit_ProtocolGateway);
      this.groupBox1.Controls.Add(this.labelControl1);
      this.groupBox1.Controls.Add(this.textEdit_ConnectionString);
      this.groupBox1.Controls.Add(this.labelControl2);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // textEdit_ProtocolGateway
      // 
      resources.ApplyResources(this.textEdit_ProtocolGateway, "textEdit_ProtocolGateway");
      this.textEdit_ProtocolGateway.Name = "textEdit_ProtocolGateway";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // textEdit_ConnectionString
      // 
      resources.ApplyResources(this.textEdit_ConnectionString, "textEdit_ConnectionString");
      this.textEdit_ConnectionString.Name = "textEdit_ConnectionString";
      this.textEdit_ConnectionString.Properties.PasswordChar = '*';
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // simpleButton1
      // 
      this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.simpleButton1, "simpleButton1");
      this.simpleButton1.Name = "simpleButton1";
      this.simpleButton1.Click += new System.EventHandler(this.button_OK_Click);
      // 
      // simpleButton2
      // 
      this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.simpleButton2, "simpleButton2");
      this.simpleButton2.Name = "simpleButton2";
      this.simpleButton2.Click += new System.EventHandler(this.button_Cancel_Click);
      // 
      // ConnectionUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.simpleButton2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.simpleButton1);
      this.Name = "ConnectionUserControl";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProtocolGateway.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ConnectionString.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private DevExpress.XtraEditors.GroupControl groupBox1;
    private DevExpress.XtraEditors.TextEdit textEdit_ConnectionString;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.SimpleButton simpleButton2;
    private DevExpress.XtraEditors.SimpleButton simpleButton1;
    private DevExpress.XtraEditors.TextEdit textEdit_ProtocolGateway;
    private DevExpress.XtraEditors.LabelControl labelControl1;
  }
}
