/*
 * Popup editor that edits an OCPP client connection config inside a host PopupContainerEdit.
 * Setting EditValue clones the given config, or creates a default one on null, and FillControl
 * copies it into the editors. OK writes every editor back into that working copy and closes the
 * popup. Cancel closes it without writing, so Config keeps what FillControl left. UpdateUrl keeps
 * a ws/wss URL preview and the certificate editors in step with the inputs.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions.OcppClient;
using Sydefen.Utils.Settings;


namespace Sydefen.Editors.OcppClient
    {
    public partial class ConnectionUC : UserControl
        {
        /// <summary>
        /// Must be assigned by the host before OK or Cancel is clicked, since both handlers call it
        /// directly.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        /// <summary>
        /// Working copy; the EditValue getter returns this same instance, so values written by OK
        /// are visible through it.
        /// </summary>
        private OcppConnectionConfig Config = new OcppConnectionConfig ();

        public OcppConnectionConfig EditValue
            {
            get => Config;
            // Because the incoming object is cloned, edits reach only Config and never the
            // caller's original.
            set
                {
                // Setter copies the settings and stores them as configuration.
                if (value != null)
                    { Config = (OcppConnectionConfig) value.Clone (); }
                else
                    { Config = new OcppConnectionConfig (); }
                FillControl ();
                }
            }

        public ConnectionUC ()
            {
            InitializeComponent ();
            }

        private void FillControl ()
            {
            // fill the controls with the given settings.
            spinEdit_Port.Value = Config.Port;
            spinEdit_PortSecure.Value = Config.PortSecure;
            spinEditTimeout.Value = Config.Timeout;
            textEdit_Server.Text = Config.BackendIp;
            textEdit_User.Text = Config.User;
            textEdit_Password.Text = Config.Password;
            checkEdit_Authentication.Checked = Config.Authentication;
            checkEdit_SecureWebsocket.Checked = Config.UseSecureconnection;
            textEdit_BaseUrl.Text = Config.BaseUrl;
            // Only an empty string, not null, is replaced by the certificate path from the server
            // config settings. It is stored in Config at once, so it stays there even if the popup
            // is cancelled.
            if (Config.Certificate == "")
                {
                var settingPath = ServerConfigSettingsManager.Singleton.GetCertificatePath ();
                Config.Certificate = settingPath;
                }
            textEdit_Certificate.Text = Config.Certificate;
            textEdit_CertificatePassword.Text = Config.CertificatePassword;
            // Runs last so the preview and certificate enablement reflect the loaded values.
            UpdateUrl ();
            }

        private void button_OK_Click (object sender, EventArgs e)
            {
            // Fill the config with the written values.
            Config.Port = (ushort) (Convert.ToUInt16 (spinEdit_Port.Value));
            // The designer limits the port spin edits to 1–65535 and the timeout to 1–120, so
            // these conversions fit ushort and short.
            Config.PortSecure = (ushort) (Convert.ToUInt16 (spinEdit_PortSecure.Value));
            Config.Timeout = (short) (Convert.ToInt16 (spinEditTimeout.Value));
            Config.BackendIp = Convert.ToString (textEdit_Server.Text);
            Config.Authentication = checkEdit_Authentication.Checked;
            Config.UseSecureconnection = checkEdit_SecureWebsocket.Checked;
            Config.User = Convert.ToString (textEdit_User.Text);
            Config.Password = Convert.ToString (textEdit_Password.Text);
            Config.BaseUrl = Convert.ToString (textEdit_BaseUrl.Text);
            Config.Certificate = Convert.ToString (textEdit_Certificate.Text);
            Config.CertificatePassword = Convert.ToString (textEdit_CertificatePassword.Text);
            // Config is fully written before the popup closes.
            OwnerEdit.ClosePopup ();
            }

        private void button_Cancel_Click (object sender, EventArgs e)
            {
            // Cancel and close the dialog.
            OwnerEdit.CancelPopup ();
            }

        /// <summary>
        /// Shared by the server and base URL editors to refresh the preview on each edit.
        /// </summary>
        private void EditValueChanged (object sender, EventArgs e)
            {
            UpdateUrl ();
            }

        // Update URL fragment from control inputs and enable/disable typical input depending on control states.
        private void UpdateUrl ()
            {
            // Enable or disable certificate selection depending on secure websocket selected.
            textEdit_Certificate.Enabled = checkEdit_SecureWebsocket.Checked;
            textEdit_CertificatePassword.Enabled = checkEdit_SecureWebsocket.Checked;


            string type = checkEdit_SecureWebsocket.Checked ? "wss" : "ws";
            string portstring = (checkEdit_SecureWebsocket.Checked ? spinEdit_PortSecure.Value.ToString () : spinEdit_Port.Value.ToString ());

            string urlFragment = $"{type}://{textEdit_Server.Text}:{portstring}/{textEdit_BaseUrl.Text}";

            labelControl_url.Text = urlFragment;
            }

        // Enable text input fields for authentication
        private void checkEdit_Authentication_CheckedChanged (object sender, EventArgs e)
            {
            bool bEnabled;
            // A chained assignment: the checkbox state enables the user and password editors and
            // their labels, and bEnabled just receives the same value.
            labelControl9.Enabled = labelControl10.Enabled = bEnabled = textEdit_Password.Enabled = textEdit_User.Enabled = checkEdit_Authentication.Checked;

            }

        // Enable text input fields for certificate selection
        private void checkEdit_SecureWebsocket_CheckedChanged (object sender, EventArgs e)
            {
            bool bEnabled;

            textEdit_CertificatePassword.Enabled = textEdit_Certificate.Enabled = checkEdit_SecureWebsocket.Checked;
            // The certificate editors and labels 7 and 8 follow the secure checkbox. UpdateUrl
            // then switches the scheme and port in the preview.
            labelControl8.Enabled = labelControl7.Enabled = bEnabled = textEdit_CertificatePassword.Enabled = textEdit_Certificate.Enabled = checkEdit_SecureWebsocket.Checked;
            UpdateUrl ();
            }
        }
}
