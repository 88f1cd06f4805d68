/*
 * Edits one TTN connection config inside a DevExpress popup. Assigning EditValue stores the
 * config, or a fresh one for null, and copies its fields into the controls. The OK handler writes
 * the controls back into that same stored object and closes the popup through OwnerEdit, while
 * Cancel closes it without writing anything. OwnerEdit must therefore be set before either button
 * is clicked. The TLS checkbox sets the default port and, together with the accept-any checkbox,
 * decides which certificate controls are enabled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.AltbusProxy.XtraForms;

namespace Sydefen.Editors.TTN
{
    /// <summary>
    /// Form for editing a TTN server connection.
    /// NOTE: WinForms-Control for use with DevExpress PopupContainerEdit.
    /// </summary>
    public partial class ConnectionUserControl : UserControl
    {
        /// <summary>
        /// Reference to owner edit.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        // The config
        Definitions.TTN.TTNConnectionConfig Config = new Definitions.TTN.TTNConnectionConfig();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Object to edit. Should be a <c>Sydefen.Definitions.TTN.TTNConnectionConfig</c>.
        /// </summary>
        public Definitions.TTN.TTNConnectionConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                if (value != null)
                {
                    // The control keeps this reference, so a later OK writes its values straight
                    // into the caller's config.
                    Config = value;
                }
                else
                {
                    Config = new Definitions.TTN.TTNConnectionConfig();
                }

                FillControl();
            }
        }

        /// <summary>
        /// Intialize controls with values from the config.
        /// </summary>
        private void FillControl()
        {
            spinEdit_Timeout.Value = Config.ResponseTimeout;
            spinEdit_Port.Value = Config.Port;
            textEdit_Server.Text = Config.Server;
            textEdit_AppId.Text = Config.ApplicationId;
            // Decrypted with the same key string and null argument that button_OK_Click uses to
            // encrypt, so the two calls must stay matched.
            textEdit_AppKey.Text = Definitions.Crypto.DecryptStringAES(Config.ApplicationAccessKey, "YOUR_ENCRYPTION_KEY", null);
            textEdit_DeviceUUID.Text = Config.ClientId;
            checkEdit_UseWebsocket.Checked = Config.UseWebsocket;

            checkEdit_UseTls.Checked = Config.UseTls;
            // Restore the stored port, which the TLS CheckedChanged handler may have replaced.
            spinEdit_Port.Value = Config.Port;
            checkEdit_AcceptAnyCert.Checked = Config.AcceptAnyCertificate;
            textEdit_ServerCertificate.Text = Config.ServerCertificate;

            // A blank client id gets a new UID in the text box only; Config.ClientId changes only
            // if OK is pressed.
            if (string.IsNullOrEmpty(Config.ClientId))
            {
                textEdit_DeviceUUID.Text = Definitions.TTN.TTNConnectionConfig.GenerateUid();
            }

            // Recomputed here because the TLS handler runs only when Checked actually changes;
            // reopening with UseTls already true would otherwise leave stale enabled states.
            checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;
            if (!checkEdit_UseTls.Checked)
            {
                textEdit_ServerCertificate.Enabled = false;
            }
            else
            {
                textEdit_ServerCertificate.Enabled = !checkEdit_AcceptAnyCert.Checked;
            }
        }


        /// <summary>
        /// Check input values and store to the config object.
        /// </summary>
		private void button_OK_Click(object sender, EventArgs e)
        {
            // The designer limits the timeout to 5..20, so the Int16 conversion cannot overflow;
            // the port is likewise held to 1..65535.
            Config.ResponseTimeout = Convert.ToInt16(spinEdit_Timeout.Value);
            Config.Port = Convert.ToInt32(spinEdit_Port.Value);
            Config.Server = Convert.ToString(textEdit_Server.Text);
            Config.ApplicationId = Convert.ToString(textEdit_AppId.Text);
            // Stored encrypted; FillControl reverses this with the matching decrypt call.
            Config.ApplicationAccessKey = Definitions.Crypto.EncryptStringAES(Convert.ToString(textEdit_AppKey.Text), "YOUR_ENCRYPTION_KEY", null);
            Config.ClientId = Convert.ToString(textEdit_DeviceUUID.Text);
            Config.UseWebsocket = Convert.ToBoolean(checkEdit_UseWebsocket.Checked);

            Config.UseTls = checkEdit_UseTls.Checked;
            Config.AcceptAnyCertificate = checkEdit_AcceptAnyCert.Checked;
            Config.ServerCertificate = textEdit_ServerCertificate.Text;

            // Close popup
            OwnerEdit.ClosePopup();
        }

        /// <summary>
        /// Cancel editing. Close popup.
        /// </summary>
		private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Close popup
            OwnerEdit.CancelPopup();
        }

        /// <summary>
		/// Generation a new Connection UID.
		/// </summary>
        private void simpleButton_GenerateDeviceUUID_Click(object sender, EventArgs e)
        {
			// Replaces only the text; Config keeps its old id until OK is pressed.
			textEdit_DeviceUUID.Text = Definitions.TTN.TTNConnectionConfig.GenerateUid();
		}

        /// <summary>
        /// TLS checkbox changed.
        /// </summary>
        private void checkEdit_UseTls_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the box overwrites any port the user typed: 8883 when checked, 1883 when
            // unchecked.
            if (checkEdit_UseTls.Checked)
            {
                spinEdit_Port.Value = 8883;
            }
            else
            {
                spinEdit_Port.Value = 1883;
            }

            // Accept-any only makes sense with TLS, so it is disabled otherwise, and the
            // certificate field is enabled only when TLS is on and accept-any is off.
            checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;

            if (!checkEdit_UseTls.Checked)
            {
                textEdit_ServerCertificate.Enabled = false;
            }
            else
            {
                textEdit_ServerCertificate.Enabled = !checkEdit_AcceptAnyCert.Checked;
            }
        }

        /// <summary>
        /// AcceptAny checkbox changed.
        /// </summary>
        private void checkEdit_AcceptAnyCert_CheckedChanged(object sender, EventArgs e)
        {
            // Only the certificate field is touched; the accept-any checkbox's own enabled state
            // is managed by the TLS handler.
            textEdit_ServerCertificate.Enabled = !checkEdit_AcceptAnyCert.Checked;
        }
    }
}
