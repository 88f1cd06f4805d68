using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Homematic;

namespace Sydefen.Editors.Homematic
{
    /// <summary>
    /// Edits the connection of the Homematic component (the interface, the central unit's address and port,
    /// the XML-API session id, the timeout in seconds and the address and port where the unit delivers its
    /// events) in the drop-down of its EditorDescriptorConnection. OK takes the entries into a copy of the
    /// connection and closes the drop-down; Cancel closes it unchanged.
    /// </summary>
    public class ConnectionUserControl_new : XtraUserControl
    {
        /// <summary>The edit whose drop-down shows this control.</summary>
        public PopupContainerEdit OwnerEdit;

        private ConnectionConfig _Connection = new ConnectionConfig();

        private readonly ComboBoxEdit comboBoxEdit_Api = new ComboBoxEdit { Name = "comboBoxEdit_Api" };
        private readonly TextEdit textEdit_Ip = new TextEdit { Name = "textEdit_Ip" };
        private readonly SpinEdit spinEdit_Port = new SpinEdit { Name = "spinEdit_Port" };
        private readonly TextEdit textEdit_SID = new TextEdit { Name = "textEdit_SID" };
        private readonly SpinEdit spinEdit_Timeout = new SpinEdit { Name = "spinEdit_Timeout" };
        private readonly TextEdit textEdit_EventIp = new TextEdit { Name = "textEdit_EventIp" };
        private readonly SpinEdit spinEdit_EventPort = new SpinEdit { Name = "spinEdit_EventPort" };

        public ConnectionUserControl_new()
        {
            foreach (Api api in Enum.GetValues(typeof(Api)))
                comboBoxEdit_Api.Properties.Items.Add(api);
            comboBoxEdit_Api.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            spinEdit_Port.Properties.MinValue = 1;
            spinEdit_Port.Properties.MaxValue = 65535;
            spinEdit_Timeout.Properties.MinValue = 1;
            spinEdit_Timeout.Properties.MaxValue = 600;
            spinEdit_EventPort.Properties.MinValue = 0;
            spinEdit_EventPort.Properties.MaxValue = 65535;
            int y = 8;
            foreach (Tuple<string, Control> row in new[] { Tuple.Create("Interface", (Control)comboBoxEdit_Api), Tuple.Create("Address", (Control)textEdit_Ip), Tuple.Create("Port", (Control)spinEdit_Port), Tuple.Create("Session id", (Control)textEdit_SID), Tuple.Create("Timeout (s)", (Control)spinEdit_Timeout), Tuple.Create("Event address", (Control)textEdit_EventIp), Tuple.Create("Event port", (Control)spinEdit_EventPort) })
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
                comboBoxEdit_Api.SelectedItem = _Connection.Api;
                textEdit_Ip.Text = _Connection.Ip;
                spinEdit_Port.Value = Math.Max(1, Math.Min(65535, _Connection.Port));
                textEdit_SID.Text = _Connection.SID;
                spinEdit_Timeout.Value = Math.Max(1, Math.Min(600, _Connection.Timeout));
                textEdit_EventIp.Text = _Connection.EventIp;
                spinEdit_EventPort.Value = Math.Max(0, Math.Min(65535, _Connection.EventPort));
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            _Connection = new ConnectionConfig
            {
                Api = comboBoxEdit_Api.SelectedItem is Api api ? api : _Connection.Api,
                Ip = textEdit_Ip.Text,
                Port = Convert.ToInt32(spinEdit_Port.Value),
                SID = textEdit_SID.Text,
                Timeout = Convert.ToInt32(spinEdit_Timeout.Value),
                EventIp = textEdit_EventIp.Text,
                EventPort = Convert.ToInt32(spinEdit_EventPort.Value)
            };
            OwnerEdit.ClosePopup();
        }
    }
}
