namespace Sydefen.UI.InputDialogs
{
  partial class InputText
  {
    private System.ComponentModel.Container components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputText));
      tbText = new DevExpress.XtraEditors.TextEdit();
      lbTitle = new DevExpress.XtraEditors.LabelControl();
      btnCancel = new DevExpress.XtraEditors.SimpleButton();
      btnOK = new DevExpress.XtraEditors.SimpleButton();
      tbText.Properties.BeginInit();
      SuspendLayout();
      // 
      // tbText
      // 
      resources.ApplyResources(tbText, "tbText");
      tbText.Name = "tbText";
      // 
      // lbTitle
      // 
      resources.ApplyResources(lbTitle, "lbTitle");
      lbTitle.Name = "lbTitle";
      // 
      // btnCancel
      // 
      resources.ApplyResources(btnCancel, "btnCancel");
      btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      btnCancel.Name = "btnCancel";
      // 
      // btnOK
      // 
      resources.ApplyResources(btnOK, "btnOK");
      btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      btnOK.Name = "btnOK";
      btnOK.Click += new System.EventHandler(btnOK_Click);
      // 
      // InputText
      // 
      AcceptButton = btnOK;
      resources.ApplyResources(this, "$this");
      CancelButton = btnCancel;
      ControlBox = false;
      Controls.Add(lbTitle);
      Controls.Add(btnOK);
      Controls.Add(tbText);
      Controls.Add(btnCancel);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      Name = "InputText";
      tbText.Properties.EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
    private DevExpress.XtraEditors.TextEdit tbText;
    private DevExpress.XtraEditors.LabelControl lbTitle;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOK;
  }
}
