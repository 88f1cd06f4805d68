/*
 * Edits an MQTT client connection config shown in a popup of a PopupContainerEdit. Setting
 * EditValue copies the given config into Config and pushes it into the controls through
 * FillControl. Reading EditValue or pressing OK copies the controls back through
 * FillConfigFromControl. The bridge check box enables the whole group, TLS enables the accept-any
 * box, and the certificate field is enabled only with TLS on and accept-any off.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions.MqttClient;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.MqttBroker
{
    public partial class BridgeClientConnectionUserControl : XtraUserControl
    {
        /// <summary>
        /// Working copy owned by this control; it is replaced on every EditValue set.
        /// </summary>
        private MqttClientConnectionConfig Config = new MqttClientConnectionConfig();

        /// <summary>
        /// Popup host that OK closes and Cancel cancels; it must be assigned before either button
        /// is clicked.
        /// </summary>
        public PopupContainerEdit OwnerEdit;


        public BridgeClientConnectionUserControl()
        {
            InitializeComponent();
        }

        public MqttClientConnectionConfig EditValue
        {
            get
            {
                // Reads the controls into Config first, so the result reflects current edits; the
                // same instance comes back each time until the next set.
                FillConfigFromControl();

                return Config;
            }
            set
            {
                if (value != null)
                {
                    // Cloned so that edits in the popup don't alter the caller's object; null
                    // starts from a default config.
                    Config = (MqttClientConnectionConfig)value.Clone();
                }
                else
                {
                    Config = new MqttClientConnectionConfig();
                }

                FillControl();
            }
        }

       

        private void FillConfigFromControl()
        {
            Config.Server = Convert.ToString(textEdit_Server.Text);
            Config.Port = Convert.ToInt32(spinEdit_Port.Value);
            Config.User = Convert.ToString(textEdit_User.Text);
            Config.Password = Convert.ToString(textEdit_Password.Text);
            // The timeout spin range of 1000 to 20000 fits Int16, whose maximum is 32767.
            Config.ResponseTimeout = Convert.ToInt16(spinEdit_Timeout.Value);
            Config.ClientId = Convert.ToString(textEdit_DeviceUUID.Text);
            Config.UseWebsocket = Convert.ToBoolean(checkEdit_UseWebsocket.Checked);
            Config.UseTls = checkEdit_UseTls.Checked;
            Config.AcceptAnyCerificate = checkEdit_AcceptAnyCert.Checked;
            Config.ServerCertificate = textEdit_ServerCert.Text;
            Config.EnableClient = checkEdit_EnableBridge.Checked;
        }

        private void FillControl()
        {
            textEdit_Server.Text = Config.Server;
            spinEdit_Port.Value = Config.Port;
            textEdit_User.Text = Config.User;
            textEdit_Password.Text = Config.Password;
            spinEdit_Timeout.Value = Config.ResponseTimeout;
            textEdit_DeviceUUID.Text = Config.ClientId;
            checkEdit_UseWebsocket.Checked = Config.UseWebsocket;
            checkEdit_UseTls.Checked = Config.UseTls;
            checkEdit_AcceptAnyCert.Checked = Config.AcceptAnyCerificate;
            textEdit_ServerCert.Text = Config.ServerCertificate;

            // Only the text box gets the generated id; Config.ClientId stays empty until the
            // controls are read back.
            if (String.IsNullOrEmpty(Config.ClientId))
            {
                textEdit_DeviceUUID.Text = MqttClientConnectionConfig.GenerateUid();
            }

            // Repeats the CheckedChanged rules so enable states match the loaded values, e.g. TLS
            // on and accept-any off enables the certificate field.
            checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;
            if (!checkEdit_UseTls.Checked)
            {
                textEdit_ServerCert.Enabled = false;
            }
            else
            {
                textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
            }

            // Chained assignment: sets the check box, then enables the group to match it.
            groupBox1.Enabled = checkEdit_EnableBridge.Checked = Config.EnableClient;
        }

       


        private void button_OK_Click(object sender, EventArgs e)
        {
            // Stores the edits before closing so the owner reads the updated Config.
            FillConfigFromControl();
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        private void simpleButton_GenerateDeviceUUID_Click(object sender, EventArgs e)
        {
            textEdit_DeviceUUID.Text = MqttClientConnectionConfig.GenerateUid();
        }

        private void checkEdit_UseTls_CheckedChanged(object sender, EventArgs e)
        {
            checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;
            if (!checkEdit_UseTls.Checked)
            {
                textEdit_ServerCert.Enabled = false;
                return;
            }

            textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
        }

        private void checkEdit_AcceptAnyCert_CheckedChanged(object sender, EventArgs e)
        {
            textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
        }

        private void checkEdit_EnableBridge_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = checkEdit_EnableBridge.Checked;
        }
    }
}
