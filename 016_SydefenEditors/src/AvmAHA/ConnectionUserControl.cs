using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.AvmAHA;

namespace Sydefen.Editors.AvmAHA
{
    /// <summary>
    /// Edits the connection of the AVM home automation component (the box's address, login, timeout in
    /// milliseconds and update interval in seconds) in the drop-down of its EditorDescriptorConnection. OK
    /// takes the entries into a copy of the connection and closes the drop-down; Cancel closes it unchanged.
    /// </summary>
    public class ConnectionUserControl : PopupEntriesUserControl
    {
        private ConnectionConfig _Connection = new ConnectionConfig();

        private readonly TextEdit textEdit_Server = new TextEdit { Name = "textEdit_Server" };
        private readonly TextEdit textEdit_User = new TextEdit { Name = "textEdit_User" };
        private readonly TextEdit textEdit_Password = new TextEdit { Name = "textEdit_Password" };
        private readonly SpinEdit spinEdit_Timeout = new SpinEdit { Name = "spinEdit_Timeout" };
        private readonly SpinEdit spinEdit_UpdateInterval = new SpinEdit { Name = "spinEdit_UpdateInterval" };

        public ConnectionUserControl()
        {
            textEdit_Password.Properties.PasswordChar = '*';
            spinEdit_Timeout.Properties.MinValue = 100;
            spinEdit_Timeout.Properties.MaxValue = 60000;
            spinEdit_UpdateInterval.Properties.MinValue = 1;
            spinEdit_UpdateInterval.Properties.MaxValue = 3600;
            AddRows(120, Tuple.Create("Server", (Control)textEdit_Server), Tuple.Create("User", (Control)textEdit_User), Tuple.Create("Password", (Control)textEdit_Password), Tuple.Create("Timeout (ms)", (Control)spinEdit_Timeout), Tuple.Create("Update interval (s)", (Control)spinEdit_UpdateInterval));
        }

        /// <summary>
        /// The connection: setting it fills the controls (null gives a new connection); reading it gives
        /// the connection as OK left it.
        /// </summary>
        public ConnectionConfig EditValue
        {
            get { return _Connection; }
            set
            {
                _Connection = value ?? new ConnectionConfig();
                textEdit_Server.Text = _Connection.Server;
                textEdit_User.Text = _Connection.User;
                textEdit_Password.Text = _Connection.Password;
                spinEdit_Timeout.Value = Math.Max(100, Math.Min(60000, _Connection.Timeout));
                spinEdit_UpdateInterval.Value = Math.Max(1, Math.Min(3600, _Connection.UpdateInerval));
            }
        }

        protected override void TakeEntries()
        {
            _Connection = new ConnectionConfig
            {
                Server = textEdit_Server.Text,
                User = textEdit_User.Text,
                Password = textEdit_Password.Text,
                SessionId = _Connection.SessionId,
                Timeout = Convert.ToInt32(spinEdit_Timeout.Value),
                UpdateInerval = Convert.ToInt32(spinEdit_UpdateInterval.Value)
            };
        }
    }
}
