/*
 * Lets a user edit a Loxone connection configuration inside a DevExpress popup. Setting EditValue
 * stores a clone of the given config, or a new one for null, and copies its fields into the
 * controls. OK builds a fresh config from the controls into Config and closes the popup; Cancel
 * closes it and leaves Config as it was. Test and read-serial work from the current, unconfirmed
 * control values and never change Config.
 */
using System;
using System.Linq;
using Sydefen.Definitions.Loxone;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.ComponentUtils.Loxone;

namespace Sydefen.Editors.Loxone
{
    public partial class ConnectionUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Must be set before OK or Cancel is clicked, because both handlers call methods on it.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        /// <summary>
        /// The value that EditValue returns. Only the setter and the OK button replace it.
        /// </summary>
        ConnectionConfig Config = new ConnectionConfig();
        public ConnectionUserControl()
        {
            InitializeComponent();
        }

        #region CustomEditor Implementation
        public ConnectionConfig EditValue
        {
            get { return Config; }
            set
            {
                // Null is replaced with a new config, so the getter never returns null.
                if (value != null)
                {
                    Config = (ConnectionConfig)value.Clone();
                }
                else
                {
                    Config = new ConnectionConfig();
                }
                FillControl();
            }
        }
        #endregion

        /// <summary>
        /// Keep the TLS line before the port line; if the order is swapped, the stored port is
        /// overwritten.
        /// </summary>
        void FillControl()
        {
            this.textEdit_Server.Text = Config.Server;
            // The TLS box first: its change sets the port to 443 or 80, which the stored port replaces.
            this.checkEdit_Tls.Checked = Config.UseTls;
            this.spinEdit_Port.Value = Config.Port;
            this.textEdit_User.Text = Config.User;
            this.textEdit_Password.Text = Config.Password;
            this.spinEdit_Timeout.Value = Config.ResponseTimeout;
            this.textEdit_DeviceUUID.Text = Config.DeviceUuid;
            this.checkEdit_UseWebsocket.Checked = Config.UseWebsocket;
            this.checkEdit_EncryptCommunication.Checked = Config.EncryptCommunication;
            this.checkEdit_UseToken.Checked = Config.UseTokens;
            this.checkEdit_CLoud.Checked = Config.CloudConnection;
            this.textEdit_Serial.Text = Config.Serial;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Only OK replaces Config. After Cancel, EditValue still returns what the setter last
            // stored.
            Config = GetConnection();

            this.OwnerEdit.ClosePopup();
        }

        /// <summary>
        /// Reads every field from the controls into a new object, so the result never shares state
        /// with Config.
        /// </summary>
        private ConnectionConfig GetConnection()
        {
            ConnectionConfig config = new ConnectionConfig();

            config.Server = Convert.ToString(this.textEdit_Server.Text);
            // The port spinner allows up to 65535.
            config.Port = Convert.ToInt32(this.spinEdit_Port.Value);
            config.User = Convert.ToString(this.textEdit_User.Text);
            config.Password = Convert.ToString(this.textEdit_Password.Text);
            // This narrowing cannot overflow: the timeout spinner is limited to 1000–20000, and a
            // short holds up to 32767.
            config.ResponseTimeout = Convert.ToInt16(this.spinEdit_Timeout.Value);
            config.DeviceUuid = Convert.ToString(this.textEdit_DeviceUUID.Text);
            config.UseWebsocket = Convert.ToBoolean(this.checkEdit_UseWebsocket.Checked);
            config.EncryptCommunication = Convert.ToBoolean(this.checkEdit_EncryptCommunication.Checked);
            config.UseTokens = Convert.ToBoolean(this.checkEdit_UseToken.Checked);
            config.CloudConnection = Convert.ToBoolean(this.checkEdit_CLoud.Checked);
            config.UseTls = Convert.ToBoolean(this.checkEdit_Tls.Checked);
            config.Serial = this.textEdit_Serial.Text;

            return config;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.OwnerEdit.CancelPopup();
        }

        private void simpleButton_GenerateDeviceUUID_Click(object sender, EventArgs e)
        {
            this.textEdit_DeviceUUID.Text = ConnectionConfig.GenerateUid();
        }

        /// <summary>
        /// Any user toggle also replaces a custom port with the default for that mode; for example,
        /// 8080 becomes 443 when TLS is checked.
        /// </summary>
        private void checkEdit_Tls_CheckedChanged(object sender, EventArgs e)
        {
            // This also fires when FillControl sets the TLS box, before it sets the stored port.
            this.spinEdit_Port.Value = this.checkEdit_Tls.Checked ? 443 : 80;
        }

        private void simpleButton_ReadSerial_Click(object sender, EventArgs e)
        {
            // Only the server text is passed; port, TLS and credentials are not part of this
            // request.
            if (LoxoneWrapper.Request_ApiKeyInfo(this.textEdit_Server.Text, out ApiKeyResponseRoot resp))
            {
                if (resp.Response != null && resp.Response.DecodedValue != null)
                {
                    // Colons are removed, so "AB:CD" is stored as "ABCD".
                    this.textEdit_Serial.Text = resp.Response.DecodedValue.Serial.Replace(":", "");
                }
                else
                {
                    MsgBoxes.Error("No seriel field in the response.");
                }
            }
            else
            {
                MsgBoxes.Error("Error requesting info from the Loxone device with the defined ip.");
            }
        }

        private void simpleButton_TestConnection_Click(object sender, EventArgs e)
        {
            // The test uses the values currently in the controls, so the user can try settings
            // before pressing OK.
            LoxoneWrapper LoxoneControlCyteza = new LoxoneWrapper(GetConnection());

            // Of the out values, only the error text is used; it is shown if the connection fails.
            if (LoxoneControlCyteza.Connect(
                0,
                false,
                out GetTokenResponseRoot _,
                true,
                out string _,
                out string _,
                out string errorText,
                false,
                false
                ))
            {
                this.labelControl_TestResult.Text = "Success.";
                // The connection is closed only after a successful connect; the failure branch
                // never calls Close.
                LoxoneControlCyteza.Close();
            }
            else
            {
                this.labelControl_TestResult.Text = "Error.";
                MsgBoxes.Error(errorText);
                return;
            }

        }
    }
}
