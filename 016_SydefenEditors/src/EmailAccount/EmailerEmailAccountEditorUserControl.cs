/*
 * Edits one e-mail account's sender identity, incoming POP3 settings, outgoing SMTP settings and
 * fetch options inside a DevExpress popup. The EditValue setter clones the incoming data, points
 * both _EmailData and _EmailAccountDataTmp at that clone and calls FillControl to copy every field
 * into the editors. After that, each change handler writes its control's value straight into
 * _EmailAccountDataTmp. The Set...State helpers only switch which dependent editors are enabled.
 * Apply and Cancel close the popup through OwnerEdit, which the host must assign before either
 * button is clicked.
 */
using System;
using System.Windows.Forms;
using Sydefen.Editor.WpfControls;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using XS = Sydefen.Utils.XmlStore;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.EmailAccount
{
    public partial class EmailerEmailAccountEditorUserControl : UserControl
    {
        /// <summary>
        /// Port texts written by the "standard port" buttons; the SSL variant is chosen whenever
        /// the matching SSL box is checked.
        /// </summary>
        private const string STANDARD_POP3_PORT = "110";
        private const string STANDARD_SSL_POP3_PORT = "995";
        private const string STANDARD_SMTP_PORT = "25";
        private const string STANDARD_SSL_SMTP_PORT = "587";

        public EmailerEmailAccountEditorUserControl()
        {
            InitializeComponent();
            InitUserControl();
        }

        /// <summary>
        /// Copies every stored setting into the editors; _EmailAccountDataTmp must already be set
        /// because the closing state calls read from it rather than from the parameter.
        /// </summary>
        private void FillControl(EmailAccountData EmailAccountSettings)
        {
            txtYourName.Text = EmailAccountSettings.YourName;
            txtEmailAddress.Text = EmailAccountSettings.EMail_Address;

            txtIncomingServer.Text = EmailAccountSettings.POP3_Server;
            txtPopPort.Text = EmailAccountSettings.POP3_Port.ToString();
            txtPopUser.Text = EmailAccountSettings.POP3_User;
            txtPopPassword.Text = EmailAccountSettings.POP3_Password;
            // Checkbox fields are loaded directly, except SMTP_Auth, which reaches
            // chkOutgoingRequiresAuth only through SetSMTPAutheticationState below.
            chkPopRequiresSecureAuth.Checked = EmailAccountSettings.POP3_Logon_Req_Secure_Password_Auth;
            chkPopSSL.Checked = EmailAccountSettings.POP3_SSL;

            txtOutgoingServer.Text = EmailAccountSettings.SMTP_Server;
            txtOutgoingPort.Text = EmailAccountSettings.SMTP_Port.ToString();
            txtOutgoingUser.Text = EmailAccountSettings.SMTP_User;
            txtOutgoingPwd.Text = EmailAccountSettings.SMTP_Password;
            chkOutgoingSSL.Checked = EmailAccountSettings.SMTP_SSL;
            // SMTP_FetchMailBeforeSend is loaded into chkRegisterPopBeforeSend.
            chkRegisterPopBeforeSend.Checked = EmailAccountSettings.SMTP_FetchMailBeforeSend;
            // Loaded before SetSMTPAutheticationState runs, because that method reads this box to
            // decide whether the SMTP user and password editors are enabled.
            chkSameSettingsAsPop.Checked = EmailAccountSettings.SMTP_SameAsPOP3;

            txtReceiverPollingIntervall.Text = EmailAccountSettings.POP3_AutoFetchInterval.ToString();
            chkLeaveCopyOnServer.Checked = EmailAccountSettings.POP3_LeaveMailCopyOnServer;
            chkRemoveAfterGivenDays.Checked = EmailAccountSettings.POP3_AutoDeleteMailsFromServer;
            txtRemoveAfterDays.Text = EmailAccountSettings.POP3_DeleteMailsOnSeverAfterDays.ToString();

            checkEdit_FetchOnlyLatest.Checked = EmailAccountSettings.POP3_FetchOnlyLatest;
            textEditFetchLastDays.Text = EmailAccountSettings.POP3_LastDaysToFetch.ToString();

            // The state helpers come last so that they see the final checkbox values loaded above.
            SetSMTPAutheticationState(_EmailAccountDataTmp.SMTP_Auth);
            SetLeaveMailCopyOnServerState(_EmailAccountDataTmp.POP3_LeaveMailCopyOnServer);
            SetFetchOnlyLatestState(checkEdit_FetchOnlyLatest.Checked);
        }

        private void InitUserControl()
        {}

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Makes the working object the committed one before the popup closes, so that the
            // owner reads the edited data.
            _EmailData = _EmailAccountDataTmp;
            OwnerEdit.ClosePopup();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves both data fields untouched and only asks the owner editor to cancel its
            // popup.
            OwnerEdit.CancelPopup();
        }

        private void txtYourName_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.YourName = txtYourName.Text;
        }

        private void txtEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.EMail_Address = txtEmailAddress.Text;
        }

        private void txtIncomingServer_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.POP3_Server = txtIncomingServer.Text;
        }

        private void txtPopPort_EditValueChanged(object sender, EventArgs e)
        {
            // Empty text is skipped, so the port keeps its previous value while the field is
            // blank.
            if (!string.IsNullOrEmpty(txtPopPort.Text))
                _EmailAccountDataTmp.POP3_Port = Convert.ToInt32(txtPopPort.Text.Replace(".", "").Replace(",", ""));
        }

        private void chkPopSSL_CheckedChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.POP3_SSL = chkPopSSL.Checked;
        }

        private void txtPopUser_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.POP3_User = txtPopUser.Text;
        }

        private void txtPopPassword_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.POP3_Password = txtPopPassword.Text;
        }

        private void chkPopRequiresSecureAuth_CheckedChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.POP3_Logon_Req_Secure_Password_Auth = (chkPopRequiresSecureAuth.Checked);
        }

        private void txtOutgoingServer_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.SMTP_Server = txtOutgoingServer.Text;
        }

        private void txtOutgoingPort_EditValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtOutgoingPort.Text))
                _EmailAccountDataTmp.SMTP_Port = Convert.ToInt32(txtOutgoingPort.Text.Replace(".", "").Replace(",", ""));
        }

        private void chkOutgoingSSL_CheckedChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.SMTP_SSL = chkOutgoingSSL.Checked;
        }

        private void chkOutgoingRequiresAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Errors are logged and swallowed so that a failure here cannot escape the event
            // handler.
            try
            {
                _EmailAccountDataTmp.SMTP_Auth = chkOutgoingRequiresAuth.Checked;
                // When called from here, the Checked value written back inside the helper equals
                // the current one, so the box is not toggled again.
                SetSMTPAutheticationState(chkOutgoingRequiresAuth.Checked);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void chkRegisterPopBeforeSend_CheckedChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.SMTP_FetchMailBeforeSend = chkRegisterPopBeforeSend.Checked;
        }

        /// <summary>
        /// Enables the SMTP user and password editors only when authentication is on and "same as
        /// POP" is off; auth on and same off gives enabled, and every other combination gives
        /// disabled. The "same as POP" box itself is usable only while authentication is on.
        /// </summary>
        private void SetSMTPAutheticationState(bool AuthenticationRequired)
        {
            chkOutgoingRequiresAuth.Checked = AuthenticationRequired;
            chkSameSettingsAsPop.Enabled = AuthenticationRequired;

            if ( AuthenticationRequired && !chkSameSettingsAsPop.Checked)
            {
                txtOutgoingPwd.Enabled = true;
                txtOutgoingUser.Enabled = true;
            }
            else
            {
                txtOutgoingPwd.Enabled = false;
                txtOutgoingUser.Enabled = false;
            }
        }

        private void btnSetStandardPopPort_Click(object sender, EventArgs e)
        {           
            // Setting Text here goes through the normal port change handler, so the chosen port
            // reaches the data like a typed value.
            txtPopPort.Text = ( chkPopSSL.Checked ? STANDARD_SSL_POP3_PORT : STANDARD_POP3_PORT );
        }

        private void btnSetSMTPStandardPort_Click(object sender, EventArgs e)
        {
            txtOutgoingPort.Text = (chkOutgoingSSL.Checked ? STANDARD_SSL_SMTP_PORT : STANDARD_SMTP_PORT);
        }

        private void chkLeaveCopyOnServer_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _EmailAccountDataTmp.POP3_LeaveMailCopyOnServer = chkLeaveCopyOnServer.Checked;
                // Updates the enabled state of the dependent delete-after-days controls to match
                // the new checkbox value.
                SetLeaveMailCopyOnServerState(chkLeaveCopyOnServer.Checked);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The delete-after-days box is usable only while copies stay on the server, and its day
        /// count only when both boxes are checked; leave true and remove true gives an editable
        /// count, and anything else disables it.
        /// </summary>
        private void SetLeaveMailCopyOnServerState(bool LeaveCopyOnServer)
        {
            chkRemoveAfterGivenDays.Enabled = LeaveCopyOnServer;

            if (chkRemoveAfterGivenDays.Checked && LeaveCopyOnServer)
            {
                txtRemoveAfterDays.Enabled = true;
            }
            else
            {
                txtRemoveAfterDays.Enabled = false;
            }
        }
        private void SetFetchOnlyLatestState(bool fetchOnlyLatest)
        {
            // The day-count editor follows the fetch-only-latest box; its stored value is kept
            // when the box is disabled.
            textEditFetchLastDays.Enabled = fetchOnlyLatest;
        }

        private void checkEdit_RestrictFetchToLastDays_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _EmailAccountDataTmp.POP3_FetchOnlyLatest = checkEdit_FetchOnlyLatest.Checked;
                SetFetchOnlyLatestState(checkEdit_FetchOnlyLatest.Checked);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void chkRemoveAfterGivenDays_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _EmailAccountDataTmp.POP3_AutoDeleteMailsFromServer = chkRemoveAfterGivenDays.Checked;
                // Passes the leave-copy box rather than this box, because the helper reads this
                // box's Checked itself and needs the other one as its parameter.
                SetLeaveMailCopyOnServerState(chkLeaveCopyOnServer.Checked);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void txtRemoveAfterDays_EditValueChanged(object sender, EventArgs e)
        {
            // Same parsing rule as the port fields: blank text is ignored, and dots and commas are
            // removed before conversion.
            if (!string.IsNullOrEmpty(txtRemoveAfterDays.Text))
                _EmailAccountDataTmp.POP3_DeleteMailsOnSeverAfterDays = Convert.ToInt32(txtRemoveAfterDays.Text.Replace(".", "").Replace(",", ""));
        }
        private void txtLastDaysToFetch_EditValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textEditFetchLastDays.Text))
                _EmailAccountDataTmp.POP3_LastDaysToFetch = Convert.ToInt32(textEditFetchLastDays.Text.Replace(".", "").Replace(",", ""));
        }

        private void txtReceiverPollingIntervall_EditValueChanged(object sender, EventArgs e)
        {
            // The polling interval editor sets no mask, so any non-numeric text that remains after
            // removing separators makes Convert.ToInt32 throw here.
            if (!string.IsNullOrEmpty(txtReceiverPollingIntervall.Text))
                _EmailAccountDataTmp.POP3_AutoFetchInterval = Convert.ToInt32(txtReceiverPollingIntervall.Text.Replace(".", "").Replace(",", ""));
        }

        private void txtOutgoingUser_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.SMTP_User = txtOutgoingUser.Text;
        }      

        private void txtOutgoingPwd_EditValueChanged(object sender, EventArgs e)
        {
            _EmailAccountDataTmp.SMTP_Password = txtOutgoingPwd.Text;
        }

        private void chkSameSettingsAsPop_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _EmailAccountDataTmp.SMTP_SameAsPOP3 = chkSameSettingsAsPop.Checked;
                // Re-evaluates the SMTP credential editors with the current authentication choice,
                // since toggling "same as POP" alone changes whether they are enabled.
                SetSMTPAutheticationState(chkOutgoingRequiresAuth.Checked);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
