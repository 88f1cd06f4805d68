using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.ZWave;

namespace Sydefen.Editors.ZWave
{
    using Driver = Sydefen.Definitions.ZWave.Driver;

    /// <summary>
    /// The drop-down panel of the Z-Wave connection: the Home Center's address, user, password,
    /// timeout (ms) and the driver. EditValue gives a copy with the fields as entered.
    /// </summary>
    public class ConnectionUserControl : UserControl
    {
        private readonly TextBox _Server = new TextBox();
        private readonly TextBox _User = new TextBox();
        private readonly TextBox _Password = new TextBox { UseSystemPasswordChar = true };
        private readonly NumericUpDown _Timeout = new NumericUpDown { Minimum = 100, Maximum = 600000, Increment = 100 };
        private readonly ComboBox _Driver = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private ConnectionConfig _Config = new ConnectionConfig();

        public ConnectionUserControl()
        {
            _Driver.Items.AddRange(new object[] { Driver.Fibaro, Driver.Engine2016 });
            AddRow(0, "Server", _Server);
            AddRow(1, "User", _User);
            AddRow(2, "Password", _Password);
            AddRow(3, "Timeout (ms)", _Timeout);
            AddRow(4, "Driver", _Driver);
            Width = 320;
            Height = 5 * 28 + 8;
        }

        /// <summary>
        /// The popup edit the control is shown for.
        /// </summary>
        public PopupContainerEdit OwnerEdit { get; set; }

        public ConnectionConfig EditValue
        {
            get
            {
                ConnectionConfig config = (ConnectionConfig)_Config.Clone();
                config.FibaroServer = _Server.Text;
                config.FibaroUser = _User.Text;
                config.FibaroPassword = _Password.Text;
                config.FibaroTimeout = (int)_Timeout.Value;
                config.Driver = _Driver.SelectedItem is Driver ? (Driver)_Driver.SelectedItem : Driver.Fibaro;
                return config;
            }
            set
            {
                _Config = value == null ? new ConnectionConfig() : (ConnectionConfig)value.Clone();
                _Server.Text = _Config.FibaroServer;
                _User.Text = _Config.FibaroUser;
                _Password.Text = _Config.FibaroPassword;
                _Timeout.Value = Math.Max(_Timeout.Minimum, Math.Min(_Timeout.Maximum, _Config.FibaroTimeout));
                _Driver.SelectedItem = _Config.Driver;
            }
        }

        private void AddRow(int row, string caption, Control editor)
        {
            Controls.Add(new Label { Text = caption, Left = 4, Top = 8 + row * 28, Width = 100 });
            editor.Left = 108;
            editor.Top = 4 + row * 28;
            editor.Width = 200;
            Controls.Add(editor);
        }
    }
}
