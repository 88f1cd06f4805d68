/*
 * Dialog for editing an FTP or SFTP connection. The EditValue setter stores value.Clone(), or a
 * new connection when given null, and fills the controls from it. OK replaces the stored
 * connection with one rebuilt from the controls, and the getter returns it. The test button builds
 * a connection from the current inputs without storing it.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

using Sydefen.Definitions.FolderWatchFtp;

namespace Sydefen.Editors.Ftp
{
    public partial class ServerEditorDialogForm : DevExpress.XtraEditors.XtraForm
    {
		FolderWatchFtpConnection ServerConnection;
        public ServerEditorDialogForm()
        {
            InitializeComponent();
        }

		public FolderWatchFtpConnection EditValue
		{
			set
			{
				if (value != null)
					ServerConnection = value.Clone() as FolderWatchFtpConnection;
				else
					ServerConnection = new FolderWatchFtpConnection();

				FillControl();
			}
			get
			{
				return ServerConnection;
			}
		}

		private void FillControl()
		{
			textBox_Server.Text = ServerConnection.Server;
			spinEdit_Port.Text = ServerConnection.Port.ToString();
			textBox_Username.Text = ServerConnection.UserName;
			textBox_Password.Text = ServerConnection.Password;
            textBox_BaseFolder.Text = ServerConnection.SubFolder;
            // FTPS and SFTP share radio group 1, so the UseSftp flag selects one of the two.
            checkEdit_FTPS.Checked = !ServerConnection.UseSftp;
            checkEdit_SFTP.Checked = ServerConnection.UseSftp;

			// Two flags map onto three radios in group 2: UseEncryption false checks None; true
			// with EncryptionExplicit true checks Explicit; true with EncryptionExplicit false
			// checks Implicit.
			checkEdit_EncNone.Checked = !ServerConnection.UseEncryption;
			checkEdit_EncExplicit.Checked = ServerConnection.UseEncryption && ServerConnection.EncryptionExplicit;
			checkEdit_EncImplicit.Checked = ServerConnection.UseEncryption && !ServerConnection.EncryptionExplicit;

			checkEdit_AcceptAnyCertificate.Checked = ServerConnection.AcceptAnyCert;

			// checkBox_FTPS_CheckedChanged keeps this in step after loading.
			groupControl_Encryption.Enabled = checkEdit_FTPS.Checked;
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			// button_OK carries DialogResult.OK, so the form closes after this runs and the caller
			// reads the rebuilt connection.
			ServerConnection = BuildConnection();
		}

		private FolderWatchFtpConnection BuildConnection()
		{
			FolderWatchFtpConnection c = new FolderWatchFtpConnection();
			c.Server = textBox_Server.Text;
			c.SubFolder = textBox_BaseFolder.Text;
			c.UserName = textBox_Username.Text;
			c.Password = textBox_Password.Text;
			c.UseSftp = checkEdit_SFTP.Checked;
			// Encryption flags are read even while their group is disabled for SFTP.
			c.UseEncryption = checkEdit_EncExplicit.Checked || checkEdit_EncImplicit.Checked;
			c.EncryptionExplicit = checkEdit_EncExplicit.Checked;
			c.AcceptAnyCert = checkEdit_AcceptAnyCertificate.Checked;

			UInt16 p;
			// If parsing fails, for example on empty text or "70000", which exceeds UInt16, p
			// stays 0 and the port becomes 0.
			UInt16.TryParse(spinEdit_Port.Text, out p);
			c.Port = p;
			return c;
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{

		}

		private void checkBox_FTPS_CheckedChanged(object sender, EventArgs e)
		{
			groupControl_Encryption.Enabled = checkEdit_FTPS.Checked;
		}

		private void simpleButton1_Click(object sender, EventArgs e)
		{
			ConnectionTestForm f = new ConnectionTestForm(BuildConnection());
			f.ShowDialog();
		}
    }
}
