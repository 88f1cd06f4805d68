/*
 * Popup form for a Nanoleaf connection: server address, timeout, update interval and an
 * authentication token. Setting EditValue clones the incoming config, or makes a new one on null,
 * and copies it into the controls. OK writes the controls back into that working copy and closes
 * the owning popup, which lets the descriptor read it through EditValue. Authorize sends the
 * current inputs to NanoleafWrapper and keeps any token it returns.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using Sydefen.Definitions.Nanoleaf;
using Sydefen.Utils;
using Sydefen.ComponentUtils.Nanoleaf;
using System.Net;

namespace Sydefen.Editors.Nanoleaf
{
    public partial class ConnectionUC : UserControl
    {
        /// <summary>
        /// Must be set before OK or Cancel is clicked, because both dereference it.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        ConnectionConfig Config = new ConnectionConfig();

        /// <summary>
        /// No control shows the token, so it is kept here. It reaches Config only when OK or
        /// Authorize copies it in.
        /// </summary>
        String AuthToken = "";

        public ConnectionUC()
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
                // The clone keeps the caller's object unchanged until OK copies edits into this
                // copy.
                if (value != null)
                    Config = (ConnectionConfig)value.Clone();
                else
                    Config = new ConnectionConfig();
                FillControl();
            }
        }

        private void FillControl()
        {
            textEdit_IpAddress.Text = Config.Server;
            spinEditTimeout.Value = Config.Timeout;
            spinEdit_UpdateInterval.Value = Config.UpdateInterval;
            AuthToken = Config.AuthenticationToken;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.Server = Convert.ToString(textEdit_IpAddress.Text);
            // The designer limits both spin edits to 1–10, so Convert.ToInt16 always receives
            // values that fit in a short.
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
            Config.UpdateInterval = Convert.ToInt16(spinEdit_UpdateInterval.Value);
            Config.AuthenticationToken = AuthToken;
            this.OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.OwnerEdit.CancelPopup();
        }

        /// <summary>
        /// Current inputs are copied into Config first so the wrapper authorizes against what is on
        /// screen. A token obtained here is kept in AuthToken and saved into Config only when OK is
        /// clicked.
        /// </summary>
        private void simpleButton_Authorize_Click(object sender, EventArgs e)
        {
            Config.Server = Convert.ToString(textEdit_IpAddress.Text);
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
            Config.UpdateInterval = Convert.ToInt16(spinEdit_UpdateInterval.Value);
            Config.AuthenticationToken = AuthToken;
            NanoleafWrapper nl = new NanoleafWrapper(Config);

            String IPAddress;
            string authToken;
            string ErrorReason;
            HttpStatusCode httpStatusCode;
            bool result = nl.Authorize(out IPAddress, out authToken, out ErrorReason, out httpStatusCode);

            if (result == true)
            {
                AuthToken = authToken;
                labelControl_Result.Text = "OK";
            }
            else
            {
                // On failure the previous AuthToken is kept and the HTTP status code and reason
                // are shown.
                labelControl_Result.Text = "Fail";
                MsgBoxes.Error(String.Format("Error during authorization. You have to enable the pairing mode on the device first. Code={0}: {1}", httpStatusCode, ErrorReason));
            }
        }
    }
}
