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
    public class ConnectionUserControl : XtraUserControl
    {
        /// <summary>The edit whose drop-down shows this control.</summary>
        public PopupContainerEdit OwnerEdit;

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
            int y = 8;
            foreach (Tuple<string, Control> row in new[] { Tuple.Create("Server", (Control)textEdit_Server), Tuple.Create("User", (Control)textEdit_User), Tuple.Create("Password", (Control)textEdit_Password), Tuple.Create("Timeout (ms)", (Control)spinEdit_Timeout), Tuple.Create("Update interval (s)", (Control)spinEdit_UpdateInterval) })
            {
                Controls.Add(new LabelControl { Text = row.Item1, Left = 8, Top = y + 3 });
                row.Item2.SetBounds(120, y, 200, 20);
                Controls.Add(row.Item2);
                y += 26;
            }
            SimpleButton button_OK = new SimpleButton { Name = "button_OK", Text = "OK" };
            SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel" };
            button_OK.SetBounds(150, y + 4, 80, 24);
            button_Cancel.SetBounds(240, y + 4, 80, 24);
            button_OK.Click += button_OK_Click;
            button_Cancel.Click += (s, e) => OwnerEdit.CancelPopup();
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Size = new System.Drawing.Size(330, y + 36);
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

        private void button_OK_Click(object sender, EventArgs e)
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
            OwnerEdit.ClosePopup();
        }
    }
}
