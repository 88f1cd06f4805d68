/*
 * Popup panel for editing a ZigbeeLightLink connection config. Setting EditValue stores a clone of
 * the given config, or a new default one for null, and copies its fields into the controls through
 * FillControl. OK writes the control values back into that same Config, sets the driver from
 * whichever check box is ticked, and closes the owner popup. Cancel only cancels the popup.
 * Discover fills the server combo from a map of server names to ports, and picking a server copies
 * its port into the port field. Get-user-key asks the server chosen in the combo for a key and
 * puts the result into the key box.
 */
using DevExpress.XtraEditors;

using Sydefen.Resources;
using Sydefen.Utils;

using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Sydefen.Editors.ZigbeeLightLink
{
    public partial class ConnectionUserControl : UserControl
    {
        /// <summary>
        /// Popup editor that hosts this control; OK and Cancel call it, so it must be set before
        /// either button is pressed (EditorDescriptorConnection sets it on every popup).
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Working copy that the controls edit; the EditValue getter returns it, including whatever
        /// OK has written into it.
        /// </summary>
        Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig Config = new Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig();
        /// <summary>
        /// Map of server name to port that Discover fills; it stays null until the first discovery
        /// run.
        /// </summary>
        private Dictionary<string, int> deConzServer;

        public ConnectionUserControl()
        {
            InitializeComponent();

            RefreshDevices();
        }

        public Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig EditValue
        {
            set
            {
                if (value != null)
                    Config = (Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig)value.Clone();
                else
                    Config = new Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig();
                FillControl();
            }
            get { return Config; }
        }

        private void RefreshDevices()
        { 
        }


        private void FillControl()
        {
            // If Driver is neither value, both boxes end up unchecked.
            chkDeConz.Checked = Config.Driver == Sydefen.Definitions.ZigbeeLightLink.Driver.deConz;
            chkDeRfUsb.Checked = Config.Driver == Sydefen.Definitions.ZigbeeLightLink.Driver.deRfUsb;

            this.cmbEdit_deConzServer.Text = Config.deConzServer;
            this.spinEdit_deConzPort.Value = Config.deConzPort;
            this.textEdit_deConzUser.Text = Config.deConzUser;
            this.textEdit_deConzUserKey.Text = Config.deConzUserKey;
            this.spinEditTimeout.Value = Config.Timeout;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // With neither box checked, Driver keeps the value it had when the popup opened.
            if (chkDeConz.Checked)
                Config.Driver = Sydefen.Definitions.ZigbeeLightLink.Driver.deConz;
            else
                if (chkDeRfUsb.Checked)
                Config.Driver = Sydefen.Definitions.ZigbeeLightLink.Driver.deRfUsb;

            Config.deConzServer = Convert.ToString(cmbEdit_deConzServer.Text);
            Config.deConzUser = Convert.ToString(textEdit_deConzUser.Text);
            Config.deConzUserKey = Convert.ToString(textEdit_deConzUserKey.Text);
            Config.deConzPort = (int)spinEdit_deConzPort.Value;
            // Convert.ToInt16 raises an OverflowException for a spin value outside the Int16
            // range.
            Config.Timeout = Convert.ToInt16(this.spinEditTimeout.Value);

            // Closing the popup makes the owner ask for the result, which
            // EditorDescriptorConnection answers by reading EditValue.
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Closes without writing the control values into Config.
            OwnerEdit.CancelPopup();
        }

        private void ShowSelectedOptionsTab()
        {
            // Only a deConz page exists, so choosing deRfUsb leaves the selected tab as it is.
            if (chkDeConz.Checked)
                tabCrtlService.SelectedTabPage = tabPage_deConz;
        }

        /// <summary>
        /// Handler for chkDeConz. Clearing the other box makes the two boxes act as one choice;
        /// unticking this box leaves both clear.
        /// </summary>
        private void chkProwl_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDeConz.Checked)
            {
                chkDeRfUsb.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Handler for chkDeRfUsb; it mirrors the deConz handler.
        /// </summary>
        private void chkPushover_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDeRfUsb.Checked)
            {
                chkDeConz.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        private void simpleButton_deConzDiscover_Click(object sender, EventArgs e)
        {
            // Discovery uses a separate config with only Timeout set, not the values being edited.
            var config = new Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig();
            config.Timeout = 5000;
            var lightLink = new Sydefen.ComponentUtils.ZigbeeLightLink.ZigbeeLightLinkWrapper(config);
            string url = null, port = null;
            bool result = lightLink.Discover(out deConzServer, out url, out port);

            this.cmbEdit_deConzServer.Properties.Items.Clear();
            foreach (var key in deConzServer.Keys)
            { 
                this.cmbEdit_deConzServer.Properties.Items.Add(key);
            }
            // Example: with two discovered servers, the first is selected and its port fills the
            // spin edit. Setting SelectedIndex also raises SelectedIndexChanged, which sets the
            // same port.
            if (this.cmbEdit_deConzServer.Properties.Items.Count > 0)
            {
                this.cmbEdit_deConzServer.SelectedIndex = 0;
                string server = Convert.ToString(this.cmbEdit_deConzServer.SelectedItem);
                this.spinEdit_deConzPort.Value = deConzServer[server];
            }
        }

        private void simpleButton_deConzGetUserKey_Click(object sender, EventArgs e)
        {
            var config = new Sydefen.Definitions.ZigbeeLightLink.ConnectionConfig();
            // The key request uses the server chosen in the combo and the current port field, not
            // the stored Config.
            config.deConzServer = Convert.ToString(this.cmbEdit_deConzServer.SelectedItem);
            config.deConzPort = (int)this.spinEdit_deConzPort.Value;
            config.Timeout = 5000;
            var lightLink = new Sydefen.ComponentUtils.ZigbeeLightLink.ZigbeeLightLinkWrapper(config);

            string userKey, err;
            // On success the key only fills the text box; Config receives it when OK is pressed.
            bool result = lightLink.AddUserAndGetKey(this.textEdit_deConzUser.Text, out userKey, out err);
            if (!result)
            {
                MsgBoxes.Error(VisualRes.PHILIPS_DECONZ_CONNECTION_ERROR);
            }
            else
            { 
                this.textEdit_deConzUserKey.Text = userKey;
            }
        }

        private void cmbEdit_deConzServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            var server = Convert.ToString(this.cmbEdit_deConzServer.SelectedItem);
            // A server name typed by hand that is not in the discovered map leaves the port
            // unchanged.
            if (deConzServer.ContainsKey(server))
            {
                this.spinEdit_deConzPort.Value = deConzServer[server];
            }
        }
    }
}
