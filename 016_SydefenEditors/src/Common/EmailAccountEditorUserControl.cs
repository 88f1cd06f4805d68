/*
 * Popup panel that edits an EmailAccountData: server, port, authentication, SSL, user, password,
 * display name and address. Setting EditValue stores the result of Clone, or a new object for
 * null, and fills the controls. Every control's change handler then writes its new value into that
 * same object through emailSettingEditChanges. Apply closes the owning popup edit so the owner can
 * read EditValue; Cancel closes it without accepting a result.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using Sydefen.Utils;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Common
{
    public partial class EmailAccountEditorUserControl : UserControl
    {
        /// <summary>
        /// Must be set before Apply or Cancel is clicked, since both buttons call into it.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        public EmailAccountEditorUserControl()
        {
            InitializeComponent();
        }

        private EmailAccountData _EmailSettingTmp;
        public EmailAccountData EditValue
        {
            get
            { return _EmailSettingTmp; }
            set
            {
                if (value != null)
                    _EmailSettingTmp = (EmailAccountData)value.Clone();
                else
                    _EmailSettingTmp = new EmailAccountData();

                // Assigned before the controls are filled, because filling raises the change
                // handlers, and they write into emailSettingEditChanges. Otherwise they would
                // write into the previous object, or hit null on the first fill.
                emailSettingEditChanges = _EmailSettingTmp;
                   
                FillThisUserControl(_EmailSettingTmp);
            }
        }

        /// <summary>
        /// After each EditValue set this refers to the same object as _EmailSettingTmp, so every
        /// handler edit lands directly in the value that EditValue returns.
        /// </summary>
        EmailAccountData emailSettingEditChanges;

        private void FillThisUserControl(EmailAccountData EmailSettings)
        {
            txtServer.Text = EmailSettings.SMTP_Server;
            // The designer limits the spin editor to values from 1 to 65536.
            spinEditPort.Value = (decimal)EmailSettings.SMTP_Port;
            txtUser.Text = EmailSettings.SMTP_User;
            txtPassword.Text = EmailSettings.SMTP_Password;

            chkAuthentication.Checked = EmailSettings.SMTP_Auth;
            chkSSL.Checked            = EmailSettings.SMTP_SSL;

            // Enable(s)/disable(s)
            txtUser.Enabled = chkAuthentication.Checked;
            // Set here as well as in chkAuthentication_CheckedChanged, because assigning Checked
            // its current value may not raise CheckedChanged.
            txtPassword.Enabled = chkAuthentication.Checked;
            txtYourName.Text = EmailSettings.YourName;
            txtEmailAddress.Text = EmailSettings.EMail_Address;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the popup without accepting a result.
            OwnerEdit.CancelPopup();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                    // Both fields already hold the same object, so the edited settings are in
                    // place before ClosePopup makes the owner's QueryResultValue read EditValue.
                    _EmailSettingTmp = emailSettingEditChanges;
                    OwnerEdit.ClosePopup();
            }
            catch (Exception eerr)
            {
                // Errors raised while closing are shown to the user and logged, not rethrown.
                MsgBoxes.Error(eerr.Message);
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void chkAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Inaktivität steuern
                txtUser.Enabled = chkAuthentication.Checked;
                txtPassword.Enabled = chkAuthentication.Checked;
                // The user and password texts stay in the settings even when authentication is
                // switched off.
                emailSettingEditChanges.SMTP_Auth = chkAuthentication.Checked;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtServer_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_Server = txtServer.Text;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtPort_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_Port = Convert.ToInt32(spinEditPort.Value);
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void chkSSL_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_SSL = chkSSL.Checked;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtUser_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_User = txtUser.Text;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtPassword_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.SMTP_Password = txtPassword.Text;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtYourName_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.YourName = txtYourName.Text;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void txtEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                emailSettingEditChanges.EMail_Address = txtEmailAddress.Text;
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }

        private void spinEditPort_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt32 rounds a fractional value to the nearest integer, with ties
                // going to the even number: 80.5 becomes 80 and 81.5 becomes 82.
                emailSettingEditChanges.SMTP_Port = Convert.ToInt32(spinEditPort.Value);
            }
            catch (Exception eerr)
            {
                SimpleTrace.Error(eerr.ToString());
            }
        }
    }
}
