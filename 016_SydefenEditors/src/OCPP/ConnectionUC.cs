/*
 * Edits a connection configuration inside a popup panel. Setting EditValue loads a config into
 * Config, fills the controls and refreshes the URL preview. OK writes the control values back into
 * Config and closes the owning popup, while Cancel only cancels the popup. Changes to server,
 * ports, base URL and the secure checkbox keep the preview and the certificate fields up to date.
 * OwnerEdit must be set before either button is clicked.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.OCPP
{
    public partial class ConnectionUC : UserControl
    {
        public ConnectionUC()
        {
            InitializeComponent();
        }

        public ConnectionConfig EditValue
        {
            get => Config;
            set
            {
                if (value != null)
                {
                    // Keeps the result of Clone rather than the passed object; null gives a
                    // default config.
                    Config = (ConnectionConfig) value.Clone();
                }
                else
                {
                    Config = new ConnectionConfig();
                }
                FillControl();
            }
        }

        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        private ConnectionConfig Config = new ConnectionConfig();

        private void FillControl()
        {
            spinEdit_Port.Value = Config.Port;
            spinEdit_PortSecure.Value = Config.PortSecure;
            spinEditTimeout.Value = Config.Timeout; 
            textEdit_Server.Text = Config.LocalIp;
            checkEdit_SecureWebsocket.Checked = Config.UseSecureconnection;
            textEdit_BaseUrl.Text = Config.BaseUrl;
            // An empty certificate path is filled from the server settings and stored in Config,
            // so the getter returns it even after Cancel.
            if (Config.Certificate == "")
            {
                Config.Certificate = ServerConfigSettingsManager.Singleton.GetCertificatePath();
            }

            textEdit_Certificate.Text = Config.Certificate;
            textEdit_CertificatePassword.Text = Config.CertificatePassword;

		    // Runs last so the preview and field enablement match the loaded values.
		    UpdateUrl();
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The spin editors limit ports to 1–65535 and timeout to 1–120, so these conversions
            // stay in range.
            Config.Port = Convert.ToUInt16(spinEdit_Port.Value);
            Config.PortSecure = Convert.ToUInt16(spinEdit_PortSecure.Value);
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
            Config.LocalIp = Convert.ToString(textEdit_Server.Text);
            Config.UseSecureconnection = checkEdit_SecureWebsocket.Checked;
            Config.BaseUrl = Convert.ToString(textEdit_BaseUrl.Text);
            Config.Certificate = Convert.ToString(textEdit_Certificate.Text);
            Config.CertificatePassword = Convert.ToString(textEdit_CertificatePassword.Text);

            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            UpdateUrl();
        }

        private void UpdateUrl()
        {
            textEdit_Certificate.Enabled = checkEdit_SecureWebsocket.Checked;
            textEdit_CertificatePassword.Enabled = checkEdit_SecureWebsocket.Checked;
            string protocol = checkEdit_SecureWebsocket.Checked ? "wss" : "ws";
            string port = checkEdit_SecureWebsocket.Checked ? spinEdit_PortSecure.Value.ToString() : spinEdit_Port.Value.ToString();
            string url = protocol + "://" +  textEdit_Server.Text + ":" + port + "/" + textEdit_BaseUrl.Text;
            labelControl_url.Text = url;
        }
    }
}
