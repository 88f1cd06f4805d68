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
    public class ConnectionUserControl : PopupEntriesUserControl
    {
        private FtConnection _Connection = new FtConnection();

        private readonly TextEdit textEdit_Server = new TextEdit { Name = "textEdit_Server" };
        private readonly SpinEdit spinEdit_RemotePort = new SpinEdit { Name = "spinEdit_RemotePort" };
        private readonly SpinEdit spinEdit_LocalPort = new SpinEdit { Name = "spinEdit_LocalPort" };
        private readonly TextEdit textEdit_User = new TextEdit { Name = "textEdit_User" };
        private readonly TextEdit textEdit_Password = new TextEdit { Name = "textEdit_Password" };
        private readonly TextEdit textEdit_SshHostKey = new TextEdit { Name = "textEdit_SshHostKey" };

        public ConnectionUserControl()
        {
            spinEdit_RemotePort.Properties.MinValue = 1;
            spinEdit_RemotePort.Properties.MaxValue = 65535;
            spinEdit_LocalPort.Properties.MinValue = 0;
            spinEdit_LocalPort.Properties.MaxValue = 65535;
            textEdit_Password.Properties.PasswordChar = '*';

            AddRows(110, Tuple.Create("Server", (Control)textEdit_Server), Tuple.Create("Port", (Control)spinEdit_RemotePort), Tuple.Create("User", (Control)textEdit_User), Tuple.Create("Password", (Control)textEdit_Password), Tuple.Create("SSH host key", (Control)textEdit_SshHostKey), Tuple.Create("Local port", (Control)spinEdit_LocalPort));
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

        protected override void TakeEntries()
        {
            _Connection.Server = textEdit_Server.Text;
            _Connection.RemotePort = Convert.ToInt32(spinEdit_RemotePort.Value);
            _Connection.LocalPort = Convert.ToInt32(spinEdit_LocalPort.Value);
            _Connection.User = textEdit_User.Text;
            _Connection.Password = textEdit_Password.Text;
            _Connection.SshHostKey = textEdit_SshHostKey.Text;
        }
    }
}
