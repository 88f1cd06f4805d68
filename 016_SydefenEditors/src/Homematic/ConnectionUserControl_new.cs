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
    public class ConnectionUserControl_new : PopupEntriesUserControl
    {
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
            AddRows(120, Tuple.Create("Interface", (Control)comboBoxEdit_Api), Tuple.Create("Address", (Control)textEdit_Ip), Tuple.Create("Port", (Control)spinEdit_Port), Tuple.Create("Session id", (Control)textEdit_SID), Tuple.Create("Timeout (s)", (Control)spinEdit_Timeout), Tuple.Create("Event address", (Control)textEdit_EventIp), Tuple.Create("Event port", (Control)spinEdit_EventPort));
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

        protected override void TakeEntries()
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
        }
    }
}
