using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.FTConnect;

namespace Sydefen.Editors.FTConnect
{
    /// <summary>
    /// Edits the SSH connection of the FTConnect component (server, port, login, host key, the local
    /// port the controller's port is forwarded to) in the drop-down of its EditorDescriptorConnection.
    /// OK takes the entries into the connection and closes the drop-down; Cancel closes it unchanged.
    /// </summary>
    public class ConnectionUserControl : XtraUserControl
    {
        /// <summary>The edit whose drop-down shows this control.</summary>
        public PopupContainerEdit OwnerEdit;

        private FtConnection _Connection = new FtConnection();

        private readonly TextEdit textEdit_Server = new TextEdit { Name = "textEdit_Server" };
        private readonly SpinEdit spinEdit_RemotePort = new SpinEdit { Name = "spinEdit_RemotePort" };
        private readonly SpinEdit spinEdit_LocalPort = new SpinEdit { Name = "spinEdit_LocalPort" };
        private readonly TextEdit textEdit_User = new TextEdit { Name = "textEdit_User" };
        private readonly TextEdit textEdit_Password = new TextEdit { Name = "textEdit_Password" };
        private readonly TextEdit textEdit_SshHostKey = new TextEdit { Name = "textEdit_SshHostKey" };
        private readonly SimpleButton button_OK = new SimpleButton { Name = "button_OK", Text = "OK" };
        private readonly SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel" };

        public ConnectionUserControl()
        {
            spinEdit_RemotePort.Properties.MinValue = 1;
            spinEdit_RemotePort.Properties.MaxValue = 65535;
            spinEdit_LocalPort.Properties.MinValue = 0;
            spinEdit_LocalPort.Properties.MaxValue = 65535;
            textEdit_Password.Properties.PasswordChar = '*';

            int y = 8;
            AddRow("Server", textEdit_Server, ref y);
            AddRow("Port", spinEdit_RemotePort, ref y);
            AddRow("User", textEdit_User, ref y);
            AddRow("Password", textEdit_Password, ref y);
            AddRow("SSH host key", textEdit_SshHostKey, ref y);
            AddRow("Local port", spinEdit_LocalPort, ref y);

            button_OK.SetBounds(150, y + 4, 80, 24);
            button_Cancel.SetBounds(240, y + 4, 80, 24);
            button_OK.Click += button_OK_Click;
            button_Cancel.Click += button_Cancel_Click;
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Size = new System.Drawing.Size(330, y + 36);
        }

        private void AddRow(string sLabel, Control edit, ref int y)
        {
            Controls.Add(new LabelControl { Text = sLabel, Left = 8, Top = y + 3 });
            edit.SetBounds(110, y, 210, 20);
            Controls.Add(edit);
            y += 26;
        }

        /// <summary>
        /// The connection to edit; setting it fills the controls (null gives a new connection).
        /// </summary>
        public FtConnection EditValue
        {
            get { return _Connection; }
            set
            {
                _Connection = value ?? new FtConnection();
                textEdit_Server.Text = _Connection.Server;
                spinEdit_RemotePort.Value = _Connection.RemotePort;
                spinEdit_LocalPort.Value = _Connection.LocalPort;
                textEdit_User.Text = _Connection.User;
                textEdit_Password.Text = _Connection.Password;
                textEdit_SshHostKey.Text = _Connection.SshHostKey;
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            _Connection.Server = textEdit_Server.Text;
            _Connection.RemotePort = Convert.ToInt32(spinEdit_RemotePort.Value);
            _Connection.LocalPort = Convert.ToInt32(spinEdit_LocalPort.Value);
            _Connection.User = textEdit_User.Text;
            _Connection.Password = textEdit_Password.Text;
            _Connection.SshHostKey = textEdit_SshHostKey.Text;
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
