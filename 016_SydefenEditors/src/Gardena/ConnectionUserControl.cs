/*
 * Edits a ConnectionConfig inside a popup. Setting EditValue stores a config and copies its fields
 * into the editors. OK writes the editors back into that stored config and closes the popup.
 * Cancel leaves the stored config as it was. A separate button asks GardenaWrapper for a user id
 * and shows it in the read-only key box.
 */
using Sydefen.Definitions.Gardena;
using System;
using System.Net;
using System.Windows.Forms;

namespace Sydefen.Editors.Gardena
{
    public partial class ConnectionUserControl : UserControl
    {
        /// <summary>
        /// Must be set before OK or Cancel is clicked, because both handlers call it without a null
        /// check.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        public ConnectionUserControl()
        {
            InitializeComponent();
        }

        public ConnectionConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                if (value != null)
                {
                    Config = (ConnectionConfig)value.Clone();
                }
                else
                {
                    // A null value resets the editor to a new default config rather than keeping
                    // the previous one.
                    Config = new ConnectionConfig();
                }
                FillControl();
            }
        }

        private ConnectionConfig Config = new ConnectionConfig();
        
        private void FillControl ()
        {
            textEdit_Server.Text = Config.Server;
            textEdit_User.Text = Config.User;
            textEdit_Password.Text = Config.Password;
            textEdit_AppKey.Text = Config.UserId;
            spinEditTimeout.Value = Config.Timeout;
        }
        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.Server = Convert.ToString(textEdit_Server.Text);
            Config.User = Convert.ToString(textEdit_User.Text);
            Config.Password = Convert.ToString(textEdit_Password.Text);
            Config.UserId = Convert.ToString(textEdit_AppKey.Text);
            // The designer limits the spin editor to 1 through 10, so the value fits in a short.
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);

            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        private void simpleButton_deConzGetUserKey_Click(object sender, EventArgs e)
        {
            // A temporary config is built here, so fetching the id never changes Config until OK
            // is clicked.
            ConnectionConfig config = new ConnectionConfig();
            config.Server = Convert.ToString(textEdit_Server.Text);
            config.User = Convert.ToString(textEdit_User.Text);
            config.Password = Convert.ToString(textEdit_Password.Text);
            config.Timeout = Convert.ToInt16(spinEditTimeout.Value);

            Sydefen.ComponentUtils.Gardena.GardenaWrapper _wrapper = new Sydefen.ComponentUtils.Gardena.GardenaWrapper(config);

            string ErrorText;
            Sydefen.ComponentUtils.Gardena.SessionTokenResponse SessionToken;
            HttpStatusCode ResponseCode;
            // The text box changes only when the call succeeds and both the token and its sessions
            // are non-null. Otherwise it keeps its text, and ErrorText and ResponseCode go unused.
            if (_wrapper.GetUserIdAndSessionToken(out ErrorText, out SessionToken, out ResponseCode) && SessionToken != null && SessionToken.sessions != null)
            {
                textEdit_AppKey.Text = SessionToken.sessions.user_id;
            }
        }
    }
}
