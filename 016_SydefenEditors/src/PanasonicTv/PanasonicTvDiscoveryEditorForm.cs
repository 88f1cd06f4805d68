using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.PanasonicTv;
using Sydefen.Utils.NetworkTools;
using Sydefen.Utils.PanasonicTv;

namespace Sydefen.Editors.PanasonicTv
{
    /// <summary>
    /// Dialog that finds the Panasonic televisions of the network (UPnP, PanasonicTvDiscovery) and takes
    /// the one picked: its device name, its application URL and its MAC address (asked by ARP; it may be
    /// typed as well, for waking the set). EditValue gives a new value with the entries.
    /// </summary>
    public class PanasonicTvDiscoveryEditorForm : XtraForm
    {
        private readonly ListBox listPlayers = new ListBox { Name = "listPlayers", Dock = DockStyle.Fill, DisplayMember = "Name" };
        private readonly TextBox textUniqueDeviceName = new TextBox { Name = "textUniqueDeviceName" };
        private readonly TextBox textApplicationUrl = new TextBox { Name = "textApplicationUrl" };
        private readonly TextBox textMacAddress = new TextBox { Name = "textMacAddress" };
        private PanasonicTvDiscovery _Discovery;

        public PanasonicTvDiscoveryEditorForm()
        {
            Panel fields = new Panel { Dock = DockStyle.Bottom, Height = 120 };
            int y = 6;
            foreach (Tuple<string, TextBox> field in new[] { Tuple.Create("Device", textUniqueDeviceName), Tuple.Create("Application URL", textApplicationUrl), Tuple.Create("MAC address", textMacAddress) })
            {
                fields.Controls.Add(new Label { Text = field.Item1, Left = 8, Top = y + 3, Width = 100 });
                field.Item2.SetBounds(110, y, 300, 20);
                fields.Controls.Add(field.Item2);
                y += 26;
            }
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.SetBounds(240, y + 4, 80, 24);
            btnCancel.SetBounds(330, y + 4, 80, 24);
            fields.Controls.AddRange(new Control[] { btnOk, btnCancel });

            listPlayers.SelectedIndexChanged += ListPlayers_SelectedIndexChanged;
            Text = "Panasonic TV";
            ClientSize = new System.Drawing.Size(420, 320);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(listPlayers);
            Controls.Add(fields);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Shown += (s, e) => StartDiscovery();
        }

        public PanasonicTvProperty EditValue
        {
            get
            {
                return new PanasonicTvProperty { UniqueDeviceName = textUniqueDeviceName.Text, ApplicationUrl = textApplicationUrl.Text, MacAddress = textMacAddress.Text };
            }
            set
            {
                PanasonicTvProperty tv = value ?? new PanasonicTvProperty();
                textUniqueDeviceName.Text = tv.UniqueDeviceName;
                textApplicationUrl.Text = tv.ApplicationUrl;
                textMacAddress.Text = tv.MacAddress;
            }
        }

        private void StartDiscovery()
        {
            try
            {
                _Discovery = new PanasonicTvDiscovery();
                _Discovery.TopologyChanged += () => BeginInvoke((Action)ShowPlayers);
                _Discovery.StartScan();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ShowPlayers()
        {
            foreach (PanasonicTvPlayer player in _Discovery.Players)
            {
                if (!listPlayers.Items.Contains(player))
                    listPlayers.Items.Add(player);
            }
        }

        private void ListPlayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            PanasonicTvPlayer player = listPlayers.SelectedItem as PanasonicTvPlayer;
            if (player == null)
                return;
            textUniqueDeviceName.Text = player.UUID;
            // The discovery keys the URLs by the device name without its second part (see PanasonicTvDiscovery).
            string[] parts = player.UUID.Split('-');
            string sId = parts.Length == 5 ? parts[0] + "-" + parts[2] + "-" + parts[3] + "-" + parts[4] : player.UUID;
            string sUrl;
            if (_Discovery.ApplicationUrls.TryGetValue(sId, out sUrl))
                textApplicationUrl.Text = sUrl;
            try
            {
                textMacAddress.Text = NetworkTools.RequestMACAddress(player.IP);
            }
            catch (Exception ex)
            {
                // ARP is asked through Windows; elsewhere the address is typed.
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }
}
