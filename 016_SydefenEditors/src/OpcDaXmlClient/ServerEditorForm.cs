using Sydefen.Definitions.OpcDaXmlClient;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcDaXmlClient
{
  /// <summary>
  /// Dialog for the URL of an OPC XML-DA server and the credentials to reach it. Edits go to a
  /// copy that the caller reads back from EditValue after OK.
  /// </summary>
  public class ServerEditorForm : Form
  {
    private OpcDaXmlServerConnection ServerConnection;

    private DevExpress.XtraEditors.LabelControl label_Location;
    private DevExpress.XtraEditors.TextEdit textBox_Location;
    private DevExpress.XtraEditors.CheckEdit checkBox_UseCredentials;
    private DevExpress.XtraEditors.LabelControl label_Domain;
    private DevExpress.XtraEditors.TextEdit textBox_Domain;
    private DevExpress.XtraEditors.LabelControl label_User;
    private DevExpress.XtraEditors.TextEdit textBox_User;
    private DevExpress.XtraEditors.LabelControl label_Password;
    private DevExpress.XtraEditors.TextEdit textBox_Password;
    private DevExpress.XtraEditors.SimpleButton button_OK;
    private DevExpress.XtraEditors.SimpleButton button_Cancel;

    public OpcDaXmlServerConnection EditValue
    {
      get { return this.ServerConnection; }
      set
      {
        // Null input becomes an empty connection, so the OK handler always has an object.
        this.ServerConnection = value != null ? (OpcDaXmlServerConnection)value.Clone() : new OpcDaXmlServerConnection();
        FillControl();
      }
    }

    public ServerEditorForm()
    {
      InitializeComponent();
    }

    private void FillControl()
    {
      textBox_Location.Text = ServerConnection.Location;
      checkBox_UseCredentials.Checked = ServerConnection.UseCredentials;
      textBox_Domain.Text = ServerConnection.Domain;
      textBox_User.Text = ServerConnection.User;
      textBox_Password.Text = ServerConnection.Password;
    }

    /// <summary>
    /// Values are copied back only on OK.
    /// </summary>
    private void button_OK_Click(object sender, EventArgs e)
    {
      ServerConnection.Location = textBox_Location.Text;
      ServerConnection.UseCredentials = checkBox_UseCredentials.Checked;
      ServerConnection.Domain = textBox_Domain.Text;
      ServerConnection.User = textBox_User.Text;
      ServerConnection.Password = textBox_Password.Text;
    }

    private void InitializeComponent()
    {
      this.label_Location = new DevExpress.XtraEditors.LabelControl();
      this.textBox_Location = new DevExpress.XtraEditors.TextEdit();
      this.checkBox_UseCredentials = new DevExpress.XtraEditors.CheckEdit();
      this.label_Domain = new DevExpress.XtraEditors.LabelControl();
      this.textBox_Domain = new DevExpress.XtraEditors.TextEdit();
      this.label_User = new DevExpress.XtraEditors.LabelControl();
      this.textBox_User = new DevExpress.XtraEditors.TextEdit();
      this.label_Password = new DevExpress.XtraEditors.LabelControl();
      this.textBox_Password = new DevExpress.XtraEditors.TextEdit();
      this.button_OK = new DevExpress.XtraEditors.SimpleButton();
      this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
      this.SuspendLayout();
      this.label_Location.Location = new Point(12, 15);
      this.label_Location.Text = "Server URL";
      this.textBox_Location.Location = new Point(100, 12);
      this.textBox_Location.Size = new Size(300, 20);
      this.checkBox_UseCredentials.Location = new Point(100, 40);
      this.checkBox_UseCredentials.Size = new Size(300, 20);
      this.checkBox_UseCredentials.Text = "Use credentials";
      this.label_Domain.Location = new Point(12, 71);
      this.label_Domain.Text = "Domain";
      this.textBox_Domain.Location = new Point(100, 68);
      this.textBox_Domain.Size = new Size(300, 20);
      this.label_User.Location = new Point(12, 97);
      this.label_User.Text = "User";
      this.textBox_User.Location = new Point(100, 94);
      this.textBox_User.Size = new Size(300, 20);
      this.label_Password.Location = new Point(12, 123);
      this.label_Password.Text = "Password";
      this.textBox_Password.Location = new Point(100, 120);
      this.textBox_Password.Size = new Size(300, 20);
      this.textBox_Password.Properties.PasswordChar = '*';
      this.button_OK.DialogResult = DialogResult.OK;
      this.button_OK.Location = new Point(244, 156);
      this.button_OK.Size = new Size(75, 23);
      this.button_OK.Text = "OK";
      this.button_OK.Click += new EventHandler(this.button_OK_Click);
      this.button_Cancel.DialogResult = DialogResult.Cancel;
      this.button_Cancel.Location = new Point(325, 156);
      this.button_Cancel.Size = new Size(75, 23);
      this.button_Cancel.Text = "Cancel";
      this.AcceptButton = this.button_OK;
      this.CancelButton = this.button_Cancel;
      this.ClientSize = new Size(414, 191);
      this.Controls.AddRange(new Control[] { this.label_Location, this.textBox_Location, this.checkBox_UseCredentials,
        this.label_Domain, this.textBox_Domain, this.label_User, this.textBox_User, this.label_Password, this.textBox_Password,
        this.button_OK, this.button_Cancel });
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "OPC XML-DA server";
      this.ResumeLayout(false);
    }
  }
}
