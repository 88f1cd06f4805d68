using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyteza.Falcon;
using Cyteza.Falcon.Configuration;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils.Cyteza;

namespace Sydefen.CYTEZA.Configuration
{
    /// <summary>
    /// Searches the network for the bus interfaces of the kind asked for (tunneling or routing,
    /// CytezaFalconHelper.Scan) and lets the user choose one, with the keyring file and its
    /// export password for a secure connection.
    /// </summary>
    public class FrmCYTEZAInterfaceDiscovery : Form
    {
        private readonly ConnectorType _Type;
        private readonly ListBox _Interfaces = new ListBox { Dock = DockStyle.Fill };
        private readonly TextBox _KeyRingFile = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox _ExportPassword = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        private readonly Button _Ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        public FrmCYTEZAInterfaceDiscovery(CYTEZAConfigType configType)
        {
            _Type = configType == CYTEZAConfigType.CYTEZAUseFalconRouting ? ConnectorType.IpRouting : ConnectorType.IpTunneling;
            Text = _Type == ConnectorType.IpRouting ? "Routing interfaces" : "Tunneling interfaces";
            Size = new Size(520, 380);
            StartPosition = FormStartPosition.CenterParent;

            var browse = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
            browse.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Keyring (*.knxkeys)|*.knxkeys|All files (*.*)|*.*" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        _KeyRingFile.Text = dialog.FileName;
                }
            };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var bottom = new TableLayoutPanel { Dock = DockStyle.Bottom, ColumnCount = 2, AutoSize = true };
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var file = new Panel { Dock = DockStyle.Fill, Height = 24 };
            file.Controls.Add(_KeyRingFile);
            file.Controls.Add(browse);
            bottom.Controls.Add(new Label { Text = "Keyring file", AutoSize = true }, 0, 0);
            bottom.Controls.Add(file, 1, 0);
            bottom.Controls.Add(new Label { Text = "Password", AutoSize = true }, 0, 1);
            bottom.Controls.Add(_ExportPassword, 1, 1);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(_Ok);
            bottom.Controls.Add(buttons, 1, 2);
            Controls.Add(_Interfaces);
            Controls.Add(bottom);
            AcceptButton = _Ok;
            CancelButton = cancel;
            _Interfaces.SelectedIndexChanged += (s, e) => _Ok.Enabled = _Interfaces.SelectedItem != null;
            Load += async (s, e) => await ScanAsync();
        }

        private async Task ScanAsync()
        {
            UseWaitCursor = true;
            try
            {
                CYTEZAInterfaceItems items = await Task.Run(() => CytezaFalconHelper.Scan());
                if (IsDisposed)
                    return;
                foreach (var item in items.Where(i => i.Type == _Type))
                    _Interfaces.Items.Add(item);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// The chosen interface's connection, keyring file and export password.
        /// </summary>
        public SelectedInterfaceParameter GetSelectedInterfaceParameters()
        {
            var item = _Interfaces.SelectedItem as CYTEZAInterfaceItem;
            if (item == null)
                return null;
            return new SelectedInterfaceParameter
            {
                ConnParameters = ConnectorParameters.FromConnectionString(item.ConnectionString),
                KeyRingFile = _KeyRingFile.Text,
                ExportPassword = _ExportPassword.Text
            };
        }
    }
}
